/*
 * Property-grid helpers. Each converter changes only string conversion for its own type and leaves
 * everything else to ExpandableObjectConverter, which keeps the object expandable in the grid.
 * RemoteTarget and ADC show their ToString text, while the device converters show IsConnected as
 * "True" or "False". NumericUpDownEditor edits a number in a drop-down spinner clamped to 0–4095.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using Alleza.CCM;
using Alleza.Remote;
using Alleza.Remote.Konica;

namespace Alleza.util
{
    class RemoteTargetConverter : ExpandableObjectConverter
    {
        /// <summary>
        /// Only a RemoteTarget converted to string is handled here. Any other destination or value
        /// type goes to the base converter.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destType)
        {
            if ((destType == typeof(string)) && (value is RemoteTarget))
            {
                RemoteTarget t = (RemoteTarget)value;
                return t.ToString();
            }
            return base.ConvertTo(context, culture, value, destType);
        }
    }
    class ADCConverter : ExpandableObjectConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destType)
        {
            if ((destType == typeof(string)) && (value is ADC))
            {
                ADC a = (ADC)value;
                return a.ToString();
            }
            return base.ConvertTo(context, culture, value, destType);
        }
    }
    class TRUEYEConverter : ExpandableObjectConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destType)
        {
            if ((destType == typeof(string)) && (value is TRUEYE))
            {
                TRUEYE t = (TRUEYE)value;
                // The collapsed row shows only the connection state. The converters below for
                // Monitor, BlackBox, CS2000, CA210 and CA310 do the same.
                return t.IsConnected.ToString();
            }
            return base.ConvertTo(context, culture, value, destType);
        }
    }
    class MonitorConverter : ExpandableObjectConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destType)
        {
            if ((destType == typeof(string)) && (value is Monitor))
            {
                Monitor t = (Monitor)value;
                return t.IsConnected.ToString();
            }
            return base.ConvertTo(context, culture, value, destType);
        }
    }

    class BlackBoxConverter : ExpandableObjectConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destType)
        {
            if ((destType == typeof(string)) && (value is BlackBox))
            {
                BlackBox t = (BlackBox)value;
                return t.IsConnected.ToString();
            }
            return base.ConvertTo(context, culture, value, destType);
        }
    }

    class CS2000Converter : ExpandableObjectConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destType)
        {
            if ((destType == typeof(string)) && (value is CS2000))
            {
                CS2000 t = (CS2000)value;
                return t.IsConnected.ToString();
            }
            return base.ConvertTo(context, culture, value, destType);
        }
    }
    class CA210Converter : ExpandableObjectConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destType)
        {
            if ((destType == typeof(string)) && (value is CA210))
            {
                CA210 t = (CA210)value;
                return t.IsConnected.ToString();
            }
            return base.ConvertTo(context, culture, value, destType);
        }
    }
    class CA310Converter : ExpandableObjectConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destType)
        {
            if ((destType == typeof(string)) && (value is CA310))
            {
                CA310 t = (CA310)value;
                return t.IsConnected.ToString();
            }
            return base.ConvertTo(context, culture, value, destType);
        }
    }
    class PropertyItemList
    {
        internal static string[] items;
    }
    class NumericUpDownEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // Without a context, an instance or a provider, the incoming value is returned
            // unchanged, so the grid keeps the old value.
            if (context == null || context.Instance == null || provider == null)
            {
                return value;
            }
            IWindowsFormsEditorService wfes = null;
            try
            {
                // There is no catch, so a value that Convert.ChangeType cannot turn into decimal
                // throws straight to the caller.
                decimal d = (decimal)Convert.ChangeType(value, typeof(decimal));

                // Clamped because NumericUpDown.Value throws when set outside Minimum and Maximum.
                // For example, 5000 is shown as 4095 and -3 as 0.
                if (d > 4095) d = 4095;
                else if (d < 0) d = 0;
                wfes = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
                NumericUpDown NumericList = new NumericUpDown
                {
                    // Size of Numericlist
                    Size = new Size(60, 120),
                    // Range inside Numericlist
                    Minimum = 0,
                    Maximum = 4095,
                    // Numerical Value Data Type
                    Increment = 1,
                    DecimalPlaces = 0,
                    Value = d,
                };
                // DropDownControl blocks until the drop-down closes, so the value read next is the
                // user's final choice.
                wfes.DropDownControl(NumericList);

                // Returns a short whatever the incoming type was; 4095 fits in a short.
                return (short)NumericList.Value;
            }
            finally
            {
                wfes = null;
            }
        }
    }
}

using System;
using System.ComponentModel;

namespace Alleza.Nup
{
	/// <summary>
	/// Shows a tap in the property grid as its version text and lets it expand to its browsable
	/// properties (ImageFile).
	/// </summary>
	class JTAGInfoConverter : ExpandableObjectConverter
	{
		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destType)
		{
			if ((destType == typeof(string)) && (value is JTAGInfo))
			{
				JTAGInfo t = (JTAGInfo)value;
				return t.Version;
			}
			return base.ConvertTo(context, culture, value, destType);
		}
	}

	/// <summary>
	/// Shows the tap list as its tap count and lets it expand to one row per tap.
	/// </summary>
	class JTAGInfoCollectionConverter : ExpandableObjectConverter
	{
		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destType)
		{
			if ((destType == typeof(string)) && (value is JTAGInfoCollection))
			{
				JTAGInfoCollection t = (JTAGInfoCollection)value;
				return t.Count.ToString();
			}
			return base.ConvertTo(context, culture, value, destType);
		}
	}
}

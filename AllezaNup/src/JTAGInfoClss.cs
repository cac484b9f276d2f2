/*
 * Holds the details of each JTAG tap and shows a list of taps in TypeDescriptor-based property
 * browsing. JTAGInfo keeps its values as strings, with placeholder defaults, and hides every
 * property except ImageFile, which is edited through FilteredFileNameEditor. JTAGInfoCollection
 * stores the taps and builds each DottedName when a tap is added. As an ICustomTypeDescriptor, it
 * reports one JTAGInfoCollectionPropertyDescriptor per list position instead of its own members.
 * Each descriptor looks up its tap by index on every access, so the descriptors match the list
 * only as it was at the last GetProperties call.
 */
using System;

using System.ComponentModel;
using System.Collections;
using System.Drawing.Design;
using System.Reflection;
using System.Text;

using System.Windows.Forms;


namespace Alleza.Nup
{	
    // The main class
    [TypeConverter(typeof(JTAGInfoConverter))]
    public class JTAGInfo
    {

        /// <summary>
        /// These placeholder texts stay visible until a caller assigns the real chip, tap and
        /// dotted names.
        /// </summary>
        private string chip = "Error:Not defined, check DB";
        [Browsable(false)]
        public string ChipName
        {
            get { return chip; }
            set { chip = value; }
        }

        private string tapname = "Error:Not defined, check DB";
        [Browsable(false)]
        public string TapName
        {
            get { return tapname; }
            set { tapname = value; }
        }

        private string dotted_name = "Error:Not defined, check DB";
        [Browsable(false)]
        public string DottedName
        {
            get { return dotted_name; }
            set { dotted_name = value; }
        }

        private string packageID = "N/A";
        [Browsable(false)]
        public string PackageID
        {
            get { return packageID; }
            set { packageID = value; }
        }

        /// <summary>
        /// The IR length is kept as decimal text, and "0" is the default until it is set.
        /// </summary>
        private string ir_length = "0";
        [Browsable(false)]
        public string IRLength
        {
            get { return ir_length; }
            set { ir_length = value; }
        }

        /// <summary>
        /// The ID code is kept as hex text and defaults to eight zero digits.
        /// </summary>
        private string idcode = "0x00000000";
        [Browsable(false)]
        public string IDCode
        {
            get { return idcode; }
            set { idcode = value; }
        }
        private string imagefile = "";
        /// <summary>
        /// ImageFile is the only property without Browsable(false), so it is the one a grid shows.
        /// Its edit button opens the dialog from FilteredFileNameEditor.
        /// </summary>
        [Category("해당 device에 program할 image파일을 선택하거나 현재 상태를 표시합니다.")]
        [Editor(typeof(FilteredFileNameEditor), typeof(UITypeEditor))]
        public string ImageFile
        {
            get { return imagefile; }
            set { imagefile = value; }
        }

        private string version = "M.n.r.b";
        [Browsable(false)]
        public string Version
        {
            get { return version; }
            set { version = value; }
        }

        private uint position;
        [Browsable(false)]
        public uint Position
        {
            get { return position; }
            set { position = value; }
        }
    }

    // Define the type descriptor for the collection class
    public class JTAGInfoCollection : CollectionBase, ICustomTypeDescriptor
    {

        // Add method.
        public void Add(JTAGInfo Tap)
        {
            // The dotted name is overwritten here from the chip and tap names, so "NS8050U4" and
            // "cprj" give "NS8050U4.cprj". Changing ChipName or TapName later does not update it.
            Tap.DottedName = Tap.ChipName + "." + Tap.TapName;

            // There is no duplicate check, so the same tap object can appear at two indexes.
            base.List.Add(Tap);
        }

        // Remove method.
        public void Remove(JTAGInfo Tap)
        {
            base.List.Remove(Tap);
        }

        // Item propery.
        public JTAGInfo this[int index]
        {
            get
            {
                // An index outside 0 to Count-1 throws from the underlying list before the cast
                // runs.
                return (JTAGInfo)base.List[index];
            }
        }

        // Implementation of interface ICustomTypeDescriptor  
        #region ICustomTypeDescriptor impl

        public String GetClassName()
        {
            // Passing true makes TypeDescriptor skip this object's custom descriptor, which keeps
            // it from calling back into these methods.
            return TypeDescriptor.GetClassName(this, true);
        }

        public AttributeCollection GetAttributes()
        {
            return TypeDescriptor.GetAttributes(this, true);
        }

        public String GetComponentName()
        {
            return TypeDescriptor.GetComponentName(this, true);
        }

        public TypeConverter GetConverter()
        {
            return TypeDescriptor.GetConverter(this, true);
        }

        public EventDescriptor GetDefaultEvent()
        {
            return TypeDescriptor.GetDefaultEvent(this, true);
        }

        public PropertyDescriptor GetDefaultProperty()
        {
            return TypeDescriptor.GetDefaultProperty(this, true);
        }

        public object GetEditor(Type editorBaseType)
        {
            return TypeDescriptor.GetEditor(this, editorBaseType, true);
        }

        public EventDescriptorCollection GetEvents(Attribute[] attributes)
        {
            return TypeDescriptor.GetEvents(this, attributes, true);
        }

        public EventDescriptorCollection GetEvents()
        {
            return TypeDescriptor.GetEvents(this, true);
        }

        /// <summary>
        /// The collection is returned as the owner, so the descriptors receive it as their
        /// component.
        /// </summary>
        public object GetPropertyOwner(PropertyDescriptor pd)
        {
            return this;
        }
        /// <summary>
        /// The attribute filter is ignored, and the same per-index list is returned.
        /// </summary>
        public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            return GetProperties();
        }

        // Called to get the properties of this type.
        public PropertyDescriptorCollection GetProperties()
        {
            // Create a collection object to hold property descriptors
            PropertyDescriptorCollection pds = new PropertyDescriptorCollection(null);

            // Iterate the list of taps
            for (int i = 0; i < List.Count; i++)
            {
                // Create a property descriptor for the tap item and add to the property descriptor collection
                JTAGInfoCollectionPropertyDescriptor pd = new JTAGInfoCollectionPropertyDescriptor(this, i);
                // Descriptors are named "#0", "#1" and so on. An empty list gives an empty
                // collection.
                pds.Add(pd);
            }
            // return the property descriptor collection
            return pds;
        }
        #endregion
    }

    public class JTAGInfoCollectionPropertyDescriptor : PropertyDescriptor
    {
        private JTAGInfoCollection collection = null;
        private int index = -1;

        /// <summary>
        /// The descriptor keeps a fixed index. If items are removed afterwards, its lookups can
        /// land on another tap or go out of range.
        /// </summary>
        public JTAGInfoCollectionPropertyDescriptor(JTAGInfoCollection coll, int idx)
            : base("#" + idx.ToString(), null)
        {
            this.collection = coll;
            this.index = idx;
        }

        public override AttributeCollection Attributes
        {
            get
            {
                // With an empty attribute set, there is no category or browsable flag on the
                // entries.
                return new AttributeCollection(null);
            }
        }

        public override bool CanResetValue(object component)
        {
            return true;
        }

        public override Type ComponentType
        {
            get
            {
                return this.collection.GetType();
            }
        }

        public override string DisplayName
        {
            get
            {
                JTAGInfo emp = this.collection[index];
                // For example, index 2 holding "NS8050U4.cprj" is shown as "[2]NS8050U4.cprj".
                return "[" + this.index.ToString() + "]" + emp.DottedName;
            }
        }

        public override string Description
        {
            get
            {
                JTAGInfo emp = this.collection[index];
                // The six values are joined with no separators between them.
                StringBuilder sb = new StringBuilder();
                sb.Append(emp.ChipName);
                sb.Append(emp.DottedName);
                sb.Append(emp.IDCode);
                sb.Append(emp.ImageFile);
                sb.Append(emp.IRLength);
                sb.Append(emp.TapName);
                return sb.ToString();
            }
        }

        public override object GetValue(object component)
        {
            // The component argument is ignored, and the live JTAGInfo object is returned.
            return this.collection[index];
        }

        public override bool IsReadOnly
        {
            get { return false; }
        }

        public override string Name
        {
            get { return "#" + this.index.ToString(); }
        }

        public override Type PropertyType
        {
            // The type comes from the stored item itself, not from a fixed declaration.
            get { return this.collection[index].GetType(); }
        }

        /// <summary>
        /// Even though CanResetValue returns true, a reset leaves the tap unchanged.
        /// </summary>
        public override void ResetValue(object component)
        {
        }

        public override bool ShouldSerializeValue(object component)
        {
            return true;
        }

        /// <summary>
        /// Assigning a whole new value through this descriptor has no effect. Property edits act on
        /// the object that GetValue returned.
        /// </summary>
        public override void SetValue(object component, object value)
        {
        }
    }

}

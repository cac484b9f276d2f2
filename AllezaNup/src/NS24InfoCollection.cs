/*
 * Holds NS24Info items in a list and shows them to TypeDescriptor-based browsing as one property
 * per position. The ICustomTypeDescriptor members pass the standard queries on to TypeDescriptor.
 * GetProperties ignores any attribute filter and builds a new NS24InfoCollectionPropertyDescriptor
 * for each index from 0 to Count-1.
 */
using System;

using System.ComponentModel;
using System.Collections;
using System.Drawing.Design;
using System.Reflection;

using System.Windows.Forms;


namespace Alleza.Nup
{
    public class NS24InfoCollection : CollectionBase, ICustomTypeDescriptor
    {
        public void Add(NS24Info ns24)
        {
            // There is no duplicate check, so one item can be stored at several indexes.
            base.List.Add(ns24);
        }

        public void Remove(NS24Info ns24)
        {
            base.List.Remove(ns24);
        }

        public NS24Info this[int index]
        {
            get
            {
                // An index outside the list throws before the cast.
                return (NS24Info)base.List[index];
            }
        }

        // Implementation of interface ICustomTypeDescriptor  
        #region ICustomTypeDescriptor impl

        public String GetClassName()
        {
            // Passing true makes TypeDescriptor skip this object's custom descriptor, so these
            // calls do not recurse back into it.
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

        public object GetPropertyOwner(PropertyDescriptor pd)
        {
            // The collection itself is reported as the owner of every per-item descriptor.
            return this;
        }
        public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            // The attributes are ignored, and every caller gets the full per-index list.
            return GetProperties();
        }

        public PropertyDescriptorCollection GetProperties()
        {
            PropertyDescriptorCollection pds = new PropertyDescriptorCollection(null);

            // The descriptors are rebuilt on every call, so they match the list at that moment. An
            // empty list gives an empty collection.
            for (int i=0;i<List.Count;i++)
            {
                NS24InfoCollectionPropertyDescriptor pd = new NS24InfoCollectionPropertyDescriptor(this, i);
                pds.Add(pd);
            }
            return pds;
        }
        #endregion
    }

}

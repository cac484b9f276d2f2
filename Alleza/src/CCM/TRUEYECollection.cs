/*
 * Holds TRUEYE objects in a CollectionBase list and makes them browsable item by item through
 * ICustomTypeDescriptor. Add, Remove and the indexer give typed access to that list. The
 * class-level descriptor queries go to TypeDescriptor. GetProperties turns each list position into
 * a TRUEYECollectionPropertyDescriptor, so a property grid lists one entry per TRUEYE.
 */
using System;
using System.Collections;
using System.ComponentModel;
using Alleza.Remote;
using Alleza.Remote.Konica;

namespace Alleza.CCM
{
    #region TRUEYECollection class
    /// <summary>
    /// Collection class for te
    /// </summary>
    public class TRUEYECollection : CollectionBase, ICustomTypeDescriptor
    {

        public void Add(TRUEYE te)
        {
            List.Add(te);
        }

        /// <summary>
        /// Only the first equal entry is taken out, and later entries shift down one position.
        /// </summary>
        public void Remove(TRUEYE te)
        {
            List.Remove(te);
        }

        public TRUEYE this[int index]
        {
            // The cast assumes every stored item is a TRUEYE, which holds as long as items enter
            // through Add.
            get { return ((TRUEYE)List[index]); }
        }


        public String GetClassName()
        {
            // With true, TypeDescriptor does not consult this class's custom descriptor, so the
            // call does not come back here.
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
            return this;
        }

        /// <summary>
        /// The attributes argument is dropped, and callers always get the complete per-item set.
        /// </summary>
        public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            return GetProperties();
        }


        /// <summary>
        /// The descriptors capture indexes as they are at this moment. Adding or removing items
        /// later calls for a fresh call, and an empty list gives an empty collection.
        /// </summary>
        public PropertyDescriptorCollection GetProperties()
        {
            // Create a collection object to hold property descriptors
            PropertyDescriptorCollection pds = new
                PropertyDescriptorCollection(null);

            // Iterate the list of items
            for (int i = 0; i < List.Count; i++)
            {
                // Create a property descriptor for the item and add to the property descriptor collection
                TRUEYECollectionPropertyDescriptor pd = new
                    TRUEYECollectionPropertyDescriptor(this, i);
                pds.Add(pd);
            }
            // return the property descriptor collection
            return pds;
        }
    }
    #endregion
}

using System;
using System.Collections;
using System.ComponentModel;

namespace Alleza.CCM
{
    /// <summary>
    /// Exposes a single collection entry as an expandable grid row named "#index". The entry is
    /// looked up by index on every call, so an index past the end throws.
    /// </summary>
    public abstract class CollectionItemPropertyDescriptor : PropertyDescriptor
    {
        private IList collection = null;
        private int index = -1;

        protected CollectionItemPropertyDescriptor(IList coll, int idx)
            : base("#" + idx.ToString(), null)
        {
            this.collection = coll;
            this.index = idx;
        }

        public override AttributeCollection Attributes
        {
            get
            {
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

        public override object GetValue(object component)
        {
            return this.collection[index];
        }

        public override bool IsReadOnly
        {
            get { return false; }
        }

        public override Type PropertyType
        {
            get { return this.collection[index].GetType(); }
        }

        public override void ResetValue(object component)
        {
        }

        public override bool ShouldSerializeValue(object component)
        {
            return true;
        }

        /// <summary>
        /// SetValue and ResetValue do nothing, so the row itself cannot be replaced. Edits reach
        /// the entry through its own browsable properties.
        /// </summary>
        public override void SetValue(object component, object value)
        {
        }
    }

    public class ADCCollectionPropertyDescriptor : CollectionItemPropertyDescriptor
    {
        public ADCCollectionPropertyDescriptor(ADCCollection coll, int idx) : base(coll, idx) { }
    }

    public class MonitorCollectionPropertyDescriptor : CollectionItemPropertyDescriptor
    {
        public MonitorCollectionPropertyDescriptor(MonitorCollection coll, int idx) : base(coll, idx) { }
    }

    public class TRUEYECollectionPropertyDescriptor : CollectionItemPropertyDescriptor
    {
        public TRUEYECollectionPropertyDescriptor(TRUEYECollection coll, int idx) : base(coll, idx) { }
    }

    public class RemoteTargetCollectionPropertyDescriptor : CollectionItemPropertyDescriptor
    {
        public RemoteTargetCollectionPropertyDescriptor(RemoteTargetCollection coll, int idx) : base(coll, idx) { }
    }
}

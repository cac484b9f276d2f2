using System;
using System.ComponentModel;

namespace Alleza.Nup
{
	/// <summary>
	/// One NS24 service card entry of NS24InfoCollection.
	/// </summary>
	public class NS24Info
	{
	}

	/// <summary>
	/// Exposes one NS24InfoCollection entry as a grid row named "#index", like
	/// JTAGInfoCollectionPropertyDescriptor does for taps.
	/// </summary>
	public class NS24InfoCollectionPropertyDescriptor : PropertyDescriptor
	{
		private NS24InfoCollection collection = null;
		private int index = -1;

		public NS24InfoCollectionPropertyDescriptor(NS24InfoCollection coll, int idx)
			: base("#" + idx.ToString(), null)
		{
			this.collection = coll;
			this.index = idx;
		}

		public override bool CanResetValue(object component)
		{
			return true;
		}

		public override Type ComponentType
		{
			get { return this.collection.GetType(); }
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

		public override void SetValue(object component, object value)
		{
		}
	}
}

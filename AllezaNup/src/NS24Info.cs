using System;

namespace Alleza.Nup
{
	/// <summary>
	/// One NS24 service card entry of NS24InfoCollection.
	/// </summary>
	public class NS24Info
	{
	}

	/// <summary>
	/// Exposes one NS24InfoCollection entry as a grid row named "#index", as the library's
	/// collection descriptors do.
	/// </summary>
	public class NS24InfoCollectionPropertyDescriptor : Alleza.CCM.CollectionItemPropertyDescriptor
	{
		public NS24InfoCollectionPropertyDescriptor(NS24InfoCollection coll, int idx)
			: base(coll, idx)
		{
		}
	}
}

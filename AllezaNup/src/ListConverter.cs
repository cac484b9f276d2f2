using System;
using System.ComponentModel;

namespace Alleza.Nup
{
	/// <summary>
	/// Offers the NS24 card location IDs found by InitNS24 (PropertyItemNS24List.items) as a
	/// drop-down list in the property grid.
	/// </summary>
	class ListConverter : StringConverter
	{
		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
		{
			return true;
		}

		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			return new StandardValuesCollection(PropertyItemNS24List.items);
		}
	}
}

using System;

namespace Alleza.Nup
{
	/// <summary>
	/// A four-part version, Major.Minor.Revision.Build, each part one byte. AbsPos is the 1-based
	/// chain position of the tap the version belongs to.
	/// </summary>
	public class VersionInfo
	{
		public byte Major = 0;
		public byte Minor = 0;
		public byte Revision = 0;
		public byte Build = 0;
		public byte AbsPos = 0;

		public override string ToString()
		{
			return Major + "." + Minor + "." + Revision + "." + Build;
		}
	}
}

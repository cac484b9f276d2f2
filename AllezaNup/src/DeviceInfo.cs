using System;

namespace Alleza.Nup
{
	/// <summary>
	/// One device reported by the target: its name, device id and version, and for DevID lines
	/// also its release and DNA. Version is never null.
	/// </summary>
	public class DeviceInfo
	{
		public string Name = null;
		public string ID = null;
		public string SubModel = null;
		public string Release = null;
		public string DNA = null;
		public VersionInfo Version = new VersionInfo();
	}
}

using System;

namespace Alleza.Nup
{
	/// <summary>
	/// Marker object held by SerialInterface.hasEvent.
	/// </summary>
	public class HasEvent
	{
	}
}

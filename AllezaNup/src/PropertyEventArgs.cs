using System;

namespace Alleza.Nup
{
	/// <summary>
	/// Arguments of the ObjectSelected delegate. Nothing raises that event yet, so it carries
	/// nothing.
	/// </summary>
	public class PropertyEventArgs : EventArgs
	{
	}
}

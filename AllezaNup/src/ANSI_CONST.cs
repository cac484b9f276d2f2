using System;

namespace Alleza.TerminalLayout
{
	/// <summary>
	/// Control characters written to the target console.
	/// </summary>
	public enum ANSI_CONST : byte
	{
		CR = 0x0D,
	}
}

/*
 * Parameterless delegate, hidden from COM, whose signature matches ExeCalZero.
 */
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
namespace CA200SRVRLib
{
	[ComVisible(false)]
	public delegate void _ICaEvents_ExeCalZeroEventHandler();
}

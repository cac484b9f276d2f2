using System;

namespace Alleza.Nup
{
	/// <summary>
	/// The Sony update window: the Selrerex form under the title "SonyUpdate". Load takes the OEM
	/// from the title's first word (SetOEM → OemOptions.sony) and names the log after it.
	/// </summary>
	public class FormSony : FormSelrerex
	{
		public FormSony(string mode)
			: base(mode)
		{
			this.Text = "SonyUpdate";
		}
	}
}

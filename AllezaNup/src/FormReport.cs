using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Alleza.Nup
{
	/// <summary>
	/// Shows the log file of a failed run so the user can copy it and report the errors.
	/// </summary>
	public class FormReport : Form
	{
		private TextBox textBoxLog = new TextBox();

		/// <param name="logFileName">The log file, relative to the program folder.</param>
		public FormReport(string logFileName)
		{
			Text = "Report errors";
			ClientSize = new Size(600, 400);

			Label label = new Label();
			label.Text = "Please copy this log and send it with your error report.";
			label.Dock = DockStyle.Top;

			textBoxLog.Multiline = true;
			textBoxLog.ReadOnly = true;
			textBoxLog.ScrollBars = ScrollBars.Both;
			textBoxLog.WordWrap = false;
			textBoxLog.Dock = DockStyle.Fill;
			// The form that reports goes on logging, so its log is still open for writing.
			using (StreamReader log = new StreamReader(new FileStream(Path.Combine(Application.StartupPath, logFileName), FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
				textBoxLog.Text = log.ReadToEnd();

			Button bttnCopy = new Button();
			bttnCopy.Text = "Copy";
			bttnCopy.Dock = DockStyle.Bottom;
			bttnCopy.Click += new EventHandler(bttnCopy_Click);

			Controls.Add(textBoxLog);
			Controls.Add(label);
			Controls.Add(bttnCopy);
		}

		private void bttnCopy_Click(object sender, EventArgs e)
		{
			Clipboard.SetText(textBoxLog.Text);
		}
	}
}

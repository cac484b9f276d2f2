/*
 * Builds a fixed-size read-back dialog in code. AddRow lays out three labelled inputs, and
 * read-only properties return their raw text. Nothing is parsed or checked here, so the caller
 * must convert the hex strings itself and cope with bad input. Enter and Esc act as OK and Cancel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Alleza.Nup
{
	/// <summary>
	/// Asks what to read back: the target MCU (or an FPGA loader), the start address and the
	/// length. OK closes the dialog with DialogResult.OK.
	/// </summary>
	public class FormRange : Form
	{
		private ComboBox comboBoxTarget = new ComboBox();
		private TextBox textBoxStart = new TextBox();
		private TextBox textBoxLength = new TextBox();

		public FormRange()
		{
			Text = "Read memory";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(300, 130);

			comboBoxTarget.Items.AddRange(new object[] {
				"str911fam46",
				"xc3s200anft256.loader.bit",
				"xc6slx25t3csg324c.loader.bit",
				"xc6slx150t3fgg676c.loader.bit" });
			// The combo box keeps its default editable style, so TargetMCU returns whatever the
			// user types, not only one of these four entries.
			comboBoxTarget.SelectedIndex = 0;
			textBoxStart.Text = "0x00000000";
			textBoxLength.Text = "0x100000";

			AddRow("Target MCU", comboBoxTarget, 10);
			AddRow("Start address", textBoxStart, 40);
			AddRow("Length", textBoxLength, 70);

			Button bttnOK = new Button();
			bttnOK.Text = "OK";
			bttnOK.DialogResult = DialogResult.OK;
			bttnOK.SetBounds(130, 100, 75, 23);
			Button bttnCancel = new Button();
			bttnCancel.Text = "Cancel";
			bttnCancel.DialogResult = DialogResult.Cancel;
			bttnCancel.SetBounds(215, 100, 75, 23);
			Controls.Add(bttnOK);
			Controls.Add(bttnCancel);
			AcceptButton = bttnOK;
			CancelButton = bttnCancel;
		}

		private void AddRow(string caption, Control input, int top)
		{
			Label label = new Label();
			label.Text = caption;
			// The label sits 3 px below its 20 px input so the caption lines up with the input's
			// text; for example, top 40 puts the label at y 43 and the input at y 40.
			label.SetBounds(10, top + 3, 90, 20);
			input.SetBounds(100, top, 190, 20);
			Controls.Add(label);
			Controls.Add(input);
		}

		public string TargetMCU
		{
			get { return comboBoxTarget.Text; }
		}

		public string StartAddress
		{
			get { return textBoxStart.Text; }
		}

		public string Length
		{
			get { return textBoxLength.Text; }
		}
	}
}

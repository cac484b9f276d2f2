/*
 * Builds an MDI frame in code whose File and Target menus act on at most one child update form.
 * Each Target command casts the child to the interface for that action and calls it, so the item
 * does nothing when no child is open or the child does not implement that interface. Loading the
 * frame opens the child at once, and closing the frame kills the whole process.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace Alleza.Nup
{
	/// <summary>
	/// The Engineer window: an MDI container holding one FormAdvance child in debug mode. Its
	/// commands reach the child through the interfaces every update form implements. A child sets
	/// childFormNumber back to null when it closes.
	/// </summary>
	public class FormIDEMDIParent : Form
	{
		/// <summary>
		/// Holds the only child, and New_Click refuses to create another while this is non-null.
		/// </summary>
		public Form childFormNumber = null;

		public FormIDEMDIParent()
		{
			Text = "Engineer";
			IsMdiContainer = true;
			Size = new System.Drawing.Size(1024, 800);

			MenuStrip menu = new MenuStrip();
			ToolStripMenuItem file = new ToolStripMenuItem("&File");
			file.DropDownItems.Add("&New", null, new EventHandler(New_Click));
			file.DropDownItems.Add("&Open...", null, new EventHandler(Open_Click));
			file.DropDownItems.Add("E&xit", null, new EventHandler(Exit_Click));
			ToolStripMenuItem target = new ToolStripMenuItem("&Target");
			target.DropDownItems.Add("&Rescan", null, new EventHandler(Rescan_Click));
			target.DropDownItems.Add("&Program", null, new EventHandler(Program_Click));
			target.DropDownItems.Add("R&ead...", null, new EventHandler(Read_Click));
			target.DropDownItems.Add("&Auto", null, new EventHandler(Auto_Click));
			target.DropDownItems.Add("&Manual", null, new EventHandler(Manual_Click));
			menu.Items.Add(file);
			menu.Items.Add(target);
			// Setting MainMenuStrip lets WinForms merge the child's menu items into this strip
			// when the child is shown as an MDI child.
			MainMenuStrip = menu;
			Controls.Add(menu);

			Load += new EventHandler(FormIDEMDIParent_Load);
			FormClosed += new FormClosedEventHandler(FormIDEMDIParent_FormClosed);
		}

		private void FormIDEMDIParent_Load(object sender, EventArgs e)
		{
			// Opening the child on load means the frame never starts out empty.
			New_Click(sender, e);
		}

		// A form without a parent ends the process, so the serial reader thread goes with it.
		private void FormIDEMDIParent_FormClosed(object sender, FormClosedEventArgs e)
		{
			Process.GetCurrentProcess().Kill();
		}

		private void New_Click(object sender, EventArgs e)
		{
			if (childFormNumber != null)
				return;
			// The "debug" string goes to FormAdvance unchanged, and that form decides what it
			// enables.
			childFormNumber = new FormAdvance("debug");
			childFormNumber.MdiParent = this;
			childFormNumber.Show();
		}

		private void Open_Click(object sender, EventArgs e)
		{
			// The as-cast gives null when the child is missing or lacks the interface, and the
			// null check then turns the click into a no-op; every handler below works the same
			// way.
			IOpenable child = childFormNumber as IOpenable;
			if (child != null)
				child.Open();
		}

		private void Exit_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void Rescan_Click(object sender, EventArgs e)
		{
			IJTAGRescan child = childFormNumber as IJTAGRescan;
			if (child != null)
				child.JTAGRescan();
		}

		private void Program_Click(object sender, EventArgs e)
		{
			IProgramable child = childFormNumber as IProgramable;
			if (child != null)
				child.ProgramManual();
		}

		private void Read_Click(object sender, EventArgs e)
		{
			IRead child = childFormNumber as IRead;
			if (child != null)
				child.ReadMemory();
		}

		private void Auto_Click(object sender, EventArgs e)
		{
			ISetAutomode child = childFormNumber as ISetAutomode;
			if (child != null)
				child.SetAutomode();
		}

		private void Manual_Click(object sender, EventArgs e)
		{
			ISetManualmode child = childFormNumber as ISetManualmode;
			if (child != null)
				child.SetManualmode();
		}
	}
}

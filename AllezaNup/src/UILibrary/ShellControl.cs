using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace Alleza.UILibrary
{
	public delegate void EventCommandEntered(object sender, CommandEnteredEventArgs e);

	public class CommandEnteredEventArgs : EventArgs
	{
		private string command;

		public CommandEnteredEventArgs(string command)
		{
			this.command = command;
		}

		public string Command
		{
			get { return command; }
		}
	}

	/// <summary>
	/// A console: the prompt is written at the start of the input line, the user types after it,
	/// and Enter raises CommandEntered with the typed line and keeps it in the history (Up/Down
	/// recall it). Mode is a free text the owner uses to remember which target the shell talks to.
	/// </summary>
	public class ShellControl : UserControl
	{
		private TextBox shellTextBox = new TextBox();
		private string prompt = ">>>";
		private string mode = "";
		private ArrayList history = new ArrayList();
		private int historyIndex = 0;
		// Text index where the typed line starts, right after the prompt.
		private int inputStart = 0;
		private bool promptShown = false;

		public event EventCommandEntered CommandEntered;

		public ShellControl()
		{
			shellTextBox.Multiline = true;
			shellTextBox.ScrollBars = ScrollBars.Vertical;
			shellTextBox.AcceptsReturn = true;
			shellTextBox.Dock = DockStyle.Fill;
			shellTextBox.KeyDown += new KeyEventHandler(shellTextBox_KeyDown);
			this.Controls.Add(shellTextBox);
			PrintPrompt();
		}

		public string Prompt
		{
			get { return prompt; }
			set
			{
				// An input line that holds only the old prompt gets the new one instead.
				if (promptShown && inputStart == shellTextBox.TextLength)
				{
					shellTextBox.Text = shellTextBox.Text.Substring(0, inputStart - prompt.Length) + value;
					inputStart = shellTextBox.TextLength;
					shellTextBox.SelectionStart = inputStart;
				}
				prompt = value;
			}
		}

		public string Mode
		{
			get { return mode; }
			set { mode = value; }
		}

		public Color ShellTextBackColor
		{
			get { return shellTextBox.BackColor; }
			set { shellTextBox.BackColor = value; }
		}

		public Color ShellTextForeColor
		{
			get { return shellTextBox.ForeColor; }
			set { shellTextBox.ForeColor = value; }
		}

		public Font ShellTextFont
		{
			get { return shellTextBox.Font; }
			set { shellTextBox.Font = value; }
		}

		public void Clear()
		{
			shellTextBox.Clear();
			PrintPrompt();
		}

		/// <summary>
		/// Writes text on its own line, followed by a fresh prompt.
		/// </summary>
		public void WriteText(string text)
		{
			NewLine();
			shellTextBox.AppendText(text);
			PrintPrompt();
		}

		public string[] GetCommandHistory()
		{
			return (string[])history.ToArray(typeof(string));
		}

		private void NewLine()
		{
			if (shellTextBox.TextLength > 0 && !shellTextBox.Text.EndsWith(Environment.NewLine))
				shellTextBox.AppendText(Environment.NewLine);
		}

		private void PrintPrompt()
		{
			NewLine();
			shellTextBox.AppendText(prompt);
			inputStart = shellTextBox.TextLength;
			shellTextBox.SelectionStart = inputStart;
			promptShown = true;
		}

		private void ReplaceInput(string text)
		{
			shellTextBox.Text = shellTextBox.Text.Substring(0, inputStart) + text;
			shellTextBox.SelectionStart = shellTextBox.TextLength;
		}

		private void shellTextBox_KeyDown(object sender, KeyEventArgs e)
		{
			// Nothing before the typed line can be changed: keys there move the caret to the end.
			if (shellTextBox.SelectionStart < inputStart && !e.Control)
			{
				shellTextBox.SelectionLength = 0;
				shellTextBox.SelectionStart = shellTextBox.TextLength;
			}
			switch (e.KeyCode)
			{
				case Keys.Enter:
					e.SuppressKeyPress = true;
					string command = shellTextBox.Text.Substring(inputStart);
					shellTextBox.AppendText(Environment.NewLine);
					promptShown = false;
					if (command.Length > 0)
						history.Add(command);
					historyIndex = history.Count;
					if (CommandEntered != null)
						CommandEntered(this, new CommandEnteredEventArgs(command));
					// The handler may already have written a prompt (Clear, WriteText).
					if (!promptShown)
						PrintPrompt();
					break;
				case Keys.Up:
					e.SuppressKeyPress = true;
					if (historyIndex > 0)
						ReplaceInput((string)history[--historyIndex]);
					break;
				case Keys.Down:
					e.SuppressKeyPress = true;
					if (historyIndex < history.Count - 1)
						ReplaceInput((string)history[++historyIndex]);
					else
					{
						historyIndex = history.Count;
						ReplaceInput("");
					}
					break;
				case Keys.Back:
				case Keys.Left:
					if (shellTextBox.SelectionStart <= inputStart && shellTextBox.SelectionLength == 0)
						e.SuppressKeyPress = true;
					break;
				case Keys.Home:
					e.SuppressKeyPress = true;
					shellTextBox.SelectionStart = inputStart;
					break;
			}
		}
	}
}

/*
 * Drops down fifteen buttons in a three-column grid that edit the given text box as if typed: a
 * key's text replaces the selection, the back key erases, and the enter key closes the pad and
 * then runs the commit action. On a read-only box, only the enter key does anything.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Agilent.BELDEREX.GuiModels
{
	/// <summary>
	/// The key pad a numeric field drops down: its keys type into the field's text box, the
	/// back key erases, and the enter key writes the value and closes the pad.
	/// </summary>
	internal sealed class NumericKeyPad : ToolStripDropDown
	{
		private const string BackKey = "\u2190";
		private const string EnterKey = "\u21b5";
		private static readonly string[] keys =
		{
			"7", "8", "9",
			"4", "5", "6",
			"1", "2", "3",
			"0", ".", "-",
			"e", BackKey, EnterKey
		};

		private readonly TextBox target;
		private readonly Action commit;

		public NumericKeyPad(TextBox target, Action commit)
		{
			this.target = target;
			this.commit = commit;

			TableLayoutPanel table = new TableLayoutPanel();
			table.ColumnCount = 3;
			// 15 keys in 3 columns give 5 rows, so the grid is 96 by 140 pixels.
			table.RowCount = keys.Length / 3;
			table.Size = new Size(3 * 32, table.RowCount * 28);
			foreach (string key in keys)
			{
				Button button = new Button();
				button.Text = key;
				button.Size = new Size(30, 26);
				button.Margin = new Padding(1);
				button.TabStop = false;
				button.Click += this.Key_Click;
				table.Controls.Add(button);
			}
			ToolStripControlHost host = new ToolStripControlHost(table);
			host.Margin = Padding.Empty;
			host.Padding = Padding.Empty;
			this.Padding = Padding.Empty;
			this.Items.Add(host);
		}

		private void Key_Click(object sender, EventArgs e)
		{
			string key = ((Button)sender).Text;
			if (key == EnterKey)
			{
				// The pad closes before the value is written, so a refusal message that the write
				// may show does not appear over the open pad.
				this.Close();
				this.commit();
			}
			else if (this.target.ReadOnly)
			{
				return;
			}
			else if (key == BackKey)
			{
				// With no selection, the character before the caret is selected so clearing the
				// selection erases it. For example, "123" with the caret after "2" becomes "13";
				// at the start of the text nothing is erased.
				if (this.target.SelectionLength == 0 && this.target.SelectionStart > 0)
				{
					this.target.SelectionStart--;
					this.target.SelectionLength = 1;
				}
				this.target.SelectedText = string.Empty;
			}
			else
			{
				// The key replaces any selected text, as a keystroke would.
				this.target.SelectedText = key;
			}
		}
	}
}

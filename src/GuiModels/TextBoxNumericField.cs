/*
 * Extends the text field with stepping for an ExtendedNumericProxy: Up and Down are one step, Page
 * Up and Page Down ten, and the mouse wheel steps by detents. It also adds an optional button that
 * drops down a key pad. Steps run through the coordinator's Run, so a refused step shows the value
 * again and tells the user why. The key pad is made on the first click, reused afterwards, and
 * disposed with the field.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Agilent.BELDEREX.GuiModels
{
	/// <summary>
	/// A text box that edits a numeric value (an <see cref="INumericProxy"/>). With an
	/// <see cref="ExtendedNumericProxy"/>, the arrow keys (Page Up/Down: ten steps) and the mouse
	/// wheel step the value.
	/// </summary>
	public class TextBoxNumericField : TextBoxField
	{
		private readonly Button keyPadButton;
		private NumericKeyPad keyPad;

		public TextBoxNumericField()
			: base(typeof(INumericProxy))
		{
			this.keyPadButton = new Button();
			this.keyPadButton.Dock = DockStyle.Right;
			this.keyPadButton.Width = 18;
			this.keyPadButton.Text = "\u2026";
			this.keyPadButton.FlatStyle = FlatStyle.Flat;
			this.keyPadButton.FlatAppearance.BorderSize = 0;
			this.keyPadButton.BackColor = SystemColors.Control;
			this.keyPadButton.TabStop = false;
			// Stays hidden until ToggledNumericKeyPadButton is set.
			this.keyPadButton.Visible = false;
			this.keyPadButton.Click += this.KeyPadButton_Click;
			this.Controls.Add(this.keyPadButton);
			this.TextBox.MouseWheel += this.TextBox_MouseWheel;
		}

		public char PasswordChar
		{
			get { return this.TextBox.PasswordChar; }
			set { this.TextBox.PasswordChar = value; }
		}

		/// <summary>Whether the field shows a button that opens a numeric key pad under it.</summary>
		public bool ToggledNumericKeyPadButton
		{
			get { return this.keyPadButton.Visible; }
			set { this.keyPadButton.Visible = value; }
		}

		protected override bool Step(int steps)
		{
			ExtendedNumericProxy proxy = this.Coordinator.Proxy as ExtendedNumericProxy;
			// Returning false lets the key fall through to the base key handling.
			if (proxy == null || this.ReadOnly || steps == 0)
			{
				return false;
			}
			this.FieldCoordinator.Run(delegate
			{
				if (steps > 0)
				{
					// The sign is already checked, so the casts give the step count. For example,
					// Step(-10) calls Decrement(10).
					proxy.Increment((uint)steps);
				}
				else
				{
					proxy.Decrement((uint)(-steps));
				}
			});
			return true;
		}

		private void TextBox_MouseWheel(object sender, MouseEventArgs e)
		{
			// A delta of 240 with the usual 120 per detent gives 2 steps; a finer wheel's 40 gives
			// 0, so Sign makes it one step.
			int detents = e.Delta / SystemInformation.MouseWheelScrollDelta;
			this.Step(detents != 0 ? detents : Math.Sign(e.Delta));
		}

		private void KeyPadButton_Click(object sender, EventArgs e)
		{
			// A second click while the pad is open closes it.
			if (this.keyPad != null && this.keyPad.Visible)
			{
				this.keyPad.Close();
				return;
			}
			if (this.keyPad == null)
			{
				this.keyPad = new NumericKeyPad(this.TextBox, this.Commit);
			}
			this.TextBox.Focus();
			// The pad opens just under the field, at its left edge.
			this.keyPad.Show(this, new Point(0, this.Height));
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.keyPad != null)
			{
				this.keyPad.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}

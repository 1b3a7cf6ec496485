using System;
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
		public TextBoxNumericField()
			: base(typeof(INumericProxy))
		{
			this.TextBox.MouseWheel += this.TextBox_MouseWheel;
		}

		public char PasswordChar
		{
			get { return this.TextBox.PasswordChar; }
			set { this.TextBox.PasswordChar = value; }
		}

		/// <summary>Kept for the forms that set it; the field has no numeric key pad, so the value changes nothing.</summary>
		public bool ToggledNumericKeyPadButton { get; set; }

		protected override bool Step(int steps)
		{
			ExtendedNumericProxy proxy = this.Coordinator.Proxy as ExtendedNumericProxy;
			if (proxy == null || this.ReadOnly || steps == 0)
			{
				return false;
			}
			this.FieldCoordinator.Run(delegate
			{
				if (steps > 0)
				{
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
			int detents = e.Delta / SystemInformation.MouseWheelScrollDelta;
			this.Step(detents != 0 ? detents : Math.Sign(e.Delta));
		}
	}
}

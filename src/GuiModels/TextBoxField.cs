using System;
using System.Drawing;
using System.Windows.Forms;

namespace Agilent.BELDEREX.GuiModels
{
	/// <summary>
	/// A text box that edits the value of a proxy: it shows the value, and writes back what the
	/// user typed when Enter is pressed or the focus leaves it; Escape shows the value again.
	/// </summary>
	public abstract class TextBoxField : UserControl, IEditMenu, ITextFieldView
	{
		private readonly TextBox textBox;
		private readonly TextFieldCoordinator coordinator;

		/// <param name="proxyKind">The kind of proxy (an interface) the field edits.</param>
		protected TextBoxField(Type proxyKind)
		{
			this.textBox = new TextBox();
			this.textBox.BorderStyle = BorderStyle.None;
			this.textBox.Dock = DockStyle.Fill;
			this.textBox.Leave += delegate { this.Commit(); };
			this.Controls.Add(this.textBox);
			this.BorderStyle = BorderStyle.Fixed3D;
			this.BackColor = SystemColors.Window;

			this.coordinator = new TextFieldCoordinator(this, proxyKind, this);
			this.coordinator.ValueChanged += delegate { this.OnValueChanged(EventArgs.Empty); };
		}

		/// <summary>Raised after the value has changed.</summary>
		public event EventHandler ValueChanged;

		public ITextFieldCoordinator Coordinator
		{
			get { return this.coordinator; }
		}

		public bool ReadOnly
		{
			get { return this.textBox.ReadOnly; }
			set { this.textBox.ReadOnly = value; }
		}

		/// <summary>The text in the box, typed or shown; setting it does not write it.</summary>
		public override string Text
		{
			get { return this.textBox.Text; }
			set { this.textBox.Text = value; }
		}

		/// <summary>Whether the text box has the focus.</summary>
		public override bool Focused
		{
			get { return this.textBox.Focused; }
		}

		protected TextBox TextBox
		{
			get { return this.textBox; }
		}

		internal TextFieldCoordinator FieldCoordinator
		{
			get { return this.coordinator; }
		}

		#region IEditMenu

		public void Cut()
		{
			this.textBox.Cut();
		}

		public void Copy()
		{
			this.textBox.Copy();
		}

		public void Paste()
		{
			this.textBox.Paste();
		}

		public void Delete()
		{
			if (!this.textBox.ReadOnly)
			{
				this.textBox.SelectedText = string.Empty;
			}
		}

		public void DeleteAll()
		{
			if (!this.textBox.ReadOnly)
			{
				this.textBox.Clear();
			}
		}

		void IEditMenu.Select()
		{
			this.textBox.Focus();
		}

		public void SelectAll()
		{
			this.textBox.SelectAll();
		}

		public void UnSelectAll()
		{
			this.textBox.SelectionLength = 0;
		}

		/// <summary>Selects the whole text for the user to type it anew.</summary>
		public void Rename()
		{
			this.textBox.Focus();
			this.textBox.SelectAll();
		}

		/// <summary>A text field has no remark flag.</summary>
		public void RemarkFlag()
		{
		}

		/// <summary>A text field has no extended command.</summary>
		public void Extended()
		{
		}

		#endregion

		void ITextFieldView.ShowValue(string text, string[] candidates)
		{
			this.textBox.Text = text;
		}

		/// <summary>Writes the typed text back to the proxy, unless it is the shown value.</summary>
		protected void Commit()
		{
			if (!this.textBox.ReadOnly)
			{
				this.coordinator.Commit(this.textBox.Text, false);
			}
		}

		/// <summary>Steps the value by <paramref name="steps"/> (up when positive); false: the field does not step.</summary>
		protected virtual bool Step(int steps)
		{
			return false;
		}

		protected virtual void OnValueChanged(EventArgs e)
		{
			EventHandler handler = this.ValueChanged;
			if (handler != null)
			{
				handler(this, e);
			}
		}

		protected override void OnBackColorChanged(EventArgs e)
		{
			base.OnBackColorChanged(e);
			this.textBox.BackColor = this.BackColor;
		}

		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			switch (keyData)
			{
				case Keys.Enter:
					this.Commit();
					return true;
				case Keys.Escape:
					if (this.textBox.Text != this.coordinator.ShownText)
					{
						this.coordinator.Refresh();
						return true;
					}
					break;
				case Keys.Up:
					if (this.Step(1)) return true;
					break;
				case Keys.Down:
					if (this.Step(-1)) return true;
					break;
				case Keys.PageUp:
					if (this.Step(10)) return true;
					break;
				case Keys.PageDown:
					if (this.Step(-10)) return true;
					break;
			}
			return base.ProcessCmdKey(ref msg, keyData);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				this.coordinator.Proxy = null;
			}
			base.Dispose(disposing);
		}
	}
}

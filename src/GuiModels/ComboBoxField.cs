using System;
using System.Windows.Forms;

namespace Agilent.BELDEREX.GuiModels
{
	/// <summary>
	/// A combo box that edits the value of a proxy: it lists the proxy's choices, writes back the
	/// chosen one at once, and a typed text when Enter is pressed or the focus leaves it. A
	/// selection-only field lists the choices without an edit box and refuses other values.
	/// </summary>
	public abstract class ComboBoxField : UserControl, IEditMenu, ITextFieldView
	{
		private readonly ComboBox comboBox;
		private readonly TextFieldCoordinator coordinator;
		private bool showing;

		/// <param name="proxyKind">The kind of proxy (an interface) the field edits.</param>
		protected ComboBoxField(Type proxyKind)
		{
			this.comboBox = new ComboBox();
			this.comboBox.Dock = DockStyle.Fill;
			this.comboBox.SelectedIndexChanged += this.ComboBox_SelectedIndexChanged;
			this.comboBox.DrawItem += this.ComboBox_DrawItem;
			this.comboBox.Leave += delegate { this.Commit(); };
			this.Controls.Add(this.comboBox);
			this.Height = this.comboBox.Height;

			this.coordinator = new TextFieldCoordinator(this, proxyKind, this);
			this.coordinator.ValueChanged += delegate { this.OnValueChanged(EventArgs.Empty); };
		}

		/// <summary>Raised after the value has changed.</summary>
		public event EventHandler ValueChanged;

		/// <summary>Raised after the user (or the caller, through <see cref="SelectedIndex"/>) chose an item.</summary>
		public event EventHandler ComboBoxSelectIndexChanged;

		/// <summary>Raised to draw an item of an owner-drawn field.</summary>
		public event DrawItemEventHandler DrawItem;

		public ITextFieldCoordinator Coordinator
		{
			get { return this.coordinator; }
		}

		/// <summary>The listed items; a proxy lists its choices here.</summary>
		public object[] Items
		{
			get
			{
				object[] items = new object[this.comboBox.Items.Count];
				this.comboBox.Items.CopyTo(items, 0);
				return items;
			}
			set
			{
				this.showing = true;
				try
				{
					this.comboBox.Items.Clear();
					if (value != null)
					{
						this.comboBox.Items.AddRange(value);
					}
				}
				finally
				{
					this.showing = false;
				}
			}
		}

		/// <summary>The chosen item; setting it chooses the item, as the user would.</summary>
		public int SelectedIndex
		{
			get { return this.comboBox.SelectedIndex; }
			set { this.comboBox.SelectedIndex = value; }
		}

		/// <summary>Whether only the listed choices may be given (no edit box).</summary>
		public bool SelectionOnly
		{
			get { return this.comboBox.DropDownStyle == ComboBoxStyle.DropDownList; }
			set
			{
				this.showing = true;
				try
				{
					this.comboBox.DropDownStyle = value ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown;
				}
				finally
				{
					this.showing = false;
				}
				if (this.coordinator.Proxy != null)
				{
					this.coordinator.Refresh();
				}
			}
		}

		public DrawMode DrawMode
		{
			get { return this.comboBox.DrawMode; }
			set { this.comboBox.DrawMode = value; }
		}

		public int SelectionStart
		{
			get { return this.SelectionOnly ? 0 : this.comboBox.SelectionStart; }
			set
			{
				if (!this.SelectionOnly)
				{
					this.comboBox.SelectionStart = value;
				}
			}
		}

		public int SelectionLength
		{
			get { return this.SelectionOnly ? 0 : this.comboBox.SelectionLength; }
			set
			{
				if (!this.SelectionOnly)
				{
					this.comboBox.SelectionLength = value;
				}
			}
		}

		/// <summary>Whether the combo box has the focus.</summary>
		public override bool Focused
		{
			get { return this.comboBox.Focused || this.comboBox.ContainsFocus; }
		}

		#region IEditMenu

		public void Cut()
		{
			this.Copy();
			this.Delete();
		}

		/// <summary>Copies the selected text, or the whole value when nothing is selected.</summary>
		public void Copy()
		{
			string text = this.SelectionLength > 0 ? this.comboBox.SelectedText : this.comboBox.Text;
			if (text.Length > 0)
			{
				Clipboard.SetText(text);
			}
		}

		/// <summary>Pastes into the edit box; a selection-only field chooses the pasted value.</summary>
		public void Paste()
		{
			if (!Clipboard.ContainsText())
			{
				return;
			}
			string text = Clipboard.GetText();
			if (this.SelectionOnly)
			{
				this.coordinator.Commit(text, true);
			}
			else
			{
				this.comboBox.SelectedText = text;
			}
		}

		public void Delete()
		{
			if (!this.SelectionOnly)
			{
				this.comboBox.SelectedText = string.Empty;
			}
		}

		public void DeleteAll()
		{
			if (!this.SelectionOnly)
			{
				this.comboBox.Text = string.Empty;
			}
		}

		void IEditMenu.Select()
		{
			this.comboBox.Focus();
		}

		public void SelectAll()
		{
			if (!this.SelectionOnly)
			{
				this.comboBox.SelectAll();
			}
		}

		public void UnSelectAll()
		{
			this.SelectionLength = 0;
		}

		/// <summary>Selects the whole text for the user to type it anew.</summary>
		public void Rename()
		{
			this.comboBox.Focus();
			this.SelectAll();
		}

		/// <summary>A combo box has no remark flag.</summary>
		public void RemarkFlag()
		{
		}

		/// <summary>A combo box has no extended command.</summary>
		public void Extended()
		{
		}

		#endregion

		void ITextFieldView.ShowValue(string text, string[] candidates)
		{
			this.showing = true;
			this.comboBox.BeginUpdate();
			try
			{
				this.comboBox.Items.Clear();
				int index = -1;
				if (candidates != null)
				{
					foreach (string candidate in candidates)
					{
						this.comboBox.Items.Add(this.coordinator.Itemize(candidate));
					}
					index = Array.IndexOf(candidates, text);
				}
				this.comboBox.SelectedIndex = index;
				if (!this.SelectionOnly)
				{
					this.comboBox.Text = index >= 0 ? this.coordinator.Itemize(text) : text;
				}
			}
			finally
			{
				this.comboBox.EndUpdate();
				this.showing = false;
			}
		}

		protected virtual void OnValueChanged(EventArgs e)
		{
			EventHandler handler = this.ValueChanged;
			if (handler != null)
			{
				handler(this, e);
			}
		}

		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			if (!this.SelectionOnly && !this.comboBox.DroppedDown)
			{
				if (keyData == Keys.Enter)
				{
					this.Commit();
					return true;
				}
				if (keyData == Keys.Escape && this.comboBox.Text != this.coordinator.Itemize(this.coordinator.ShownText))
				{
					this.coordinator.Refresh();
					return true;
				}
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

		/// <summary>Writes the text typed in the edit box back to the proxy.</summary>
		private void Commit()
		{
			if (!this.SelectionOnly)
			{
				this.coordinator.Commit(this.comboBox.Text, false);
			}
		}

		private void ComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (this.showing)
			{
				return;
			}
			this.coordinator.Choose(this.comboBox.SelectedIndex);
			EventHandler handler = this.ComboBoxSelectIndexChanged;
			if (handler != null)
			{
				handler(this, e);
			}
		}

		private void ComboBox_DrawItem(object sender, DrawItemEventArgs e)
		{
			DrawItemEventHandler handler = this.DrawItem;
			if (handler != null)
			{
				handler(this, e);
			}
		}
	}
}

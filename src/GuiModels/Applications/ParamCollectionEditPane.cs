using System;
using System.Drawing;
using System.Windows.Forms;
using Agilent.BELDEREX.GuiModels.Composition;

namespace Agilent.BELDEREX.GuiModels.Applications
{
	/// <summary>
	/// A pane that edits a list of parameters: a banner, a header the subclass fills, the rows,
	/// and the Add, Delete, Up and Down buttons. The buttons only report the user's wish
	/// (<see cref="AddItem"/>, <see cref="DeleteItem"/>, <see cref="SortItem"/>); the coordinator
	/// changes the rows.
	/// </summary>
	public abstract class ParamCollectionEditPane : UserControl, IParamCollectionEditCoordinatorUI
	{
		private readonly Label banner = new Label();
		private readonly Panel header = new Panel();
		private readonly Panel rows = new Panel();
		private readonly Panel buttonPanel = new Panel();
		private readonly Button addButton = new Button();
		private readonly Button deleteButton = new Button();
		private readonly Button upButton = new Button();
		private readonly Button downButton = new Button();

		protected ParamCollectionEditPane(string title)
		{
			this.SuspendLayout();
			this.banner.Text = title;
			this.banner.Dock = DockStyle.Top;
			this.banner.Height = 22;
			new BannerTraits().ApplyTo(this.banner);

			int y = 4;
			foreach (Button button in new Button[] { this.addButton, this.deleteButton, this.upButton, this.downButton })
			{
				button.Bounds = new Rectangle(4, y, 64, 24);
				button.BackColor = SystemColors.Control;
				this.buttonPanel.Controls.Add(button);
				y += 28;
			}
			this.addButton.Text = "Add";
			this.deleteButton.Text = "Delete";
			this.upButton.Text = "Up";
			this.downButton.Text = "Down";
			this.addButton.Click += delegate { this.Raise(this.AddItem); };
			this.deleteButton.Click += delegate { this.Raise(this.DeleteItem); };
			this.upButton.Click += delegate { this.RaiseSort(MoveDirection.Up); };
			this.downButton.Click += delegate { this.RaiseSort(MoveDirection.Down); };
			this.buttonPanel.Dock = DockStyle.Right;
			this.buttonPanel.Width = 72;

			this.header.Dock = DockStyle.Top;
			this.header.Height = 0;
			this.rows.Dock = DockStyle.Fill;
			this.rows.AutoScroll = true;

			// Docking goes from the last control added to the first: banner, buttons, header, rows.
			this.Controls.Add(this.rows);
			this.Controls.Add(this.header);
			this.Controls.Add(this.buttonPanel);
			this.Controls.Add(this.banner);
			new FieldSetTraits().ApplyTo(this);
			this.ResumeLayout(false);
		}

		public event ParamEditEventHandler AddItem;
		public event ParamEditEventHandler DeleteItem;
		public event EventHandler<ParamEditSortEventArgs> SortItem;

		public bool Add_Enabled
		{
			get { return this.addButton.Enabled; }
			set { this.addButton.Enabled = value; }
		}

		public bool Delete_Enabled
		{
			get { return this.deleteButton.Enabled; }
			set { this.deleteButton.Enabled = value; }
		}

		public bool Up_Enabled
		{
			get { return this.upButton.Enabled; }
			set { this.upButton.Enabled = value; }
		}

		public bool Down_Enabled
		{
			get { return this.downButton.Enabled; }
			set { this.downButton.Enabled = value; }
		}

		/// <summary>The panel over the rows, for the column titles and what else the pane shows there.</summary>
		protected Panel Header
		{
			get { return this.header; }
		}

		/// <summary>The scrolling panel of the rows.</summary>
		protected Panel Rows
		{
			get { return this.rows; }
		}

		/// <summary>The selected row, which the buttons are about; null: none.</summary>
		protected abstract IParamEditorUI SelectedEditor { get; }

		/// <summary>Puts <paramref name="control"/> at the bottom of the header, as high as it is.</summary>
		protected void AddToHeader(Control control)
		{
			control.Dock = DockStyle.Top;
			this.header.Height += control.Height;
			this.header.Controls.Add(control);
			control.BringToFront();
		}

		private void Raise(ParamEditEventHandler handler)
		{
			if (handler != null)
			{
				handler(this, new ParamEditEventArgs(this.SelectedEditor));
			}
		}

		private void RaiseSort(MoveDirection direction)
		{
			EventHandler<ParamEditSortEventArgs> handler = this.SortItem;
			if (handler != null)
			{
				handler(this, new ParamEditSortEventArgs(this.SelectedEditor, direction));
			}
		}
	}
}

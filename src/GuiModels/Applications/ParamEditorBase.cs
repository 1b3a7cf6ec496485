using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Agilent.BELDEREX.GuiModels.Composition;

namespace Agilent.BELDEREX.GuiModels.Applications
{
	/// <summary>
	/// A row of a parameter list: a caption cell, which shows whether the row is selected, and the
	/// fields that edit the parameter, spread over the row by their weights. Clicking the row or
	/// entering one of its fields raises <see cref="Clicked"/>.
	/// </summary>
	public abstract class ParamEditorBase : IParamEditorUI, IItemizing, IMessaging, IDisposable
	{
		/// <summary>The height of a row.</summary>
		public const int RowHeight = 26;
		private const int captionWidth = 32;
		private const int gap = 3;

		private readonly Panel row;
		private readonly Label caption;
		private readonly List<Control> cells = new List<Control>();
		private readonly List<float> weights = new List<float>();
		private readonly List<ITextFieldCoordinator> coordinators = new List<ITextFieldCoordinator>();
		private ParamProxy boundProxy;
		private bool selected;

		protected ParamEditorBase()
		{
			this.row = new Panel();
			this.row.Height = RowHeight;
			this.caption = new Label();
			this.caption.TextAlign = ContentAlignment.MiddleCenter;
			this.row.Controls.Add(this.caption);

			// Layout comes after every change of the row's size and of its cells' (a form's font
			// scaling included), so the cells are always where their weights say.
			this.row.Layout += delegate { this.ArrangeRow(); };
			this.row.Enter += this.Row_Clicked;
			this.row.Click += this.Row_Clicked;
			this.caption.Click += this.Row_Clicked;
		}

		/// <summary>Raised when the user clicks the row or enters one of its fields.</summary>
		public event EventHandler Clicked;

		public Control Control
		{
			get { return this.row; }
		}

		/// <summary>The text of the caption cell (e.g. the name of the axis).</summary>
		public string Caption
		{
			get { return this.caption.Text; }
			set { this.caption.Text = value; }
		}

		/// <summary>Whether the row is selected; its caption is highlighted then.</summary>
		public bool Selected
		{
			get { return this.selected; }
			set
			{
				this.selected = value;
				this.caption.BackColor = value ? SystemColors.Highlight : Color.Transparent;
				this.caption.ForeColor = value ? SystemColors.HighlightText : SystemColors.ControlText;
			}
		}

		public void SetItemizer(IItemizer itemizer)
		{
			foreach (ITextFieldCoordinator coordinator in this.coordinators)
			{
				coordinator.Itemizer = itemizer;
			}
		}

		public void SetMessenger(IMessenger messenger)
		{
			foreach (ITextFieldCoordinator coordinator in this.coordinators)
			{
				coordinator.Messenger = messenger;
			}
		}

		public void Dispose()
		{
			this.Bind(null);
			this.row.Dispose();
		}

		/// <summary>Places <paramref name="cells"/> side by side from <paramref name="left"/>, as wide as their weights say.</summary>
		internal static void Arrange(Control container, int left, IList<Control> cells, IList<float> weights)
		{
			float total = 0;
			foreach (float weight in weights)
			{
				total += weight;
			}
			float width = container.ClientSize.Width - left - gap * cells.Count;
			float x = left;
			for (int i = 0; i < cells.Count; i++)
			{
				int cellWidth = Math.Max(0, (int)(width * weights[i] / total));
				SetBounds(cells[i], new Rectangle((int)x, 1, cellWidth, Math.Min(cells[i].Height, RowHeight - 2)));
				x += cellWidth + gap;
			}
		}

		/// <summary>Moves <paramref name="control"/> only when it is elsewhere, so that a layout does not start another.</summary>
		private static void SetBounds(Control control, Rectangle bounds)
		{
			if (control.Bounds != bounds)
			{
				control.Bounds = bounds;
			}
		}

		/// <summary>A row of column titles over the rows of <paramref name="titles"/> and <paramref name="weights"/>.</summary>
		internal static Control CreateHeader(string[] titles, float[] weights)
		{
			Panel header = new Panel();
			header.Height = 18;
			List<Control> labels = new List<Control>();
			foreach (string title in titles)
			{
				Label label = new Label();
				label.Text = title;
				label.TextAlign = ContentAlignment.BottomLeft;
				label.Height = 16;
				header.Controls.Add(label);
				labels.Add(label);
			}
			header.Layout += delegate { Arrange(header, captionWidth + gap, labels, weights); };
			return header;
		}

		/// <summary>Adds a field to the row, <paramref name="weight"/> wide.</summary>
		protected void AddField(Control field, ITextFieldCoordinator coordinator, float weight)
		{
			this.cells.Add(field);
			this.weights.Add(weight);
			this.coordinators.Add(coordinator);
			this.row.Controls.Add(field);
			this.ArrangeRow();
		}

		/// <summary>
		/// Notes the proxy the fields now edit: the fields let it go when it is disposed. Null:
		/// the fields edit nothing.
		/// </summary>
		protected void Bind(object proxy)
		{
			if (this.boundProxy != null)
			{
				this.boundProxy.Disposed -= this.BoundProxy_Disposed;
			}
			this.boundProxy = proxy as ParamProxy;
			if (this.boundProxy != null)
			{
				this.boundProxy.Disposed += this.BoundProxy_Disposed;
			}
			if (proxy == null)
			{
				foreach (ITextFieldCoordinator coordinator in this.coordinators)
				{
					coordinator.Proxy = null;
				}
			}
		}

		private void ArrangeRow()
		{
			SetBounds(this.caption, new Rectangle(0, 1, captionWidth, RowHeight - 2));
			Arrange(this.row, captionWidth + gap, this.cells, this.weights);
		}

		private void BoundProxy_Disposed(object sender, EventArgs e)
		{
			this.Bind(null);
		}

		private void Row_Clicked(object sender, EventArgs e)
		{
			EventHandler handler = this.Clicked;
			if (handler != null)
			{
				handler(this, EventArgs.Empty);
			}
		}
	}
}

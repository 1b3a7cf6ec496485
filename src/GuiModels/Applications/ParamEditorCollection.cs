using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Agilent.BELDEREX.GuiModels.Composition;

namespace Agilent.BELDEREX.GuiModels.Applications
{
	/// <summary>
	/// The rows of a parameter list, one editor per parameter, shown top down in their order. One
	/// row at a time is selected, by the user's click; it stays selected when it is moved.
	/// </summary>
	/// <typeparam name="TEditor">The editor of a row.</typeparam>
	/// <typeparam name="TProxy">What an editor edits.</typeparam>
	public class ParamEditorCollection<TEditor, TProxy> : IEnumerable<TEditor>
		where TEditor : ParamEditorBase
	{
		private readonly Control host;
		private readonly Func<TProxy, TEditor> create;
		private readonly Func<int, string> captionOf;
		private readonly List<TEditor> editors = new List<TEditor>();

		/// <param name="host">The scrolling panel that shows the rows.</param>
		/// <param name="create">Makes the editor of a parameter.</param>
		/// <param name="captionOf">The caption of the row at an index.</param>
		internal ParamEditorCollection(Control host, Func<TProxy, TEditor> create, Func<int, string> captionOf)
		{
			this.host = host;
			this.create = create;
			this.captionOf = captionOf;
			// Layout comes after every change of the host's size, its scroll bars included.
			this.host.Layout += delegate { this.Arrange(); };
		}

		/// <summary>Raised after an editor has been added, with the editor.</summary>
		public event ParamEditEventHandler EditorAdded;

		/// <summary>Raised after the user clicked a row, which is selected then.</summary>
		public event ParamEditEventHandler Item_Clicked;

		public int Count
		{
			get { return this.editors.Count; }
		}

		public TEditor this[int index]
		{
			get { return this.editors[index]; }
		}

		/// <summary>The indices of the selected rows.</summary>
		public int[] SelectedIndices
		{
			get
			{
				List<int> indices = new List<int>();
				for (int i = 0; i < this.editors.Count; i++)
				{
					if (this.editors[i].Selected)
					{
						indices.Add(i);
					}
				}
				return indices.ToArray();
			}
		}

		/// <summary>Adds a row at the end that edits <paramref name="proxy"/>.</summary>
		public TEditor Add(TProxy proxy)
		{
			TEditor editor = this.create(proxy);
			editor.Clicked += this.Editor_Clicked;
			this.editors.Add(editor);
			this.host.Controls.Add(editor.Control);
			this.Arrange();
			ParamEditEventHandler handler = this.EditorAdded;
			if (handler != null)
			{
				handler(this, new ParamEditEventArgs(editor));
			}
			return editor;
		}

		/// <summary>Removes the row at <paramref name="index"/> and lets its editor go.</summary>
		public void RemoveAt(int index)
		{
			TEditor editor = this.editors[index];
			this.editors.RemoveAt(index);
			editor.Clicked -= this.Editor_Clicked;
			this.host.Controls.Remove(editor.Control);
			editor.Dispose();
			this.Arrange();
		}

		/// <summary>Moves the row at <paramref name="from"/> to <paramref name="to"/>; the rows between shift by one.</summary>
		public void MoveTo(int from, int to)
		{
			TEditor editor = this.editors[from];
			this.editors.RemoveAt(from);
			this.editors.Insert(to, editor);
			this.Arrange();
		}

		public IEnumerator<TEditor> GetEnumerator()
		{
			return this.editors.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}

		/// <summary>Places the rows top down in their order and names them by their position.</summary>
		private void Arrange()
		{
			ScrollableControl scrolling = this.host as ScrollableControl;
			Point origin = scrolling != null ? scrolling.AutoScrollPosition : Point.Empty;
			int width = this.host.ClientSize.Width;
			// Rows that overflow bring a vertical scroll bar, which the rows must leave room for.
			if (scrolling != null && !scrolling.VerticalScroll.Visible
				&& this.editors.Count * ParamEditorBase.RowHeight > this.host.ClientSize.Height)
			{
				width -= SystemInformation.VerticalScrollBarWidth;
			}
			for (int i = 0; i < this.editors.Count; i++)
			{
				Control row = this.editors[i].Control;
				Rectangle bounds = new Rectangle(origin.X, origin.Y + i * ParamEditorBase.RowHeight, width, ParamEditorBase.RowHeight);
				if (row.Bounds != bounds)
				{
					row.Bounds = bounds;
				}
				this.editors[i].Caption = this.captionOf(i);
			}
		}

		private void Editor_Clicked(object sender, EventArgs e)
		{
			foreach (TEditor editor in this.editors)
			{
				editor.Selected = ReferenceEquals(editor, sender);
			}
			ParamEditEventHandler handler = this.Item_Clicked;
			if (handler != null)
			{
				handler(this, new ParamEditEventArgs((IParamEditorUI)sender));
			}
		}
	}
}

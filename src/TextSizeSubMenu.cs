/*
 * Builds the WinForms menu items for picking a text size: one item per named relative size, then a
 * "Fixed Point" item whose children are point sizes from a fixed list. Clicking a named item
 * stores that size in RelativeSize, while clicking a point size sets RelativeSize to Empty and
 * stores the number in FixedPoint. Both click paths then raise Selected, which is seeded in the
 * constructor with a no-op handler so raising it never meets a null delegate. The owner shows the
 * items returned by MenuItems and disposes this object, which disposes those items.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;

namespace Agilent.BELDEREX.Analysis.Operation
{
	/// <summary>
	/// context sub-menu to support changing text size.
	/// </summary>
	public class TextSizeSubMenu : IDisposable
	{
		#region Static Elements

		private const string fixedPointMenuItemText = "&Fixed Point...";

		/// <summary>
		/// set of predefined fixed point candidates.
		/// </summary>
		private static readonly int[] fixedPointCandidates
			= new int[] { 6, 7, 8, 9, 10, 11, 12, 14, 16, 18, 20 };

		#endregion

		private ArrayList menuItems;

		private RelativeTextSize relativeSize;

		private float fixedPoint;

		private EventHandler selected;

		/// <summary>cstr
		/// </summary>
		public TextSizeSubMenu()
		{
			this.menuItems = new ArrayList();
			RelativeTextSize[] sizes = RelativeTextSize.EnumerateAll();
			for (int i = 0; i < sizes.Length; ++i)
			{
				// Empty is left out of the named items because it marks fixed-point mode, which
				// only FixedPointItem_Click sets.
				if (sizes[i].Equals(RelativeTextSize.Empty)) { continue; }
				MenuItem item = new MenuItem(sizes[i].ToString());
				item.Click += new EventHandler(this.Item_Click);
				this.menuItems.Add(item);
			}
			MenuItem fixedPointItem = new MenuItem(fixedPointMenuItemText);
			for (int i = 0; i < TextSizeSubMenu.fixedPointCandidates.Length; ++i)
			{
				MenuItem item = new MenuItem(fixedPointCandidates[i].ToString());
				item.Click +=new EventHandler(this.FixedPointItem_Click);
				fixedPointItem.MenuItems.Add(item);
			}
			this.menuItems.Add(fixedPointItem);
			this.relativeSize = RelativeTextSize.Medium;
			this.selected += new EventHandler(Fallback);
		}

		/// <summary>dstr
		/// </summary>
		~TextSizeSubMenu()
		{
			// The finalizer passes false, so the menu items, which are managed objects, are not
			// touched from the finalizer thread.
			this.Dispose(false);
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <param name="disposing">
		/// true when called from Dispose().
		/// false when called from dstr.
		/// </param>
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				foreach (IDisposable item in this.menuItems)
				{
					item.Dispose();
				}
				this.menuItems.Clear();
			}
		}

		public MenuItem[] MenuItems
		{
			// Returns a new array on each call; after Dispose has cleared the list, it returns an
			// empty array.
			get { return (MenuItem[])this.menuItems.ToArray(typeof(MenuItem)); }
		}

		public RelativeTextSize RelativeSize
		{
			get { return this.relativeSize; }
			set { this.relativeSize = value; }
		}

		public float FixedPoint
		{
			get { return this.fixedPoint; }
			set { this.fixedPoint = value; }
		}

		public event EventHandler Selected
		{
			add { this.selected += value; }
			remove { this.selected -= value; }
		}

		protected void OnSelected()
		{
			this.selected(this, EventArgs.Empty);
		}

		private static void Fallback(object sender, EventArgs e)
		{}

		private void Item_Click(object sender, EventArgs e)
		{
			// The item text came from ToString in the constructor, so it is parsed back into a
			// size here.
			this.relativeSize = RelativeTextSize.FromSizeName(((MenuItem)sender).Text);
			this.OnSelected();
		}

		private void FixedPointItem_Click(object sender, EventArgs e)
		{
			this.relativeSize = RelativeTextSize.Empty;
			// The candidates are whole numbers, so the item text parses as an int; for example
			// "12" gives FixedPoint 12.0. Until a point item is clicked, FixedPoint stays 0.
			this.fixedPoint = int.Parse(((MenuItem)sender).Text);
			this.OnSelected();
		}
	} // class declaration
} // namespace declaration

/*
 * Wraps a ColorSubMenu as a context menu: the submenu's items are added to this menu, and the
 * Color property and Selected event pass straight through to the submenu.
 */
using System;
using System.Windows.Forms;

namespace Agilent.BELDEREX.Analysis.Operation
{
	public class ColorContextMenu : ContextMenu
	{
		private ColorSubMenu subMenu;

		public ColorContextMenu()
		{
			this.subMenu = new ColorSubMenu();
			this.MenuItems.AddRange(this.subMenu.MenuItems);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Disposing the submenu also disposes its items, which are the same objects this
				// menu shows.
				this.subMenu.Dispose();
			}

			base.Dispose (disposing);
		}

		public System.Drawing.Color Color
		{
			get
			{
				return this.subMenu.Color;
			}
			set
			{
				this.subMenu.Color = value;
			}
		}

		public event EventHandler Selected
		{
			add
			{
				this.subMenu.Selected += value;
			}
			remove
			{
				this.subMenu.Selected -= value;
			}
		}
	}
}

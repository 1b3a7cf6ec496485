/*
 * Context menu whose entries come from a PointerShapeSubMenu. It passes Shape and the Selected
 * event through to that sub-menu and disposes the sub-menu along with itself.
 */
using System;
using System.Windows.Forms;

using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;

namespace Agilent.BELDEREX.Analysis.Operation
{
	public class PointerShapeContextMenu : ContextMenu
	{
		private PointerShapeSubMenu subMenu;
		
		public PointerShapeContextMenu() {
			subMenu = new PointerShapeSubMenu();
			this.MenuItems.AddRange(subMenu.MenuItems);
		}
		
		protected override void Dispose(bool disposing) {
			if (disposing) {
				subMenu.Dispose();
			}
			base.Dispose (disposing);
		}
		
		public PointerShape Shape {
			get { return subMenu.Shape; }
			set { subMenu.Shape = value; }
		}
		
		public event EventHandler Selected {
			add { subMenu.Selected += value; }
			remove { subMenu.Selected -= value; }
		}
	}
}

/*
 * Builds one menu item per pointer shape and tracks which shape is chosen. Clicking an item stores
 * its shape and then raises Selected, so handlers read the new Shape. The default is FilledCircle.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;

namespace Agilent.BELDEREX.Analysis.Operation
{
	public class PointerShapeSubMenu : IDisposable
	{
		private ArrayList menuItems;
		private PointerShape shape;
		
		private event EventHandler selected;
		private static void Fallback(object sender, EventArgs e) {}
		
		public PointerShapeSubMenu() {
			menuItems = new ArrayList();
			foreach (PointerShape shape in PointerShape.EnumerateAll()) {
				PointerShapeMenuItem item = new PointerShapeMenuItem(shape);
				item.Click += new EventHandler (this.Item_Click);
				menuItems.Add(item);
			}
			this.shape = PointerShape.FilledCircle;
			// The no-op handler lets OnSelected run without a null check when there are no
			// subscribers.
			this.selected = new EventHandler (PointerShapeSubMenu.Fallback);
		}
		
		~PointerShapeSubMenu() {
			Dispose (false);
		}
		
		public void Dispose() {
			Dispose (true);
			GC.SuppressFinalize(this);
		}
		
		protected virtual void Dispose(bool disposing) {
			if (disposing) {
				foreach (IDisposable item in menuItems)
					item.Dispose();	
				// After disposal the list is empty, so MenuItems returns an empty array.
				menuItems.Clear();
			}
		}
		
		public MenuItem[] MenuItems {
			get { return (MenuItem[]) menuItems.ToArray (typeof (MenuItem)); }
		}
		
		public PointerShape Shape {
			get { return this.shape; }
			set { this.shape = value; }
		}
		
		public event EventHandler Selected {
			add { selected = (EventHandler) Delegate.Combine (selected, value); }
			remove { selected = (EventHandler) Delegate.Remove (selected, value); }
		}
		
		protected void OnSelected() {
			this.selected (this, EventArgs.Empty);
		}
		
		private void Item_Click(object sender, EventArgs e) {
			// The sender is always one of the items built in the constructor, since only they are
			// hooked to this handler.
			this.shape = ((PointerShapeMenuItem) sender).Shape;
			OnSelected();
		}
	}
}

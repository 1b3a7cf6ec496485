/*
 * Builds a right-click menu for a graph pointer with three entries: a Shape item whose children
 * come from a PointerShapeSubMenu, a description toggle, and Delete. Callers subscribe through the
 * three events, which forward straight to the submenu or to the menu items, and read the chosen
 * shape and the toggle state back through the two properties.
 */
using System;
using System.Windows.Forms;
using PointerShape = global::Agilent.BELDEREX.Analysis.Methods.ServiceInterface.PointerShape;
using Message = Agilent.BELDEREX.Nls.AnalysisOperationMessages;

namespace Agilent.BELDEREX.Analysis.Operation
{
	/// <summary>
	/// Context menu for a graph pointer.
	/// </summary>
	public class GraphPointerContextMenu : ContextMenu
	{
		private const string shapeMenuText = "&Shape";
		private const string descriptionShowText = "Show &Description";
		private const string descriptionHideText = "Hide &Description";
		private const string deleteMenuText = "De&lete";
		private MenuItem shapeMenuItem;
		private MenuItem descriptionVisibleMenuItem;
		private MenuItem deleteMenuItem;
		private PointerShapeSubMenu shapeSubMenu;

		public GraphPointerContextMenu()
		{
			this.shapeMenuItem = new MenuItem( GraphPointerContextMenu.shapeMenuText );
			this.shapeSubMenu = new PointerShapeSubMenu();
			// The submenu's items are placed under the Shape entry, while ShapeSelected and Shape
			// keep talking to the submenu object itself.
			this.shapeMenuItem.MenuItems.AddRange( this.shapeSubMenu.MenuItems );
			// The caption starts as the hide text, so DescriptionVisibleOn reads false until it is
			// set.
			this.descriptionVisibleMenuItem = new MenuItem( GraphPointerContextMenu.descriptionHideText );
			this.deleteMenuItem = new MenuItem( GraphPointerContextMenu.deleteMenuText );
			this.MenuItems.AddRange( new MenuItem[] { this.shapeMenuItem, this.descriptionVisibleMenuItem, this.deleteMenuItem } );
		}

		protected override void Dispose( bool disposing )
		{
			// The submenu object is owned here and released only on an explicit dispose.
			if( disposing )
				this.shapeSubMenu.Dispose();
			base.Dispose ( disposing );
		}

		public event EventHandler ShapeSelected
		{
			add
			{
				this.shapeSubMenu.Selected += value;
			}
			remove
			{
				this.shapeSubMenu.Selected -= value;
			}
		}

		public event EventHandler DescriptionVisibleSelected
		{
			add
			{
				this.descriptionVisibleMenuItem.Click += value;
			}
			remove
			{
				this.descriptionVisibleMenuItem.Click -= value;
			}
		}

		public event EventHandler DeleteSelected
		{
			add
			{
				this.deleteMenuItem.Click += value;
			}
			remove
			{
				this.deleteMenuItem.Click -= value;
			}
		}

		public PointerShape Shape
		{
			get
			{
				return this.shapeSubMenu.Shape;
			}
		}

		public bool DescriptionVisibleOn
		{
			get
			{
				// No separate flag is kept: the state is true exactly when the caption equals the
				// show text.
				return this.descriptionVisibleMenuItem.Text.Equals( GraphPointerContextMenu.descriptionShowText );
			}
			set
			{
				this.descriptionVisibleMenuItem.Text = value ? GraphPointerContextMenu.descriptionShowText : GraphPointerContextMenu.descriptionHideText;
			}
		}
	}
}

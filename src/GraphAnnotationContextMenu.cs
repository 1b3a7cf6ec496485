/*
 * Builds a right-click menu for a graph annotation with seven top-level entries: edit mode, text
 * size, font, text color, background color, frame toggle and delete. The size, font and both color
 * entries are filled with the items of their own submenu objects. Those objects are kept in fields
 * so the chosen value can be read back later. Each public event hands its subscriptions straight
 * to a menu item's Click or a submenu's Selected event. The matching read-only property reads that
 * submenu's current value, so a handler reads the property once its event fires.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;


namespace Agilent.BELDEREX.Analysis.Operation
{
	public class GraphAnnotationContextMenu : ContextMenu
	{
		private const string editMenuText = "&Edit Mode";
		private const string sizeMenuText = "&Size";
		private const string fontMenuText = "&Font";
		private const string foreColorMenuText = "Text &Color";
		private const string backColorMenuText = "&Background Color";
		private const string frameShowMenuText = "Show &Frame";
		private const string frameHideMenuText = "Hide &Frame";
		private const string deleteMenuText = "De&lete";
		
		private MenuItem editMenuItem;
		private MenuItem sizeMenuItem;
		private MenuItem fontMenuItem;
		private MenuItem foreColorMenuItem;
		private MenuItem backColorMenuItem;
		private MenuItem frameVisibleMenuItem;
		private MenuItem deleteMenuItem;

		/// <summary>
		/// Each submenu object stays in use after its items are moved into this menu, since the
		/// value properties below read from it.
		/// </summary>
		private TextSizeSubMenu textSizeSubMenu;
		private FontSubMenu fontSubMenu;
		private ColorSubMenu foreColorSubMenu;
		private ColorSubMenu backColorSubMenu;

		public GraphAnnotationContextMenu()
		{
			editMenuItem = new MenuItem(editMenuText);

			sizeMenuItem = new MenuItem(sizeMenuText);
			textSizeSubMenu = new TextSizeSubMenu();
			sizeMenuItem.MenuItems.AddRange(textSizeSubMenu.MenuItems);

			fontMenuItem = new MenuItem(fontMenuText);
			fontSubMenu = new FontSubMenu();
			fontMenuItem.MenuItems.AddRange(fontSubMenu.MenuItems);

			foreColorMenuItem = new MenuItem(foreColorMenuText);
			foreColorSubMenu = new ColorSubMenu();
			foreColorMenuItem.MenuItems.AddRange(foreColorSubMenu.MenuItems);

			backColorMenuItem = new MenuItem(backColorMenuText);
			backColorSubMenu = new ColorSubMenu();
			backColorMenuItem.MenuItems.AddRange(backColorSubMenu.MenuItems);

			// Starts with the hide label, so FrameVisibleOn reads false until it is set.
			frameVisibleMenuItem = new MenuItem(frameHideMenuText);

			deleteMenuItem = new MenuItem(deleteMenuText);

			// Array order is the on-screen order of the entries.
			this.MenuItems.AddRange(new MenuItem[] {editMenuItem,
													   sizeMenuItem,
													   fontMenuItem,
													   foreColorMenuItem,
													   backColorMenuItem,
													   frameVisibleMenuItem,
													   deleteMenuItem});
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// The submenu objects are not items of this menu, so they are disposed here rather
				// than by the base class.
				backColorSubMenu.Dispose();
				foreColorSubMenu.Dispose();
				fontSubMenu.Dispose();
				textSizeSubMenu.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// No handler list is stored here; adding or removing a handler attaches it directly to the
		/// underlying item, so the sender passed to handlers is that item, not this menu.
		/// </summary>
		public event EventHandler EditSelected
		{
			add { editMenuItem.Click += value; }
			remove { editMenuItem.Click -= value; }
		}

		public event EventHandler SizeSelected
		{
			add { textSizeSubMenu.Selected += value; }
			remove { textSizeSubMenu.Selected -= value; }
		}

		public event EventHandler FontSelected
		{
			add { fontSubMenu.Selected += value; }
			remove { fontSubMenu.Selected -= value; }
		}

		public event EventHandler ForeColorSelected
		{
			// The two color entries use separate ColorSubMenu instances, so a text color choice
			// does not change BackColor.
			add { foreColorSubMenu.Selected += value; }
			remove { foreColorSubMenu.Selected -= value; }
		}

		public event EventHandler BackColorSelected
		{
			add { backColorSubMenu.Selected += value; }
			remove { 
				backColorSubMenu.Selected -= value; }
		}

		public event EventHandler FrameVisibleSelected
		{
			add { frameVisibleMenuItem.Click += value; }
			remove { frameVisibleMenuItem.Click -= value; }
		}

		public event EventHandler DeleteSelected
		{
			add { deleteMenuItem.Click += value; }
			remove { deleteMenuItem.Click -= value; }
		}

		public RelativeTextSize RelativeSize
		{
			get { return textSizeSubMenu.RelativeSize; }
		}

		public float FixedPoint
		{
			get { return textSizeSubMenu.FixedPoint; }
		}

		public string FontName
		{
			get { return fontSubMenu.FontName; }
		}

		public Color ForeColor
		{
			get { return foreColorSubMenu.Color; }	
		}

		public Color BackColor
		{
			get { return backColorSubMenu.Color; }	
		}

		/// <summary>
		/// The label text is the only state for this flag: true sets the show-frame label and false
		/// the hide label. The getter compares the label with the show text, so after setting true
		/// it returns true.
		/// </summary>
		public bool FrameVisibleOn
		{
			set
			{
				if (true == value)
				{
					frameVisibleMenuItem.Text = frameShowMenuText;
				}
				else
				{
					frameVisibleMenuItem.Text = frameHideMenuText;
				}
			}

			get
			{ 				
				return frameVisibleMenuItem.Text.Equals(frameShowMenuText);
			}
		}
	}
}

using System;
using System.Windows.Forms;
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;

namespace Agilent.BELDEREX.Analysis.Operation
{
	/// <summary>
	/// context menu to support adjusting text size.
	/// </summary>
	public class TextSizeContextMenu : ContextMenu
	{
		/// sub-menu providing the text size items.
		private TextSizeSubMenu subMenu;

		public TextSizeContextMenu()
		{
			this.subMenu = new TextSizeSubMenu();

			// The same MenuItem objects owned by the sub-menu are added here, so the sub-menu
			// keeps handling their clicks and state.
			this.MenuItems.AddRange(this.subMenu.MenuItems);
		}

		/// <summary>procedures of releasing resources.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				subMenu.Dispose();
			}
			base.Dispose (disposing);
		}

		/// <summary>
		/// Reads and writes go straight to the sub-menu; this menu holds no text size state of its
		/// own.
		/// </summary>
		public RelativeTextSize RelativeSize
		{
			get { return this.subMenu.RelativeSize; }
			set { this.subMenu.RelativeSize = value; }
		}

		public float FixedPoint
		{
			get { return this.subMenu.FixedPoint; }
			set { this.subMenu.FixedPoint = value; }
		}

		public event EventHandler Selected
		{
			add { this.subMenu.Selected += value; }
			remove { this.subMenu.Selected -= value; }
		}
	} // class declaration
} // namespace declaration

/*
 * Context menu whose top-level items are the font-family items built by one FontSubMenu. FontName
 * and the Selected event pass straight through to that submenu, which updates the name when an
 * item is clicked. Disposing the menu also disposes the submenu and its items.
 */
using System;
using System.Windows.Forms;

namespace Agilent.BELDEREX.Analysis.Operation
{
	/// <summary>
	/// インストールされているすべてのフォントファミリを選択可能にするメニューコントロール
	/// </summary>
	public class FontContextMenu : ContextMenu
	{
		// サブサブメニューの制御処理を委譲する
		private FontSubMenu subMenu;

		public FontContextMenu()
		{
			// サブメニュー（メニューアイテムをもっているメニューアイテム）を追加する
			this.subMenu = new FontSubMenu();
			this.MenuItems.AddRange(this.subMenu.MenuItems);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				this.subMenu.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Properties
		public string FontName
		{
			get { return this.subMenu.FontName; }
			set
			{
				this.subMenu.FontName = value;
			}
		}
		#endregion

		#region Events
		public event EventHandler Selected
		{
			add { this.subMenu.Selected += value; }
			remove { this.subMenu.Selected -= value; }
		}
		#endregion
	}
}

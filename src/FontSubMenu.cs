/*
 * Builds one menu item for each installed font family that offers at least one of the requested
 * styles, which default to Regular, and tracks the chosen family name. Clicking an item stores its
 * text as FontName and raises Selected. Dispose(true) disposes every item and empties the list;
 * the finalizer path releases nothing, because items are only released when disposing is true.
 */
using System;
using System.Drawing;
using System.Drawing.Text;
using System.Collections;
using System.Windows.Forms;

namespace Agilent.BELDEREX.Analysis.Operation
{
	/// <summary>
	/// インストールされているすべてのフォントファミリを列挙したフォント名選択用コントロール。
	/// 選択時の処理をイベントハンドラで提供し、選択状態を保持する。
	/// </summary>
	public class FontSubMenu : IDisposable
	{
		#region Fields
		private const string defaultFontName = "Tahoma";

		private ArrayList menuItems;

		private string fontName;

		private EventHandler selected;
		#endregion // Fields

		#region Event handling
		private static void Fallback(object sender, EventArgs e) { }
		#endregion // Event handling

		#region Constructors
		public FontSubMenu() : this(new FontStyle[] { FontStyle.Regular })
		{
		}
		public FontSubMenu(params FontStyle[] styleFilter)
		{
			// まずはメニューアイテムを生成し保持場所を確保する。
			this.menuItems = new ArrayList();

			// フォントを列挙し、メニューアイテム保持場所にメニューアイテムを格納する。
			using (InstalledFontCollection collection = new InstalledFontCollection())
			{
				foreach (FontFamily family in collection.Families)
				{
					// The break stops at the first available style, so a family that matches
					// several filter styles still gets only one item. An empty filter yields no
					// items.
					foreach (FontStyle fs in styleFilter)
					{
						if (family.IsStyleAvailable(fs) == true)
						{
							MenuItem menuItem = new MenuItem(family.Name);
							menuItem.Click += new EventHandler(Item_Click);
							this.menuItems.Add(menuItem);
							break;
						}
					}
				}
			}

			// FontName starts as Tahoma whether or not that family was listed. Setting FontName
			// later neither checks the value against the items nor raises Selected.
			this.fontName = defaultFontName;
			this.selected = new EventHandler(Fallback);
		}

		~FontSubMenu()
		{
			Dispose(false);
		}
		#endregion // Constructors

		#region Public methods
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				foreach (IDisposable menuItem in this.menuItems)
				{
					menuItem.Dispose();
				}
				this.menuItems.Clear();
			}
		}
		#endregion // Public methods

		#region Properties
		/// <summary>
		/// メニュー項目を参照する
		/// </summary>
		public MenuItem[] MenuItems
		{
			// Returns a new array on each call, but the MenuItem objects in it are the ones this
			// class owns and disposes.
			get { return (MenuItem[])this.menuItems.ToArray(typeof(MenuItem)); }
		}

		/// <summary>
		/// 現在選択されているフォント名を参照する。
		/// </summary>
		public string FontName
		{
			get { return this.fontName; }
			set
			{
				this.fontName = value;
			}
		}
		#endregion // Properties

		#region Events
		public event EventHandler Selected
		{
			add { this.selected += value; }
			remove { this.selected -= value; }
		}
		protected void OnSelected()
		{
			// selected starts as the private no-op Fallback, which callers cannot remove, so it
			// can be invoked without a null check.
			this.selected(this, EventArgs.Empty);
		}
		#endregion

		#region Event handlers
		/// <summary>
		/// メニューアイテムクリック時の処理：文字列をキャッシュしなおし，SelectEventを発生させる
		/// </summary>
		private void Item_Click(object sender, EventArgs e)
		{
			// The sender is treated as one of the items created in the constructor, whose Text is
			// the family name.
			this.fontName = ((MenuItem)sender).Text;
			OnSelected();
		}
		#endregion // Event handlers
	}
}

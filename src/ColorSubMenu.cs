/*
 * Builds the menu items for picking a colour: one ColorMenuItem per preset, a separator, and a
 * Customize entry that opens a ColorDialog. This class owns the items and disposes them, while
 * menus such as ColorContextMenu add the same item objects to themselves through MenuItems. A
 * preset click or a closed dialog first stores the colour in Color and then raises Selected, so
 * handlers should read Color inside the event.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections;

namespace Agilent.BELDEREX.Analysis.Operation
{
	public class ColorSubMenu: IDisposable
	{
		/// <summary>
		/// The first entry, Color.Empty, is drawn as (Transparent) by ColorMenuItem; the others are
		/// opaque RGB presets.
		/// </summary>
		private static readonly Color[] typicalColors = new Color[] 
	{
		Color.Empty, /* transparent */
		Color.FromArgb(000,	000,	000),
		Color.FromArgb(000,	000,	120),
		Color.FromArgb(128,	050,	000),
		Color.FromArgb(000,	090,	000),
		Color.FromArgb(060,	040,	020),
		Color.FromArgb(128,	000,	000),
		Color.FromArgb(128,	100,	000),
		Color.FromArgb(075,	000,	115),
		Color.FromArgb(000,	085,	075),
		Color.FromArgb(160,	160,	255),
		Color.FromArgb(255,	208,	160),
		Color.FromArgb(192,	255,	192),
		Color.FromArgb(224,	208,	176),
		Color.FromArgb(255,	192,	192),
		Color.FromArgb(255,	255,	208),
		Color.FromArgb(240,	192,	255),
		Color.FromArgb(200,	255,	255),
		Color.FromArgb(192,	192,	192),
		Color.FromArgb(255,	255,	255),
	};

		private ArrayList menuItems;
		private Color color;
		private EventHandler selected;
		const string customizeMenuItemText = "&Customize...";

		/// <summary>
		/// Subscribed from the start, so selected is never null when OnSelected invokes it, even
		/// with no outside handlers.
		/// </summary>
		private static void Fallback(object sender, EventArgs e)
		{
		}

		public ColorSubMenu()
		{
			menuItems = new ArrayList();
			for (int i = 0; i < typicalColors.Length; i++)
			{
				ColorMenuItem item = new ColorMenuItem(typicalColors[i]);
				item.Click += new EventHandler(Item_Click);
				menuItems.Add(item);
			}

			{
				MenuItem item = new MenuItem();
				item.Text = "-";
				menuItems.Add(item);
			}

			{
				MenuItem item = new MenuItem(customizeMenuItemText);
				item.Click += new EventHandler(CustomizeItem_Click);
				menuItems.Add(item);
			}

			// Starting colour until a preset or the dialog sets another.
			color = Color.White;
			selected = new EventHandler(Fallback);
		}

		~ColorSubMenu()
		{
			this.Dispose(false);
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				// The separator and Customize entries are disposed here too, since every entry in
				// the list is a MenuItem.
				foreach (IDisposable target in menuItems)
				{
					target.Dispose();
				}

				menuItems.Clear();
			}
		}

		public MenuItem[] MenuItems
		{
			get
			{
				// Returns a new array of the same item objects on each call.
				return (MenuItem[])menuItems.ToArray(typeof(MenuItem));
			}
		}

		public System.Drawing.Color Color
		{
			get
			{
				return this.color;
			}
			set
			{
				this.color = value;
			}
		}

		public event EventHandler Selected
		{
			add
			{
				this.selected += value;
			}
			remove
			{
				this.selected -= value;
			}
		}

		protected void OnSelected()
		{
			selected(this, EventArgs.Empty);
		}

		private void Item_Click(object sender, EventArgs e)
		{
			color = ((ColorMenuItem)sender).Color;
			OnSelected();
		}

		private void CustomizeItem_Click(object sender, EventArgs e)
		{
			using (ColorDialog colorDialog = new ColorDialog())
			{
				colorDialog.Color = color;
				colorDialog.ShowDialog();
				color = colorDialog.Color;
			}

			// Raised after the dialog closes, whichever way it was closed, with Color already set
			// to the dialog's colour.
			OnSelected();
		}


	}
}

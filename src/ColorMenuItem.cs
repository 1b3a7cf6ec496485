/*
 * Owner-drawn menu item that shows one colour as a swatch, or the word (Transparent) for
 * Color.Empty. It measures itself at a fixed 60 by 16 and exposes its colour read-only for click
 * handlers to read.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Agilent.BELDEREX.Analysis.Operation
{
	public class ColorMenuItem : MenuItem
	{
		private static readonly Size itemSize = new Size(60, 16);
		const string transparentText = "(Transparent)";
		const string transparentFont = "Tahoma";
		const float transparentFontSize = 9f;
		private Color color;

		public ColorMenuItem(Color color)
		{
			this.color = color;
			this.OwnerDraw = true;
			this.DrawItem += new DrawItemEventHandler(ColorMenuItem_DrawItem);
			this.MeasureItem += new MeasureItemEventHandler(ColorMenuItem_MeasureItem);
		}

		private void ColorMenuItem_DrawItem(object sender, DrawItemEventArgs e)
		{
			// Color.Empty stands for no colour, so centred text is drawn in place of a swatch.
			if (color.Equals(Color.Empty))
			{
				using (Font font = new Font(transparentFont, transparentFontSize))
				{
					using (StringFormat format = new StringFormat())
					{
						format.Alignment = StringAlignment.Center;
						e.Graphics.DrawString(transparentText, font, Brushes.Black, e.Bounds, format);
					}
				}
			}
			else
			{
				using (Brush brush = new SolidBrush(color))
				{
					// With 60x16 bounds at the origin, the fill is (1,3,58,10) and the border
					// (0,2,59,12). DrawRectangle covers one extra pixel right and below, so the
					// outline sits just outside the fill.
					Rectangle colorRect = new Rectangle
						(e.Bounds.Left + 1, e.Bounds.Top + 3, e.Bounds.Width - 2, e.Bounds.Height - 6);
					Rectangle bkcolorRect = new Rectangle
						(e.Bounds.Left, e.Bounds.Top + 2, e.Bounds.Width - 1, e.Bounds.Height - 4);

					e.Graphics.FillRectangles(brush, new Rectangle[] { colorRect });
					e.Graphics.DrawRectangle(Pens.Black, bkcolorRect);
				}
			}
		}

		public System.Drawing.Color Color
		{
			get
			{
				return this.color;
			}
		}

		private void ColorMenuItem_MeasureItem(object sender, MeasureItemEventArgs e)
		{
			// Sizes come from the shared static itemSize, so every colour entry measures the same.
			e.ItemWidth = itemSize.Width;
			e.ItemHeight = itemSize.Height;
		}
	}
}

/*
 * Owner-drawn menu entry that shows one pointer shape. Measuring gives it a fixed 36 by 24 size.
 * Drawing paints the background, then hands the shape, a foreground pen and brush, and a centred
 * 16 by 16 box to a DrawPredicate, which picks the matching draw or fill method.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;

namespace Agilent.BELDEREX.Analysis.Operation
{
	public class PointerShapeMenuItem : MenuItem
	{
		private static readonly Size itemSize = new Size (36, 24);
		private static readonly Size pointerSize = new Size (16, 16);
		private PointerShape shape;
		
		public PointerShapeMenuItem(PointerShape shape) {
			this.shape = shape;
			OwnerDraw = true;
			this.DrawItem += new DrawItemEventHandler(PointerShapeMenuItem_DrawItem);
			this.MeasureItem += new MeasureItemEventHandler(PointerShapeMenuItem_MeasureItem);
		}
		
		public PointerShape Shape {get { return this.shape; }}
		
		private void PointerShapeMenuItem_DrawItem(object sender, DrawItemEventArgs e) {
			using (SolidBrush backBrush = new SolidBrush (Color.Empty)) {
				backBrush.Color = e.BackColor;
				e.Graphics.FillRectangle(backBrush, e.Bounds);
				// The brush is switched to the foreground colour before drawing, so filled shapes
				// come out in the text colour.
				backBrush.Color = e.ForeColor;
				using (Pen pen = new Pen(e.ForeColor))
				{
					// Centres the box using integer division. Example: bounds 0 to 36 wide and 0
					// to 24 high give a centre of (18, 12) and a box from (10, 4) to (26, 20).
					RectangleF rect = RectangleF.FromLTRB (
					  (e.Bounds.Left + e.Bounds.Right) / 2 - pointerSize.Width / 2,		// " / 2" is intentional.
					  (e.Bounds.Top + e.Bounds.Bottom) / 2 - pointerSize.Height / 2,		// " / 2" is intentional.
					  (e.Bounds.Left + e.Bounds.Right) / 2 + pointerSize.Width / 2,		// " / 2" is intentional.
					  (e.Bounds.Top + e.Bounds.Bottom) / 2 + pointerSize.Height / 2);		// " / 2" is intentional.
					  
					// Builds the table from all ten shapes to their draw methods for each paint
					// and disposes it afterwards. A shape missing from the table throws
					// ArgumentException.
					using (PointerShapeTransform.DrawPredicate predicate 
					  = new PointerShapeTransform.DrawPredicate (
					    new PointerShapeTransform.DrawPredicate.Method (RenderablePointerEntry.DrawCircle),
					    new PointerShapeTransform.DrawPredicate.Method (RenderablePointerEntry.FillCircle),
					    new PointerShapeTransform.DrawPredicate.Method (RenderablePointerEntry.DrawUpTriangle),
					    new PointerShapeTransform.DrawPredicate.Method (RenderablePointerEntry.FillUpTriangle),
					    new PointerShapeTransform.DrawPredicate.Method (RenderablePointerEntry.DrawDownTriangle),
					    new PointerShapeTransform.DrawPredicate.Method (RenderablePointerEntry.FillDownTriangle),
					    new PointerShapeTransform.DrawPredicate.Method (RenderablePointerEntry.DrawSquare),
					    new PointerShapeTransform.DrawPredicate.Method (RenderablePointerEntry.FillSquare),
					    new PointerShapeTransform.DrawPredicate.Method (RenderablePointerEntry.DrawDiamond),
					    new PointerShapeTransform.DrawPredicate.Method (RenderablePointerEntry.FillDiamond))) {
						predicate.Predicate (this.shape, e.Graphics, pen, backBrush, rect);
					}
				}
			}
		}
		
		private void PointerShapeMenuItem_MeasureItem(object sender, MeasureItemEventArgs e) {
			e.ItemWidth = PointerShapeMenuItem.itemSize.Width;
			e.ItemHeight = PointerShapeMenuItem.itemSize.Height;
		}
	}
}

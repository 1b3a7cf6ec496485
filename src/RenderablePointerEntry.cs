/*
 * Draws a small marker of a chosen shape centred on a point, enlarged when highlighted and framed
 * when selected. UpdateBounds builds a fixed 8 by 8 box around the transformed point, adds 8 on
 * each side when the marker is selected, and stores the mapped-back result in Bounds. Render draws
 * from the stored box, so UpdateBounds should run first and again after a move, a transform change
 * or a selection change. The ten public static draw and fill methods share one signature, so
 * Render can pass them all to a DrawPredicate, which is given the shape.
 */
namespace Agilent.BELDEREX.Analysis.Operation
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;

    public class RenderablePointerEntry
    {
        private const float selectionFrameWidthOnDevice = 8f;
        private PointerShape shape;
        private PointF location;
        private Color color;
        private bool visible;
        private bool selected;
        private RectangleF bounds;
        private RectangleF boundsOnDevice;
        /// <summary>
        /// The marker size is fixed in transformed space, whatever the scale, and UpdateBounds
        /// centres it on the point.
        /// </summary>
        private static readonly SizeF sizeOnDevice = new SizeF(8f, 8f);

        public RenderablePointerEntry(PointerShape shape, PointF location, Color color)
        {
            this.shape = shape;
            this.location = location;
            this.color = color;
            this.visible = true;
            this.selected = false;
            this.bounds = RectangleF.Empty;
            this.boundsOnDevice = RectangleF.Empty;
        }

        /// <summary>
        /// This sets the caller's brush and pen to this entry's colour and leaves them that way
        /// after the call.
        /// </summary>
        public void Render(Graphics g, SolidBrush brush, Pen pen, Color canvasBackColor)
        {
            Throw.ForNullArgs(new object[] { g, brush, pen });
            if (this.visible)
            {
                brush.Color = this.color;
                pen.Color = this.color;
                // The predicate is built from the ten static methods as draw and fill pairs for
                // circle, up triangle, down triangle, square and diamond. The using block disposes
                // it after its one Predicate call.
                using (PointerShapeTransform.DrawPredicate predicate = new PointerShapeTransform.DrawPredicate(new PointerShapeTransform.DrawPredicate.Method(RenderablePointerEntry.DrawCircle), new PointerShapeTransform.DrawPredicate.Method(RenderablePointerEntry.FillCircle), new PointerShapeTransform.DrawPredicate.Method(RenderablePointerEntry.DrawUpTriangle), new PointerShapeTransform.DrawPredicate.Method(RenderablePointerEntry.FillUpTriangle), new PointerShapeTransform.DrawPredicate.Method(RenderablePointerEntry.DrawDownTriangle), new PointerShapeTransform.DrawPredicate.Method(RenderablePointerEntry.FillDownTriangle), new PointerShapeTransform.DrawPredicate.Method(RenderablePointerEntry.DrawSquare), new PointerShapeTransform.DrawPredicate.Method(RenderablePointerEntry.FillSquare), new PointerShapeTransform.DrawPredicate.Method(RenderablePointerEntry.DrawDiamond), new PointerShapeTransform.DrawPredicate.Method(RenderablePointerEntry.FillDiamond)))
                {
                    RectangleF boundsOnDevice = this.boundsOnDevice;
                    float penWidth = pen.Width;
                    if (this.Highlight)
                    {
                        // For the 8 by 8 box both values are 8 * 0.5 / 2 = 2. A box at (96, 46)
                        // therefore becomes (94, 44) and 10 by 10: it grows by 2 up and to the
                        // left, while its right and bottom edges stay where they were.
                        float width = boundsOnDevice.Height * 0.5f / 2f;
                        float height = boundsOnDevice.Height * 0.5f / 2f;
                        boundsOnDevice = new RectangleF(boundsOnDevice.X - width, boundsOnDevice.Y - height, boundsOnDevice.Width + width, boundsOnDevice.Height + height);
                        // This changes the caller's pen. The original width is put back once the
                        // shape has been drawn.
                        pen.Width = pen.Width * 2f;
                    }
                    predicate.Predicate(this.shape, g, pen, brush, boundsOnDevice);
                    pen.Width = penWidth;
                }
                if (this.selected)
                {
                    // The frame is built from the unhighlighted box, so highlighting does not
                    // change it.
                    SelectionFrame.Draw(g, true, Rectangle.Round(this.FitRectToSelectionOnDevice(this.boundsOnDevice)), Rectangle.Round(this.boundsOnDevice), canvasBackColor);
                }
            }
        }

        /// <summary>
        /// This only draws the outline. The brush parameter is there to match the delegate
        /// signature, as the pen is in the Fill methods.
        /// </summary>
        public static void DrawCircle(Graphics g, Pen pen, Brush brush, RectangleF rect)
        {
            g.DrawEllipse(pen, rect);
        }

        /// <summary>
        /// The four corners are the midpoints of the rectangle's left, top, right and bottom sides.
        /// </summary>
        public static void DrawDiamond(Graphics g, Pen pen, Brush brush, RectangleF rect)
        {
            PointF[] points = new PointF[] { new PointF(rect.Left, (rect.Top + rect.Bottom) / 2f), new PointF((rect.Left + rect.Right) / 2f, rect.Top), new PointF(rect.Right, (rect.Top + rect.Bottom) / 2f), new PointF((rect.Left + rect.Right) / 2f, rect.Bottom) };
            g.DrawPolygon(pen, points);
        }

        /// <summary>
        /// The base runs along the top edge and the tip sits at the bottom centre. DrawUpTriangle
        /// is the mirror image.
        /// </summary>
        public static void DrawDownTriangle(Graphics g, Pen pen, Brush brush, RectangleF rect)
        {
            PointF[] points = new PointF[] { new PointF(rect.Left, rect.Top), new PointF((rect.Left + rect.Right) / 2f, rect.Bottom), new PointF(rect.Right, rect.Top) };
            g.DrawPolygon(pen, points);
        }

        public static void DrawSquare(Graphics g, Pen pen, Brush brush, RectangleF rect)
        {
            g.DrawRectangles(pen, new RectangleF[] { rect });
        }

        public static void DrawUpTriangle(Graphics g, Pen pen, Brush brush, RectangleF rect)
        {
            PointF[] points = new PointF[] { new PointF(rect.Left, rect.Bottom), new PointF((rect.Left + rect.Right) / 2f, rect.Top), new PointF(rect.Right, rect.Bottom) };
            g.DrawPolygon(pen, points);
        }

        public static void FillCircle(Graphics g, Pen pen, Brush brush, RectangleF rect)
        {
            g.FillEllipse(brush, rect);
        }

        public static void FillDiamond(Graphics g, Pen pen, Brush brush, RectangleF rect)
        {
            PointF[] points = new PointF[] { new PointF(rect.Left, (rect.Top + rect.Bottom) / 2f), new PointF((rect.Left + rect.Right) / 2f, rect.Top), new PointF(rect.Right, (rect.Top + rect.Bottom) / 2f), new PointF((rect.Left + rect.Right) / 2f, rect.Bottom) };
            g.FillPolygon(brush, points);
        }

        public static void FillDownTriangle(Graphics g, Pen pen, Brush brush, RectangleF rect)
        {
            PointF[] points = new PointF[] { new PointF(rect.Left, rect.Top), new PointF((rect.Left + rect.Right) / 2f, rect.Bottom), new PointF(rect.Right, rect.Top) };
            g.FillPolygon(brush, points);
        }

        public static void FillSquare(Graphics g, Pen pen, Brush brush, RectangleF rect)
        {
            g.FillRectangle(brush, rect);
        }

        public static void FillUpTriangle(Graphics g, Pen pen, Brush brush, RectangleF rect)
        {
            PointF[] points = new PointF[] { new PointF(rect.Left, rect.Bottom), new PointF((rect.Left + rect.Right) / 2f, rect.Top), new PointF(rect.Right, rect.Bottom) };
            g.FillPolygon(brush, points);
        }

        public void UpdateBounds(Transform transform)
        {
            PointF tf = transform.TransformPoint(this.location);
            // A transformed point of (100, 50) gives the box (96, 46, 8, 8).
            this.boundsOnDevice = new RectangleF(tf.X - (sizeOnDevice.Width / 2f), tf.Y - (sizeOnDevice.Height / 2f), sizeOnDevice.Width, sizeOnDevice.Height);
            RectangleF onDevice = this.boundsOnDevice;
            if (this.selected)
            {
                onDevice = this.FitRectToSelectionOnDevice(this.boundsOnDevice);
            }
            // When the marker is selected, that box becomes (88, 38, 24, 24) before it is mapped
            // back, so Bounds covers the selection frame.
            this.bounds = transform.InvertRectangle(onDevice);
        }

        /// <summary>
        /// Each side moves out by 8, so width and height each grow by 16.
        /// </summary>
        private RectangleF FitRectToSelectionOnDevice(RectangleF rect)
        {
            rect.X -= 8f;
            rect.Y -= 8f;
            rect.Width += 16f;
            rect.Height += 16f;
            return rect;
        }

        public PointerShape Shape
        {
            get { return this.shape; }
            set { this.shape = value; }
        }

        public PointF Location
        {
            get { return this.location; }
            set { this.location = value; }
        }

        public Color Color
        {
            get { return this.color; }
            set { this.color = value; }
        }

        public bool Visible
        {
            get { return this.visible; }
            set { this.visible = value; }
        }

        public bool Selected
        {
            get { return this.selected; }
            set { this.selected = value; }
        }

        public RectangleF Bounds
        {
            get { return this.bounds; }
        }

        /// <summary>
        /// Only Render reads this. Changing it needs no UpdateBounds call, because Bounds never
        /// includes the enlargement.
        /// </summary>
        public bool Highlight { get; set; }
    }
}

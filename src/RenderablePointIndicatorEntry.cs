/*
 * Keeps a line between two points, draws it in the inverse of the canvas background colour, and
 * tests whether a rectangle touches a thin band around it. UpdateBounds must run before Render,
 * because Render draws the transformed end points that UpdateBounds stores, and those start at
 * 0,0. Bounds holds one box spanning the untransformed points.
 */
namespace Agilent.BELDEREX.Analysis.Operation
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    public class RenderablePointIndicatorEntry
    {
        private const float normalizedBoundsWidth = 0.02f;
        private PointF point1;
        private PointF point2;
        private Color color;
        private bool visible;
        private PointF point1OnDevice;
        private PointF point2OnDevice;
        private RectangleF[] bounds;

        public RenderablePointIndicatorEntry(PointF point1, PointF point2, Color color)
        {
            this.point1 = point1;
            this.point2 = point2;
            this.color = color;
            this.visible = true;
            this.point1OnDevice = PointF.Empty;
            this.point2OnDevice = PointF.Empty;
            this.bounds = new RectangleF[0];
        }

        public void Render(Graphics g, Pen pen, Control canvas)
        {
            Throw.ForNullArgs(new object[] { g, pen });
            if (this.visible)
            {
                // XOR with 0xffffff flips the red, green and blue bits and keeps alpha, so a white
                // background (FFFFFFFF) gives a black line (FF000000). The color field is not used
                // here.
                pen.Color = Color.FromArgb(canvas.BackColor.ToArgb() ^ 0xffffff);
                g.DrawLine(pen, this.point1OnDevice, this.point2OnDevice);
            }
        }

        public void UpdateBounds(Transform transform)
        {
            // The box is built from the raw points, not the transformed ones, so Bounds is in the
            // same space as Point1 and Point2.
            this.bounds = new RectangleF[] { RectangleF.FromLTRB(Math.Min(this.point1.X, this.point2.X), Math.Min(this.point1.Y, this.point2.Y), Math.Max(this.point1.X, this.point2.X), Math.Max(this.point1.Y, this.point2.Y)) };
            this.point1OnDevice = transform.TransformPoint(this.point1);
            this.point2OnDevice = transform.TransformPoint(this.point2);
        }

        /// <summary>
        /// The rectangle is compared with point1 and point2 directly, so it must be in their
        /// untransformed space. CreateParallel makes two lines from the line through the points,
        /// one with +0.02 and one with -0.02.
        /// </summary>
        public bool IntersectsWith(RectangleF rect)
        {
            LinearFunction function = new LinearFunction(this.point1, this.point2);
            LinearFunction function2 = function.CreateParallel(0.02f);
            PointF[] points = new PointF[] { new PointF(rect.Left, rect.Top), new PointF(rect.Right, rect.Top), new PointF(rect.Left, rect.Bottom), new PointF(rect.Right, rect.Bottom) };
            LinearFunction function3 = function.CreateParallel(-0.02f);
            float num = function3.Evaluate(points[0]);
            float num2 = function2.Evaluate(points[0]);
            // A product of zero or less means the two Evaluate values differ in sign or one is
            // zero. The code takes that as the corner lying between the two parallels, so the
            // rectangle counts as touching.
            if ((num * num2) <= 0f)
            {
                return true;
            }
            for (int i = 1; i < points.Length; i++)
            {
                float num4 = function3.Evaluate(points[i]);
                float num5 = function2.Evaluate(points[i]);
                // Each corner also gets the band test. A sign change on the -0.02 line between the
                // first corner and this one counts as the rectangle reaching across that line.
                if (((num4 * num5) <= 0f) || ((num * num4) <= 0f))
                {
                    return true;
                }
            }
            return false;
        }

        public PointF Point1
        {
            get { return this.point1; }
            set { this.point1 = value; }
        }

        public PointF Point2
        {
            get { return this.point2; }
            set { this.point2 = value; }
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

        public RectangleF[] Bounds
        {
            get { return this.bounds; }
        }
    }
}

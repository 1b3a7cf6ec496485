/*
 * Places a text label at a point and draws it, with no selection state, no minimum size, and a
 * guard against a non-finite position. UpdateBounds measures the text at the transformed location
 * and stores the mapped-back rectangle in Bounds. GetBounds does the same work but returns the
 * rectangle instead of storing it. UpdateBoundsLocation moves the last measured rectangle without
 * measuring again, and Render draws into whatever rectangle those calls left.
 */
namespace Agilent.BELDEREX.Analysis.Operation
{
    using System.Drawing;
    using System.Windows.Forms;

    public class RenderablePointerLabelEntry
    {
        private const string defaultFontName = "Tahoma";
        private string text;
        private PointF location;
        private Color foreColor;
        private float fontSize;
        private string fontName;
        private bool visible;
        private StringFormat format;
        private RectangleF bounds;
        private RectangleF textBoundsOnDevice;

        public RenderablePointerLabelEntry(string text, PointF location, Color foreColor, float fontSize)
        {
            this.text = text;
            this.location = location;
            this.foreColor = foreColor;
            this.fontSize = fontSize;
            this.fontName = "Tahoma";
            this.visible = true;
            this.format = StringFormat.GenericDefault;
            this.bounds = RectangleF.Empty;
            this.textBoundsOnDevice = RectangleF.Empty;
        }

        public void Render(Graphics g, Font font, SolidBrush foreBrush)
        {
            Throw.ForNullArgs(new object[] { g, font, foreBrush });
            // A location that the transform turned into NaN or infinity is skipped instead of
            // drawn.
            if (this.visible && !this.OutOfRange(this.textBoundsOnDevice.Location))
            {
                foreBrush.Color = this.foreColor;
                SizeF size = g.MeasureString(this.text, font, this.textBoundsOnDevice.Location, this.format);
                // Only a width change replaces the rectangle, and then with the measured size at
                // the stored location.
                if (size.Width != this.textBoundsOnDevice.Width)
                {
                    this.textBoundsOnDevice = new RectangleF(this.textBoundsOnDevice.Location, size);
                }
                g.DrawString(this.text, font, foreBrush, this.textBoundsOnDevice, this.format);
            }
        }

        public RectangleF GetBounds(Graphics g, Font font, Transform transform)
        {
            PointF tf = transform.TransformPoint(this.location);
            SizeF ef = g.MeasureString(this.text, font, tf, this.format);
            // The measured size is used as it is, with no minimum applied.
            this.textBoundsOnDevice = new RectangleF(tf.X, tf.Y, ef.Width, ef.Height);
            RectangleF rect = transform.InvertRectangle(this.textBoundsOnDevice);
            return rect;
        }

        /// <summary>
        /// Returns true when either coordinate is NaN or positive or negative infinity. Finite
        /// values of any size pass.
        /// </summary>
        private bool OutOfRange(PointF point)
        {
            return float.IsNaN(point.X) || float.IsNaN(point.Y) || float.IsInfinity(point.X) || float.IsInfinity(point.Y);
        }

        public void UpdateBoundsLocation(Transform transform)
        {
            PointF tf = transform.TransformPoint(this.location);
            // This keeps the size from the last measuring call. Before any such call, that size is
            // zero by zero.
            this.textBoundsOnDevice = new RectangleF(tf, this.textBoundsOnDevice.Size);
            this.bounds = transform.InvertRectangle(this.textBoundsOnDevice);
        }

        public void UpdateBounds(Graphics g, Font font, Transform transform)
        {
            PointF tf = transform.TransformPoint(this.location);
            SizeF ef = g.MeasureString(this.text, font, tf, this.format);
            this.textBoundsOnDevice = new RectangleF(tf.X, tf.Y, ef.Width, ef.Height);
            // Bounds is exactly the mapped-back text box, with no margin added.
            this.bounds = transform.InvertRectangle(this.textBoundsOnDevice);
        }

        public string Text
        {
            get { return this.text; }
            set { this.text = value; }
        }

        public PointF Location
        {
            get { return this.location; }
            set { this.location = value; }
        }

        public Color ForeColor
        {
            get { return this.foreColor; }
            set { this.foreColor = value; }
        }

        public float FontSize
        {
            get { return this.fontSize; }
            set { this.fontSize = value; }
        }

        public string FontName
        {
            get { return this.fontName; }
        }

        public bool Visible
        {
            get { return this.visible; }
            set { this.visible = value; }
        }

        public RectangleF Bounds
        {
            get { return this.bounds; }
        }
    }
}

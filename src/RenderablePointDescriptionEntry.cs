/*
 * Positions a text label at a point, draws it, and keeps a rectangle around it. The bounds calls
 * pass the location through the transform's TransformPoint and measure the text there, with a
 * minimum of 30 by 10. When the entry is selected they also add 10 on each side, then map the
 * result back with InvertRectangle. UpdateBounds stores that result in Bounds, while GetBounds
 * returns it and leaves Bounds alone. Both refresh textBoundsOnDevice, which Render and
 * UpdateBoundsLocation reuse, so one of them should run first.
 */
namespace Agilent.BELDEREX.Analysis.Operation
{
    using System;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;

    public class RenderablePointDescriptionEntry
    {
        private const float selectionFrameWidthOnDevice = 10f;
        private const string defaultFontName = "Tahoma";
        private string text;
        private PointF location;
        private Color foreColor;
        private float fontSize;
        private string fontName;
        private bool visible;
        private bool selected;
        private StringFormat format;
        private RectangleF bounds;
        private RectangleF textBoundsOnDevice;
        /// <summary>
        /// This is the floor for the measured size, so short text still gets a usable box: a
        /// measured 12 by 8 becomes 30 by 10.
        /// </summary>
        private static readonly SizeF minimumSizeOnDevice = new SizeF(30f, 10f);

        public RenderablePointDescriptionEntry(string text, PointF location, Color foreColor, float fontSize)
        {
            this.text = text;
            this.location = location;
            this.foreColor = foreColor;
            this.fontSize = fontSize;
            this.fontName = "Tahoma";
            this.visible = true;
            this.selected = false;
            this.format = StringFormat.GenericDefault;
            this.bounds = RectangleF.Empty;
            this.textBoundsOnDevice = RectangleF.Empty;
        }

        /// <summary>
        /// Nothing is drawn when the entry is hidden. The text goes into textBoundsOnDevice as the
        /// last bounds call left it. Before any such call, that rectangle is empty and sits at 0,0.
        /// </summary>
        public void Render(Graphics g, Font font, SolidBrush foreBrush, Color canvasBackColor)
        {
            Throw.ForNullArgs(new object[] { g, font, foreBrush, canvasBackColor });
            if (this.visible)
            {
                SizeF size = g.MeasureString(this.text, font, this.textBoundsOnDevice.Location, this.format);
                // Measuring again here picks up changes to the text or font since the last bounds
                // call. Only a width change triggers the update, which then takes the measured
                // size as it is, without the 30 by 10 floor.
                if (size.Width != this.textBoundsOnDevice.Width)
                {
                    this.textBoundsOnDevice = new RectangleF(this.textBoundsOnDevice.Location, size);
                }
                foreBrush.Color = this.foreColor;
                g.DrawString(this.text, font, foreBrush, this.textBoundsOnDevice, this.format);
                if (this.selected)
                {
                    // The selection frame gets both the widened rectangle and the text rectangle,
                    // each rounded to whole pixels.
                    SelectionFrame.Draw(g, true, Rectangle.Round(this.FitRectToSelectionOnDevice(this.textBoundsOnDevice)), Rectangle.Round(this.textBoundsOnDevice), canvasBackColor);
                }
            }
        }

        /// <summary>
        /// This does the same work as UpdateBounds, but returns the mapped-back rectangle and
        /// leaves Bounds unchanged. textBoundsOnDevice is still overwritten.
        /// </summary>
        public RectangleF GetBounds(Graphics g, Font font, Transform transform)
        {
            PointF tf = transform.TransformPoint(this.location);
            SizeF ef = g.MeasureString(this.text, font, tf, this.format);
            this.textBoundsOnDevice = new RectangleF(tf.X, tf.Y, Math.Max(ef.Width, minimumSizeOnDevice.Width), Math.Max(ef.Height, minimumSizeOnDevice.Height));
            RectangleF onDevice = this.textBoundsOnDevice;
            if (this.selected)
            {
                onDevice = this.FitRectToSelectionOnDevice(this.textBoundsOnDevice);
            }
            return transform.InvertRectangle(onDevice);
        }

        /// <summary>
        /// This moves the stored rectangle to the newly transformed location but keeps its last
        /// measured size, so it needs no Graphics or font. It fits a transform change that leaves
        /// the text and font alone.
        /// </summary>
        public void UpdateBoundsLocation(Transform transform)
        {
            PointF tf = transform.TransformPoint(this.location);
            this.textBoundsOnDevice = new RectangleF(tf.X, tf.Y, this.textBoundsOnDevice.Width, this.textBoundsOnDevice.Height);
            RectangleF onDevice = this.textBoundsOnDevice;
            if (this.selected)
            {
                onDevice = this.FitRectToSelectionOnDevice(this.textBoundsOnDevice);
            }
            this.bounds = transform.InvertRectangle(onDevice);
        }

        public void UpdateBounds(Graphics g, Font font, Transform transform)
        {
            PointF tf = transform.TransformPoint(this.location);
            SizeF ef = g.MeasureString(this.text, font, tf, this.format);
            this.textBoundsOnDevice = new RectangleF(tf.X, tf.Y, Math.Max(ef.Width, minimumSizeOnDevice.Width), Math.Max(ef.Height, minimumSizeOnDevice.Height));
            RectangleF onDevice = this.textBoundsOnDevice;
            if (this.selected)
            {
                onDevice = this.FitRectToSelectionOnDevice(this.textBoundsOnDevice);
            }
            this.bounds = transform.InvertRectangle(onDevice);
        }

        /// <summary>
        /// The rectangle grows by 10 on every side, so (100, 50, 40, 12) becomes (90, 40, 60, 32).
        /// The parameter is a struct copy, so the caller's rectangle is not changed.
        /// </summary>
        private RectangleF FitRectToSelectionOnDevice(RectangleF rect)
        {
            rect.X -= 10f;
            rect.Y -= 10f;
            rect.Width += 20f;
            rect.Height += 20f;
            return rect;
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

        public bool Selected
        {
            get { return this.selected; }
            set { this.selected = value; }
        }

        public RectangleF Bounds
        {
            get { return this.bounds; }
        }
    }
}

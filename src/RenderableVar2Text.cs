using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Agilent.BELDEREX.Nls;

namespace Agilent.BELDEREX.Analysis.Operation
{
    /// <summary>
    /// Represents text display on rendered image that works as a label of one single point.
    /// </summary>
    public class RenderableVar2Text : RenderableText
    {
        /// <summary>Represents label with empty text. This field is ready only.</summary>
        public static readonly RenderableVar2Text Empty;
        /// <summary>Default font name.</summary>
        private const string DEFAULT_FONTNAME = "Tahoma";
        /// <summary>Default font size.</summary>
        private const float DEFAULT_FONTSIZE = 8F;

        private PointF targetPoint;

        /// <summary>
        /// Initializes the <see cref="RenderableVar2Text"/> class.
        /// </summary>
        static RenderableVar2Text()
        {
            Empty = new RenderableVar2Text();
        }

        /// <summary>
        /// Gets the point at which data is atsigned.
        /// </summary>
        /// <value>The target point.</value>
        public PointF TargetPoint
        {
            get { return this.targetPoint; }
            set { this.targetPoint = value; }
        }

        /// <summary>
        /// Gets plot data.
        /// </summary>
        public PointF[] Plot
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the index of plot.
        /// </summary>
        /// <value>The index of the plot.</value>
        public int PlotIndex
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the order.
        /// </summary>
        /// <value>The order.</value>
        public int Order
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the var2 value.
        /// </summary>
        /// <value>The var2 value.</value>
        public double Var2Value
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether [shows guideline].
        /// </summary>
        /// <value><c>true</c> if [shows guideline]; otherwise, <c>false</c>.</value>
        public bool ShowsGuideLine
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the location index.
        /// </summary>
        /// <value>The location index.</value>
        public int LocationIndex
        {
            get;
            set;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RenderableText"/> class.
        /// </summary>
        public RenderableVar2Text()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RenderableText"/> class ;
        /// using the specified parameters.
        /// </summary>
        public RenderableVar2Text(string text, PointF plotLocation, RenderingArea area,
            StringAlignment horizontalAlignment, StringAlignment verticalAlignment, float maxWidth, TextRenderDirection direction) 
            : base(text, plotLocation, area, horizontalAlignment, verticalAlignment, maxWidth, direction)
        {
            // The target point starts at the given plot location and is later moved to the nearest
            // visible point of the plot by SetLocation.
            this.targetPoint = plotLocation;
            this.LocationIndex = 0;
        }

        /// <summary>
        /// Formats the text.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <returns>Formatted text.</returns>
        public static string FormatText(string text)
        {
            // Everything after the last digit is treated as the unit suffix and kept unchanged,
            // while trailing zeros are stripped from the numeric part. For example, "1.500V" gives
            // "1.5V" and "2.000mA" gives "2mA". Text without a decimal fraction is kept as it is.
            string buffer = "";
            string tempUnitString = "";
            string formatedText = "";
            for (int i = text.Length - 1; i >= 0; i--)
            {
                if (('0' <= text[i]) && (text[i] <= '9'))
                {
                    buffer = text.Substring(0, i + 1);
                    tempUnitString = text.Substring(i + 1);
                    break;
                }
            }
            // Only the zeros of a decimal fraction are stripped: an integer such as "100" or an
            // exponent such as "1E0" keeps its digits.
            if (buffer.IndexOf('.') < 0 || buffer.IndexOfAny(new char[] { 'E', 'e' }) >= 0)
            {
                return text;
            }
            for (int j = buffer.Length - 1; j >= 0; j--)
            {
                if (buffer[j] == '0')
                {
                    continue;
                }
                if (buffer[j] == '.')
                {
                    // A trailing decimal point is removed along with the zeros, so "3.0" gives "3"
                    // and not "3.".
                    formatedText = buffer.Substring(0, j);
                    break;
                }
                else
                {
                    formatedText = buffer.Substring(0, j + 1);
                    break;
                }
            }
            // This is reached only when the numeric part is all zeros, as in "0" or "00". The
            // untrimmed digits are kept so that the label never loses its number.
            if (formatedText == "")
            {
                formatedText = buffer;
            }

            return (formatedText + tempUnitString);
        }

        /// <summary>
        /// Renders all.
        /// </summary>
        /// <param name="g">The graphics.</param>
        public override void RenderAll(Graphics g)
        {
            base.RenderAll(g);

            // The base class has already rendered the text by the time this runs, so this check
            // guards only the guide-line drawing.
            Throw.ForNull(g);

            // A hidden label draws no guide line.
            if (!this.visible)
                return;

            // The label location and the target point are both mapped through the same transform,
            // so that they can be compared with ScaledBounds in the same space.
            PointF locationForGuide = new PointF(this.location.X, this.location.Y);
            PointF targetPointConsidered = new PointF(this.targetPoint.X, this.targetPoint.Y);
            this.transform.ApplyToPoints(ref locationForGuide);
            this.transform.ApplyToPoints(ref targetPointConsidered);
            // The canvas transform is captured so that whatever the guide-line drawing changes on
            // it is put back for the renderables drawn after this one.
            Matrix oldTransform = g.Transform;
            try
            {
                if (ShowsGuideLine == true)
                {
                    using (Pen borderPen = new Pen(this.color, 1F))
                    {
                        // The guide line starts at the middle of the label edge that faces the
                        // target. The left or right edge is chosen when the target lies beside the
                        // label horizontally. Otherwise the bottom or top edge is used, at its
                        // horizontal centre.
                        if (this.ScaledBounds.Right < targetPointConsidered.X)
                        {
                            locationForGuide.X = this.ScaledBounds.Right;
                            locationForGuide.Y = this.ScaledBounds.Top + this.ScaledBounds.Height / 2;
                        }
                        else if (this.ScaledBounds.Left > targetPointConsidered.X)
                        {
                            locationForGuide.X = this.ScaledBounds.Left;
                            locationForGuide.Y = this.ScaledBounds.Top + this.ScaledBounds.Height / 2;
                        }
                        else
                        {
                            locationForGuide.X = this.ScaledBounds.Left + this.ScaledBounds.Width / 2;
                            if (this.ScaledBounds.Bottom < targetPointConsidered.Y)
                            {
                                locationForGuide.Y = this.ScaledBounds.Bottom;
                            }
                            else
                            {
                                locationForGuide.Y = this.ScaledBounds.Top;
                            }
                        }

                        g.DrawLine(borderPen, locationForGuide, targetPointConsidered);
                    }
                }
            }
            finally
            {
                g.Transform = oldTransform;
            }
        }

        /// <summary>
        /// Sets the location to render. Do NOT consider the coordinate transform scale.  You can use <see cref="Location">Location</see> properties
        /// to set the location after you set the Transform with appopriate scale.
        /// </summary>
        /// <remarks>
        /// Do NOT consider the coordinate transform scale. You can use <see cref="RenderableGroup{T,U}.Location">Location</see>
        /// properties to set the location after you set the Transform with appopriate scale.
        /// </remarks>
        public override void SetLocation(PointF value)
        {
            // The base location is updated first. Then the label re-attaches to the closest point
            // of Plot, measured by straight-line distance from the new location.
            base.SetLocation(value);

            // Only points inside the visible render ratio are considered, so if none is visible
            // the target point keeps its previous value.
            double minDistance = Double.MaxValue;
            for (int i = 0; i < this.Plot.Length; i++)
            {
                double currentDistance;
                if (this.drawArea.RenderRatio.Contains(this.Plot[i]) == true)
                {
                    currentDistance = Math.Sqrt(Math.Pow(value.X - this.Plot[i].X, 2) + Math.Pow(value.Y - this.Plot[i].Y, 2));
                    // Using >= means that among equally close points the one with the highest
                    // index becomes the target.
                    if (minDistance >= currentDistance)
                    {
                        minDistance = currentDistance;
                        this.targetPoint = this.Plot[i];
                    }
                }
            }
        }
    }
}

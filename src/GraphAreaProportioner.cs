/*
 * Works out where the plot grid sits inside the graph, as fractions of the whole area, by starting
 * from a default rectangle and shrinking it for each piece of text that is shown. Axis titles,
 * tick labels and legend text each pick a delta rectangle by their font size class, while the
 * graph title and device ID take a fixed slice of height. The deltas are added field by field, so
 * the order of the adjust steps does not change the result. The graph title position also moves
 * when the legend is visible.
 */
using System;
using System.Drawing;

using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;
using Agilent.BELDEREX.GuiModels;

namespace Agilent.BELDEREX.Analysis.Operation
{
    public class GraphAreaProportioner
    {
        /// <summary>
        /// X 0.14 and Width 0.72 leave a 0.14 margin on each side; Y 0.15 and Height 0.7 leave 0.15
        /// past the far edge.
        /// </summary>
        public static readonly RectangleF DefaultRatio = new RectangleF(0.14f, 0.15f, 0.72f, 0.7f);

        /// <summary>
        /// X grows by half of what Width loses, so both side edges move in by the same amount: the
        /// largest class gives X 0.148 and Width 0.704, moving the right edge from 0.86 to 0.852.
        /// Medium and smaller classes, and fixed sizes, change nothing.
        /// </summary>
        static readonly RectangleF rectDeltaByLargestAxisTitle = new RectangleF(0.008f, 0f, -0.016f, -0.03f / 2);
        static readonly RectangleF rectDeltaByLargeAxisTitle = new RectangleF(0.004f, 0f, -0.008f, -0.02f / 2);
        static readonly RectangleF rectDeltaByMediumAxisTitle = new RectangleF(0f, 0f, 0f, 0f);
        static readonly RectangleF rectDeltaBySmallAxisTitle = new RectangleF(0f, 0f, 0f, 0f);
        static readonly RectangleF rectDeltaBySmallestAxisTitle = new RectangleF(0f, 0f, 0f, 0f);
        static readonly RectangleF rectDeltaByFixedAxisTitle = new RectangleF(0f, 0f, 0f, 0f);

        /// <summary>
        /// Tick label deltas follow the same pattern at a larger scale; only the largest and large
        /// classes shrink the area.
        /// </summary>
        static readonly RectangleF rectDeltaByLargestTickLabel = new RectangleF(0.01f, 0f, -0.02f, -0.02f / 2);
        static readonly RectangleF rectDeltaByLargeTickLabel = new RectangleF(0.005f, 0f, -0.01f, -0.01f / 2);
        static readonly RectangleF rectDeltaByMediumTickLabel = new RectangleF(0f, 0f, 0f, 0f);
        static readonly RectangleF rectDeltaBySmallTickLabel = new RectangleF(0f, 0f, 0f, 0f);
        static readonly RectangleF rectDeltaBySmallestTickLabel = new RectangleF(0f, 0f, 0f, 0f);
        static readonly RectangleF rectDeltaByFixedTickLabel = new RectangleF(0f, 0f, 0f, 0f);

        /// <summary>
        /// Legend deltas only reduce Height: 0.1 for the largest class, 0.09 for large, and 0.08
        /// for the rest and for fixed sizes.
        /// </summary>
        static readonly RectangleF rectDeltaByLargestLegendText = new RectangleF(0, 0, 0, -0.1f);
        static readonly RectangleF rectDeltaByLargeLegendText = new RectangleF(0, 0, 0, -0.09f);
        static readonly RectangleF rectDeltaByMediumLegendText = new RectangleF(0, 0, 0, -0.08f);
        static readonly RectangleF rectDeltaBySmallLegendText = new RectangleF(0, 0, 0, -0.08f);
        static readonly RectangleF rectDeltaBySmallestLegendText = new RectangleF(0, 0, 0, -0.08f);
        static readonly RectangleF rectDeltaByFixedLegendText = new RectangleF(0, 0, 0, -0.08f);

        readonly GraphPreferenceSnapshot preferenceSnapshot;
        readonly GraphRenderSet renders;

        public GraphAreaProportioner(GraphPreferenceSnapshot preferenceSnapshot, GraphRenderSet renders)
        {
            Throw.ForNullArgs(preferenceSnapshot, renders);

            this.preferenceSnapshot = preferenceSnapshot;
            this.renders = renders;
        }

        /// <summary>
        /// Starts over from DefaultRatio on every call. Example with large axis title and tick
        /// label fonts, a visible legend with a medium font, and title and device ID shown: Height
        /// 0.7 minus 0.01, 0.005, 0.08, 0.04 and 0.04 gives 0.525, X becomes 0.149 and Width 0.702.
        /// </summary>
        public RectangleF GetAdjustedGridRatio()
        {
            RectangleF rect = DefaultRatio;
            AdjustGraphAreaByAxisTitle(ref rect);
            AdjustGraphAreaByTickLabel(ref rect);
            AdjustGraphAreaByLegend(ref rect);
            AdjustGraphAreaByGraphTitle(ref rect);
            AdjustGraphAreaByDeviceID(ref rect);

            return rect;
        }

        /// <summary>
        /// Only the legend affects the title: when it is visible, Y drops by 0.18 from the default
        /// location.
        /// </summary>
        public PointF GetAdjustedTitleLocation()
        {
            PointF location = TextRenderSet.DefaultGraphTitleLocation;
            AdjustTitleLocationByLegend(ref location);
            return location;
        }

        void AdjustTitleLocationByLegend(ref PointF location)
        {
            if (renders.Legend.Visible)
            {
                location.Y -= 0.18f;
            }
        }

        /// <summary>
        /// A visible graph title takes 0.04 off Height; Y is not changed.
        /// </summary>
        private void AdjustGraphAreaByGraphTitle(ref RectangleF rect)
        {
            if (renders.Texts.TitleVisible)
            {
                rect.Height -= 0.04f;
            }
        }

        /// <summary>
        /// Sized by the larger of the axis title and scale text fonts, so large scale text alone
        /// can trigger the axis title delta as well.
        /// </summary>
        void AdjustGraphAreaByAxisTitle(ref RectangleF rect)
        {
            FontPreferenceSnapshot font = GetLargerFont(preferenceSnapshot.Text.AxisTitle, preferenceSnapshot.Text.ScaleText);
            RectangleF delta = font.RelativeSize.Equals(RelativeTextSize.Empty)
                ? GetRectDeltaByFixedAxisTitle(font.Size)
                : GetRectDeltaByRelativeAxisTitle(font.RelativeSize);

            rect.X += delta.X;
            rect.Y += delta.Y;
            rect.Width += delta.Width;
            rect.Height += delta.Height;
            return;
        }

        /// <summary>
        /// Uses the scale text font only; its delta is added on top of the axis title delta.
        /// </summary>
        private void AdjustGraphAreaByTickLabel(ref RectangleF rect)
        {
            FontPreferenceSnapshot font = preferenceSnapshot.Text.ScaleText;
            RectangleF delta = font.RelativeSize.Equals(RelativeTextSize.Empty)
                ? GetRectDeltaByFixedTickLabel(font.Size)
                : GetRectDeltaByRelativeTickLabel(font.RelativeSize);

            rect.X += delta.X;
            rect.Y += delta.Y;
            rect.Width += delta.Width;
            rect.Height += delta.Height;
            return;
        }

        /// <summary>
        /// A hidden legend takes no space, whatever its font.
        /// </summary>
        void AdjustGraphAreaByLegend(ref RectangleF rect)
        {
            if (!renders.Legend.Visible)
            {
                return;
            }

            FontPreferenceSnapshot font = preferenceSnapshot.Text.Legend;
            RectangleF delta = font.RelativeSize.Equals(RelativeTextSize.Empty)
                ? GetRectDeltaByFixedLegendText(font.Size)
                : GetRectDeltaByRelativeLegendText(font.RelativeSize);

            rect.X += delta.X;
            rect.Y += delta.Y;
            rect.Width += delta.Width;
            rect.Height += delta.Height;
            return;
        }

        /// <summary>
        /// A shown device ID takes another 0.04 off Height, the same as the graph title.
        /// </summary>
        void AdjustGraphAreaByDeviceID(ref RectangleF rect)
        {
            if (preferenceSnapshot.DeviceIdVisible)
            {
                rect.Height -= 0.04f;
            }
        }

        /// <summary>
        /// Compares relative classes first; when the larger class comes back Empty, the point sizes
        /// decide instead. Ties go to font1 in both branches, so 9 and 9 points returns font1.
        /// </summary>
        FontPreferenceSnapshot GetLargerFont(FontPreferenceSnapshot font1, FontPreferenceSnapshot font2)
        {
            RelativeTextSize size = RelativeTextSize.Larger(font1.RelativeSize, font2.RelativeSize);
            if (size.Equals(RelativeTextSize.Empty))
            {
                float largetPoint = Math.Max(font1.Size, font2.Size);
                return largetPoint == font1.Size ? font1 : font2;
            }

            return size.Equals(font1.RelativeSize) ? font1 : font2;
        }

        RectangleF GetRectDeltaByLargestAxisTitle()
        {
            return rectDeltaByLargestAxisTitle;
        }

        RectangleF GetRectDeltaByLargeAxisTitle()
        {
            return rectDeltaByLargeAxisTitle;
        }

        RectangleF GetRectDeltaByMediumAxisTitle()
        {
            return rectDeltaByMediumAxisTitle;
        }

        RectangleF GetRectDeltaBySmallAxisTitle()
        {
            return rectDeltaBySmallAxisTitle;
        }

        RectangleF GetRectDeltaBySmallestAxisTitle()
        {
            return rectDeltaBySmallestAxisTitle;
        }

        RectangleF GetRectDeltaByFixedAxisTitle(float point)
        {
            return rectDeltaByFixedAxisTitle;
        }

        /// <summary>
        /// The five getters are passed largest to smallest, and the transform returns the delta for
        /// the matching class.
        /// </summary>
        RectangleF GetRectDeltaByRelativeAxisTitle(RelativeTextSize size)
        {
            using (var predicates = new RelativeTextSizeTransform.RectanglePredicate(
                GetRectDeltaByLargestAxisTitle,
                GetRectDeltaByLargeAxisTitle,
                GetRectDeltaByMediumAxisTitle,
                GetRectDeltaBySmallAxisTitle,
                GetRectDeltaBySmallestAxisTitle))
            {
                return predicates.Predicate(size);
            }
        }

        RectangleF GetRectDeltaByLargestTickLabel()
        {
            return rectDeltaByLargestTickLabel;
        }

        RectangleF GetRectDeltaByLargeTickLabel()
        {
            return rectDeltaByLargeTickLabel;
        }

        RectangleF GetRectDeltaByMediumTickLabel()
        {
            return rectDeltaByMediumTickLabel;
        }

        RectangleF GetRectDeltaBySmallTickLabel()
        {
            return rectDeltaBySmallTickLabel;
        }

        RectangleF GetRectDeltaBySmallestTickLabel()
        {
            return rectDeltaBySmallestTickLabel;
        }

        RectangleF GetRectDeltaByFixedTickLabel(float point)
        {
            return rectDeltaByFixedTickLabel;
        }

        /// <summary>
        /// Same selection as for axis titles, using the tick label table.
        /// </summary>
        RectangleF GetRectDeltaByRelativeTickLabel(RelativeTextSize size)
        {
            using (var predicates = new RelativeTextSizeTransform.RectanglePredicate(
                GetRectDeltaByLargestTickLabel,
                GetRectDeltaByLargeTickLabel,
                GetRectDeltaByMediumTickLabel,
                GetRectDeltaBySmallTickLabel,
                GetRectDeltaBySmallestTickLabel))
            {
                return predicates.Predicate(size);
            }
        }

        RectangleF GetRectDeltaByLargestLegendText()
        {
            return rectDeltaByLargestLegendText;
        }

        RectangleF GetRectDeltaByLargeLegendText()
        {
            return rectDeltaByLargeLegendText;
        }

        RectangleF GetRectDeltaByMediumLegendText()
        {
            return rectDeltaByMediumLegendText;
        }

        RectangleF GetRectDeltaBySmallLegendText()
        {
            return rectDeltaBySmallLegendText;
        }

        RectangleF GetRectDeltaBySmallestLegendText()
        {
            return rectDeltaBySmallestLegendText;
        }

        RectangleF GetRectDeltaByFixedLegendText(float point)
        {
            return rectDeltaByFixedLegendText;
        }

        /// <summary>
        /// Same selection again, using the legend table, whose entries all reduce Height.
        /// </summary>
        RectangleF GetRectDeltaByRelativeLegendText(RelativeTextSize size)
        {
            using (var predicates = new RelativeTextSizeTransform.RectanglePredicate(
                GetRectDeltaByLargestLegendText,
                GetRectDeltaByLargeLegendText,
                GetRectDeltaByMediumLegendText,
                GetRectDeltaBySmallLegendText,
                GetRectDeltaBySmallestLegendText))
            {
                return predicates.Predicate(size);
            }
        }
    }
}

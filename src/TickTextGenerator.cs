/*
 * Turns an axis's range and tick positions into positioned label entries for drawing, for vertical
 * and horizontal axes. Labels for the range minimum and maximum are built first. The interior
 * ticks from the tick provider follow, with the provider's first and last dropped, in the order
 * the subclass's PrioritizeTicks gives. Each label gets an entry in normalized coordinates and a
 * screen rectangle. CutOutTicks keeps a label only if its rectangle overlaps none kept before it,
 * so earlier labels win. Horizontal labels are then widened into the free space between them.
 * FromAxisSetup picks the linear or logarithmic subclass, which also supplies each value's display
 * resolution.
 */
using System;
using System.Drawing;

using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;
using Agilent.BELDEREX.DataModels;

namespace Agilent.BELDEREX.Analysis.Operation
{
    public abstract class TickTextGenerator
    {
        protected ITick tick;
        private INormalizer normalizer;
        /// <summary>
        /// Range ends are read once in the constructor; a later change to the axis range needs a
        /// new generator.
        /// </summary>
        protected IQualifiedDouble minValue;
        protected IQualifiedDouble maxValue;
        protected bool fixNumber;

        /// <summary>
        /// Shown in place of a label whose value or resolution is not valid.
        /// </summary>
        private const string InvalidTickText = "------";

        private static readonly StringFormat leftTickFormat;
        private static readonly StringFormat rightTickFormat;
        private static readonly StringFormat bottomTickFormat;

        /// <summary>
        /// Vertical labels are centered both ways on their tick; bottom labels are centered
        /// horizontally and hang down from their top edge. All of them trim overflow with an
        /// ellipsis.
        /// </summary>
        static TickTextGenerator()
        {
            leftTickFormat = new StringFormat();
            leftTickFormat.Alignment = StringAlignment.Center;
            leftTickFormat.LineAlignment = StringAlignment.Center;
            leftTickFormat.Trimming = StringTrimming.EllipsisCharacter;

            rightTickFormat = new StringFormat();
            rightTickFormat.Alignment = StringAlignment.Center;
            rightTickFormat.LineAlignment = StringAlignment.Center;
            rightTickFormat.Trimming = StringTrimming.EllipsisCharacter;

            bottomTickFormat = new StringFormat();
            bottomTickFormat.Alignment = StringAlignment.Center;
            bottomTickFormat.LineAlignment = StringAlignment.Near;
            bottomTickFormat.Trimming = StringTrimming.EllipsisCharacter;
        }

        protected TickTextGenerator(IAxisSetup axis, IGraphScalePreferenceSetup scaleSetup, bool fixNumber)
        {
            tick = TickProviderSet.Create(axis, scaleSetup, fixNumber);
            normalizer = axis.Normalizer;
            var range = axis.Range;
            minValue = range.MinValue;
            maxValue = range.MaxValue;
            this.fixNumber = fixNumber;
        }


        #region Factory

        /// <summary>
        /// Returns null for a scale that is neither linear nor logarithmic, so callers must check.
        /// The logarithmic subclass does not take fixNumber.
        /// </summary>
        public static TickTextGenerator FromAxisSetup(IAxisSetup axis, IGraphScalePreferenceSetup scaleSetup, bool fixNumber)
        {
            ScaleDescriptorBase scaleType = axis.ScaleType;

            if (scaleType.IsLinear())
                return new LinearTickTextGenerator(axis, scaleSetup, fixNumber);

            if (scaleType.IsLog())
                return new CommonLogTickTextGenerator(axis, scaleSetup);

            return null;
        }

        #endregion


        #region GetTickText

        public RenderableMultiText.TextEntry[] GetVerticalTickText(Graphics g, Font scaledFont, float fontSize, float tickWidth, float tickCenterX, Transform transform)
        {
            return OptimizeVerticalTicks(ParseVerticalTicks(g, scaledFont, fontSize, transform, tickWidth, tickCenterX, leftTickFormat));
        }

        public RenderableMultiText.TextEntry[] GetHorizontalTickText(Graphics g, Font scaledFont, float fontSize, float tickTop, Transform transform)
        {
            return OptimizeHorizontalTicks(ParseHorizontalTicks(g, scaledFont, fontSize, tickTop, transform, bottomTickFormat));
        }

        /// <summary>
        /// Only the two range ends, with no overlap check and no screen transform. This gives a
        /// cheap label set when no Graphics is available.
        /// </summary>
        public RenderableMultiText.TextEntry[] GetMinimumVerticalTickText(string fontName, float fontSize, float tickWidth, float tickCenterX)
        {
            return CreateMinimumVerticalTickText(fontName, fontSize, tickWidth, tickCenterX, leftTickFormat);
        }

        RenderableMultiText.TextEntry[] CreateMinimumVerticalTickText(string fontName, float fontSize, float width, float centerX, StringFormat format)
        {
            var list = new System.Collections.ArrayList();
            var minMax = new IQualifiedDouble[] { minValue, maxValue };

            for (int i = 0; i < minMax.Length; ++i)
            {
                double value = minMax[i].Value;
                string entryText = GetFormattedTickText(minMax[i]);
                // The normalizer maps the axis value to the normalized coordinate used as the
                // label's Y position.
                var center = new PointF(centerX, (float)normalizer.Normalize(value));

                list.Add(new RenderableMultiText.TextEntry(entryText, center, width, Color.Empty, fontSize, fontName, 0f, format));
            }

            return (RenderableMultiText.TextEntry[])list.ToArray(typeof(RenderableMultiText.TextEntry));
        }

        private EntryRectInfo[] ParseVerticalTicks(Graphics g, Font scaledFont, float fontSize, Transform transform, float width, float centerX, StringFormat format)
        {
            var list = new System.Collections.ArrayList();
            // Height in device units for this Graphics; it becomes the height of every vertical
            // label's overlap rectangle.
            float fontHeight = scaledFont.GetHeight(g);

            // Min and max go first, so the overlap pass always keeps them and drops any interior
            // tick that collides with them.
            list.Add(CreateVerticalTickText(GetFormattedTickText(minValue), centerX, (float)normalizer.Normalize(minValue.Value),
                width, fontHeight, scaledFont.Name, fontSize, transform, format));
            list.Add(CreateVerticalTickText(GetFormattedTickText(maxValue), centerX, (float)normalizer.Normalize(maxValue.Value),
                width, fontHeight, scaledFont.Name, fontSize, transform, format));
            // The provider's first and last ticks are dropped; the labels at the range ends come
            // from minValue and maxValue instead.
            double[] ticks = PrioritizeTicks(TrimEnds(tick.GetTicks()));
            // Same length and order as ticks, so index i pairs a value with its position.
            double[] normalizedTicks = normalizer.Normalize(ticks);

            for (int i = 0; i < ticks.Length; ++i)
            {
                list.Add(CreateVerticalTickText(GetFormattedTickText(ticks[i]), centerX, (float)normalizedTicks[i],
                    width, fontHeight, scaledFont.Name, fontSize, transform, format));
            }

            return (EntryRectInfo[])list.ToArray(typeof(EntryRectInfo));
        }

        private EntryRectInfo[] ParseHorizontalTicks(Graphics g, Font scaledFont, float fontSize,
                                                     float tickTop, Transform transform, StringFormat format)
        {
            var list = new System.Collections.ArrayList();

            list.Add(CreateHorizontalTickText(GetFormattedTickText(minValue), (float)normalizer.Normalize(minValue.Value),
                tickTop, g, scaledFont, fontSize, transform, format));
            list.Add(CreateHorizontalTickText(GetFormattedTickText(maxValue), (float)normalizer.Normalize(maxValue.Value),
                tickTop, g, scaledFont, fontSize, transform, format));
            // Same order as the vertical case: range ends first, then interior ticks by subclass
            // priority.
            double[] ticks = PrioritizeTicks(TrimEnds(tick.GetTicks()));
            double[] normalizedTicks = normalizer.Normalize(ticks);

            for (int i = 0; i < ticks.Length; ++i)
            {
                list.Add(CreateHorizontalTickText(GetFormattedTickText(ticks[i]), (float)normalizedTicks[i],
                    tickTop, g, scaledFont, fontSize, transform, format));
            }

            return (EntryRectInfo[])list.ToArray(typeof(EntryRectInfo));
        }

        private static EntryRectInfo CreateVerticalTickText(string text, float centerX, float centerY,
                                                float width, float fontHeight, string fontName,
                                                float fontSize, Transform transform, StringFormat format)
        {
            var center = new PointF(centerX, centerY);
            return new EntryRectInfo(CreateVerticalTextEntry(text, center, width, fontSize, fontName, format),
                CreateVerticalTextRect(center, width, fontHeight, transform));
        }

        private static RenderableMultiText.TextEntry CreateVerticalTextEntry(string text, PointF center, float width,
                                                    float fontSize, string fontName, StringFormat format)
        {
            return new RenderableMultiText.TextEntry(text, center, width, Color.Empty, fontSize, fontName, 0f, format);
        }

        /// <summary>
        /// The rectangle is in screen space. The center is transformed, and the normalized width is
        /// scaled by ScaleX. For example, width 0.1 at ScaleX 500 gives 50 pixels, so left is the
        /// center minus 25. Height is already in pixels.
        /// </summary>
        private static RectangleF CreateVerticalTextRect(PointF center, float width, float fontHeight,
                                                         Transform transform)
        {
            var centerOnScreen = transform.TransformPoint(center);
            float widthOnScreen = width * transform.ScaleX;
            float left = centerOnScreen.X - widthOnScreen / 2;
            float top = centerOnScreen.Y - fontHeight / 2;
            return new RectangleF(left, top, widthOnScreen, fontHeight);
        }

        private static EntryRectInfo CreateHorizontalTickText(string text, float centerX, float topY, Graphics g,
                                              Font scaledFont, float fontSize, Transform transform, StringFormat format)
        {
            float scaleX = transform.ScaleX;
            // The cast applies before the division, so ScaleX 301.7 gives 301 and then 150. Text
            // is measured to wrap at half the on-screen width of one normalized unit.
            int measureWidth = (int)scaleX / 2;
            var textSize = g.MeasureString(text, scaledFont, measureWidth, format);
            var topCenter = new PointF(centerX, topY);

            return new EntryRectInfo(CreateHorizontalTextEntry(text, topCenter, textSize, scaleX, fontSize, scaledFont.Name, format),
                CreateHorizontalTextRect(topCenter, textSize, transform));
        }

        private static RenderableMultiText.TextEntry CreateHorizontalTextEntry(string text, PointF topCenter, SizeF textSize,
                                                    float scaleX, float fontSize, string fontName,
                                                    StringFormat format)
        {
            // Measured pixel width divided by ScaleX gives the width back in normalized units for
            // the entry.
            float width = textSize.Width / scaleX;
            return new RenderableMultiText.TextEntry(text, topCenter, width, Color.Empty, fontSize, fontName, 0f, format);
        }

        private static RectangleF CreateHorizontalTextRect(PointF topCenter, SizeF textSize, Transform transform)
        {
            var topCenterOnScreen = transform.TransformPoint(topCenter);
            // The rectangle is centered horizontally on the tick, and its top edge is at the
            // transformed tickTop.
            float left = topCenterOnScreen.X - textSize.Width / 2;

            return new RectangleF(left, topCenterOnScreen.Y, textSize.Width, textSize.Height);
        }

        #endregion


        #region OptimizeTicks

        private static RenderableMultiText.TextEntry[] OptimizeVerticalTicks(EntryRectInfo[] infoList)
        {
            return CutOutTicks(infoList);
        }

        private static RenderableMultiText.TextEntry[] OptimizeHorizontalTicks(EntryRectInfo[] infoList)
        {
            var result = CutOutTicks(infoList);
            // Widening is applied only when every surviving entry is center-aligned, because the
            // gap arithmetic assumes entries extend equally on both sides of Location.X.
            if (QueryCenteredEntries(result)) return AdjustCenteredHorizontalEntriesWidth(result);
            return result;
        }

        /// <summary>
        /// A greedy pass in input order. For example, with min at [0,10] and a tick at [5,15], the
        /// tick is dropped because min came first. Each rectangle is tested against all kept ones.
        /// </summary>
        private static RenderableMultiText.TextEntry[] CutOutTicks(EntryRectInfo[] infoList)
        {
            var rectList = new System.Collections.ArrayList(infoList.Length);
            var entryList = new System.Collections.ArrayList();

            for (int i = 0; i < infoList.Length; ++i)
            {
                var entryRect = infoList[i].Rect;
                bool IsIntersects = false;
                foreach (RectangleF rect in rectList)
                    if (entryRect.IntersectsWith(rect))
                    {
                        IsIntersects = true;
                        break;
                    }

                if (IsIntersects == false)
                {
                    rectList.Add(entryRect);
                    entryList.Add(infoList[i].Entry);
                }
            }

            return (RenderableMultiText.TextEntry[])entryList.ToArray(typeof(RenderableMultiText.TextEntry));
        }

        /// <summary>
        /// Each label grows into the free space beside it without reaching its neighbour. Take
        /// centers 0, 10 and 20 with width 4, so both gaps are 6. The first and middle labels grow
        /// by 6 to width 10. The last grows by its left gap of 6, and the middle then spans 5 to
        /// 15, touching but not crossing.
        /// </summary>
        private static RenderableMultiText.TextEntry[] AdjustCenteredHorizontalEntriesWidth(RenderableMultiText.TextEntry[] entries)
        {
            // At least two entries are needed because the first step reads sorted[1].
            if (entries.Length <= 1) return entries;

            // The returned array is in ascending X order, and entries sharing an X are reduced to
            // one.
            RenderableMultiText.TextEntry[] sorted = SortEntiresByX(entries);

            float[] additiveWidth = new float[entries.Length]; // modification sink
            additiveWidth[0] += GetMarginBetweenCenteredEntries(sorted[0], sorted[1]);

            for (int i = 1; i <= sorted.Length - 2; ++i)
            {
                float left = GetMarginBetweenCenteredEntries(sorted[i - 1], sorted[i]);
                float right = GetMarginBetweenCenteredEntries(sorted[i], sorted[i + 1]);
                float half = Math.Min(left, right) / 2;
                // The smaller gap is used, and it is split evenly across both sides of the
                // centered entry.
                additiveWidth[i] += half * 2; // space for both sides
            }

            int iLast = sorted.Length - 1;
            // The last entry takes the full gap to its left neighbour.
            additiveWidth[iLast] += GetMarginBetweenCenteredEntries(sorted[iLast - 1], sorted[iLast]);

            for (int i = 0; i < sorted.Length; ++i)
                sorted[i].Width += additiveWidth[i];
            return sorted;
        }

        /// <summary>
        /// True for an empty array too, since no entry fails the test.
        /// </summary>
        private static bool QueryCenteredEntries(RenderableMultiText.TextEntry[] entries)
        {
            foreach (var entry in entries)
                if (!entry.Format.Alignment.Equals(StringAlignment.Center))
                    return false;
            return true;
        }

        /// <summary>
        /// Uses the entries' own edges (center plus or minus half the width). An overlap counts as
        /// zero margin, so widths never shrink.
        /// </summary>
        private static float GetMarginBetweenCenteredEntries(RenderableMultiText.TextEntry left, RenderableMultiText.TextEntry right)
        {
            float leftmost = left.Location.X + left.Width / 2;
            float rightmost = right.Location.X - right.Width / 2;

            return Math.Max(rightmost - leftmost, 0);
        }

        /// <summary>
        /// SortedList orders by X ascending; an entry whose X is already present is skipped,
        /// keeping the first one seen.
        /// </summary>
        private static RenderableMultiText.TextEntry[] SortEntiresByX(RenderableMultiText.TextEntry[] entries)
        {
            var hashtable = new System.Collections.SortedList();
            foreach (var entry in entries)
                if (!hashtable.ContainsKey(entry.Location.X))
                    hashtable.Add(entry.Location.X, entry);

            var result = new RenderableMultiText.TextEntry[hashtable.Count];
            hashtable.Values.CopyTo(result, 0);
            return result;
        }

        #endregion


        #region TextFormat

        /// <summary>
        /// For the range ends the value's own qualification is used as is; no resolution is
        /// derived.
        /// </summary>
        private static string GetFormattedTickText(IQualifiedDouble value)
        {
            if (!value.Validity.Valid)
                return InvalidTickText;
            return UnitPrefixConverter.ConvertToString(value);
        }

        /// <summary>
        /// The subclass chooses the resolution for this value; its qualification is copied and only
        /// the value replaced before formatting.
        /// </summary>
        public String GetFormattedTickText(double value)
        {
            var resolution = GetResolutionFor(value);

            if (resolution.Validity.Valid)
            {
                QualifiedDouble qdOut = new QualifiedDouble(resolution);
                qdOut.Value = value;
                return UnitPrefixConverter.ConvertToString(qdOut);
            }

            return InvalidTickText;
        }


        /// <summary>
        /// Returns the ticks in the order they should claim space; ticks left out of the result get
        /// no label.
        /// </summary>
        protected abstract double[] PrioritizeTicks(double[] ticks);

        protected abstract IQualifiedDouble GetResolutionFor(double value);

        /// <summary>
        /// Arrays of two or fewer elements come back unchanged, so those ticks still get labels and
        /// the overlap pass decides whether they show.
        /// </summary>
        private static double[] TrimEnds(double[] array)
        {
            if (array.Length <= 2) return array;
            var result = new double[array.Length - 2];
            Array.Copy(array, 1, result, 0, array.Length - 2);
            return result;
        }

        #endregion

        #region HelperClass

        /// <summary>
        /// Pairs a label entry with the screen rectangle used only for the overlap test.
        /// </summary>
        class EntryRectInfo
        {
            readonly RenderableMultiText.TextEntry entry;
            readonly RectangleF rect;

            public EntryRectInfo(RenderableMultiText.TextEntry entry, RectangleF rect)
            {
                this.entry = entry;
                this.rect = rect;
            }

            /// <summary>
            /// Each access returns the result of Clone, not the stored entry, so the width changes
            /// in AdjustCenteredHorizontalEntriesWidth act on the returned objects.
            /// </summary>
            public RenderableMultiText.TextEntry Entry { get { return (RenderableMultiText.TextEntry)entry.Clone(); } }

            public RectangleF Rect { get { return rect; } }
        }

        #endregion
    }
}

/*
 * Holds an editable copy of the font settings for three kinds of graph text: axis titles, scale
 * text and legend. Each kind has a relative size, a point size and the point size's limits.
 * ReadSetup loads everything from an IGraphTextPreferenceSetup, and WriteSetup stores only the
 * relative and point sizes back. In between, the lazily built proxies route UI gets, sets, steps
 * and enumerations into the private callbacks below. A point size is editable only while its
 * relative size is Empty, which is shown to the user as the "Fixed" label.
 */
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;
using Agilent.BELDEREX.DataModels;
using Agilent.BELDEREX.GuiModels;
using Agilent.BELDEREX.GuiModels.Applications;
using System;

namespace Agilent.BELDEREX.Analysis.Operation
{
    /// <summary>
    /// Keeps one relative size, point size, minimum and maximum for each of the three text kinds;
    /// the three groups are handled by parallel, otherwise identical code.
    /// </summary>
    public class TextPreferenceEditProxy
    {
        /// <summary>
        /// Label shown in place of RelativeTextSize.Empty; the size setters turn it back into an
        /// empty name before lookup.
        /// </summary>
        private const string fixedSizeLabel = "Fixed";
        /// <summary>
        /// Offered as the point-size choice list for all three kinds, whatever limits ReadSetup
        /// loaded; only SetXxxTextPoint enforces the limits.
        /// </summary>
        private static readonly double[] textPointCandidates = { 7, 8, 9, 10, 11, 12, 14, 16, 18, 20, 22, 24 };
        /// <summary>
        /// Built on first access to the matching public property and reused afterwards.
        /// </summary>
        private DescriptorProxy axisTitleTextSizeProxy;
        private DescriptorProxy scaleTextSizeProxy;
        private DescriptorProxy legendTextSizeProxy;

        /// <summary>
        /// Created as ExtendedNumericProxy instances so that step up and step down reach the
        /// Increment/Decrement callbacks.
        /// </summary>
        private NumericProxy axisTitleTextPointProxy;
        private NumericProxy scaleTextPointProxy;
        private NumericProxy legendTextPointProxy;

        private RelativeTextSize axisTitleTextSize;
        private RelativeTextSize scaleTextSize;
        private RelativeTextSize legendTextSize;

        private float axisTitleTextPoint;
        private float scaleTextPoint;
        private float legendTextPoint;

        /// <summary>
        /// Inclusive limits used by the point setters and the step clamps; only ReadSetup and
        /// CopyValuesTo change them.
        /// </summary>
        private float minAxisTitleTextPoint;
        private float minScaleTextPoint;
        private float minLegendTextPoint;

        private float maxAxisTitleTextPoint;
        private float maxScaleTextPoint;
        private float maxLegendTextPoint;

        public TextPreferenceEditProxy()
        {
            axisTitleTextSizeProxy = null;
            scaleTextSizeProxy = null;
            legendTextSizeProxy = null;
            axisTitleTextPointProxy = null;
            scaleTextPointProxy = null;
            legendTextPointProxy = null;
            // Until ReadSetup runs, every limit is 0, so any nonzero point set throws and any step
            // clamps back to 0.
            axisTitleTextSize = scaleTextSize = legendTextSize = RelativeTextSize.Medium;
            axisTitleTextPoint = scaleTextPoint = legendTextPoint = 0;
            minAxisTitleTextPoint = maxAxisTitleTextPoint = axisTitleTextPoint;
            minScaleTextPoint = maxScaleTextPoint = scaleTextPoint;
            minLegendTextPoint = maxLegendTextPoint = legendTextPoint;
        }

        /// <summary>
        /// Loads current values and limits for all three kinds; call it before using the point
        /// proxies so that their limits are real.
        /// </summary>
        public void ReadSetup(IGraphTextPreferenceSetup textPref)
        {
            Throw.ForNull(textPref);
            IFontPreferenceSetup att = textPref.AxisTitle;
            axisTitleTextSize = att.RelativeSize;
            axisTitleTextPoint = att.Size;
            minAxisTitleTextPoint = att.MinSize;
            maxAxisTitleTextPoint = att.MaxSize;
            IFontPreferenceSetup stt = textPref.ScaleText;
            scaleTextSize = stt.RelativeSize;
            scaleTextPoint = stt.Size;
            minScaleTextPoint = stt.MinSize;
            maxScaleTextPoint = stt.MaxSize;
            IFontPreferenceSetup ltt = textPref.Legend;
            legendTextSize = ltt.RelativeSize;
            legendTextPoint = ltt.Size;
            minLegendTextPoint = ltt.MinSize;
            maxLegendTextPoint = ltt.MaxSize;
        }

        /// <summary>
        /// Writes back only the relative and point sizes; the minimums and maximums are never
        /// written to textPref.
        /// </summary>
        public void WriteSetup(IGraphTextPreferenceSetup textPref)
        {
            Throw.ForNull(textPref);
            IFontPreferenceSetup att = textPref.AxisTitle;
            att.RelativeSize = axisTitleTextSize;
            att.Size = axisTitleTextPoint;
            IFontPreferenceSetup stt = textPref.ScaleText;
            stt.RelativeSize = scaleTextSize;
            stt.Size = scaleTextPoint;
            IFontPreferenceSetup ltt = textPref.Legend;
            ltt.RelativeSize = legendTextSize;
            ltt.Size = legendTextPoint;
        }

        /// <summary>
        /// The proxy's delegates are bound to this instance, so UI edits change this object's
        /// fields and nothing else until WriteSetup.
        /// </summary>
        public IDescriptorProxy AxisTitleTextSizeProxy
        {
            get
            {
                // Lazy creation means repeated reads return the same proxy object.
                if (axisTitleTextSizeProxy == null)
                {
                    axisTitleTextSizeProxy = new DescriptorProxy(
                        new DescriptorProxy.SetValueMethod(SetAxisTitleTextSize),
                        new DescriptorProxy.GetValueMethod(GetAxisTitleTextSize),
                        null,
                        null,
                        new DescriptorProxy.EnumeratingMethod(EnumerateTextSize));
                }
                return axisTitleTextSizeProxy;
            }
        }

        /// <summary>
        /// Passes no delegate for the two slots after the step callbacks or for the last slot; only
        /// set, get, step and the fixed candidate list are supplied.
        /// </summary>
        public INumericProxy AxisTitleTextPointProxy
        {
            get
            {
                if (axisTitleTextPointProxy == null)
                {
                    axisTitleTextPointProxy = new ExtendedNumericProxy(
                        new NumericProxy.SetValueMethod(SetAxisTitleTextPoint),
                        new NumericProxy.GetValueMethod(GetAxisTitleTextPoint),
                        new ExtendedNumericProxy.IncrementMethod(IncrementAxisTitleTextPoint),
                        new ExtendedNumericProxy.DecrementMethod(DecrementAxisTitleTextPoint),
                        null,
                        null,
                        new NumericProxy.EnumeratingMethod(EnumerateTextPoint),
                        null);
                }
                return axisTitleTextPointProxy;
            }
        }

        /// <summary>
        /// Same shape as AxisTitleTextSizeProxy but wired to the scale-text callbacks.
        /// </summary>
        public IDescriptorProxy ScaleTextSizeProxy
        {
            get
            {
                if (scaleTextSizeProxy == null)
                {
                    scaleTextSizeProxy = new DescriptorProxy(
                        new DescriptorProxy.SetValueMethod(SetScaleTextSize),
                        new DescriptorProxy.GetValueMethod(GetScaleTextSize),
                        null,
                        null,
                        new DescriptorProxy.EnumeratingMethod(EnumerateTextSize));
                }
                return scaleTextSizeProxy;
            }
        }

        /// <summary>
        /// Same shape as AxisTitleTextPointProxy but bound to the scale-text point and limits.
        /// </summary>
        public INumericProxy ScaleTextPointProxy
        {
            get
            {
                if (scaleTextPointProxy == null)
                {
                    scaleTextPointProxy = new ExtendedNumericProxy(
                        new NumericProxy.SetValueMethod(SetScaleTextPoint),
                        new NumericProxy.GetValueMethod(GetScaleTextPoint),
                        new ExtendedNumericProxy.IncrementMethod(IncrementScaleTextPoint),
                        new ExtendedNumericProxy.DecrementMethod(DecrementScaleTextPoint),
                        null,
                        null,
                        new NumericProxy.EnumeratingMethod(EnumerateTextPoint),
                        null);
                }
                return scaleTextPointProxy;
            }
        }

        /// <summary>
        /// Same shape as AxisTitleTextSizeProxy but wired to the legend callbacks.
        /// </summary>
        public IDescriptorProxy LegendTextSizeProxy
        {
            get
            {
                if (legendTextSizeProxy == null)
                {
                    legendTextSizeProxy = new DescriptorProxy(
                        new DescriptorProxy.SetValueMethod(SetLegendTextSize),
                        new DescriptorProxy.GetValueMethod(GetLegendTextSize),
                        null,
                        null,
                        new DescriptorProxy.EnumeratingMethod(EnumerateTextSize));
                }
                return legendTextSizeProxy;
            }
        }

        /// <summary>
        /// Same shape as AxisTitleTextPointProxy but bound to the legend point and limits.
        /// </summary>
        public INumericProxy LegendTextPointProxy
        {
            get
            {
                if (legendTextPointProxy == null)
                {
                    legendTextPointProxy = new ExtendedNumericProxy(
                        new NumericProxy.SetValueMethod(SetLegendTextPoint),
                        new NumericProxy.GetValueMethod(GetLegendTextPoint),
                        new ExtendedNumericProxy.IncrementMethod(IncrementLegendTextPoint),
                        new ExtendedNumericProxy.DecrementMethod(DecrementLegendTextPoint),
                        null,
                        null,
                        new NumericProxy.EnumeratingMethod(EnumerateTextPoint),
                        null);
                }
                return legendTextPointProxy;
            }
        }

        /// <summary>
        /// True only when the relative size is Empty ("Fixed"); any named relative size makes the
        /// point field read-only.
        /// </summary>
        public bool IsAxisTitleTextPointEditable()
        {
            return axisTitleTextSize.Equals(RelativeTextSize.Empty);
        }

        public bool IsScaleTextPointEditable()
        {
            return scaleTextSize.Equals(RelativeTextSize.Empty);
        }

        public bool IsLegendTextPointEditable()
        {
            return legendTextSize.Equals(RelativeTextSize.Empty);
        }

        #region Setter/Getter

        #region RelativeTextSize

        /// <summary>
        /// Builds one descriptor per value from RelativeTextSize.EnumerateAll, in that order, with
        /// Empty listed as "Fixed".
        /// </summary>
        private IDescriptorSet EnumerateTextSize()
        {
            RelativeTextSize[] sizes = RelativeTextSize.EnumerateAll();
            DescriptorSet enumArray = new DescriptorSet();
            foreach (RelativeTextSize size in sizes)
            {
                enumArray.Add(new Descriptor(GetSizeLabel(size)));
            }
            return enumArray;
        }

        /// <summary>
        /// Returns a new array on every call with one QualifiedDouble per candidate, so callers may
        /// change it without affecting later calls.
        /// </summary>
        private IQualifiedDouble[] EnumerateTextPoint()
        {
            IQualifiedDouble[] enumArray = new IQualifiedDouble[textPointCandidates.Length];
            for (int i = 0; i < textPointCandidates.Length; i++)
            {
                enumArray[i] = new QualifiedDouble(textPointCandidates[i]);
            }
            return enumArray;
        }

        /// <summary>
        /// Maps Empty to "Fixed" and every other size to its ToString text; the Set*TextSize
        /// methods reverse this mapping.
        /// </summary>
        private string GetSizeLabel(RelativeTextSize size)
        {
            if (!size.Equals(RelativeTextSize.Empty))
            {
                return size.ToString();
            }
            else
            {
                return fixedSizeLabel;
            }
        }

        #region AxisTitleTextSize

        /// <summary>
        /// Returns a new descriptor each time, labeled the same way as the enumerated choices, so
        /// it matches one of them by name.
        /// </summary>
        private IDescriptor GetAxisTitleTextSize()
        {
            return new Descriptor(GetSizeLabel(axisTitleTextSize));
        }

        /// <summary>
        /// Turns the label back into a RelativeTextSize; a null value or a null Name throws before
        /// any field changes.
        /// </summary>
        private void SetAxisTitleTextSize(IDescriptor value)
        {
            // "Fixed" has to become an empty name because that label is not a RelativeTextSize
            // name of its own.
            string name = value.Name.Equals(fixedSizeLabel) ? string.Empty : value.Name;
            axisTitleTextSize = RelativeTextSize.FromSizeName(name);
        }

        #endregion

        #region ScaleTextSize

        private IDescriptor GetScaleTextSize()
        {
            return new Descriptor(GetSizeLabel(scaleTextSize));
        }

        /// <summary>
        /// Same label-to-size mapping as SetAxisTitleTextSize, applied to the scale text.
        /// </summary>
        private void SetScaleTextSize(IDescriptor value)
        {
            string name = value.Name.Equals(fixedSizeLabel) ? string.Empty : value.Name;
            scaleTextSize = RelativeTextSize.FromSizeName(name);
        }

        #endregion

        #region LegendTextSize

        private IDescriptor GetLegendTextSize()
        {
            return new Descriptor(GetSizeLabel(legendTextSize));
        }

        /// <summary>
        /// Same label-to-size mapping as SetAxisTitleTextSize, applied to the legend.
        /// </summary>
        private void SetLegendTextSize(IDescriptor value)
        {
            string name = value.Name.Equals(fixedSizeLabel) ? string.Empty : value.Name;
            legendTextSize = RelativeTextSize.FromSizeName(name);
        }

        #endregion

        #endregion

        #region TextPoint

        #region AxisTitleTextPoint

        /// <summary>
        /// Wraps the stored float; the value reflects the last set, step, ReadSetup or
        /// CopyValuesTo.
        /// </summary>
        private IQualifiedDouble GetAxisTitleTextPoint()
        {
            return new QualifiedDouble(axisTitleTextPoint);
        }

        /// <summary>
        /// Rejects, rather than clamps, a value outside [min, max]. NaN fails both comparisons and
        /// throws, and the field stays unchanged on failure.
        /// </summary>
        private void SetAxisTitleTextPoint(IQualifiedDouble value)
        {
            float newSize = (float)value.Value;
            // Both bounds are inclusive: with limits 7 and 24, 24 is accepted and 24.5 throws
            // FontSizeOutOfRangeException(7, 24).
            if ((newSize >= minAxisTitleTextPoint) && (newSize <= maxAxisTitleTextPoint)) axisTitleTextPoint = newSize;
            else throw new FontSizeOutOfRangeException(minAxisTitleTextPoint, maxAxisTitleTextPoint);
        }

        /// <summary>
        /// Steps up, rounds to a whole point, clamps to the limits, stores and returns the result.
        /// Unlike the setter, it never throws.
        /// </summary>
        private IQualifiedDouble IncrementAxisTitleTextPoint(uint step)
        {
            // Math.Round rounds midpoints to even: 10.5 + 1 = 11.5 gives 12, but 9.5 + 1 = 10.5
            // gives 10.
            double next = Math.Round(axisTitleTextPoint + step);
            // Clamp with the limits 7 and 24: 23 + 2 = 25 becomes 24. If min exceeds max, max wins
            // because Min is applied last.
            next = Math.Min(Math.Max(minAxisTitleTextPoint, next), maxAxisTitleTextPoint);
            axisTitleTextPoint = (float)next;
            return new QualifiedDouble(next);
        }

        /// <summary>
        /// Mirror of the increment: step down, round, clamp, store, return.
        /// </summary>
        private IQualifiedDouble DecrementAxisTitleTextPoint(uint step)
        {
            // The uint step is promoted to float before subtracting, so 8 - 3 gives 5 (not an
            // unsigned wraparound), which the clamp then raises to a minimum such as 7.
            double next = Math.Round(axisTitleTextPoint - step);
            next = Math.Min(Math.Max(minAxisTitleTextPoint, next), maxAxisTitleTextPoint);
            axisTitleTextPoint = (float)next;
            return new QualifiedDouble(next);
        }

        #endregion

        #region ScaleTextPoint

        /// <summary>
        /// Wraps the stored scale-text point in a new QualifiedDouble.
        /// </summary>
        private IQualifiedDouble GetScaleTextPoint()
        {
            return new QualifiedDouble(scaleTextPoint);
        }

        /// <summary>
        /// Same inclusive range check as SetAxisTitleTextPoint, against the scale-text limits.
        /// </summary>
        private void SetScaleTextPoint(IQualifiedDouble value)
        {
            float newSize = (float)value.Value;
            if ((newSize >= minScaleTextPoint) && (newSize <= maxScaleTextPoint)) scaleTextPoint = newSize;
            else throw new FontSizeOutOfRangeException(minScaleTextPoint, maxScaleTextPoint);
        }

        /// <summary>
        /// Same round-then-clamp step as IncrementAxisTitleTextPoint, for the scale text.
        /// </summary>
        private IQualifiedDouble IncrementScaleTextPoint(uint step)
        {
            double next = Math.Round(scaleTextPoint + step);
            next = Math.Min(Math.Max(minScaleTextPoint, next), maxScaleTextPoint);
            scaleTextPoint = (float)next;
            return new QualifiedDouble(next);
        }

        /// <summary>
        /// Same round-then-clamp step as DecrementAxisTitleTextPoint, for the scale text.
        /// </summary>
        private IQualifiedDouble DecrementScaleTextPoint(uint step)
        {
            double next = Math.Round(scaleTextPoint - step);
            next = Math.Min(Math.Max(minScaleTextPoint, next), maxScaleTextPoint);
            scaleTextPoint = (float)next;
            return new QualifiedDouble(next);
        }

        #endregion

        #region LegendTextPoint

        /// <summary>
        /// Wraps the stored legend point in a new QualifiedDouble.
        /// </summary>
        private IQualifiedDouble GetLegendTextPoint()
        {
            return new QualifiedDouble(legendTextPoint);
        }

        /// <summary>
        /// Same inclusive range check as SetAxisTitleTextPoint, against the legend limits.
        /// </summary>
        private void SetLegendTextPoint(IQualifiedDouble value)
        {
            float newSize = (float)value.Value;
            if ((newSize >= minLegendTextPoint) && (newSize <= maxLegendTextPoint)) legendTextPoint = newSize;
            else throw new FontSizeOutOfRangeException(minLegendTextPoint, maxLegendTextPoint);
        }

        /// <summary>
        /// Same round-then-clamp step as IncrementAxisTitleTextPoint, for the legend.
        /// </summary>
        private IQualifiedDouble IncrementLegendTextPoint(uint step)
        {
            double next = Math.Round(legendTextPoint + step);
            next = Math.Min(Math.Max(minLegendTextPoint, next), maxLegendTextPoint);
            legendTextPoint = (float)next;
            return new QualifiedDouble(next);
        }

        /// <summary>
        /// Same round-then-clamp step as DecrementAxisTitleTextPoint, for the legend.
        /// </summary>
        private IQualifiedDouble DecrementLegendTextPoint(uint step)
        {
            double next = Math.Round(legendTextPoint - step);
            next = Math.Min(Math.Max(minLegendTextPoint, next), maxLegendTextPoint);
            legendTextPoint = (float)next;
            return new QualifiedDouble(next);
        }

        #endregion

        #endregion

        #endregion Setter/Getter


        /// <summary>
        /// Copies every value and limit but not the proxies, so dest keeps its own proxies, and
        /// they now read the copied values. A null dest throws NullReferenceException at the first
        /// assignment.
        /// </summary>
        public void CopyValuesTo(TextPreferenceEditProxy dest)
        {
            dest.axisTitleTextSize = axisTitleTextSize;
            dest.scaleTextSize = scaleTextSize;
            dest.legendTextSize = legendTextSize;

            dest.axisTitleTextPoint = axisTitleTextPoint;
            dest.scaleTextPoint = scaleTextPoint;
            dest.legendTextPoint = legendTextPoint;

            dest.minAxisTitleTextPoint = minAxisTitleTextPoint;
            dest.minScaleTextPoint = minScaleTextPoint;
            dest.minLegendTextPoint = minLegendTextPoint;

            dest.maxAxisTitleTextPoint = maxAxisTitleTextPoint;
            dest.maxScaleTextPoint = maxScaleTextPoint;
            dest.maxLegendTextPoint = maxLegendTextPoint;
        }
    }
}

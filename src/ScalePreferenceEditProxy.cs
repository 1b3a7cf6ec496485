/*
 * Edit buffer for the logarithmic-axis tick setting of a graph scale preference. ReadSetup copies
 * the current decade count and its allowed minimum and maximum from the setup. Edits then go
 * through DecadeCountToSuppressTickProxy, which sets, steps and lists values, and WriteSetup puts
 * back only the count. CopyValuesTo moves the buffered values between instances.
 */
using System;
using Desc = Agilent.BELDEREX.GuiModels;
using DesModels = Agilent.BELDEREX.DataModels;
using Anl = Agilent.BELDEREX.Analysis.Methods.ServiceInterface;


namespace Agilent.BELDEREX.Analysis.Operation
{
    public class ScalePreferenceEditProxy
    {
        #region Operations dealing with document

        public void ReadSetup(Anl.IGraphScalePreferenceSetup scalePref)
        {
            Throw.ForNull(scalePref);
            // Must be called before editing: until then all three values are 0, so the setter
            // accepts only 0 and stepping stays at 0.
            this.logTickedDecadeCount = scalePref.LogTickedDecadeCount;
            this.minLogTickedDecadeCount = scalePref.MinLogTickedDecadeCount;
            this.maxLogTickedDecadeCount = scalePref.MaxLogTickedDecadeCount;
        }

        public void WriteSetup(Anl.IGraphScalePreferenceSetup scalePref)
        {
            Throw.ForNull(scalePref);
            // The bounds are not written back; they only limit the edits made here.
            scalePref.LogTickedDecadeCount = this.logTickedDecadeCount;
        }

        #endregion

        #region Proxied Operations

        // Decade count
        public Desc.INumericProxy DecadeCountToSuppressTickProxy
        {
            get
            {
                if (this.decadeCountToSuppressTickProxy == null)
                {
                    // Created once on first access, with the set, get, increment, decrement and
                    // enumerate callbacks bound to this instance; the other slots get null.
                    this.decadeCountToSuppressTickProxy = new Desc.ExtendedNumericProxy(
                        new Desc.ExtendedNumericProxy.SetValueMethod(this.SetLogTickedDecadeCount),
                        new Desc.ExtendedNumericProxy.GetValueMethod(this.GetLogTickedDecadeCount),
                        new Desc.ExtendedNumericProxy.IncrementMethod(this.IncrementLogTickedDecadeCount),
                        new Desc.ExtendedNumericProxy.DecrementMethod(this.DecrementLogTickedDecadeCount),
                        null,
                        null,
                        new Desc.ExtendedNumericProxy.EnumeratingMethod(this.EnumerateLogTickedDecadeCount),
                        null);
                }

                return this.decadeCountToSuppressTickProxy;
            }
        }

        private DesModels.IQualifiedDouble GetLogTickedDecadeCount()
        {
            return new DesModels.IntegralQualifiedDouble(this.logTickedDecadeCount);
        }

        private void SetLogTickedDecadeCount(DesModels.IQualifiedDouble value)
        {
            // The cast drops any fraction toward zero, so 7.9 is stored as 7. A value outside min
            // to max throws LogDecadeCountOutOfRangeException carrying both bounds and leaves the
            // count unchanged.
            int valueInt = (int)value.Value;
            if (valueInt < this.minLogTickedDecadeCount || valueInt > this.maxLogTickedDecadeCount)
            {
                throw new Anl.LogDecadeCountOutOfRangeException(
                        this.minLogTickedDecadeCount,this.maxLogTickedDecadeCount);
            }
            this.logTickedDecadeCount = valueInt;
        }

        private DesModels.IQualifiedDouble IncrementLogTickedDecadeCount(uint steps)
        {
            int valueInt = this.logTickedDecadeCount + (int)steps;
            // Steps are clamped rather than rejected: with bounds 4 and 15, a count of 14 raised
            // by 3 gives 17, which is stored as 15.
            this.logTickedDecadeCount = Math.Min(Math.Max(this.minLogTickedDecadeCount, valueInt), this.maxLogTickedDecadeCount);

            return new DesModels.IntegralQualifiedDouble(this.logTickedDecadeCount);
        }

        private DesModels.IQualifiedDouble DecrementLogTickedDecadeCount(uint steps)
        {
            int valueInt = this.logTickedDecadeCount - (int)steps;
            // The same clamping applies downward: with bounds 4 and 15, a count of 5 lowered by 3
            // gives 2, which is stored as 4.
            this.logTickedDecadeCount = Math.Min(Math.Max(this.minLogTickedDecadeCount, valueInt), this.maxLogTickedDecadeCount);

            return new DesModels.IntegralQualifiedDouble(this.logTickedDecadeCount);
        }

        /// <summary>
        /// Choices offered for selection. This list is fixed and does not consult the bounds read
        /// from the setup.
        /// </summary>
        static readonly int[] logTickedDecadeCountCandidates = {
            4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15
        };

        private DesModels.IQualifiedDouble[] EnumerateLogTickedDecadeCount()
        {
            // Builds a new array on every call, holding one IntegralQualifiedDouble per candidate
            // in the same order.
            DesModels.IQualifiedDouble[] candidates = new DesModels.IntegralQualifiedDouble[logTickedDecadeCountCandidates.Length];

            for (int i = 0; i < candidates.Length; ++i)
            {
                candidates[i] = new DesModels.IntegralQualifiedDouble(logTickedDecadeCountCandidates[i]);
            }

            return candidates;
        }

        #endregion

        #region Copy the contained values to the specific instance

        /// <summary>
        /// Copies the bounds along with the count, so the destination checks and clamps against the
        /// same range; dest must not be null.
        /// </summary>
        public void CopyValuesTo(ScalePreferenceEditProxy dest)
        {
            // The lazily built proxy is not copied: each instance keeps the one bound to its own
            // fields.
            dest.logTickedDecadeCount = this.logTickedDecadeCount;
            dest.minLogTickedDecadeCount = this.minLogTickedDecadeCount;
            dest.maxLogTickedDecadeCount = this.maxLogTickedDecadeCount;
        }

        #endregion

        #region Internal variables

        private Desc.ExtendedNumericProxy decadeCountToSuppressTickProxy;

        private int logTickedDecadeCount;
        private int minLogTickedDecadeCount;
        private int maxLogTickedDecadeCount;

        #endregion

        #region Constructor

        public ScalePreferenceEditProxy()
        {
            this.decadeCountToSuppressTickProxy = null;
            this.logTickedDecadeCount = 0;
            this.minLogTickedDecadeCount = 0;
            this.maxLogTickedDecadeCount = 0;
        }

        #endregion
    }
}

/*
 * Builds axis labels for a base-10 logarithmic axis. Candidate ticks are regrouped by leading
 * digit in the order 1, 5, 2, 3, 4, 6, 7, 8, 9. Because the base class keeps the earliest label
 * that does not overlap another, decade ticks win space before the others. Each label's resolution
 * is the power of ten of its own decade.
 */
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;
using Agilent.BELDEREX.DataModels;

namespace Agilent.BELDEREX.Analysis.Operation
{
    public class CommonLogTickTextGenerator : TickTextGenerator
    {
        /// <summary>
        /// Leading-digit order for regrouping ticks. A tick whose leading part is not one of these
        /// whole digits, such as 2.5, is left out of the regrouped result.
        /// </summary>
        static readonly int[] tickPriority = new [] {1,5,2,3,4,6,7,8,9};

        #region Constructor

        public CommonLogTickTextGenerator(IAxisSetup axis, IGraphScalePreferenceSetup scaleSetup)
            :base(axis, scaleSetup, false)
        {
        }

        #endregion

        #region Helper
        protected override double[] PrioritizeTicks(double[] ticks)
        {
            // With zero or one tick, regrouping cannot change the order.
            if (ticks.Length <= 1) return ticks;

            System.Collections.ArrayList list = new System.Collections.ArrayList();
            for (int i = 0; i < tickPriority.Length; ++i)
                list.AddRange(GetTicksByMantissa(ticks, tickPriority[i]));

            return (double[])list.ToArray(typeof(double));
        }

        protected override IQualifiedDouble GetResolutionFor(double value)
        {
            var result = new QualifiedDouble(minValue);
            // The resolution is the power of ten at or below the magnitude, for example 350 gives
            // Log10 of about 2.54, floor 2, and so 100; 0.04 gives -1.4, floor -2, and so 0.01.
            result.Resolution = System.Math.Pow(10f, System.Math.Floor(System.Math.Log10(System.Math.Abs(value))));
            return result;
        }

        double[] GetTicksByMantissa(double[] values, int mantissa)
        {
            var list = new System.Collections.ArrayList();
            for (int i = 0; i < values.Length; ++i)
            {
                double m = GetMantissa(values[i]);
                // This is an exact equality test, so it relies on GetMantissa having removed
                // floating-point noise.
                if (m == mantissa)
                    list.Add(values[i]);
            }
            return (double[])list.ToArray(typeof(double));
        }

        double GetMantissa(double value)
        {
            double a = System.Math.Abs(value);
            int e = (int)System.Math.Floor(System.Math.Log10(a));
            // Rounding to 14 places makes results such as 2.9999999999999996 from dividing 3e-5 by
            // 1e-5 equal exactly 3, so the equality test in GetTicksByMantissa matches.
            return System.Math.Round(a / System.Math.Pow(10, e), /* Infinite does not work */14);
        }

        #endregion
    }
}

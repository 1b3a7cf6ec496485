/*
 * Orders the tick values of a linear axis so that labels near the middle are tried first, and
 * chooses the resolution used to show each value. Both work on state held by the TickTextGenerator
 * base: the tick set, the fixNumber flag and the minimum and maximum values. Counts of 7 to 16
 * ticks use fixed orderings; any other count keeps its natural order.
 */
using System.Collections;
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;
using Agilent.BELDEREX.DataModels;

namespace Agilent.BELDEREX.Analysis.Operation
{
    /// <summary>Generates a linear tick calibration.</summary>
    public class LinearTickTextGenerator : TickTextGenerator
    {
        /// <summary>Constructs this provider providing tick calibrations.</summary>
        public LinearTickTextGenerator(IAxisSetup axis, IGraphScalePreferenceSetup scaleSetup, bool fixNumber)
            : base(axis, scaleSetup, fixNumber)
        {
        }

        /// <summary>
        /// Ordering tables for 7 to 16 ticks: row k has 7 + k entries, lists each tick index once,
        /// and ends with 0 and the last index, so the end ticks come last.
        /// </summary>
        static readonly int[][] tickPriorities = new int[][] { 
            new int[] { 0x03, 0x01, 0x05, 0x02, 0x04, 0, 0x06 }, new int[] { 0x02, 5, 0x01, 6, 0x03, 4, 0, 7 }, 
            new int[] { 4, 0x01, 7, 0x03, 5, 0x02, 6, 0, 8 }, new int[] { 0x03, 7, 0x01, 5, 0x02, 8, 4, 6, 0, 9 }, 
            new int[] { 5, 0x02, 8, 0x01, 0x03, 7, 9, 4, 6, 0, 10 }, 
            new int[] { 0x03, 7, 0x01, 5, 9, 0x02, 10, 4, 8, 6, 0, 11 }, 
            new int[] { 6, 0x01, 0x03, 9, 11, 5, 7, 0x02, 10, 4, 8, 0, 12 }, 
            new int[] { 4, 9, 0x02, 11, 6, 8, 5, 0x01, 0x03, 7, 10, 12, 0, 13 }, 
            new int[] { 7, 0x03, 11, 5, 9, 0x01, 13, 4, 10, 0x02, 12, 6, 8, 0, 14 }, 
            new int[] { 7, 0x03, 11, 5, 9, 0x01, 13, 4, 10, 0x02, 12, 14, 6, 8, 0, 15 } };


        /// <summary>Prioritizes ticks so that those ticks are placed with first priorty which locate somewhat near to its center.</summary>
        protected override double[] PrioritizeTicks(double[] ticks)
        {
            int[] rate = this.GetTickPriority(ticks.Length);

            ArrayList results = new ArrayList();
            for (int i = 0; i < rate.Length; i += 1)
            {
                // Example for 7 ticks: values t0 to t6 come out as t3, t1, t5, t2, t4, t0, t6.
                results.Add(ticks[rate[i]]);
            }

            // The result has the same length as the input; an empty input gives an empty result.
            return (double[])results.ToArray(typeof(double));
        }
        /// <summary>Gets the resolution that should be applied to values to be shown.</summary>
        protected override IQualifiedDouble GetResolutionFor(double value)
        {
            if (this.fixNumber)
            {
                QualifiedDouble q = new QualifiedDouble();
                double resolution = 1;
                // Divides 1 by 10 until it is no larger than a tenth of the step: for a step of
                // 0.37 the resolution becomes 0.01, and for any step of 10 or more it stays 1.
                for (double overResolution = this.tick.Division / 10; resolution > overResolution; resolution /= 10) ;
                q.Resolution = resolution;
                return q;
            }
            else
            {
                IQualifiedDouble candidate;
                // Takes the end value with the finer resolution; on a tie the minimum is used.
                if (this.minValue.Resolution > this.maxValue.Resolution) candidate = this.maxValue;
                else candidate = this.minValue;

                // A positive resolution returns that object itself; otherwise a copy gets the tick
                // step as its resolution.
                if (candidate.Resolution > 0) return candidate;
                else
                {
                    QualifiedDouble q = new QualifiedDouble(candidate);
                    q.Resolution = this.tick.Division;
                    return q;
                }
            }
        }
        private int[] GetTickPriority(int totalTicks)
        {
            switch (totalTicks)
            {
                case 7:
                    return LinearTickTextGenerator.tickPriorities[0];

                case 8:
                    return LinearTickTextGenerator.tickPriorities[1];
                case 9:
                    return LinearTickTextGenerator.tickPriorities[2];

                case 10:
                    return LinearTickTextGenerator.tickPriorities[3];

                case 11:
                    return LinearTickTextGenerator.tickPriorities[4];

                case 12:
                    return LinearTickTextGenerator.tickPriorities[5];

                case 13:
                    return LinearTickTextGenerator.tickPriorities[6];

                case 14:
                    return LinearTickTextGenerator.tickPriorities[7];

                case 15:
                    return LinearTickTextGenerator.tickPriorities[8];
                case 0x10:
                    return LinearTickTextGenerator.tickPriorities[9];
            }
            // Any other count, including fewer than 7 or more than 16 ticks, keeps the original
            // order.
            int[] results = new int[totalTicks];
            for (int i = 0; i < totalTicks; i++)
            {
                results[i] = i;
            }
            return results;
        }
    }
}

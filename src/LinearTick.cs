/*
 * Computes the tick values of a linear axis once, in the constructor, from two end values given in
 * either order. Ticks are built on the ascending pair and reversed when the first end value is
 * larger. In free mode the step follows a 1, 2, 5 series chosen to give about 8 to 16 divisions,
 * and the exact end values are added when they fall between steps; in fixed mode the range is cut
 * into ten equal parts.
 */
using System;
using System.Collections;
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;
using Agilent.BELDEREX.DataModels;

namespace Agilent.BELDEREX.Analysis.Operation
{
	/// <summary>Generates a linear tick calibration.</summary>
	public class LinearTick : ITick
	{
        /// <summary>
        /// Exclusive upper bound on the number of divisions the free step is chosen to give.
        /// </summary>
        private const double maxLines = 16;

		private double leftBottom;
		private double rightTop;
		private double[] ticks = new double[0];
		/// <summary>
		/// Stays 1.0 when the range is zero, negative or NaN.
		/// </summary>
		private double division;
		/// <summary>
		/// True when the first end value is larger, for example 10 and 0; ticks are then listed
		/// from high to low.
		/// </summary>
		private bool reverse;

        /// <summary>Constructs this provider providing tick calibrations.</summary>
		public LinearTick(double argLeftBottom, double argRightTop, IGraphScalePreferenceSetup scaleSetup, bool fixNumber)
		{
			// Ticks are always computed on the ascending pair, while leftBottom and rightTop keep
			// the caller's order.
			double minValue = Math.Min(argLeftBottom, argRightTop);
			double maxValue = Math.Max(argLeftBottom, argRightTop);
			this.division = 1.0;
			this.reverse = (argLeftBottom > argRightTop);
			this.leftBottom = argLeftBottom;
			this.rightTop = argRightTop;

            this.MakeTicks(minValue, maxValue, this.reverse, fixNumber);
		}


        private void MakeTicks(double minValue, double maxValue, bool reverse, bool fixNumber)
        {
            double range = maxValue - minValue;

            // Written as a negated comparison so that a NaN range, as well as a zero or negative
            // one, gives no ticks.
            if (!(range > 0))
            {
                this.ticks = new double[0];
                return;
            }

            if (!fixNumber)
            {
                this.division = this.GetDivisionFromRange(range);
                this.ticks = this.MakeTicks(minValue, maxValue, this.division, reverse);
            }
            else
            {
                // Fixed mode always gives ten equal divisions and eleven ticks including both
                // ends; for 0 to 5 the step is 0.5.
                this.division = range / 10;
                this.ticks = new double[11];
                for (int i = 0; i < this.ticks.Length; i += 1)
                {
                    this.ticks[i] = minValue + this.division * i;
                }
                if (reverse) Array.Reverse(this.ticks);
            }
        }

        /// <summary>
        /// Scales the range by the repeating factors 2, 2.5, 2 until it spans 8 to under 16
        /// divisions, or 6.4 to under 16 at the check between, so the step runs 0.5, 0.2, 0.1
        /// downward or 2, 5, 10 upward. Range 5: 5 × 2 = 10, step 0.5. Range 100: 50, 20, 10, step
        /// 10. Range 30: 15 after one halving, step 2.
        /// </summary>
        private double GetDivisionFromRange(double range)
		{
			double divisionFactor = 1.0;
            // Ranges from 8 up to under 16 keep a step of 1.
            if (range < 8)
            {
                do
                {
                    range *= 2; divisionFactor /= 2;
                    if (6.4 <= range && range < LinearTick.maxLines) break;
                    range *= 2.5; divisionFactor /= 2.5;
                    if (8 <= range && range < LinearTick.maxLines) break;
                    range *= 2; divisionFactor /= 2;
                } while (!(8 <= range && range < LinearTick.maxLines));
            }
            else if (range >= LinearTick.maxLines)
            {
                do
                {
                    range /= 2; divisionFactor *= 2;
                    if (8 <= range && range < LinearTick.maxLines) break;
                    range /= 2.5; divisionFactor *= 2.5;
                    if (6.4 <= range && range < LinearTick.maxLines) break;
                    range /= 2; divisionFactor *= 2;
                } while (!(8 <= range && range < LinearTick.maxLines));
            }

            return DecimalConverter.Round(divisionFactor, 1);
		}

		/// <summary>
		/// Returns the multiples of division inside the range, plus the exact end values when they
		/// are not multiples. Example min 0.3, max 5.3, division 0.5: indices 1 to 10, start 0.5,
		/// end 5.0, giving 0.3, 0.5, 1.0 … 5.0, 5.3, twelve values.
		/// </summary>
		private double[] MakeTicks(double minValue, double maxValue, double division, bool reverse)
		{
			double minIndex = Math.Ceiling(minValue / division);
			double maxIndex = Math.Floor(maxValue / division);

            // When a single multiple lies inside, it is dropped and just the two end values are
            // returned.
            if (minIndex == maxIndex)
            {
                return new double[] { minValue, maxValue };
            }
            
            double startValue = this.RoundValue(division * minIndex, division);
			double endValue = this.RoundValue(division * maxIndex, division);

			double sum = endValue - startValue;
			ArrayList results = new ArrayList();
			// Ends are added only when they differ from the rounded first or last multiple, so no
			// value appears twice.
			if (startValue != minValue) results.Add(minValue);

			double count = maxIndex - minIndex;
			for (int j = 0; Math.Round((double)j) <= Math.Round(count); j += 1)
			{
				// Each tick is interpolated from the rounded ends rather than by adding the step
				// repeatedly, then rounded to the step again.
				results.Add(this.RoundValue(startValue + sum * j / count, division));
			}
			if (endValue != maxValue) results.Add(maxValue);

			if (reverse) results.Reverse();
			
			return (double[])results.ToArray(typeof(double));
		}
     
		private double RoundValue(double value, double resolution)
		{
			// Sets 15 significant digits and the step as resolution before reading Value.
			QualifiedDouble valueChecked = new QualifiedDouble(value);
			valueChecked.SignificantDigits = 15;
			valueChecked.Resolution = resolution;
			return valueChecked.Value;
		}

        /// <summary>Gets the minimum value in the tick set, as it is the least value of sampled data.</summary>
		public double LeftBottom { get { return this.leftBottom; } }

        /// <summary>Gets the maximum value in the tick set, as it is the greatest value of sampled data.</summary>
		public double RightTop { get { return this.rightTop; } }

        /// <summary>Enumerate ticks of the tick set.</summary>
        /// <returns>the list which contains all ticks.</returns>
		public double[] GetTicks()
		{
			// The internal array is returned, so callers share it with this object.
			return this.ticks;
		}

        /// <summary>Gets the distance between two successive ticks.</summary>
		public double Division { get { return this.division; } }
	}
}

/*
 * Builds tick positions for a logarithmic axis whose range lies wholly on one side of zero. The
 * work is done on magnitudes: the constructor finds the smaller and larger absolute end, MakeTicks
 * places ticks between them, and each tick is multiplied back by the range's sign. If the decade
 * span is within the configured count, every 1 to 9 multiple of each power of ten is kept;
 * otherwise only the powers of ten are kept. GetTicks returns a copy, and Division is always NaN.
 */
using System;
using System.Collections;

using Agilent.BELDEREX.DataModels;
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;

namespace Agilent.BELDEREX.Analysis.Operation
{
	using Math = System.Math;

	public class CommonLogTick : ITick
	{
		private double leftBottom;
		private double rightTop;
		private int sign;
		private bool reverse;
		private int tickedDecadeCount;
		private double[] ticks = new double[0];

		public CommonLogTick(double argLeftBottom, double argRightTop, IGraphScalePreferenceSetup scaleSetup)
		{
			Throw.ForNull(scaleSetup);

			// Zero has no logarithm, so a range that touches or crosses zero, giving a product of
			// zero or less, is rejected.
			if (argLeftBottom * argRightTop <= 0.0)
			{
				throw new ArgumentOutOfRangeException();
			}

			double minValue = Math.Min(Math.Abs(argLeftBottom), Math.Abs(argRightTop));
			double maxValue = Math.Max(Math.Abs(argLeftBottom), Math.Abs(argRightTop));

			this.leftBottom = argLeftBottom;
			this.rightTop = argRightTop;
			this.sign = Math.Sign(argLeftBottom);
			// True when the range runs from a larger to a smaller magnitude, for example -500 to
			// -2. The finished list is then reversed so it runs from LeftBottom to RightTop.
			this.reverse = Math.Abs(argLeftBottom) > Math.Abs(argRightTop);
			this.tickedDecadeCount = scaleSetup.LogTickedDecadeCount;
			this.MakeTicks(minValue, maxValue);
		}

		private void MakeTicks(double minValue, double maxValue)
		{
			int i0 = (int)Math.Floor(Math.Log10(Math.Abs(minValue)));
			int i1 = (int)Math.Ceiling(Math.Log10(Math.Abs(maxValue)));
			double d0 = Math.Max(double.Epsilon, Math.Pow(10.0, i0));
			double d1 = Math.Max(double.Epsilon, Math.Pow(10.0, i1));

			// When the floor and ceiling decades are the same, as for a range of 100 to 100, no
			// ticks are produced.
			if (d1 - d0 <= 0.0)
			{
				ticks = new double[0];
				return;
			}

			ArrayList newTicks = new ArrayList();

			newTicks.Add(minValue * sign);
			// For 2 to 500 with a count of 3, decades 0 to 3 span 3, giving 2, 3..9, 10..90,
			// 100..400 and 500. The endpoints are always added, and interior ticks must lie
			// strictly between them.
			if (i1 - i0 <= tickedDecadeCount)
			{
				for (int i = i0; i <= i1; i++)
				{
					for (int j = 1; j <= 9; j++)
					{
						double newTick = j * Math.Pow(10, i);

						if (newTick > minValue && newTick < maxValue)
						{
							newTicks.Add(newTick * sign);
						}
					}
				}
			}
			else
			{
				for (int i = i0; i <= i1; i++)
				{
					double newTick = Math.Pow(10, i);

					if (newTick > minValue && newTick < maxValue)
					{
						newTicks.Add(newTick * sign);
					}
				}
			}
			newTicks.Add(maxValue * sign);
			if (reverse)
			{
				newTicks.Reverse();
			}
			ticks = new double[newTicks.Count];
			ticks = (double[])newTicks.ToArray(typeof(double));
		}


		public double LeftBottom
		{
			get { return this.leftBottom; }
		}

		public double RightTop
		{
			get { return this.rightTop; }
		}

		public double Division
		{
			get { return double.NaN; }
		}

		public double[] GetTicks()
		{
			return (double[])this.ticks.Clone();
		}


	}
}

/*
 * Checks where LinearTick and CommonLogTick put ticks for sample ranges, comparing the lists
 * within a relative tolerance. All tests share one static scale setup, and the log test changes
 * its decade count.
 */
using System;
using Agilent.BELDEREX.Analysis.Methods;
using Xunit;

namespace Agilent.BELDEREX.Analysis.Operation.Tests
{
	/// <summary>Where the graph's tick providers put ticks.</summary>
	public class TickTests
	{
		/// <summary>
		/// Shared by every test; the log test sets LogTickedDecadeCount on it, so later tests see
		/// that value.
		/// </summary>
		private static readonly GraphScalePreferenceSetup scale = new GraphScalePreferenceSetup();

		[Fact]
		public void LinearTicksFallOnRoundDivisionsBetweenTheRangeEnds()
		{
			Assert.Equal(new[] { 0, 0.1, 0.2, 0.3, 0.4, 0.5, 0.6, 0.7, 0.8, 0.9, 1 }, new LinearTick(0, 1, scale, false).GetTicks(), new ToleranceComparer());
			// Ends off the grid are ticks of their own, and a reversed axis ticks downwards.
			Assert.Equal(new[] { 0.05, 0.1, 0.2, 0.3, 0.4, 0.5, 0.6, 0.7, 0.8, 0.9, 0.95 }, new LinearTick(0.05, 0.95, scale, false).GetTicks(), new ToleranceComparer());
			Assert.Equal(new[] { 40, 35, 30, 25, 20, 15, 10, 5, 0.0 }, new LinearTick(40, 0, scale, false).GetTicks(), new ToleranceComparer());
		}

		[Fact]
		public void LinearTicksOfAFixedNumberDivideTheRangeInTen()
		{
			// True asks for a fixed count: 0.05 to 1.05 in tenths gives 11 ticks, the sixth being
			// 0.55.
			double[] ticks = new LinearTick(0.05, 1.05, scale, true).GetTicks();

			Assert.Equal(11, ticks.Length);
			Assert.Equal(0.55, ticks[5], 9);
		}

		[Fact]
		public void LogTicksMarkEveryDigitOverFewDecadesAndDecadesOverMany()
		{
			// 1 to 30 spans under three decades and gets every digit; 1e-9 to 1e-3 spans six, so
			// only powers of ten.
			scale.LogTickedDecadeCount = 3;
			Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10.0, 20, 30 }, new CommonLogTick(1, 30, scale).GetTicks(), new ToleranceComparer());
			Assert.Equal(new[] { 1e-9, 1e-8, 1e-7, 1e-6, 1e-5, 1e-4, 1e-3 }, new CommonLogTick(1e-9, 1e-3, scale).GetTicks(), new ToleranceComparer());
			// A negative start has no logarithm, so the constructor throws.
			Assert.Throws<ArgumentOutOfRangeException>(() => new CommonLogTick(-1, 10, scale));
		}

		private class ToleranceComparer : System.Collections.Generic.IEqualityComparer<double>
		{
			public bool Equals(double x, double y)
			{
				// The tolerance grows with x: at 1000 a difference up to 1e-6 passes, while below
				// 1 it stays 1e-9.
				return Math.Abs(x - y) <= 1e-9 * Math.Max(1, Math.Abs(x));
			}

			public int GetHashCode(double value)
			{
				// A constant hash never splits values that Equals would match.
				return 0;
			}
		}
	}
}

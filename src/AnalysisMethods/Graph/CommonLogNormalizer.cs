using System;

namespace Agilent.BELDEREX.Analysis.Methods
{
	/// <summary>
	/// Maps the values of a common-log axis range to 0..1 and back by their decades. The range
	/// lies on one side of 0: a negative range (negative polarity) maps the magnitudes of its
	/// values, and values of the other sign, or 0, have no place on it (NaN).
	/// </summary>
	public class CommonLogNormalizer : AxisNormalizer
	{
		private readonly int sign;

		public CommonLogNormalizer(double min, double max)
			: base(Math.Log10(Math.Abs(min)), Math.Log10(Math.Abs(max)))
		{
			this.sign = (min < 0 || (min == 0 && max < 0)) ? -1 : 1;
		}

		public override double ToScale(double value)
		{
			return value * this.sign > 0 ? Math.Log10(Math.Abs(value)) : double.NaN;
		}

		public override double FromScale(double scale)
		{
			return this.sign * Math.Pow(10.0, scale);
		}
	}
}

namespace Agilent.BELDEREX.Analysis.Methods
{
	/// <summary>Maps the values of a linear axis range to 0..1 and back.</summary>
	public class LinearNormalizer : AxisNormalizer
	{
		public LinearNormalizer(double min, double max)
			: base(min, max)
		{
		}

		public override double ToScale(double value)
		{
			return value;
		}

		public override double FromScale(double scale)
		{
			return scale;
		}
	}
}

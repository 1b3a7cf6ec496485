namespace Agilent.BELDEREX.DataModels
{
	/// <summary>
	/// A measured or computed value with the precision it is known to: its resolution (0: not
	/// given), its significant digits (int.MaxValue: not limited) and its validity.
	/// </summary>
	public interface IQualifiedDouble
	{
		double Value { get; set; }
		double Resolution { get; }
		int SignificantDigits { get; }
		IValidityQualifier Validity { get; }
	}
}

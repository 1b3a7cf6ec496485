namespace Agilent.BELDEREX.Analysis.Methods.ServiceInterface
{
	/// <summary>The sign of the values an axis shows.</summary>
	public enum AxisPolarity
	{
		Positive,
		Negative,
	}
}

namespace Agilent.BELDEREX.Analysis.Methods.ServiceInterface
{
	/// <summary>Where the labels of the secondary sweep stand.</summary>
	public enum Var2LabelPosition
	{
		/// <summary>Lined up along the right end of the plot.</summary>
		Line,
		/// <summary>Beside the end of each curve.</summary>
		BesidePlot,
	}
}

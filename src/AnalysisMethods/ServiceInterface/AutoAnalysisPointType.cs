namespace Agilent.BELDEREX.Analysis.Methods.ServiceInterface
{
	/// <summary>How an auto-analysis point is found.</summary>
	public enum AutoAnalysisPointType
	{
		/// <summary>By its X and Y values.</summary>
		XY,
		/// <summary>By a condition on the data.</summary>
		Data,
	}
}

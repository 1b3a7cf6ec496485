using Agilent.BELDEREX.InterOpModels;

namespace Agilent.BELDEREX.Analysis.Methods.ServiceInterface
{
	/// <summary>A point of an auto-analysis line: found by its X and Y values, or by a condition on the data.</summary>
	public interface IAutoAnalysisLinePoint : IAutoReferable
	{
		AutoAnalysisPointType Type { get; set; }
		IAutoAnalysisPointByXY XY { get; }
		IAutoAnalysisPointByData Data { get; }
	}
}

using Agilent.BELDEREX.InterOpModels;

namespace Agilent.BELDEREX.Analysis.Methods.ServiceInterface
{
	/// <summary>A point given by its X and Y values, as expressions.</summary>
	public interface IAutoAnalysisPointByXY : IAutoReferable
	{
		string X { get; set; }
		string Y { get; set; }
	}
}

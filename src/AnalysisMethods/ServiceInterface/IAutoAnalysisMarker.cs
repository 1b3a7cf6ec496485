/*
 * Holds whether the auto-analysis marker is used and the data condition that places it.
 */
using Agilent.BELDEREX.InterOpModels;

namespace Agilent.BELDEREX.Analysis.Methods.ServiceInterface
{
	/// <summary>The marker of an auto-analysis.</summary>
	public interface IAutoAnalysisMarker : IAutoReferable
	{
		bool Enabled { get; set; }
		IAutoAnalysisPointByData Data { get; }
	}
}

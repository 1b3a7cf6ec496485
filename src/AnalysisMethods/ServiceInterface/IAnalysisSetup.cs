using Agilent.BELDEREX.InterOpModels;

namespace Agilent.BELDEREX.Analysis.Methods.ServiceInterface
{
	/// <summary>What a display shows of a result: its vector (graph and list) and scalar parts, and its names.</summary>
	public interface IAnalysisSetup : IAutoReferable
	{
		IVectorAnalysisSetup Vector { get; }
		IScalarAnalysisSetup Scalar { get; }
		/// <summary>The caption of the result's tab and window.</summary>
		string Title { get; }
		/// <summary>The name of the measurement setup.</summary>
		string Name { get; }
		string DeviceID { get; }
	}
}

using Agilent.BELDEREX.InterOpModels;

namespace Agilent.BELDEREX.Analysis.Methods.ServiceInterface
{
	/// <summary>The auto-analysis of a test: where the marker and the two analysis lines go when the measurement ends.</summary>
	public interface IAutoAnalysisSetup : IAutoReferable
	{
		IAutoAnalysisLine Line1 { get; }
		IAutoAnalysisLine Line2 { get; }
		IAutoAnalysisMarker Marker { get; }
		/// <summary>True: the marker and points may fall between data points.</summary>
		bool Interpolation { get; set; }
		/// <summary>True if the data has curves of a secondary sweep (VAR2) to choose from.</summary>
		bool Var2StepEnable { get; }
		/// <summary>The curve (1 = the first) the analysis works on.</summary>
		int Var2StepCount { get; set; }
		/// <summary>The curve as an expression, instead of Var2StepCount; null if not given.</summary>
		string Var2StepScript { get; set; }
	}
}

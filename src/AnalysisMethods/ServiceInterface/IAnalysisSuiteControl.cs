using Agilent.BELDEREX.InterOpModels;

namespace Agilent.BELDEREX.Analysis.Methods.ServiceInterface
{
	/// <summary>How the measurement hands its results to data displays.</summary>
	public interface IAnalysisSuiteControl : IAutoReferable
	{
		/// <summary>True: each test gets a data display of its own; false: results share the base display.</summary>
		bool DynamicAllocation { get; set; }
	}
}

using Agilent.BELDEREX.InterOpModels;

namespace Agilent.BELDEREX.Analysis.Methods.ServiceInterface
{
	/// <summary>Which panes a data display shows.</summary>
	public interface IAnalysisPreferenceSetup : IAutoReferable
	{
		bool GraphVisible { get; set; }
		bool ListVisible { get; set; }
		bool ScalarVisible { get; set; }
	}
}

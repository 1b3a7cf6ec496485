using Agilent.BELDEREX.DataModels;
using Agilent.BELDEREX.InterOpModels;

namespace Agilent.BELDEREX.Analysis.Methods.ServiceInterface
{
	/// <summary>The vector part of a result: its data stream, its graph and list setups and its graph preference.</summary>
	public interface IVectorAnalysisSetup : IAutoReferable
	{
		IGraphAnalysisSetup Graph { get; }
		IListAnalysisSetup List { get; }
		IGraphPreferenceSetup GraphPreference { get; }
		INamedDataStream GetStream();
	}
}

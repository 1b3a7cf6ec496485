using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;
using Agilent.BELDEREX.Test.Methods.ServiceInterface;

namespace Agilent.BELDEREX.Test.Methods.ApplicationTest.ServiceInterface
{
	/// <summary>The setup of an application test: a test made of tests, with an auto-analysis of its own.</summary>
	public interface IApplicationTestSetup : ITestSetup
	{
		IAutoAnalysisSetup GetAutoAnalysisSetup();
		/// <summary>Applies <paramref name="setup"/> to <paramref name="suite"/>.</summary>
		void ApplyAutoAnalysis(IAutoAnalysisSetup setup, IAnalysisSuite suite);
	}
}

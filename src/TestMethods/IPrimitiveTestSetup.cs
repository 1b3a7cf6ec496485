using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;
using Agilent.BELDEREX.Test.Methods.ServiceInterface;

namespace Agilent.BELDEREX.Test.Methods.PrimitiveTest.ServiceInterface
{
	/// <summary>The setup of a test that measures one result and analyses it.</summary>
	public interface IPrimitiveTestSetup : ITestSetup
	{
		IAutoAnalysisSetup AutoAnalysis { get; }
		/// <summary>The result the auto-analysis is applied to.</summary>
		IAnalysisSuite AnalysisSuite { get; set; }
		/// <summary>Applies the auto-analysis to AnalysisSuite; <paramref name="display"/> lets the display show the result.</summary>
		void ApplyAutoAnalysis(bool display);
	}
}

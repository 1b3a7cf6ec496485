namespace Agilent.BELDEREX.Analysis.Methods.ServiceInterface
{
	/// <summary>The operation of a test sequence that carries an auto-analysis.</summary>
	public interface IAutoAnalysisPlugin
	{
		IAutoAnalysisSetup Setup { get; }
	}
}

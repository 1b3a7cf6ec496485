namespace Agilent.BELDEREX.Analysis.Methods.ServiceInterface
{
	/// <summary>The look of the curves of the Y1..Y8 axes.</summary>
	public interface IGraphPlotPreferenceSetup
	{
		IPlotPreference[] Y { get; }
	}
}

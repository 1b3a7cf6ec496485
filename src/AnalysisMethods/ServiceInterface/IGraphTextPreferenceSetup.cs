namespace Agilent.BELDEREX.Analysis.Methods.ServiceInterface
{
	/// <summary>The fonts of the graph's texts.</summary>
	public interface IGraphTextPreferenceSetup
	{
		IFontPreferenceSetup AxisTitle { get; }
		IFontPreferenceSetup ScaleText { get; }
		IFontPreferenceSetup Legend { get; }
	}
}

namespace Agilent.BELDEREX.Analysis.Methods.ServiceInterface
{
	/// <summary>The scale ticks of the graph.</summary>
	public interface IGraphScalePreferenceSetup
	{
		/// <summary>How many decades a logarithmic axis ticks at most; LogDecadeCountOutOfRangeException outside the limits.</summary>
		int LogTickedDecadeCount { get; set; }
		int MinLogTickedDecadeCount { get; }
		int MaxLogTickedDecadeCount { get; }
	}
}

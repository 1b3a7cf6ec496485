using Agilent.BELDEREX.InterOpModels;

namespace Agilent.BELDEREX.Analysis.Methods.ServiceInterface
{
	/// <summary>The marker, the cursor and the two analysis lines of a graph.</summary>
	public interface IGraphOperationSetup : IAutoReferable
	{
		IAnalysisMarker Marker { get; }
		bool CursorEnabled { get; set; }
		/// <summary>The cursor of its own, not a line's.</summary>
		IAnalysisCursor PureCursor { get; }
		/// <summary>The cursor that moves now: the pure cursor or a point of the active line.</summary>
		IAnalysisCursor ActiveCursor { get; }
		IAnalysisLine[] Lines { get; }
		/// <summary>Applies the setup's auto-analysis result to the marker, cursor and lines.</summary>
		void ApplyGraphSetup();
	}
}

namespace Agilent.BELDEREX.Analysis.Methods.ServiceInterface
{
	/// <summary>Where the list pane stands.</summary>
	public enum ListDisplayPosition
	{
		/// <summary>Below the graph, aligned to its left.</summary>
		Bottom,
		/// <summary>Right of the graph, aligned to its top.</summary>
		RightTopAlignment,
		// Other names the callers use for the bottom position.
		AtBottom = Bottom,
		BottomLeftAlignment = Bottom,
	}
}

namespace Agilent.BELDEREX.Analysis.Methods.ServiceInterface
{
	/// <summary>Where the list pane stands.</summary>
	public enum ListDisplayPosition
	{
		Bottom,
		AtBottom,
		BottomLeftAlignment,
		RightTopAlignment,
	}
}

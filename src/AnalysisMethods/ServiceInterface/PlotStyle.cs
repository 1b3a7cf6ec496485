namespace Agilent.BELDEREX.Analysis.Methods.ServiceInterface
{
	/// <summary>How a curve is drawn: a line, marks at its points, or both.</summary>
	public enum PlotStyle
	{
		Line,
		Dot,
		Square,
		Diamond,
		Triangle,
		LineAndDot,
		LineAndSquare,
		LineAndDiamond,
		LineAndTriangle,

		// Other names the callers use for the styles above: the renderer's and the preference
		// dialog's sample drawing.
		None = Line,
		Circle = Dot,
		Plus = Triangle,
		LineOnlyDot = LineAndDot,
		LineOnlySquare = LineAndSquare,
		LineOnlyDiamond = LineAndDiamond,
		LineOnlyTriangle = LineAndTriangle,
		CircleWithLine = LineAndDot,
		SquareWithLine = LineAndSquare,
		DiamondWithLine = LineAndDiamond,
		PlusWithLine = LineAndTriangle,
	}
}

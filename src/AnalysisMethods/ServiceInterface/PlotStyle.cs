namespace Agilent.BELDEREX.Analysis.Methods.ServiceInterface
{
	/// <summary>How a curve is drawn.</summary>
	public enum PlotStyle
	{
		Line,
		SquareWithLine,
		DiamondWithLine,
		CircleWithLine,
		PlusWithLine,
		Square,
		Diamond,
		Circle,
		Plus,
		None,
		LineOnlyDot,
		LineOnlySquare,
		LineOnlyDiamond,
		LineOnlyTriangle,
		Dot,
		Triangle,
	}
}

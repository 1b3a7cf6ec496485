using Agilent.BELDEREX.InterOpModels;

namespace Agilent.BELDEREX.Analysis.Methods.ServiceInterface
{
	/// <summary>An analysis line of an auto-analysis.</summary>
	public interface IAutoAnalysisLine : IAutoReferable
	{
		bool Enabled { get; set; }
		LineType Type { get; set; }
		/// <summary>The Y axis (0 = Y1) the line works on.</summary>
		int TargetYAxis { get; set; }
		/// <summary>The line's first point (every type but Regression uses it alone or with the second).</summary>
		IAutoAnalysisLinePoint Point1 { get; }
		/// <summary>The line's second point (Normal and Regression lines).</summary>
		IAutoAnalysisLinePoint Point2 { get; }
		/// <summary>The gradient of a Gradient line, as an expression.</summary>
		string GradientExpr { get; set; }
		/// <summary>True: the user cannot move the line.</summary>
		bool Fix { get; set; }
	}
}

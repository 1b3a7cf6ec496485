using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;
using Agilent.BELDEREX.InterOpModels;

namespace Agilent.BELDEREX.Analysis.Methods
{
	/// <summary>
	/// One analysis line of an auto-analysis: its type, the Y axis it works on, its two points and
	/// its gradient (an expression; on a logarithmic Y axis, per decade).
	/// </summary>
	public class AutoAnalysisLine : AutoReferable, IAutoAnalysisLine
	{
		private bool enabled;
		private LineType type = LineType.Normal;
		private int targetYAxis;
		private readonly AutoAnalysisLinePoint point1 = new AutoAnalysisLinePoint();
		private readonly AutoAnalysisLinePoint point2 = new AutoAnalysisLinePoint();
		private string gradientExpr = string.Empty;
		private bool fix;

		public bool Enabled
		{
			get { return this.enabled; }
			set { this.enabled = value; }
		}

		public LineType Type
		{
			get { return this.type; }
			set { this.type = value; }
		}

		public int TargetYAxis
		{
			get { return this.targetYAxis; }
			set { this.targetYAxis = value; }
		}

		public IAutoAnalysisLinePoint Point1
		{
			get { return this.point1; }
		}

		public IAutoAnalysisLinePoint Point2
		{
			get { return this.point2; }
		}

		public string GradientExpr
		{
			get { return this.gradientExpr; }
			set { this.gradientExpr = value ?? string.Empty; }
		}

		public bool Fix
		{
			get { return this.fix; }
			set { this.fix = value; }
		}
	}
}

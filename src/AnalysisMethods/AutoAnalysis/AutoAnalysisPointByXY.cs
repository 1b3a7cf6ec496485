using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;
using Agilent.BELDEREX.InterOpModels;

namespace Agilent.BELDEREX.Analysis.Methods
{
	/// <summary>
	/// A point of an auto-analysis line given by its X value and its value on the line's Y axis,
	/// each as an expression (a number, possibly with a unit prefix: 10m, 1.5u).
	/// </summary>
	public class AutoAnalysisPointByXY : AutoReferable, IAutoAnalysisPointByXY
	{
		private string x = string.Empty;
		private string y = string.Empty;

		public string X
		{
			get { return this.x; }
			set { this.x = value ?? string.Empty; }
		}

		public string Y
		{
			get { return this.y; }
			set { this.y = value ?? string.Empty; }
		}
	}
}

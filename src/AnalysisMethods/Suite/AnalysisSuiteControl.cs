using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;
using Agilent.BELDEREX.InterOpModels;

namespace Agilent.BELDEREX.Analysis.Methods
{
	/// <summary>How the measurement hands its results to data displays: each test to a display of its own, or all to the base display.</summary>
	public class AnalysisSuiteControl : AutoReferable, IAnalysisSuiteControl
	{
		private volatile bool dynamicAllocation;

		public bool DynamicAllocation
		{
			get { return this.dynamicAllocation; }
			set { this.dynamicAllocation = value; }
		}
	}
}

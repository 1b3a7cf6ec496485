using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;
using Agilent.BELDEREX.InterOpModels;

namespace Agilent.BELDEREX.Analysis.Methods
{
	/// <summary>
	/// The auto-analysis of a test: where the marker and the two analysis lines go on one curve of
	/// the data when the measurement ends. A new setup has the marker and both lines off.
	/// </summary>
	public class AutoAnalysisSetup : AutoReferable, IAutoAnalysisSetup
	{
		private readonly AutoAnalysisLine line1 = new AutoAnalysisLine();
		private readonly AutoAnalysisLine line2 = new AutoAnalysisLine();
		private readonly AutoAnalysisMarker marker = new AutoAnalysisMarker();
		private bool interpolation;
		private bool var2StepEnable;
		private int var2StepCount = 1;
		private string var2StepScript;

		/// <summary>A setup whose data has no curves to choose from.</summary>
		public AutoAnalysisSetup()
			: this(false)
		{
		}

		/// <param name="var2StepEnable">True if the test's data has curves of a secondary sweep to choose from.</param>
		public AutoAnalysisSetup(bool var2StepEnable)
		{
			this.var2StepEnable = var2StepEnable;
		}

		public IAutoAnalysisLine Line1
		{
			get { return this.line1; }
		}

		public IAutoAnalysisLine Line2
		{
			get { return this.line2; }
		}

		public IAutoAnalysisMarker Marker
		{
			get { return this.marker; }
		}

		public bool Interpolation
		{
			get { return this.interpolation; }
			set { this.interpolation = value; }
		}

		/// <summary>
		/// True if the data has curves to choose from. The editor reads it when it opens, so the
		/// owner sets it once it knows the data.
		/// </summary>
		public bool Var2StepEnable
		{
			get { return this.var2StepEnable; }
			set { this.var2StepEnable = value; }
		}

		public int Var2StepCount
		{
			get { return this.var2StepCount; }
			set { this.var2StepCount = value; }
		}

		public string Var2StepScript
		{
			get { return this.var2StepScript; }
			set { this.var2StepScript = value; }
		}
	}
}

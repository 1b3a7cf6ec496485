using System;
using Agilent.BELDEREX.Analysis.Methods;
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;
using Agilent.BELDEREX.InterOpModels;
using Agilent.BELDEREX.Test.Methods.ApplicationTest.ServiceInterface;
using Agilent.BELDEREX.Test.Methods.ServiceInterface;

namespace Agilent.BELDEREX.Test.Methods
{
	/// <summary>
	/// The setup of an application test: a test made of tests, with one auto-analysis of its own
	/// that it applies to any result it is given.
	/// </summary>
	public class ApplicationTestSetup : AutoReferable, IApplicationTestSetup
	{
		private readonly TestProfile profile;
		private readonly IAutoAnalysisSetup autoAnalysis;

		/// <summary>An application test named <paramref name="name"/> with a new auto-analysis (all off).</summary>
		public ApplicationTestSetup(string name)
			: this(name, new AutoAnalysisSetup(true))
		{
		}

		public ApplicationTestSetup(string name, IAutoAnalysisSetup autoAnalysis)
		{
			if (autoAnalysis == null)
			{
				throw new ArgumentNullException("autoAnalysis");
			}
			this.profile = new TestProfile(name);
			this.autoAnalysis = autoAnalysis;
		}

		public ITestProfile Profile
		{
			get { return this.profile; }
		}

		/// <summary>
		/// The application test itself: its tests are not set up one by one here, so the
		/// auto-analysis window edits the application test's own auto-analysis.
		/// </summary>
		public ITestSetup GetActiveTestSetup()
		{
			return this;
		}

		public IAutoAnalysisSetup GetAutoAnalysisSetup()
		{
			return this.autoAnalysis;
		}

		/// <summary>Places the marker and lines of <paramref name="suite"/> as <paramref name="setup"/> says and signals the display.</summary>
		public void ApplyAutoAnalysis(IAutoAnalysisSetup setup, IAnalysisSuite suite)
		{
			if (setup == null || suite == null)
			{
				return;
			}
			using (new AutoRef(suite))
			{
				PrimitiveTestSetup.Analyse(setup, suite, true);
			}
		}
	}
}

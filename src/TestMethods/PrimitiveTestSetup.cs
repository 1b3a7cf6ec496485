using System;
using Agilent.BELDEREX.Analysis.Methods;
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;
using Agilent.BELDEREX.InterOpModels;
using Agilent.BELDEREX.Test.Methods.PrimitiveTest.ServiceInterface;
using Agilent.BELDEREX.Test.Methods.ServiceInterface;

namespace Agilent.BELDEREX.Test.Methods
{
	/// <summary>
	/// The setup of a test that measured one result: its profile, its auto-analysis and the
	/// result. When the measurement ends, <see cref="ApplyAutoAnalysis"/> places the result's
	/// marker and analysis lines as the auto-analysis says and tells the display.
	/// </summary>
	public class PrimitiveTestSetup : AutoReferable, IPrimitiveTestSetup
	{
		/// <summary>How long ApplyAutoAnalysis waits at most for a display to show the result.</summary>
		public static readonly TimeSpan DisplayTimeout = TimeSpan.FromSeconds(10);

		// One analysis at a time: the Apply button of the setup window runs it on a worker thread
		// while the end of a measurement may run it too.
		private static readonly object analysing = new object();

		private readonly object sync = new object();
		private readonly TestProfile profile;
		private readonly IAutoAnalysisSetup autoAnalysis;
		private IAnalysisSuite analysisSuite;

		/// <summary>A test named <paramref name="name"/> with a new auto-analysis (all off) of a result that may have several curves.</summary>
		public PrimitiveTestSetup(string name, IAnalysisSuite suite)
			: this(name, new AutoAnalysisSetup(true), suite)
		{
		}

		/// <summary>A test named <paramref name="name"/> whose result <paramref name="suite"/> (may be null) is analysed by <paramref name="autoAnalysis"/>.</summary>
		public PrimitiveTestSetup(string name, IAutoAnalysisSetup autoAnalysis, IAnalysisSuite suite)
		{
			if (autoAnalysis == null)
			{
				throw new ArgumentNullException("autoAnalysis");
			}
			this.profile = new TestProfile(name);
			this.autoAnalysis = autoAnalysis;
			this.AnalysisSuite = suite;
		}

		public ITestProfile Profile
		{
			get { return this.profile; }
		}

		public IAutoAnalysisSetup AutoAnalysis
		{
			get { return this.autoAnalysis; }
		}

		/// <summary>The result the auto-analysis is applied to; the setup keeps it referenced.</summary>
		public IAnalysisSuite AnalysisSuite
		{
			get
			{
				lock (this.sync)
				{
					return this.analysisSuite;
				}
			}
			set
			{
				IAnalysisSuite old;
				lock (this.sync)
				{
					if (value != null)
					{
						value.AddRef();
					}
					old = this.analysisSuite;
					this.analysisSuite = value;
				}
				if (old != null)
				{
					old.Release();
				}
			}
		}

		/// <summary>A test of its own: this one.</summary>
		public ITestSetup GetActiveTestSetup()
		{
			return this;
		}

		/// <summary>
		/// Places the marker and lines of <see cref="AnalysisSuite"/> (nothing without one) as the
		/// auto-analysis says. With <paramref name="display"/> the suite then signals
		/// AutoAnalysisCompleted, and a display showing it redraws them; the call waits (up to
		/// <see cref="DisplayTimeout"/>) until it has, so make it off the display's thread.
		/// </summary>
		public void ApplyAutoAnalysis(bool display)
		{
			IAnalysisSuite suite = this.AnalysisSuite;
			using (new AutoRef(suite))
			{
				if (suite != null)
				{
					Analyse(this.autoAnalysis, suite, display);
				}
			}
		}

		/// <summary>Applies <paramref name="setup"/> to <paramref name="suite"/>, and with <paramref name="display"/> has the suite signal that it has completed.</summary>
		internal static void Analyse(IAutoAnalysisSetup setup, IAnalysisSuite suite, bool display)
		{
			lock (analysing)
			{
				AutoAnalysisEvaluator.Apply(setup, suite);
				Analysis.Methods.AnalysisSuite own = suite as Analysis.Methods.AnalysisSuite;
				if (display && own != null)
				{
					own.CompleteAutoAnalysis(DisplayTimeout);
				}
				else
				{
					IGraphOperationSetup operation = suite.Setup.Vector.Graph.Operation;
					using (new AutoRef(operation))
					{
						operation.ApplyGraphSetup();
					}
				}
			}
		}
	}
}

using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;

namespace Agilent.BELDEREX.Analysis.Methods
{
	/// <summary>
	/// The operation of a test sequence that carries an auto-analysis; a test-setup editor finds
	/// the auto-analysis editor for it by its setup.
	/// </summary>
	public class AutoAnalysisPlugin : IAutoAnalysisPlugin
	{
		private readonly IAutoAnalysisSetup setup;

		/// <summary>An operation carrying a new auto-analysis setup.</summary>
		public AutoAnalysisPlugin()
			: this(new AutoAnalysisSetup())
		{
		}

		public AutoAnalysisPlugin(IAutoAnalysisSetup setup)
		{
			if (setup == null)
			{
				throw new System.ArgumentNullException("setup");
			}
			this.setup = setup;
		}

		public IAutoAnalysisSetup Setup
		{
			get { return this.setup; }
		}
	}
}

using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;
using Agilent.BELDEREX.InterOpModels;

namespace Agilent.BELDEREX.Analysis.Methods
{
	/// <summary>The marker of an auto-analysis: shown or not, and the data condition that places it.</summary>
	public class AutoAnalysisMarker : AutoReferable, IAutoAnalysisMarker
	{
		private bool enabled;
		private readonly AutoAnalysisPointByData data = new AutoAnalysisPointByData();

		public bool Enabled
		{
			get { return this.enabled; }
			set { this.enabled = value; }
		}

		public IAutoAnalysisPointByData Data
		{
			get { return this.data; }
		}
	}
}

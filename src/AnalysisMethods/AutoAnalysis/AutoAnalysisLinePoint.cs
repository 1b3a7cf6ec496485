using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;
using Agilent.BELDEREX.InterOpModels;

namespace Agilent.BELDEREX.Analysis.Methods
{
	/// <summary>
	/// A point of an auto-analysis line. It keeps both ways of placing it, so that switching
	/// <see cref="Type"/> loses neither setting; Type says which one is used.
	/// </summary>
	public class AutoAnalysisLinePoint : AutoReferable, IAutoAnalysisLinePoint
	{
		private AutoAnalysisPointType type = AutoAnalysisPointType.XY;
		private readonly AutoAnalysisPointByXY xy = new AutoAnalysisPointByXY();
		private readonly AutoAnalysisPointByData data = new AutoAnalysisPointByData();

		public AutoAnalysisPointType Type
		{
			get { return this.type; }
			set { this.type = value; }
		}

		public IAutoAnalysisPointByXY XY
		{
			get { return this.xy; }
		}

		public IAutoAnalysisPointByData Data
		{
			get { return this.data; }
		}
	}
}

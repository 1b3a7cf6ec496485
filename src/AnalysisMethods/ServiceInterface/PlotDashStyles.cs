using Agilent.BELDEREX.DataModels;

namespace Agilent.BELDEREX.Analysis.Methods.ServiceInterface
{
	/// <summary>The dash styles a curve of the preview can take.</summary>
	public class PlotDashStyles : DashStyleSet
	{
		public PlotDashStyles()
			: base(DashStyle.All)
		{
		}
	}
}

using Agilent.BELDEREX.DataModels;

namespace Agilent.BELDEREX.Analysis.Methods.ServiceInterface
{
	/// <summary>The dash styles an analysis line of the preview can take.</summary>
	public class LineDashStyles : DashStyleSet
	{
		public LineDashStyles()
			: base(DashStyle.All)
		{
		}
	}
}

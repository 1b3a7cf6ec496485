/*
 * Holds the preview's graph title and axis titles, the dash styles of its Y1..Y8 curves, and the
 * dash styles of two lines, Line1 and Line2.
 */
using Agilent.BELDEREX.DataModels;
using Agilent.BELDEREX.InterOpModels;

namespace Agilent.BELDEREX.Analysis.Methods.ServiceInterface
{
	/// <summary>The titles and dash styles of the preview.</summary>
	public interface IGraphPreviewPreferenceSetup : IAutoReferable
	{
		string Title { get; set; }
		string XAxisTitle { get; set; }
		IStringCollection YAxesTitle { get; }
		IDashStyleCollection YPlotDashStyles { get; }
		DashStyle Line1DashStyle { get; set; }
		DashStyle Line2DashStyle { get; set; }
		void SetValues(IGraphPreviewPreferenceSetup source);
		void Reset();
	}
}

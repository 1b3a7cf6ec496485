using System.Drawing;

namespace Agilent.BELDEREX.Analysis.Methods.ServiceInterface
{
	/// <summary>The look of the curves of one Y axis.</summary>
	public interface IPlotPreference
	{
		Color PlotColor { get; set; }
		float Thickness { get; set; }
		bool Visible { get; set; }
		PlotStyle PlotStyle { get; set; }
	}
}

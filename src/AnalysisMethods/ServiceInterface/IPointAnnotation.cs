using System.Drawing;
using Agilent.BELDEREX.InterOpModels;

namespace Agilent.BELDEREX.Analysis.Methods.ServiceInterface
{
	/// <summary>A text placed at a point of the plot.</summary>
	public interface IPointAnnotation : IAutoReferable
	{
		string Text { get; set; }
		double RealX { get; set; }
		double RealY { get; set; }
		IFontPreferenceSetup Font { get; }
		Color ForeColor { get; set; }
		Color BackColor { get; set; }
		bool Framing { get; set; }
		bool Visible { get; set; }
	}
}

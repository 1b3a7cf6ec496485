using System;
using System.Drawing;

namespace Agilent.BELDEREX.Analysis.Methods.ServiceInterface
{
	/// <summary>The state of the look of one Y axis's curves at one moment.</summary>
	[Serializable]
	public class PlotPreferenceSnapshot
	{
		public PlotPreferenceSnapshot(IPlotPreference source)
		{
			this.PlotColor = source.PlotColor;
			this.Thickness = source.Thickness;
			this.Visible = source.Visible;
			this.PlotStyle = source.PlotStyle;
		}

		public Color PlotColor { get; private set; }
		public float Thickness { get; private set; }
		public bool Visible { get; private set; }
		public PlotStyle PlotStyle { get; private set; }
	}
}

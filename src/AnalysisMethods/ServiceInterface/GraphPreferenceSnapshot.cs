/*
 * Copies a graph preference for drawing. The curves of each Y axis and the three fonts are copied
 * into snapshot objects of their own. The colours, grid and line styles, visibility flags and
 * number formats are copied value by value. The scale setting is kept as the reference
 * source.Scale returns, not copied. The grid colour of a disabled graph is worked out here with
 * ControlPaint.Light. Every property has a private or internal setter, so a finished snapshot can
 * be changed only from inside its own assembly.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Agilent.BELDEREX.Analysis.Methods.ServiceInterface
{
	/// <summary>The state of a graph preference at one moment, for drawing.</summary>
	[Serializable]
	public class GraphPreferenceSnapshot
	{
		/// <summary>The curves of the Y1..Y8 axes.</summary>
		[Serializable]
		public class PlotSnapshot
		{
			public PlotPreferenceSnapshot[] Y { get; internal set; }
		}

		/// <summary>The fonts of the graph's texts.</summary>
		[Serializable]
		public class TextSnapshot
		{
			public FontPreferenceSnapshot AxisTitle { get; internal set; }
			public FontPreferenceSnapshot ScaleText { get; internal set; }
			public FontPreferenceSnapshot Legend { get; internal set; }
		}

		public GraphPreferenceSnapshot(IGraphPreferenceSetup source)
		{
			// Array.ConvertAll makes one PlotPreferenceSnapshot per entry of source.Plot.Y, so the
			// snapshot has as many curves as that array: eight when the source is a
			// GraphPlotPreferenceSetup.
			this.Plot = new PlotSnapshot { Y = Array.ConvertAll(source.Plot.Y, p => new PlotPreferenceSnapshot(p)) };
			this.Text = new TextSnapshot
			{
				AxisTitle = new FontPreferenceSnapshot(source.Text.AxisTitle),
				ScaleText = new FontPreferenceSnapshot(source.Text.ScaleText),
				Legend = new FontPreferenceSnapshot(source.Text.Legend),
			};
			// Unlike Plot and Text, this keeps only a reference, so edits made later through that
			// object show in the snapshot.
			this.Scale = source.Scale;
			this.BackgroundColor = source.BackgroundColor;
			this.TextColor = source.TextColor;
			this.GridColor = source.GridColor;
			// The lightened colour is worked out once, when the snapshot is made, from the
			// source's grid colour at that moment.
			this.DisabledGridColor = ControlPaint.Light(source.GridColor);
			this.GridStyle = source.GridStyle;
			this.GridVisible = source.GridVisible;
			this.GridNumberFixity = source.GridNumberFixity;
			this.LineColor = source.LineColor;
			this.InactiveLineColor = source.InactiveLineColor;
			this.LineStyle = source.LineStyle;
			this.CursorColor = source.CursorColor;
			this.InactiveCursorColor = source.InactiveCursorColor;
			this.DeviceIdVisible = source.DeviceIdVisible;
			this.SetupSummaryVisible = source.SetupSummaryVisible;
			this.ParametersVisible = source.ParametersVisible;
			this.AddsVerticalMargin = source.AddsVerticalMargin;
			this.LogoVisible = source.LogoVisible;
			this.MinorTicksValueVisible = source.MinorTicksValueVisible;
			this.MarkerGuideLineVisible = source.MarkerGuideLineVisible;
			this.ActiveSideIndicatorVisible = source.ActiveSideIndicatorVisible;
			this.CursorFormat = source.CursorFormat;
			this.CursorDigits = source.CursorDigits;
			this.MarkerFormat = source.MarkerFormat;
			this.MarkerDigits = source.MarkerDigits;
			this.InterceptFormat = source.InterceptFormat;
			this.InterceptDigits = source.InterceptDigits;
		}

		public PlotSnapshot Plot { get; private set; }
		public TextSnapshot Text { get; private set; }
		public IGraphScalePreferenceSetup Scale { get; private set; }
		public Color BackgroundColor { get; private set; }
		public Color TextColor { get; private set; }
		public Color GridColor { get; private set; }
		/// <summary>The grid colour of a disabled graph.</summary>
		public Color DisabledGridColor { get; private set; }
		/// <summary>
		/// GridStyle and LineStyle use the System.Drawing dash style, not the preview DashStyle of
		/// this namespace, so the type is written with its full name.
		/// </summary>
		public System.Drawing.Drawing2D.DashStyle GridStyle { get; private set; }
		public bool GridVisible { get; private set; }
		public bool GridNumberFixity { get; private set; }
		public Color LineColor { get; private set; }
		public Color InactiveLineColor { get; private set; }
		public System.Drawing.Drawing2D.DashStyle LineStyle { get; private set; }
		public Color CursorColor { get; private set; }
		public Color InactiveCursorColor { get; private set; }
		public bool DeviceIdVisible { get; private set; }
		public bool SetupSummaryVisible { get; private set; }
		public bool ParametersVisible { get; private set; }
		public bool AddsVerticalMargin { get; private set; }
		public bool LogoVisible { get; private set; }
		public bool MinorTicksValueVisible { get; private set; }
		public bool MarkerGuideLineVisible { get; private set; }
		public bool ActiveSideIndicatorVisible { get; private set; }
		/// <summary>
		/// The format and digit values are plain ints copied as they stand; no range is checked
		/// here.
		/// </summary>
		public int CursorFormat { get; private set; }
		public int CursorDigits { get; private set; }
		public int MarkerFormat { get; private set; }
		public int MarkerDigits { get; private set; }
		public int InterceptFormat { get; private set; }
		public int InterceptDigits { get; private set; }
	}
}

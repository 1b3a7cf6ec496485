using System;
using System.Drawing;
using Agilent.BELDEREX.InterOpModels;

namespace Agilent.BELDEREX.Analysis.Methods.ServiceInterface
{
	/// <summary>The look of a graph: colours, curves, texts, grid, readouts and options.</summary>
	public interface IGraphPreferenceSetup : IAutoReferable, ICloneable
	{
		IGraphPlotPreferenceSetup Plot { get; }
		IGraphTextPreferenceSetup Text { get; }
		IGraphScalePreferenceSetup Scale { get; }
		Color BackgroundColor { get; set; }
		Color TextColor { get; set; }
		/// <summary>The colour drawn as transparent when displays are overlaid.</summary>
		Color TransparentColor { get; }
		Color GridColor { get; set; }
		System.Drawing.Drawing2D.DashStyle GridStyle { get; set; }
		bool GridVisible { get; set; }
		bool GridNumberFixity { get; set; }
		Color LineColor { get; set; }
		Color InactiveLineColor { get; }
		System.Drawing.Drawing2D.DashStyle LineStyle { get; set; }
		Color CursorColor { get; }
		Color InactiveCursorColor { get; }
		Color Var2LabelColor { get; set; }
		bool Var2LabelVisible { get; set; }
		Var2LabelStatus Var2LabelStyle { get; set; }
		/// <summary>The style with the visibility applied.</summary>
		Var2LabelStatus Var2LabelStatus { get; }
		bool ChangeColorEnabled { get; set; }
		Color ChangeToColor { get; set; }
		bool AllwaysOnTop { get; set; }
		bool ZoomAllYAxes { get; set; }
		bool DeviceIdVisible { get; set; }
		bool SetupNameVisible { get; set; }
		bool SetupSummaryVisible { get; set; }
		bool ParametersVisible { get; set; }
		bool AddsVerticalMargin { get; set; }
		bool LogoVisible { get; set; }
		bool MinorTicksValueVisible { get; set; }
		bool MarkerGuideLineVisible { get; set; }
		bool UnitSymbolAdditional { get; set; }
		bool ActiveSideIndicatorVisible { get; set; }
		/// <summary>A NumberDisplayFormat value.</summary>
		int CursorFormat { get; set; }
		int CursorDigits { get; set; }
		/// <summary>A NumberDisplayFormat value.</summary>
		int MarkerFormat { get; set; }
		int MarkerDigits { get; set; }
		/// <summary>A NumberDisplayFormat value.</summary>
		int InterceptFormat { get; set; }
		int InterceptDigits { get; set; }
		GraphPreferenceSnapshot Snapshot();
		/// <summary>Takes every setting of <paramref name="source"/>.</summary>
		void SetValues(IGraphPreferenceSetup source);
		/// <summary>Returns to the factory defaults.</summary>
		void Reset();
		void LoadFromXml(string fileName);
		void SaveToXml(string fileName);
	}
}

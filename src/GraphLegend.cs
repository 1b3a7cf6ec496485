/*
 * Drives a graph legend render set from an analysis and its preferences. Axis names become the
 * title texts, and per-axis plot preferences set title colors, sample plot colors, thicknesses and
 * visibility. The legend font preference sets title size and vertical placement: titles 0–3 form
 * an upper row and 4–7 a lower row, each at its own center Y. SetUp runs axes setup, then
 * preferences, then asks the render set to preset its sample plots. Assigning Renders reapplies
 * the visible flag, axes setup and preferences to the new set, and preview preferences only
 * relocate and resize titles.
 */
using System;
using System.Drawing;

using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;
using Agilent.BELDEREX.DataModels;

namespace Agilent.BELDEREX.Analysis.Operation
{
	#region public class GraphLegend
	/// <summary>
	/// Provides fucntions for settings of GraphLegendControl.
	/// </summary>
	public class GraphLegend
	{
		/// <summary>
		/// Center Y of each title row by relative text size; within a row all five sizes share one
		/// value, so only the row changes the position.
		/// </summary>
		private const float
			largestUpperLegendTitleCenterY = -0.23f,
			largeUpperLegendTitleCenterY = -0.23f,
			mediumUpperLegendTitleCenterY = -0.23f,
			smallUpperLegendTitleCenterY = -0.23f,
			smallestUpperLegendTitleCenterY = -0.23f,
			largestLowerLegendTitleCenterY = -0.31f,
			largeLowerLegendTitleCenterY = -0.31f,
			mediumLowerLegendTitleCenterY = -0.31f,
			smallLowerLegendTitleCenterY = -0.31f,
			smallestLowerLegendTitleCenterY = -0.31f;
		/// <summary>
		/// Title font sizes in points for the five relative sizes, largest to smallest.
		/// </summary>
		private const float
			largestLegendTitleFontSize = 10f,
			largeLegendTitleFontSize = 9f,
			mediumLegendTitleFontSize = 7f,
			smallLegendTitleFontSize = 6f,
			smallestLegendTitleFontSize = 5f;

		#region int[] upperLegendIndices
		/// <summary>
		/// Title slots placed on the upper row; LocateLegendTitle indexes up to 7, so the render
		/// set must hold at least eight titles.
		/// </summary>
		private static readonly int[]
			upperLegendIndices = new int[] {0, 1, 2, 3};
		#endregion
		#region int[] lowerLegendIndices
		/// <summary>
		/// Title slots placed on the lower row.
		/// </summary>
		private static readonly int[]
			lowerLegendIndices = new int[] {4, 5, 6, 7};
		#endregion

		#region IGraphAnalysisSetup analysis
		/// <summary>
		/// Source of the Y axis names and of the enabled flag used by ApplyAxesSetup.
		/// </summary>
		private IGraphAnalysisSetup
			analysis;
		#endregion
		#region GraphPreferenceSnapshot preferenceSnapshot
		private GraphPreferenceSnapshot
			preferenceSnapshot;
		#endregion
		#region IPreviewPreferenceSuite prevPrefSuite
		/// <summary>
		/// Optional preview preferences, read only by ApplyPreviewPreferences.
		/// </summary>
		private IPreviewPreferenceSuite
			prevPrefSuite;
		#endregion
		#region LegendRenderSet renders
		private LegendRenderSet
			renders;
		#endregion
		#region bool visible
		/// <summary>
		/// Kept here so a newly assigned render set can be given the current visibility.
		/// </summary>
		private bool
			visible;
		#endregion
		#region VisibleChanged event
		/// <summary>
		/// Starts with a no-op handler so OnVisibleChanged can invoke it without a null check.
		/// </summary>
		private event EventHandler
			visibleChanged;
		private void Fallback(object sender, EventArgs e)
		{
		}
		#endregion

		#region constructors
		public GraphLegend()
		{
			visible = false;
			analysis = null;
			preferenceSnapshot = null;
			prevPrefSuite = null;
			renders = LegendRenderSet.Empty;
			visibleChanged = new EventHandler(Fallback);
		}
		#endregion
		#region public void Dispose()
		public void Dispose()
		{
			// Drops all references; Visible still works afterwards because its setter checks
			// renders for null, and ApplyAxesSetup returns early.
			prevPrefSuite = null;
			preferenceSnapshot = null;
			analysis = null;
			renders = null;
		}
		#endregion

		#region public void SetUp(IGraphAnalysisSetup, AnalysisPreferences)
		public void SetUp(IGraphAnalysisSetup analysis, GraphPreferenceSnapshot preferenceSnapshot)
		{
			// Order matters: ApplyAxesSetup sets the visible count and title texts,
			// ApplyPreferences then colors and places those titles, and Draw presets the sample
			// plots last.
			this.analysis = analysis;
			this.preferenceSnapshot = preferenceSnapshot;

			ApplyAxesSetup();
			ApplyPreferences(this.preferenceSnapshot);

			Draw();
		}
		#endregion
		#region public void SetPreviewPreferences(IPreviewPreferenceSuite)
		public void SetPreviewPreferences(IPreviewPreferenceSuite value)
		{
			// Only stored; nothing is applied until ApplyPreviewPreferences is called.
			prevPrefSuite = value;
		}
		#endregion
		#region public LegendRenderSet Renders {get;set;}
		public LegendRenderSet Renders
		{
			get
			{
				return renders;
			}
			set
			{
				// A null value is replaced by LegendRenderSet.Empty; the stored visibility, axes
				// setup and preferences are then pushed onto the new set, but Draw is not called
				// here.
				this.renders = (value != null) ? value : LegendRenderSet.Empty;
				renders.Visible = visible;
				ApplyAxesSetup();
				ApplyPreferences(preferenceSnapshot);
			}
		}
		#endregion
		#region public bool Visible {set;}
		public bool Visible
		{
			get
			{
				return visible;
			}
			set
			{
				// Raises VisibleChanged on every assignment, even when the value is unchanged.
				visible = value;
				if (renders != null)
				{
					renders.Visible = value;
				}
				OnVisibleChanged();
			}
		}
		#endregion
		#region public event VisibleChanged
		public event EventHandler VisibleChanged
		{
			add
			{
				visibleChanged += value;
			}
			remove
			{
				visibleChanged -= value;
			}
		}
		private void OnVisibleChanged()
		{
			visibleChanged(this, EventArgs.Empty);
		}
		#endregion

		#region public void ApplyAxesSetup()
		/// <summary>
		/// Applys axes setup.
		/// </summary>
		public void ApplyAxesSetup()
		{
			// Needs both an analysis and a render set; with either missing nothing changes.
			if (analysis == null || renders == null)
			{
				return;
			}

			IAxisSetupCollection axesY = analysis.YAxes;

			// A disabled analysis shows no legend entries, though the title texts are still filled
			// in.
			int
				axesCount = axesY.Count,
				visibleCount = (analysis.Enabled ? axesCount : 0);

			renders.VisibleCount = visibleCount;
			// Loops over every title slot rather than the axes, so slots beyond the axis count are
			// cleared; with three Y axes, titles 0–2 get axis names and the rest an empty string.
			for (int i = 0; i < renders.YAxesTitle.Length ; i++)
			{
				string text = ( i < axesCount ) ? ((IDescriptor)axesY[i].Descriptor).Name : string.Empty;
				renders.YAxesTitle[i].SetText( text );
			}
		}
		#endregion
		#region public void ApplyPreferences(AnalysisPreferences)
		/// <summary>
		/// Applys analysis preferences.
		/// </summary>
		/// <param name="preferenceSnapshot">An AnalysisPreferences object to be
		///		applied.
		///	</param>
		public void ApplyPreferences(GraphPreferenceSnapshot preferenceSnapshot)
		{
			// The snapshot is stored even when null, and then nothing else changes. With a
			// non-null snapshot, analysis must already be set, since YAxes is read from it.
			if ( (this.preferenceSnapshot = preferenceSnapshot) == null )
			{
				return;
			}

			IAxisSetupCollection axesY = analysis.YAxes;

			#region Settings of renders
			PlotPreferenceSnapshot []
				axesPlot = this.preferenceSnapshot.Plot.Y;

			// Visibility is gathered per Y plot and applied in one SetPlotVisible call after the
			// colors and thicknesses.
			bool[] newSamplePlotVisibles = new bool[axesPlot.Length];

			// Plot preference i styles title i and sample plot i, so the render set needs at least
			// as many of each as there are Y plot preferences.
			for (int i = 0; i < axesPlot.Length; i++)
			{
				Color
					color = axesPlot[i].PlotColor;
				float
					thickness = axesPlot[i].Thickness;
				newSamplePlotVisibles[i] = axesPlot[i].Visible;
				renders.YAxesTitle[i].SetColor (color);

				renders.SamplePlots[i].SetColor (color);
				renders.SamplePlots[i].SetThickness (thickness);
			}
			#endregion
			// Title size and row position come from the legend font preference.
			LocateLegendTitle (this.preferenceSnapshot.Text.Legend);
			renders.SetPlotVisible( newSamplePlotVisibles );
		}
		#endregion
		#region public void ApplyPreviewPreference()
		/// <summary>
		/// Uses only the legend font of the preview graph snapshot, so colors, texts and visibility
		/// keep their current values.
		/// </summary>
		public void ApplyPreviewPreferences()
		{
			if (prevPrefSuite == null)
			{
				return;
			}
			LocateLegendTitle (prevPrefSuite.Graph.Snapshot().Text.Legend);
		}
		#endregion

		#region private void LocateLegendTitle(FontSnapshot)
		private void LocateLegendTitle(FontPreferenceSnapshot fontPreferenceSnapshot)
		{
			// When the relative size equals RelativeTextSize.Empty, the absolute point size sets
			// the font and the rows take the largest-size positions; otherwise all three values
			// come from the per-size tables. Each title keeps its X and gets its row's center Y
			// and the font size; for example, title 5 with Size 8 and no relative size gets Y =
			// -0.31 and font 8.
			float
				legend_size						= fontPreferenceSnapshot.RelativeSize.Equals(RelativeTextSize.Empty)
					? GetFixedLegendTitleFontSize(fontPreferenceSnapshot.Size)						// For Safety.
					: GetRelativeLegentTitleFontSize(fontPreferenceSnapshot.RelativeSize),
				legend_centery_up				= fontPreferenceSnapshot.RelativeSize.Equals(RelativeTextSize.Empty)
					? GetFixedUpperLegendTitleCenterY(fontPreferenceSnapshot.Size)					// For Safety.
					: GetRelativeUpperLegendTitleCenterY(fontPreferenceSnapshot.RelativeSize),
				legend_centery_lo				= fontPreferenceSnapshot.RelativeSize.Equals(RelativeTextSize.Empty)
					? GetFixedLowerLegendTitleCenterY(fontPreferenceSnapshot.Size)					// For Safety.
					: GetRelativeLowerLegendTitleCenterY(fontPreferenceSnapshot.RelativeSize);
			foreach (int n in upperLegendIndices)
			{
				PointF
					location = renders.YAxesTitle[n].GetLocation();
				location.Y = legend_centery_up;
				renders.YAxesTitle[n].SetLocation (location);
				renders.YAxesTitle[n].SetDefaultFontSize (legend_size);
			}
			foreach (int n in lowerLegendIndices)
			{
				PointF
					location = renders.YAxesTitle[n].GetLocation();
				location.Y = legend_centery_lo;
				renders.YAxesTitle[n].SetLocation (location);
				renders.YAxesTitle[n].SetDefaultFontSize (legend_size);
			}
		}
		#endregion

		#region private float GetLargestUpperLegendTitleCenterY()
		private float GetLargestUpperLegendTitleCenterY()
		{
			return largestUpperLegendTitleCenterY;
		}
		#endregion
		#region private float GetLargeUpperLegendTitleCenterY()
		private float GetLargeUpperLegendTitleCenterY()
		{
			return largeUpperLegendTitleCenterY;
		}
		#endregion
		#region private float GetMediumUpperLegendTitleCenterY()
		private float GetMediumUpperLegendTitleCenterY()
		{
			return mediumUpperLegendTitleCenterY;
		}
		#endregion
		#region private float GetSmallUpperLegendTitleCenterY()
		private float GetSmallUpperLegendTitleCenterY()
		{
			return smallUpperLegendTitleCenterY;
		}
		#endregion
		#region private float GetSmallestUpperLegendTitleCenterY()
		private float GetSmallestUpperLegendTitleCenterY()
		{
			return smallestUpperLegendTitleCenterY;
		}
		#endregion
		#region private float GetFixedUpperLegendTitleCenterY(float)
		private float GetFixedUpperLegendTitleCenterY(float point)
		{
			// The point size is not consulted; the largest-size upper row position is returned.
			return largestUpperLegendTitleCenterY;	// For Safety.
		}
		#endregion
		#region private float GetRelativeUpperLegendTitleCenterY(RelativeTextSize)
		private float GetRelativeUpperLegendTitleCenterY(RelativeTextSize size)
		{
			// Builds a FloatPredicate from the five getters, ordered largest to smallest, and lets
			// it pick the value for size; the predicate is disposed after the call.
			using (RelativeTextSizeTransform.FloatPredicate
				predicate = new RelativeTextSizeTransform.FloatPredicate(
					new RelativeTextSizeTransform.FloatPredicate.Method(GetLargestUpperLegendTitleCenterY),
					new RelativeTextSizeTransform.FloatPredicate.Method(GetLargeUpperLegendTitleCenterY),
					new RelativeTextSizeTransform.FloatPredicate.Method(GetMediumUpperLegendTitleCenterY),
					new RelativeTextSizeTransform.FloatPredicate.Method(GetSmallUpperLegendTitleCenterY),
					new RelativeTextSizeTransform.FloatPredicate.Method(GetSmallestUpperLegendTitleCenterY)))
			{
				return predicate.Predicate (size);
			}
		}
		#endregion

		#region private float GetLargestLowerLegendTitleCenterY()
		private float GetLargestLowerLegendTitleCenterY()
		{
			return largestLowerLegendTitleCenterY;
		}
		#endregion
		#region private float GetLargeLowerLegendTitleCenterY()
		private float GetLargeLowerLegendTitleCenterY()
		{
			return largeLowerLegendTitleCenterY;
		}
		#endregion
		#region private float GetMediumLowerLegendTitleCenterY()
		private float GetMediumLowerLegendTitleCenterY()
		{
			return mediumLowerLegendTitleCenterY;
		}
		#endregion
		#region private float GetSmallLowerLegendTitleCenterY()
		private float GetSmallLowerLegendTitleCenterY()
		{
			return smallLowerLegendTitleCenterY;
		}
		#endregion
		#region private float GetSmallestLowerLegendTitleCenterY()
		private float GetSmallestLowerLegendTitleCenterY()
		{
			return smallestLowerLegendTitleCenterY;
		}
		#endregion
		#region private float GetFixedLowerLegendTitleCenterY(float)
		private float GetFixedLowerLegendTitleCenterY(float point)
		{
			// As with the upper row, the point size is ignored and the largest-size lower position
			// is returned.
			return largestLowerLegendTitleCenterY;	// For Safety.
		}
		#endregion
		#region private float GetRelativeLowerLegendTitleCenterY(RelativeTextSize)
		private float GetRelativeLowerLegendTitleCenterY(RelativeTextSize size)
		{
			// Same selection as the upper row, using the lower row's five values.
			using (RelativeTextSizeTransform.FloatPredicate
				predicate = new RelativeTextSizeTransform.FloatPredicate(
					new RelativeTextSizeTransform.FloatPredicate.Method(GetLargestLowerLegendTitleCenterY),
					new RelativeTextSizeTransform.FloatPredicate.Method(GetLargeLowerLegendTitleCenterY),
					new RelativeTextSizeTransform.FloatPredicate.Method(GetMediumLowerLegendTitleCenterY),
					new RelativeTextSizeTransform.FloatPredicate.Method(GetSmallLowerLegendTitleCenterY),
					new RelativeTextSizeTransform.FloatPredicate.Method(GetSmallestLowerLegendTitleCenterY)))
			{
				return predicate.Predicate (size);
			}
		}
		#endregion

		#region private float GetLargestLegendTitleFontSize()
		private float GetLargestLegendTitleFontSize()
		{
			return largestLegendTitleFontSize;
		}
		#endregion
		#region private float GetLargeLegendTitleFontSize()
		private float GetLargeLegendTitleFontSize()
		{
			return largeLegendTitleFontSize;
		}
		#endregion
		#region private float GetMediumLegendTitleFontSize()
		private float GetMediumLegendTitleFontSize()
		{
			return mediumLegendTitleFontSize;
		}
		#endregion
		#region private float GetSmallLegendTitleFontSize()
		private float GetSmallLegendTitleFontSize()
		{
			return smallLegendTitleFontSize;
		}
		#endregion
		#region private float GetSmallestLegendTitleFontSize()
		private float GetSmallestLegendTitleFontSize()
		{
			return smallestLegendTitleFontSize;
		}
		#endregion
		#region private float GetFixedLegendTitleFontSize(float)
		private float GetFixedLegendTitleFontSize(float point)
		{
			// An absolute size is used as given, in points.
			return point;
		}
		#endregion
		#region private float GetRelativeLegentTitleFontSize(RelativeTextSize)
		private float GetRelativeLegentTitleFontSize(RelativeTextSize size)
		{
			// Picks one of the five title font sizes, 10 down to 5 points, by relative size
			// through the same predicate pattern.
			using (RelativeTextSizeTransform.FloatPredicate
				predicate = new RelativeTextSizeTransform.FloatPredicate(
					new RelativeTextSizeTransform.FloatPredicate.Method(GetLargestLegendTitleFontSize),
					new RelativeTextSizeTransform.FloatPredicate.Method(GetLargeLegendTitleFontSize),
					new RelativeTextSizeTransform.FloatPredicate.Method(GetMediumLegendTitleFontSize),
					new RelativeTextSizeTransform.FloatPredicate.Method(GetSmallLegendTitleFontSize),
					new RelativeTextSizeTransform.FloatPredicate.Method(GetSmallestLegendTitleFontSize)))
			{
				return predicate.Predicate (size);
			}
		}
		#endregion

		#region private void Draw()
		private void Draw()
		{
			// Asks the render set to preset its sample plots; skipped once Dispose has cleared
			// renders.
			if (renders != null)
			{
				renders.PresetSamplePlots();
			}
		}
		#endregion
	}
	#endregion
}

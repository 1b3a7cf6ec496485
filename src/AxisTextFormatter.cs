using System;
using System.Drawing;
using System.Collections;
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;

namespace Agilent.BELDEREX.Analysis.Operation
{

	/// <summary>
	/// Base of the classes that lay out the texts of one graph axis: its tick labels, its title
	/// and its division (the unit string). A derived class supplies the axis, the positions,
	/// sizes and angles of its side; this class builds the entries from the analysis setup and
	/// either the preference snapshot or the preview preferences, and puts them into the axes
	/// text render, replacing the ones it put there before.
	/// </summary>
	public abstract class AxisTextFormatter : ICloneable
	{
		#region constants

		/// <summary>
		/// Font of the axis texts when the preference names none.
		/// </summary>
		private const string fallbackFontName = "Tahoma";

		/// <summary>
		/// The division encloses the unit symbol, for example "(V)".
		/// </summary>
		private const string divisionTextFormat = "({0})";

		#endregion

		#region fields

		/// <summary>
		/// The graph whose axis texts are built; null until SetAnalysisSetup.
		/// </summary>
		protected IGraphAnalysisSetup analysisSetup;

		/// <summary>
		/// The preferences of the normal display; null until SetAnalysisSetup or ApplyPreferences.
		/// </summary>
		protected GraphPreferenceSnapshot prefSnapshot;

		/// <summary>
		/// The preferences of the preview; null except on a formatter prepared for the preview.
		/// </summary>
		protected IPreviewPreferenceSuite prevPrefSuite;

		/// <summary>
		/// Font of the tick labels, taken from the scale text preference, and of the title and
		/// division when their own preference names no font.
		/// </summary>
		protected string defaultFontName;

		/// <summary>
		/// Whether the tick labels between the minimum and the maximum are shown on an axis that
		/// is not the active one.
		/// </summary>
		protected bool minorTicksValueVisible;

		/// <summary>
		/// The render the entries are put into; null until SetRenders.
		/// </summary>
		private RenderableMultiText renders;

		/// <summary>
		/// The entries this formatter put into the render, removed again on the next preset.
		/// </summary>
		private RenderableMultiText.TextEntry[] entries;

		/// <summary>
		/// True while the preview preferences are being applied to the entries.
		/// </summary>
		private bool previewing;

		/// <summary>
		/// The preview preferences taken once per preview preset.
		/// </summary>
		private GraphPreferenceSnapshot previewSnapshot;

		#endregion

		#region constructor

		protected AxisTextFormatter()
		{
			this.analysisSetup = null;
			this.prefSnapshot = null;
			this.prevPrefSuite = null;
			this.defaultFontName = fallbackFontName;
			this.minorTicksValueVisible = false;
			this.renders = null;
			this.entries = new RenderableMultiText.TextEntry[0];
			this.previewing = false;
			this.previewSnapshot = null;
		}

		/// <summary>
		/// Copies the setup, the preferences and the render of <paramref name="org"/>. The copy
		/// starts with no entries of its own, so presetting it never removes the original's texts.
		/// </summary>
		protected AxisTextFormatter(AxisTextFormatter org)
			: this()
		{
			Throw.ForNull(org);
			this.analysisSetup = org.analysisSetup;
			this.prefSnapshot = org.prefSnapshot;
			this.prevPrefSuite = org.prevPrefSuite;
			this.defaultFontName = org.defaultFontName;
			this.minorTicksValueVisible = org.minorTicksValueVisible;
			this.renders = org.renders;
		}

		#endregion

		#region public methods

		public abstract object Clone();

		public void SetAnalysisSetup(IGraphAnalysisSetup analysisSetup, GraphPreferenceSnapshot prefSnapshot)
		{
			this.analysisSetup = analysisSetup;
			this.prefSnapshot = prefSnapshot;
		}

		/// <summary>
		/// Moves the entries already built from the old render to the new one.
		/// </summary>
		public void SetRenders(RenderableMultiText renders)
		{
			if (this.renders != null)
			{
				this.renders.RemoveTextRange(this.entries);
			}
			this.renders = renders;
			if (this.renders != null)
			{
				this.renders.AddTextRange(this.entries);
			}
		}

		public void SetPreviewPreferences(IPreviewPreferenceSuite prevPrefSuite)
		{
			this.prevPrefSuite = prevPrefSuite;
		}

		public virtual void ApplyPreferences(GraphPreferenceSnapshot prefSnapshot)
		{
			this.prefSnapshot = prefSnapshot;
			if (prefSnapshot != null)
			{
				this.defaultFontName = GetFontName(prefSnapshot.Text.ScaleText, fallbackFontName);
			}
		}

		/// <summary>
		/// Needs SetPreviewPreferences first.
		/// </summary>
		public virtual void ApplyPreviewPreferences()
		{
			this.defaultFontName = GetFontName(
				new FontPreferenceSnapshot(this.prevPrefSuite.Graph.Text.ScaleText), fallbackFontName);
		}

		/// <summary>
		/// Rebuilds the entries with the normal display's preferences.
		/// </summary>
		public void PresetRendering(Graphics g, Transform transform)
		{
			this.previewing = false;
			Preset(g, transform);
		}

		/// <summary>
		/// Rebuilds the entries with the preview preferences; nothing changes before
		/// SetPreviewPreferences.
		/// </summary>
		public void PresetPreviewRendering(Graphics g, Transform transform)
		{
			if (this.prevPrefSuite == null)
			{
				return;
			}
			this.previewing = true;
			this.previewSnapshot = this.prevPrefSuite.Graph.Snapshot();
			try
			{
				Preset(g, transform);
			}
			finally
			{
				this.previewing = false;
				this.previewSnapshot = null;
			}
		}

		#endregion

		#region protected methods

		/// <summary>
		/// Creates the tick label entries and, when several axes share the scale of this side,
		/// one title entry per axis. With no title entries the base class adds the single title
		/// of the axis itself.
		/// </summary>
		protected abstract void CreateTexts(out RenderableMultiText.TextEntry[] ticks,
			out RenderableMultiText.TextEntry[] titles,
			Graphics g,
			Transform transform,
			Font titleScaledFont,
			float titleFontSize);

		/// <summary>
		/// Places the title entries made by CreateTexts along the axis, up to the division.
		/// </summary>
		protected abstract void LayoutTitleTexts(RenderableMultiText.TextEntry[] titles,
			RenderableMultiText.TextEntry division, Graphics g, Font scaledFont, Transform transform);

		/// <summary>
		/// The layout at the default text size, which the fixed point sizes share.
		/// </summary>
		protected abstract float DefaultTitleWidth { get; }
		protected abstract float DefaultDivisionWidth { get; }
		protected abstract PointF DefaultTitleLocation { get; }
		protected abstract PointF DefaultDivisionLocation { get; }

		/// <summary>
		/// The layout at the current text size. Locations and widths are in units of the plot
		/// area; font sizes in points, before the magnification of the graph.
		/// </summary>
		protected abstract float TitleWidth { get; }
		protected abstract float DivisionWidth { get; }
		protected abstract PointF TitleLocation { get; }
		protected abstract PointF DivisionLocation { get; }
		protected abstract float TitleFontSize { get; }
		protected abstract float DivisionFontSize { get; }
		protected abstract float TitleAngle { get; }
		protected abstract float DivisionAngle { get; }
		protected abstract StringFormat TitleFormat { get; }
		protected abstract StringFormat DivisionFormat { get; }

		/// <summary>
		/// The axis of this side, or null.
		/// </summary>
		protected abstract IAxisSetup GetAxisSetup();

		protected abstract bool IsAxisEnabled();

		/// <summary>
		/// Whether the axis of this side is the one that takes the operations.
		/// </summary>
		protected abstract bool IsAxisActive();

		/// <summary>
		/// Colour of the tick labels, the title and the division on the normal display.
		/// </summary>
		protected abstract Color GetTextColor();

		/// <summary>
		/// Colour of the tick labels, the title and the division in the preview.
		/// </summary>
		protected abstract Color GetPreviewTextColor();

		/// <summary>
		/// The axis title typed for the preview; empty to show the axis name.
		/// </summary>
		protected abstract string GetPreviewAxisTitle();

		/// <summary>
		/// The axis texts are shown only for an enabled graph.
		/// </summary>
		protected bool IsSetupEnabled()
		{
			return this.analysisSetup != null && this.analysisSetup.Enabled;
		}

		/// <summary>
		/// The factor the graph's size applies to the font sizes; 1 before SetRenders.
		/// </summary>
		protected float GetFontMagnification()
		{
			return this.renders != null ? this.renders.GetFontMagnification() : 1.0f;
		}

		/// <summary>
		/// The Y axes in the scale group of <paramref name="axis"/>, in the order of the setup,
		/// the axis itself included. An axis with no group shares its scale with no other.
		/// </summary>
		protected IAxisSetup[] GetScaleSharingAxes(IAxisSetup axis)
		{
			if (axis == null)
			{
				return new IAxisSetup[0];
			}
			if (String.IsNullOrEmpty(axis.GroupName) || this.analysisSetup == null)
			{
				return new IAxisSetup[] { axis };
			}

			ArrayList sharing = new ArrayList();
			IAxisSetupCollection yAxes = this.analysisSetup.YAxes;
			for (int i = 0; i < yAxes.Count; i++)
			{
				if (axis.GroupName.Equals(yAxes[i].GroupName))
				{
					sharing.Add(yAxes[i]);
				}
			}
			// An axis outside the collection still names itself.
			if (sharing.Count == 0)
			{
				sharing.Add(axis);
			}
			return (IAxisSetup[])sharing.ToArray(typeof(IAxisSetup));
		}

		/// <summary>
		/// The name of the datum the axis shows.
		/// </summary>
		protected string GetTitleText(IAxisSetup axis)
		{
			if (axis == null || axis.Descriptor == null)
			{
				return String.Empty;
			}
			return axis.Descriptor.Name;
		}

		/// <summary>
		/// The curve colour of <paramref name="axis"/>, so that each title matches its curves.
		/// </summary>
		protected Color GetTextColor(IAxisSetup axis)
		{
			int index = -1;
			if (this.analysisSetup != null && axis != null)
			{
				IAxisSetupCollection yAxes = this.analysisSetup.YAxes;
				for (int i = 0; i < yAxes.Count && index < 0; i++)
				{
					if (axis.Equals(yAxes[i]))
					{
						index = i;
					}
				}
			}
			return GetTextColor(GetSnapshot().Plot.Y, index);
		}

		/// <summary>
		/// The curve colour of the Y axis <paramref name="index"/>; the text colour of the graph
		/// for an index with no curve preference, such as -1 for a side with no axis.
		/// </summary>
		protected Color GetTextColor(PlotPreferenceSnapshot[] plots, int index)
		{
			if (plots != null && index >= 0 && index < plots.Length)
			{
				return plots[index].PlotColor;
			}
			GraphPreferenceSnapshot snapshot = GetSnapshot();
			return snapshot != null ? snapshot.TextColor : Color.Empty;
		}

		/// <summary>
		/// Font of the title entries.
		/// </summary>
		protected FontPreferenceSnapshot GetTitleFontSnapshot()
		{
			return GetSnapshot().Text.AxisTitle;
		}

		/// <summary>
		/// Font of the division; the unit string belongs to the axis title.
		/// </summary>
		protected FontPreferenceSnapshot GetDivisionFontSnapshot()
		{
			return GetSnapshot().Text.AxisTitle;
		}

		/// <summary>
		/// Font of the tick labels.
		/// </summary>
		protected FontPreferenceSnapshot GetTickLabelFontSnapshot()
		{
			return GetSnapshot().Text.ScaleText;
		}

		#endregion

		#region private methods

		/// <summary>
		/// The preferences the entries are being built with: the preview's while presetting the
		/// preview, the normal display's otherwise.
		/// </summary>
		private GraphPreferenceSnapshot GetSnapshot()
		{
			return this.previewing ? this.previewSnapshot : this.prefSnapshot;
		}

		/// <summary>
		/// Replaces the entries in the render. The old entries are always removed; new ones are
		/// built only for an enabled graph with this axis, a render and preferences. The ticks
		/// take their scale preferences from the normal display's snapshot in the preview too, so
		/// that snapshot is needed either way.
		/// </summary>
		private void Preset(Graphics g, Transform transform)
		{
			RenderableMultiText.TextEntry[] created = new RenderableMultiText.TextEntry[0];
			if (this.renders != null && g != null && transform != null
				&& this.prefSnapshot != null && GetSnapshot() != null
				&& IsSetupEnabled() && IsAxisEnabled())
			{
				created = CreateEntries(g, transform);
			}

			if (this.renders != null)
			{
				this.renders.RemoveTextRange(this.entries);
				this.renders.AddTextRange(created);
			}
			this.entries = created;
		}

		/// <summary>
		/// Tick labels first, then the titles, then the division.
		/// </summary>
		private RenderableMultiText.TextEntry[] CreateEntries(Graphics g, Transform transform)
		{
			Color color = this.previewing ? GetPreviewTextColor() : GetTextColor();
			float titleFontSize = TitleFontSize;
			string titleFontName = GetFontName(GetTitleFontSnapshot(), this.defaultFontName);

			using (Font titleScaledFont = new Font(titleFontName, titleFontSize * GetFontMagnification()))
			{
				RenderableMultiText.TextEntry[] ticks;
				RenderableMultiText.TextEntry[] titles;
				CreateTexts(out ticks, out titles, g, transform, titleScaledFont, titleFontSize);

				// The tick generator leaves the colour empty; every label takes the axis colour.
				foreach (RenderableMultiText.TextEntry tick in ticks)
				{
					tick.Color = color;
				}

				RenderableMultiText.TextEntry division = new RenderableMultiText.TextEntry(
					GetDivisionText(GetAxisSetup()),
					DivisionLocation,
					DivisionWidth,
					color,
					DivisionFontSize,
					GetFontName(GetDivisionFontSnapshot(), this.defaultFontName),
					DivisionAngle,
					DivisionFormat);

				if (titles.Length > 0)
				{
					LayoutTitleTexts(titles, division, g, titleScaledFont, transform);
				}
				else
				{
					titles = new RenderableMultiText.TextEntry[] {
						new RenderableMultiText.TextEntry(
							GetSingleTitleText(),
							TitleLocation,
							TitleWidth,
							color,
							titleFontSize,
							titleFontName,
							TitleAngle,
							TitleFormat) };
				}

				ArrayList created = new ArrayList(ticks);
				created.AddRange(titles);
				created.Add(division);
				return (RenderableMultiText.TextEntry[])created.ToArray(
					typeof(RenderableMultiText.TextEntry));
			}
		}

		/// <summary>
		/// The preview shows the title typed for it, or the axis name when none was typed.
		/// </summary>
		private string GetSingleTitleText()
		{
			if (this.previewing)
			{
				string previewTitle = GetPreviewAxisTitle();
				if (!String.IsNullOrEmpty(previewTitle))
				{
					return previewTitle;
				}
			}
			return GetTitleText(GetAxisSetup());
		}

		/// <summary>
		/// The unit symbol of the axis datum; empty for a datum with no unit.
		/// </summary>
		private static string GetDivisionText(IAxisSetup axis)
		{
			if (axis == null || axis.Descriptor == null || axis.Descriptor.Unit == null)
			{
				return String.Empty;
			}
			string unit = axis.Descriptor.Unit.ToString();
			return unit.Length == 0 ? String.Empty : String.Format(divisionTextFormat, unit);
		}

		private static string GetFontName(FontPreferenceSnapshot font, string fallback)
		{
			return (font != null && !String.IsNullOrEmpty(font.FontName)) ? font.FontName : fallback;
		}

		#endregion
	}
}

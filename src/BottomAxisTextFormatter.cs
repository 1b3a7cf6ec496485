using System;
using System.Drawing;
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;

namespace Agilent.BELDEREX.Analysis.Operation
{

	/// <summary>
	/// Holds the positions and sizes of the texts drawn under the plot for the X axis: the tick
	/// labels, the title and the division (the unit string).
	/// </summary>
	public class BottomAxisTextFormatter : AxisTextFormatter
	{
		#region constants

		/// <summary>
		/// Title and division widths along the X axis, in units of the plot width, as on the
		/// vertical axes.
		/// </summary>
		private const float defaultTitleWidth = 0.4f;
		private const float defaultDivisionWidth = 0.35f;

		/// <summary>
		/// The X axis texts read horizontally.
		/// </summary>
		private const float titleAngle = 0;
		private const float divisionAngle = 0;

		/// <summary>
		/// Character sizes of the title from the largest to the smallest setting (Point).
		/// </summary>
		private const float largestTitleFontSize = 10;
		private const float largeTitleFontSize = 9;
		private const float mediumTitleFontSize = 7;
		private const float smallTitleFontSize = 6;
		private const float smallestTitleFontSize = 5;

		/// <summary>
		/// Character sizes of the division from the largest to the smallest setting (Point).
		/// </summary>
		private const float largestDivisionFontSize = 10;
		private const float largeDivisionFontSize = 9;
		private const float mediumDivisionFontSize = 7;
		private const float smallDivisionFontSize = 6;
		private const float smallestDivisionFontSize = 5;

		/// <summary>
		/// Font sizes of the tick labels from the largest to the smallest setting (Point).
		/// </summary>
		private const float largestTickLabelFontSize = 10;
		private const float largeTickLabelFontSize = 9;
		private const float mediumTickLabelFontSize = 7;
		private const float smallTickLabelFontSize = 6;
		private const float smallestTickLabelFontSize = 5;

		/// <summary>
		/// The top edge of the tick labels, just under the bottom of the plot, in units of the plot
		/// height. Each label is centred on its tick.
		/// </summary>
		private const float tickLabelTop = -0.02f;

		/// <summary>
		/// Locations are fractions of the plot area. A negative Y places the text under the plot,
		/// below the tick labels, and X sets the position along the axis: the title is centred at
		/// 0.25 and the unit starts at 0.75, as the vertical axes place them along theirs.
		/// </summary>
		private static readonly PointF defaultTitleLocation = new PointF(0.25f, -0.14f);
		private static readonly PointF defaultDivisionLocation = new PointF(0.75f, -0.14f);
		/// <summary>
		/// Only the large and largest sizes move the title and the unit further down, away from
		/// their taller tick labels; the smaller sizes share the default locations.
		/// </summary>
		private static readonly PointF largestTitleLocation = new PointF(0.25f, -0.17f);
		private static readonly PointF largeTitleLocation = new PointF(0.25f, -0.16f);
		private static readonly PointF mediumTitleLocation = defaultTitleLocation;
		private static readonly PointF smallTitleLocation = defaultTitleLocation;
		private static readonly PointF smallestTitleLocation = defaultTitleLocation;
		private static readonly PointF largestDivisionLocation = new PointF(0.75f, -0.17f);
		private static readonly PointF largeDivisionLocation = new PointF(0.75f, -0.16f);
		private static readonly PointF mediumDivisionLocation = defaultDivisionLocation;
		private static readonly PointF smallDivisionLocation = defaultDivisionLocation;
		private static readonly PointF smallestDivisionLocation = defaultDivisionLocation;

		private static readonly StringFormat titleFormat;
		private static readonly StringFormat divisionFormat;

		#endregion

		#region constructor

		/// <summary>
		/// Both formats are static and shared by every instance, so a caller must clone them before
		/// changing any setting.
		/// </summary>
		static BottomAxisTextFormatter()
		{
			// The title is centred on its location, and cut with an ellipsis when it is too long.
			titleFormat = new StringFormat();
			titleFormat.Alignment = StringAlignment.Center;
			titleFormat.LineAlignment = StringAlignment.Center;
			titleFormat.Trimming = StringTrimming.EllipsisCharacter;

			// The unit is drawn from its location onwards.
			divisionFormat = new StringFormat();
			divisionFormat.Alignment = StringAlignment.Near;
			divisionFormat.LineAlignment = StringAlignment.Center;
			divisionFormat.Trimming = StringTrimming.EllipsisCharacter;
		}

		/// <summary>
		/// Creates an instance
		/// </summary>
		public BottomAxisTextFormatter()
		{

		}

		/// <summary>
		/// The copy constructor leaves all copying to the base class; this class has no instance
		/// fields of its own.
		/// </summary>
		private BottomAxisTextFormatter(BottomAxisTextFormatter org)
			: base(org)
		{
		}

		#endregion

		#region public methods

		/// <summary>
		/// Clone returns a BottomAxisTextFormatter so the copy keeps the bottom axis layout.
		/// </summary>
		public override object Clone()
		{
			return new BottomAxisTextFormatter(this);
		}

		#endregion

		#region protected methods

		/// <summary>
		/// Creates the tick labels. The X axis is the only horizontal axis, so it shares its scale
		/// with no other and never has more than its own title, which the base class adds.
		/// </summary>
		protected override void CreateTexts(out RenderableMultiText.TextEntry[] ticks,
			out RenderableMultiText.TextEntry[] titles,
			Graphics g,
			Transform transform,
			Font titleScaledFont,
			float titleFontSize)
		{
			titles = new RenderableMultiText.TextEntry[0];
			if (IsSetupEnabled() && IsAxisEnabled())
			{
				ticks = CreateTickTexts(g, transform);
			}
			else
			{
				ticks = new RenderableMultiText.TextEntry[0];
			}
		}

		/// <summary>
		/// Creates the tick label entries under the plot, one at each X tick that does not overlap
		/// a label kept before it; the minimum and the maximum of the axis come first.
		/// </summary>
		private RenderableMultiText.TextEntry[] CreateTickTexts(Graphics g, Transform transform)
		{
			TickTextGenerator texts = TickTextGenerator.FromAxisSetup(GetAxisSetup(),
				prefSnapshot.Scale, prefSnapshot.GridNumberFixity);
			// A scale that is neither linear nor logarithmic has no ticks to label.
			if (texts == null)
			{
				return new RenderableMultiText.TextEntry[0];
			}
			// The labels are measured at the size they are drawn, and carry the unscaled size.
			float fontSizeBase = TickLabelFontSize;
			using (Font labelFontBase = new Font(defaultFontName,
				fontSizeBase * GetFontMagnification()))
			{
				return texts.GetHorizontalTickText(g, labelFontBase, fontSizeBase,
					tickLabelTop, transform);
			}
		}

		/// <summary>
		/// CreateTexts gives no title entries for the X axis, so there is nothing to lay out: the
		/// single title keeps the location the base class gives it.
		/// </summary>
		protected override void LayoutTitleTexts(RenderableMultiText.TextEntry[] titles,
			RenderableMultiText.TextEntry division, Graphics g, Font scaledFont, Transform transform)
		{
		}

		protected override float DefaultTitleWidth
		{
			get { return BottomAxisTextFormatter.defaultTitleWidth; }
		}
		protected override float DefaultDivisionWidth
		{
			get { return BottomAxisTextFormatter.defaultDivisionWidth; }
		}
		protected override PointF DefaultTitleLocation
		{
			get { return BottomAxisTextFormatter.defaultTitleLocation; }
		}
		protected override PointF DefaultDivisionLocation
		{
			get { return BottomAxisTextFormatter.defaultDivisionLocation; }
		}
		/// <summary>
		/// The title and unit widths are always the defaults, whatever the font preference.
		/// </summary>
		protected override float TitleWidth
		{
			get { return BottomAxisTextFormatter.defaultTitleWidth; }
		}
		protected override float DivisionWidth
		{
			get { return BottomAxisTextFormatter.defaultDivisionWidth; }
		}
		protected override PointF TitleLocation
		{
			get
			{
				// A relative size such as Largest to Smallest takes priority. The numeric point
				// size is used only when the relative size is Empty.
				FontPreferenceSnapshot snap = GetTitleFontSnapshot();
				if (!snap.RelativeSize.Equals(RelativeTextSize.Empty))
				{
					return GetRelativeTitleLocation(snap.RelativeSize);
				}
				else
				{
					return GetFixedTitleLocation(snap.Size);
				}
			}
		}
		protected override PointF DivisionLocation
		{
			get
			{
				FontPreferenceSnapshot snap = GetDivisionFontSnapshot();
				if (!snap.RelativeSize.Equals(RelativeTextSize.Empty))
				{
					return GetRelativeDivisionLocation(snap.RelativeSize);
				}
				else
				{
					return GetFixedDivisionLocation(snap.Size);
				}
			}
		}
		protected override float TitleFontSize
		{
			get
			{
				FontPreferenceSnapshot snap = GetTitleFontSnapshot();
				if (!snap.RelativeSize.Equals(RelativeTextSize.Empty))
				{
					return GetRelativeTitleFontSize(snap.RelativeSize);
				}
				else
				{
					// A fixed preference uses the point size exactly as given.
					return snap.Size;
				}
			}
		}
		protected override float DivisionFontSize
		{
			get
			{
				FontPreferenceSnapshot snap = GetDivisionFontSnapshot();
				if (!snap.RelativeSize.Equals(RelativeTextSize.Empty))
				{
					return GetRelativeDivisionFontSize(snap.RelativeSize);
				}
				else
				{
					return snap.Size;
				}
			}
		}

		private float TickLabelFontSize
		{
			get
			{
				FontPreferenceSnapshot snap = GetTickLabelFontSnapshot();
				if (!snap.RelativeSize.Equals(RelativeTextSize.Empty))
				{
					return GetRelativeTickLabelFontSize(snap.RelativeSize);
				}
				else
				{
					return snap.Size;
				}
			}
		}

		protected override float TitleAngle
		{
			get { return BottomAxisTextFormatter.titleAngle; }
		}
		protected override float DivisionAngle
		{
			get { return BottomAxisTextFormatter.divisionAngle; }
		}
		protected override StringFormat TitleFormat
		{
			get { return BottomAxisTextFormatter.titleFormat; }
		}
		protected override StringFormat DivisionFormat
		{
			get { return BottomAxisTextFormatter.divisionFormat; }
		}

		protected override IAxisSetup GetAxisSetup()
		{
			if (analysisSetup == null)
			{
				return null;
			}
			else
			{
				return this.analysisSetup.XAxis;
			}
		}

		protected override bool IsAxisEnabled()
		{
			return analysisSetup != null && analysisSetup.XAxis != null;
		}

		/// <summary>
		/// The X axis is the only horizontal axis, so it is always the active one.
		/// </summary>
		protected override bool IsAxisActive()
		{
			return analysisSetup != null;
		}

		/// <summary>
		/// The X axis texts take the text colour of the graph, not a curve colour.
		/// </summary>
		protected override Color GetTextColor()
		{
			return prefSnapshot.TextColor;
		}

		protected override Color GetPreviewTextColor()
		{
			return prevPrefSuite.Graph.TextColor;
		}

		protected override string GetPreviewAxisTitle()
		{
			if (prevPrefSuite == null || prevPrefSuite.GraphPreview.XAxisTitle == null)
			{
				return string.Empty;
			}
			return prevPrefSuite.GraphPreview.XAxisTitle;
		}

		#endregion

		#region private methods

		#region RelativeTitleLocation delegates

		private PointF GetLargestTitleLocation()
		{
			return largestTitleLocation;
		}

		private PointF GetLargeTitleLocation()
		{
			return largeTitleLocation;
		}

		private PointF GetMediumTitleLocation()
		{
			return mediumTitleLocation;
		}

		private PointF GetSmallTitleLocation()
		{
			return smallTitleLocation;
		}

		private PointF GetSmallestTitleLocation()
		{
			return smallestTitleLocation;
		}

		#endregion

		/// <summary>
		/// The fixed-size branch ignores the point size and always returns the default location.
		/// </summary>
		private PointF GetFixedTitleLocation(float point)
		{
			return defaultTitleLocation;
		}

		/// <summary>
		/// Picks the title location for a relative size; ArgumentException for any size other than
		/// Largest to Smallest.
		/// </summary>
		private PointF GetRelativeTitleLocation(RelativeTextSize size)
		{
			using (RelativeTextSizeTransform.PointPredicate predicate =
				new RelativeTextSizeTransform.PointPredicate(
				new RelativeTextSizeTransform.PointPredicate.Method(GetLargestTitleLocation),
				new RelativeTextSizeTransform.PointPredicate.Method(GetLargeTitleLocation),
				new RelativeTextSizeTransform.PointPredicate.Method(GetMediumTitleLocation),
				new RelativeTextSizeTransform.PointPredicate.Method(GetSmallTitleLocation),
				new RelativeTextSizeTransform.PointPredicate.Method(GetSmallestTitleLocation)))
			{
				return predicate.Predicate(size);
			}
		}

		#region RelativeDivisionLocation delegates

		private PointF GetLargestDivisionLocation()
		{
			return largestDivisionLocation;
		}

		private PointF GetLargeDivisionLocation()
		{
			return largeDivisionLocation;
		}

		private PointF GetMediumDivisionLocation()
		{
			return mediumDivisionLocation;
		}

		private PointF GetSmallDivisionLocation()
		{
			return smallDivisionLocation;
		}

		private PointF GetSmallestDivisionLocation()
		{
			return smallestDivisionLocation;
		}

		#endregion

		private PointF GetFixedDivisionLocation(float point)
		{
			return defaultDivisionLocation;
		}

		private PointF GetRelativeDivisionLocation(RelativeTextSize size)
		{
			using (RelativeTextSizeTransform.PointPredicate predicate =
				new RelativeTextSizeTransform.PointPredicate(
				new RelativeTextSizeTransform.PointPredicate.Method(GetLargestDivisionLocation),
				new RelativeTextSizeTransform.PointPredicate.Method(GetLargeDivisionLocation),
				new RelativeTextSizeTransform.PointPredicate.Method(GetMediumDivisionLocation),
				new RelativeTextSizeTransform.PointPredicate.Method(GetSmallDivisionLocation),
				new RelativeTextSizeTransform.PointPredicate.Method(GetSmallestDivisionLocation)))
			{
				return predicate.Predicate(size);
			}
		}

		#region RelativeTitleFontSize delegates

		private float GetLargestTitleFontSize()
		{
			return largestTitleFontSize;
		}

		private float GetLargeTitleFontSize()
		{
			return largeTitleFontSize;
		}

		private float GetMediumTitleFontSize()
		{
			return mediumTitleFontSize;
		}

		private float GetSmallTitleFontSize()
		{
			return smallTitleFontSize;
		}

		private float GetSmallestTitleFontSize()
		{
			return smallestTitleFontSize;
		}

		#endregion

		private float GetRelativeTitleFontSize(RelativeTextSize size)
		{
			using (RelativeTextSizeTransform.FloatPredicate predicate =
					new RelativeTextSizeTransform.FloatPredicate(
					new RelativeTextSizeTransform.FloatPredicate.Method(GetLargestTitleFontSize),
					new RelativeTextSizeTransform.FloatPredicate.Method(GetLargeTitleFontSize),
					new RelativeTextSizeTransform.FloatPredicate.Method(GetMediumTitleFontSize),
					new RelativeTextSizeTransform.FloatPredicate.Method(GetSmallTitleFontSize),
					new RelativeTextSizeTransform.FloatPredicate.Method(GetSmallestTitleFontSize)))
			{
				return predicate.Predicate(size);
			}
		}

		#region RelativeDivisionFontSize delegates

		private float GetLargestDivisionFontSize()
		{
			return largestDivisionFontSize;
		}

		private float GetLargeDivisionFontSize()
		{
			return largeDivisionFontSize;
		}

		private float GetMediumDivisionFontSize()
		{
			return mediumDivisionFontSize;
		}

		private float GetSmallDivisionFontSize()
		{
			return smallDivisionFontSize;
		}

		private float GetSmallestDivisionFontSize()
		{
			return smallestDivisionFontSize;
		}

		#endregion

		private float GetRelativeDivisionFontSize(RelativeTextSize size)
		{
			using (RelativeTextSizeTransform.FloatPredicate predicate =
					new RelativeTextSizeTransform.FloatPredicate(
					new RelativeTextSizeTransform.FloatPredicate.Method(GetLargestDivisionFontSize),
					new RelativeTextSizeTransform.FloatPredicate.Method(GetLargeDivisionFontSize),
					new RelativeTextSizeTransform.FloatPredicate.Method(GetMediumDivisionFontSize),
					new RelativeTextSizeTransform.FloatPredicate.Method(GetSmallDivisionFontSize),
					new RelativeTextSizeTransform.FloatPredicate.Method(GetSmallestDivisionFontSize)))
			{
				return predicate.Predicate(size);
			}
		}

		#region RelativeTickLabelFontSize delegates

		private float GetLargestTickLabelFontSize()
		{
			return largestTickLabelFontSize;
		}

		private float GetLargeTickLabelFontSize()
		{
			return largeTickLabelFontSize;
		}

		private float GetMediumTickLabelFontSize()
		{
			return mediumTickLabelFontSize;
		}

		private float GetSmallTickLabelFontSize()
		{
			return smallTickLabelFontSize;
		}

		private float GetSmallestTickLabelFontSize()
		{
			return smallestTickLabelFontSize;
		}

		#endregion

		private float GetRelativeTickLabelFontSize(RelativeTextSize size)
		{
			using (RelativeTextSizeTransform.FloatPredicate predicate =
					new RelativeTextSizeTransform.FloatPredicate(
					new RelativeTextSizeTransform.FloatPredicate.Method(GetLargestTickLabelFontSize),
					new RelativeTextSizeTransform.FloatPredicate.Method(GetLargeTickLabelFontSize),
					new RelativeTextSizeTransform.FloatPredicate.Method(GetMediumTickLabelFontSize),
					new RelativeTextSizeTransform.FloatPredicate.Method(GetSmallTickLabelFontSize),
					new RelativeTextSizeTransform.FloatPredicate.Method(GetSmallestTickLabelFontSize)))
			{
				return predicate.Predicate(size);
			}
		}

		#endregion
	}
}

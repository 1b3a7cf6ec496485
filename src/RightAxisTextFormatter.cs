/*
 * Builds the right Y axis's tick labels and scale-sharing titles, and supplies the widths,
 * positions, font sizes, angles and string formats the base formatter uses to lay that text out.
 * Each size-dependent property reads a font preference snapshot: a non-empty relative size picks
 * one of five values (largest down to smallest) through a RelativeTextSizeTransform predicate,
 * while a fixed point size takes a separate path that passes the size through, returns the default
 * location, or interpolates and clamps. CreateTexts produces text only when both the setup and the
 * axis are enabled. Minor-tick value visibility is refreshed from live or preview preferences and
 * decides between full and minimal tick text.
 */
#region Using Directives
using System;
using System.Collections;
using System.Drawing;

using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;
#endregion Using Directives


namespace Agilent.BELDEREX.Analysis.Operation
{
public class RightAxisTextFormatter : AxisTextFormatter
{
	/// <summary>
	/// Title and division widths; TitleWidth and DivisionWidth return these same constants, so
	/// neither width changes with the font preference.
	/// </summary>
	private const float defaultTitleWidth = 0.40F;
	private const float defaultDivisionWidth = 0.35F;

	/// <summary>
	/// Both title and division entries are given a 90-degree angle, so all right-axis text is
	/// rotated.
	/// </summary>
	private const float titleAngle = 90.0F;
	private const float divisionAngle = 90.0F;

	/// <summary>
	/// Title sizes chosen by GetRelativeTitleFontSize for a relative size; a fixed point size
	/// bypasses this table and is used as is.
	/// </summary>
	private const float largestTitleFontSize = 10.0F;
	private const float largeTitleFontSize = 9.0F;
	private const float mediumTitleFontSize = 7.0F;
	private const float smallTitleFontSize = 6.0F;
	private const float smallestTitleFontSize = 5.0F;

	private const float largestDivisionFontSize = 10.0F;
	private const float largeDivisionFontSize = 9.0F;
	private const float mediumDivisionFontSize = 7.0F;
	private const float smallDivisionFontSize = 6.0F;
	private const float smallestDivisionFontSize = 5.0F;

	private const float largestTickLabelFontSize = 10.0F;
	private const float largeTickLabelFontSize = 9.0F;
	private const float mediumTickLabelFontSize = 7.0F;
	private const float smallTickLabelFontSize = 6.0F;
	private const float smallestTickLabelFontSize = 5.0F;

	/// <summary>
	/// The relative path picks one of these widths, and GetFixedTickLabelWidth uses medium as its
	/// base and smallest and largest as its clamp bounds (0.12 to 0.16).
	/// </summary>
	private const float largestTickLabelWidth = 0.16F;
	private const float largeTickLabelWidth = 0.15F;
	private const float mediumTickLabelWidth = 0.14F;
	private const float smallTickLabelWidth = 0.13F;
	private const float smallestTickLabelWidth = 0.12F;

	/// <summary>
	/// Medium, small and smallest share 1.09, which is also the lower clamp bound in
	/// GetFixedTickLabelCenterX; largest (1.10) is the upper bound.
	/// </summary>
	private const float largestTickLabelCenterX = 1.10F;
	private const float largeTickLabelCenterX = 1.095F;
	private const float mediumTickLabelCenterX = 1.09F;
	private const float smallTickLabelCenterX = 1.09F;
	private const float smallestTickLabelCenterX = 1.09F;

	/// <summary>
	/// The fixed-size path always returns these locations, whatever the point size.
	/// </summary>
	private static readonly PointF defaultTitleLocation = new PointF(1.17F, 0.75F);
	private static readonly PointF defaultDivisionLocation = new PointF(1.17F, 0.25F);

	/// <summary>
	/// Only the largest and large sizes move the title and division farther right (x 1.19 and
	/// 1.18), and for those sizes the division also moves down to y 0.20; the smaller sizes reuse
	/// the defaults.
	/// </summary>
	private static readonly PointF largestTitleLocation = new PointF(1.19F, 0.75F);
	private static readonly PointF largeTitleLocation = new PointF(1.18F, 0.75F);
	private static readonly PointF mediumTitleLocation = RightAxisTextFormatter.defaultTitleLocation;
	private static readonly PointF smallTitleLocation = RightAxisTextFormatter.defaultTitleLocation;
	private static readonly PointF smallestTitleLocation = RightAxisTextFormatter.defaultTitleLocation;
	private static readonly PointF largestDivisionLocation = new PointF(1.19F, 0.20F);
	private static readonly PointF largeDivisionLocation = new PointF(1.18F, 0.20F);
	private static readonly PointF mediumDivisionLocation = RightAxisTextFormatter.defaultDivisionLocation;
	private static readonly PointF smallDivisionLocation = RightAxisTextFormatter.defaultDivisionLocation;
	private static readonly PointF smallestDivisionLocation = RightAxisTextFormatter.defaultDivisionLocation;

	/// <summary>
	/// Created once by the static constructor and shared by every instance; CreateTitleTexts clones
	/// titleFormat before altering it so this shared object keeps its settings.
	/// </summary>
	private static readonly StringFormat titleFormat;
	private static readonly StringFormat divisionFormat;




	/// <summary>
	/// Titles are centred in both directions; divisions start at the near edge and are centred
	/// across lines; both trim overflowing text with an ellipsis.
	/// </summary>
	static RightAxisTextFormatter()
	{
		titleFormat = new StringFormat();
		titleFormat.Alignment = StringAlignment.Center;
		titleFormat.LineAlignment = StringAlignment.Center;
		titleFormat.Trimming = StringTrimming.EllipsisCharacter;

		divisionFormat = new StringFormat();
		divisionFormat.Alignment = StringAlignment.Near;
		divisionFormat.LineAlignment = StringAlignment.Center;
		divisionFormat.Trimming = StringTrimming.EllipsisCharacter;
	}

	public RightAxisTextFormatter( ) : base( )
	{
	}


	/// <summary>
	/// Copy constructor used by Clone; it only forwards org to the base constructor.
	/// </summary>
	private RightAxisTextFormatter( RightAxisTextFormatter org ) : base( org )
	{

	}

	#region ICloneable ÉÅÉìÉo
	public override Object Clone( )
	{
		return new RightAxisTextFormatter( this );
	}
	#endregion


	/// <summary>
	/// If either check fails, both outputs are set to empty arrays rather than null, so callers can
	/// always iterate them.
	/// </summary>
	protected override void CreateTexts( out RenderableMultiText.TextEntry[] ticks, out RenderableMultiText.TextEntry[] titles,
		Graphics g, Transform transform, Font titleScaledFont, float titleFontSize )
	{
		if( IsSetupEnabled( ) && IsAxisEnabled( ) )
		{
			ticks = CreateTickTexts( g, transform );
			titles = CreateTitleTexts( g, titleScaledFont, titleFontSize, transform );
		}
		else
		{
			ticks = new RenderableMultiText.TextEntry[0];
			titles = new RenderableMultiText.TextEntry[0];
		}
	}

	/// <summary>
	/// The generator is built from the axis setup plus the snapshot's scale and grid-number fixity.
	/// The scaled font uses the tick label size times the font magnification and is disposed when
	/// the method returns. Full vertical tick text is produced when this axis is the active one or
	/// minor tick values are shown. Otherwise the minimal variant is built from the font name and
	/// size alone, and the scaled font goes unused.
	/// </summary>
	private RenderableMultiText.TextEntry[] CreateTickTexts( Graphics g, Transform transform )
	{
		TickTextGenerator tickTextGenerator =
			TickTextGenerator.FromAxisSetup( this.GetAxisSetup( ), prefSnapshot.Scale, prefSnapshot.GridNumberFixity );

		// Read once into a local because the same size feeds both the scaled font and the
		// generator call.
		float tickLabelFontSize = TickLabelFontSize;
		using( Font scaledFont = new Font( defaultFontName, tickLabelFontSize * GetFontMagnification( ) ) )
		{
		if( IsAxisActive( ) || minorTicksValueVisible )
		{
			return tickTextGenerator.GetVerticalTickText( g, scaledFont,
				tickLabelFontSize, TickLabelWidth, TickLabelCenterX, transform );
		}
		else
		{
			return tickTextGenerator.GetMinimumVerticalTickText( defaultFontName, tickLabelFontSize,
				TickLabelWidth, TickLabelCenterX );
		}
		}
	}

	/// <summary>
	/// Titles are produced only when more than one axis shares the right axis's scale; with one
	/// axis or none, an empty array is returned and LayoutTitleTexts then does nothing. Each entry
	/// starts at the default title location with the axis's own title text and colour, the given
	/// font size, the scaled font's name and the 90-degree angle. All entries share one cloned
	/// format; the final positions are assigned later by the layouter.
	/// </summary>
	private RenderableMultiText.TextEntry[] CreateTitleTexts( Graphics/*unused*/ g, Font scaledFont,
		float fontSize, Transform/*unused*/ transform )
	{
		IAxisSetup[] axisArray = this.GetScaleSharingAxes( this.analysisSetup.RightYAxis );

		if( axisArray.Length <= 1 )
		{
			return new RenderableMultiText.TextEntry[0];
		}

		// Cloning keeps the shared static format unchanged while this copy switches to near
		// alignment and character trimming without an ellipsis.
		StringFormat sf = (StringFormat)RightAxisTextFormatter.titleFormat.Clone( );
		sf.Alignment = StringAlignment.Near;
		sf.Trimming = StringTrimming.Character;

		ArrayList arr = new ArrayList( );

		foreach( IAxisSetup axis in axisArray )
		{
			arr.Add( new RenderableMultiText.TextEntry( this.GetTitleText( axis ),
				RightAxisTextFormatter.defaultTitleLocation, 0.0F, this.GetTextColor( axis ),
				fontSize, scaledFont.Name, RightAxisTextFormatter.titleAngle, sf ) );
		}

		// Passing the element type makes ToArray return a typed TextEntry array that can be cast
		// directly.
		return (RenderableMultiText.TextEntry[])arr.ToArray( typeof( RenderableMultiText.TextEntry ) );
	}

	/// <summary>The layouter for the right axis.</summary>
	protected override void LayoutTitleTexts( RenderableMultiText.TextEntry[] titles, RenderableMultiText.TextEntry division,
		Graphics g, Font scaledFont, Transform transform )
	{
		// An empty array (for example, a right axis whose scale no other axis shares) skips layout
		// entirely.
		if( titles.Length > 0 )
		{
			TitleTextLayouter.LayoutForRightAxis( titles, division, 1.0F, 1.0F, g, scaledFont, transform );
		}
	}

	protected override float DefaultTitleWidth
	{
		get
		{
			return defaultTitleWidth;
		}
	}

	protected override float DefaultDivisionWidth
	{
		get
		{
			return defaultDivisionWidth;
		}
	}

	protected override PointF DefaultTitleLocation
	{
		get
		{
			return defaultTitleLocation;
		}
	}

	protected override PointF DefaultDivisionLocation
	{
		get
		{
			return defaultDivisionLocation;
		}
	}

	protected override float TitleWidth
	{
		get
		{
			return defaultTitleWidth;
		}
	}

	protected override float DivisionWidth
	{
		get
		{
			return defaultDivisionWidth;
		}
	}

	/// <summary>
	/// A non-empty relative size selects one of five title locations. Otherwise the fixed path
	/// returns the default location, ignoring the point size.
	/// </summary>
	protected override PointF TitleLocation
	{
		get
		{
			FontPreferenceSnapshot titleSnap = GetTitleFontSnapshot( );

			return !titleSnap.RelativeSize.Equals( RelativeTextSize.Empty ) ?
				GetRelativeTitleLocation( titleSnap.RelativeSize ) : GetFixedTitleLocation( titleSnap.Size );
		}
	}

	protected override PointF DivisionLocation
	{
		get
		{
			FontPreferenceSnapshot divisionSnap = GetDivisionFontSnapshot( );

			return !divisionSnap.RelativeSize.Equals( RelativeTextSize.Empty ) ?
				GetRelativeDivisionLocation( divisionSnap.RelativeSize ) : GetFixedDivisionLocation( divisionSnap.Size );
		}
	}

	/// <summary>
	/// For a fixed size the snapshot's point size is returned unchanged.
	/// </summary>
	protected override float TitleFontSize
	{
		get
		{
			FontPreferenceSnapshot titleSnap = GetTitleFontSnapshot( );

			return !titleSnap.RelativeSize.Equals( RelativeTextSize.Empty ) ?
				GetRelativeTitleFontSize( titleSnap.RelativeSize ) : GetFixedTitleFontSize( titleSnap.Size );
		}
	}

	protected override float DivisionFontSize
	{
		get
		{
			FontPreferenceSnapshot divisionSnap = GetDivisionFontSnapshot( );

			return !divisionSnap.RelativeSize.Equals( RelativeTextSize.Empty ) ?
				GetRelativeDivisionFontSize( divisionSnap.RelativeSize ) : GetFixedDivisionFontSize( divisionSnap.Size );
		}
	}

	private float TickLabelFontSize
	{
		get
		{
			FontPreferenceSnapshot tickSnap = GetTickLabelFontSnapshot( );

			return !tickSnap.RelativeSize.Equals( RelativeTextSize.Empty ) ?
				GetRelativeTickLabelFontSize( tickSnap.RelativeSize ) : GetFixedTickLabelFontSize( tickSnap.Size );
		}
	}

	/// <summary>
	/// For a fixed size the width is interpolated from the point size and clamped; see
	/// GetFixedTickLabelWidth.
	/// </summary>
	private float TickLabelWidth
	{
		get
		{
			FontPreferenceSnapshot tickSnap = GetTickLabelFontSnapshot( );

			return !tickSnap.RelativeSize.Equals( RelativeTextSize.Empty ) ?
				GetRelativeTickLabelWidth( tickSnap.RelativeSize ) : GetFixedTickLabelWidth( tickSnap.Size );
		}
	}

	/// <summary>
	/// For a fixed size the centre X is interpolated from the point size and clamped; see
	/// GetFixedTickLabelCenterX.
	/// </summary>
	private float TickLabelCenterX
	{
		get
		{
			FontPreferenceSnapshot tickSnap = GetTickLabelFontSnapshot( );

			return !tickSnap.RelativeSize.Equals( RelativeTextSize.Empty ) ?
				GetRelativeTickLabelCenterX( tickSnap.RelativeSize ) : GetFixedTickLabelCenterX( tickSnap.Size );
		}
	}

	protected override float TitleAngle
	{
		get
		{
			return titleAngle;
		}
	}

	protected override float DivisionAngle
	{
		get
		{
			return divisionAngle;
		}
	}

	protected override StringFormat TitleFormat
	{
		get
		{
			return titleFormat;
		}
	}

	protected override StringFormat DivisionFormat
	{
		get
		{
			return divisionFormat;
		}
	}


	/// <summary>
	/// Returns null when no analysis setup is attached. IsAxisEnabled additionally requires the
	/// right Y axis itself to be non-null.
	/// </summary>
	protected override IAxisSetup GetAxisSetup( )
	{
		if( this.analysisSetup == null )
		{
			return null;
		}
		return this.analysisSetup.RightYAxis;
	}

	protected override bool IsAxisEnabled( )
	{
		return this.analysisSetup != null && this.analysisSetup.RightYAxis != null;
	}

	/// <summary>
	/// True when the right Y axis index equals the active Y axis index. CreateTickTexts uses this
	/// to choose full rather than minimal tick text.
	/// </summary>
	protected override bool IsAxisActive( )
	{
		return this.analysisSetup != null && this.analysisSetup.RightYAxisIndex == this.analysisSetup.ActiveYAxisIndex;
	}

	/// <summary>
	/// Looks up the Y plot colour settings of the current preference snapshot at the right axis's
	/// index.
	/// </summary>
	protected override System.Drawing.Color GetTextColor( )
	{
		return GetTextColor( this.prefSnapshot.Plot.Y, this.analysisSetup.RightYAxisIndex );
	}

	/// <summary>
	/// Same lookup as GetTextColor, but it takes a fresh snapshot of the preview preference suite's
	/// graph settings.
	/// </summary>
	protected override System.Drawing.Color GetPreviewTextColor( )
	{
		return GetTextColor( this.prevPrefSuite.Graph.Snapshot( ).Plot.Y, this.analysisSetup.RightYAxisIndex );
	}

	/// <summary>
	/// Returns an empty string when the setup or the preview preferences are missing, or when the
	/// right axis index is negative. Otherwise it reads the preview Y axis title at that index.
	/// </summary>
	protected override string GetPreviewAxisTitle( )
	{
		if( this.analysisSetup == null || this.prevPrefSuite == null )
		{
			return String.Empty;
		}

		int rightIndex = this.analysisSetup.RightYAxisIndex;
		if( rightIndex < 0 )
		{
			return String.Empty;
		}

		return this.prevPrefSuite.GraphPreview.YAxesTitle[rightIndex];
	}

	#region Inner Class
	#region Predicator:600
	private PointF GetLargestTitleLocation( )
	{
		return RightAxisTextFormatter.largestTitleLocation;
	}

	private PointF GetLargeTitleLocation( )
	{
		return RightAxisTextFormatter.largeTitleLocation;
	}

	private PointF GetMediumTitleLocation( )
	{
		return RightAxisTextFormatter.mediumTitleLocation;
	}

	private PointF GetSmallTitleLocation( )
	{
		return RightAxisTextFormatter.smallTitleLocation;
	}

	private PointF GetSmallestTitleLocation( )
	{
		return RightAxisTextFormatter.smallestTitleLocation;
	}

	/// <summary>
	/// The point size is ignored; a fixed font size always gets the default title location.
	/// </summary>
	private PointF GetFixedTitleLocation( float point )
	{
		return RightAxisTextFormatter.defaultTitleLocation;
	}

	/// <summary>
	/// The five getters are passed in order from largest to smallest. The predicate maps the
	/// relative size to one of them, and the predicate is disposed once the value is returned. The
	/// division, font-size, width and centre-X variants below follow the same pattern.
	/// </summary>
	private PointF GetRelativeTitleLocation( RelativeTextSize size )
	{
		using( RelativeTextSizeTransform.PointPredicate predicator =
			new RelativeTextSizeTransform.PointPredicate(
				new RelativeTextSizeTransform.PointPredicate.Method( this.GetLargestTitleLocation ),
				new RelativeTextSizeTransform.PointPredicate.Method( this.GetLargeTitleLocation ),
				new RelativeTextSizeTransform.PointPredicate.Method( this.GetMediumTitleLocation ),
				new RelativeTextSizeTransform.PointPredicate.Method( this.GetSmallTitleLocation ),
				new RelativeTextSizeTransform.PointPredicate.Method( this.GetSmallestTitleLocation ) ) )
		{
			return predicator.Predicate( size );
		}
	}

	private PointF GetLargestDivisionLocation( )
	{
		return RightAxisTextFormatter.largestDivisionLocation;
	}

	private PointF GetLargeDivisionLocation( )
	{
		return RightAxisTextFormatter.largeDivisionLocation;
	}

	private PointF GetMediumDivisionLocation( )
	{
		return RightAxisTextFormatter.mediumDivisionLocation;
	}

	private PointF GetSmallDivisionLocation( )
	{
		return RightAxisTextFormatter.smallDivisionLocation;
	}

	private PointF GetSmallestDivisionLocation( )
	{
		return RightAxisTextFormatter.smallestDivisionLocation;
	}

	/// <summary>
	/// The point size is ignored; a fixed font size always gets the default division location.
	/// </summary>
	private PointF GetFixedDivisionLocation( float point )
	{
		return RightAxisTextFormatter.defaultDivisionLocation;
	}

	private PointF GetRelativeDivisionLocation( RelativeTextSize size )
	{
		using( RelativeTextSizeTransform.PointPredicate predicator =
			new RelativeTextSizeTransform.PointPredicate(
				new RelativeTextSizeTransform.PointPredicate.Method( this.GetLargestDivisionLocation ),
				new RelativeTextSizeTransform.PointPredicate.Method( this.GetLargeDivisionLocation ),
				new RelativeTextSizeTransform.PointPredicate.Method( this.GetMediumDivisionLocation ),
				new RelativeTextSizeTransform.PointPredicate.Method( this.GetSmallDivisionLocation ),
				new RelativeTextSizeTransform.PointPredicate.Method( this.GetSmallestDivisionLocation ) ) )
		{
			return predicator.Predicate( size );
		}
	}

	private float GetLargestTitleFontSize( )
	{
		return RightAxisTextFormatter.largestTitleFontSize;
	}

	private float GetLargeTitleFontSize( )
	{
		return RightAxisTextFormatter.largeTitleFontSize;
	}

	private float GetMediumTitleFontSize( )
	{
		return RightAxisTextFormatter.mediumTitleFontSize;
	}

	private float GetSmallTitleFontSize( )
	{
		return RightAxisTextFormatter.smallTitleFontSize;
	}

	private float GetSmallestTitleFontSize( )
	{
		return RightAxisTextFormatter.smallestTitleFontSize;
	}

	/// <summary>
	/// A fixed title size is used exactly as given in points.
	/// </summary>
	private float GetFixedTitleFontSize( float point )
	{
		return point;
	}

	private float GetRelativeTitleFontSize( RelativeTextSize size )
	{
		using( RelativeTextSizeTransform.FloatPredicate predicator =
			new RelativeTextSizeTransform.FloatPredicate(
				new RelativeTextSizeTransform.FloatPredicate.Method( this.GetLargestTitleFontSize ),
				new RelativeTextSizeTransform.FloatPredicate.Method( this.GetLargeTitleFontSize ),
				new RelativeTextSizeTransform.FloatPredicate.Method( this.GetMediumTitleFontSize ),
				new RelativeTextSizeTransform.FloatPredicate.Method( this.GetSmallTitleFontSize ),
				new RelativeTextSizeTransform.FloatPredicate.Method( this.GetSmallestTitleFontSize ) ) )
		{
			return predicator.Predicate( size );
		}
	}

	private float GetLargestDivisionFontSize( )
	{
		return RightAxisTextFormatter.largestDivisionFontSize;
	}

	private float GetLargeDivisionFontSize( )
	{
		return RightAxisTextFormatter.largeDivisionFontSize;
	}

	private float GetMediumDivisionFontSize( )
	{
		return RightAxisTextFormatter.mediumDivisionFontSize;
	}

	private float GetSmallDivisionFontSize( )
	{
		return RightAxisTextFormatter.smallDivisionFontSize;
	}

	private float GetSmallestDivisionFontSize( )
	{
		return RightAxisTextFormatter.smallestDivisionFontSize;
	}

	/// <summary>
	/// A fixed division size is used exactly as given in points.
	/// </summary>
	private float GetFixedDivisionFontSize( float point )
	{
		return point;
	}

	private float GetRelativeDivisionFontSize( RelativeTextSize size )
	{
		using( RelativeTextSizeTransform.FloatPredicate predicator =
			new RelativeTextSizeTransform.FloatPredicate(
				new RelativeTextSizeTransform.FloatPredicate.Method( this.GetLargestDivisionFontSize ),
				new RelativeTextSizeTransform.FloatPredicate.Method( this.GetLargeDivisionFontSize ),
				new RelativeTextSizeTransform.FloatPredicate.Method( this.GetMediumDivisionFontSize ),
				new RelativeTextSizeTransform.FloatPredicate.Method( this.GetSmallDivisionFontSize ),
				new RelativeTextSizeTransform.FloatPredicate.Method( this.GetSmallestDivisionFontSize ) ) )
		{
			return predicator.Predicate( size );
		}
	}

	private float GetLargestTickLabelFontSize( )
	{
		return RightAxisTextFormatter.largestTickLabelFontSize;
	}

	private float GetLargeTickLabelFontSize( )
	{
		return RightAxisTextFormatter.largeTickLabelFontSize;
	}

	private float GetMediumTickLabelFontSize( )
	{
		return RightAxisTextFormatter.mediumTickLabelFontSize;
	}

	private float GetSmallTickLabelFontSize( )
	{
		return RightAxisTextFormatter.smallTickLabelFontSize;
	}

	private float GetSmallestTickLabelFontSize( )
	{
		return RightAxisTextFormatter.smallestTickLabelFontSize;
	}

	/// <summary>
	/// A fixed tick label size is used exactly as given in points.
	/// </summary>
	private float GetFixedTickLabelFontSize( float point )
	{
		return point;
	}

	private float GetRelativeTickLabelFontSize( RelativeTextSize size )
	{
		using( RelativeTextSizeTransform.FloatPredicate predicator =
			new RelativeTextSizeTransform.FloatPredicate(
				new RelativeTextSizeTransform.FloatPredicate.Method( this.GetLargestTickLabelFontSize ),
				new RelativeTextSizeTransform.FloatPredicate.Method( this.GetLargeTickLabelFontSize ),
				new RelativeTextSizeTransform.FloatPredicate.Method( this.GetMediumTickLabelFontSize ),
				new RelativeTextSizeTransform.FloatPredicate.Method( this.GetSmallTickLabelFontSize ),
				new RelativeTextSizeTransform.FloatPredicate.Method( this.GetSmallestTickLabelFontSize ) ) )
		{
			return predicator.Predicate( size );
		}
	}

	private float GetLargestTickLabelWidth( )
	{
		return RightAxisTextFormatter.largestTickLabelWidth;
	}

	private float GetLargeTickLabelWidth( )
	{
		return RightAxisTextFormatter.largeTickLabelWidth;
	}

	private float GetMediumTickLabelWidth( )
	{
		return RightAxisTextFormatter.mediumTickLabelWidth;
	}

	private float GetSmallTickLabelWidth( )
	{
		return RightAxisTextFormatter.smallTickLabelWidth;
	}

	private float GetSmallestTickLabelWidth( )
	{
		return RightAxisTextFormatter.smallestTickLabelWidth;
	}

	/// <summary>
	/// Each point above or below 7 adds or removes 0.01, clamped to 0.12 to 0.16. For example, 9 pt
	/// gives 0.14 + 2 × 0.01 = 0.16; 12 pt gives 0.19, which clamps to 0.16; 3 pt gives 0.10, which
	/// clamps to 0.12.
	/// </summary>
	private float GetFixedTickLabelWidth( float point )
	{
		float val = RightAxisTextFormatter.mediumTickLabelWidth + ((point - 7) * 0.010F);
		return Math.Min( Math.Max( val, RightAxisTextFormatter.smallestTickLabelWidth ),
			RightAxisTextFormatter.largestTickLabelWidth );
	}

	private float GetRelativeTickLabelWidth( RelativeTextSize size )
	{
		using( RelativeTextSizeTransform.FloatPredicate predicator =
			new RelativeTextSizeTransform.FloatPredicate(
				new RelativeTextSizeTransform.FloatPredicate.Method( this.GetLargestTickLabelWidth ),
				new RelativeTextSizeTransform.FloatPredicate.Method( this.GetLargeTickLabelWidth ),
				new RelativeTextSizeTransform.FloatPredicate.Method( this.GetMediumTickLabelWidth ),
				new RelativeTextSizeTransform.FloatPredicate.Method( this.GetSmallTickLabelWidth ),
				new RelativeTextSizeTransform.FloatPredicate.Method( this.GetSmallestTickLabelWidth ) ) )
		{
			return predicator.Predicate( size );
		}
	}

	private float GetLargestTickLabelCenterX( )
	{
		return RightAxisTextFormatter.largestTickLabelCenterX;
	}

	private float GetLargeTickLabelCenterX( )
	{
		return RightAxisTextFormatter.largeTickLabelCenterX;
	}

	private float GetMediumTickLabelCenterX( )
	{
		return RightAxisTextFormatter.mediumTickLabelCenterX;
	}

	private float GetSmallTickLabelCenterX( )
	{
		return RightAxisTextFormatter.smallTickLabelCenterX;
	}

	private float GetSmallestTickLabelCenterX( )
	{
		return RightAxisTextFormatter.smallestTickLabelCenterX;
	}

	/// <summary>
	/// Each point above 7 adds 0.005, clamped to 1.09 to 1.10, so sizes below 7 never move the
	/// labels left of the medium position. For example, 8 pt gives 1.095, 9 pt gives 1.10, 12 pt
	/// gives 1.115 (clamped to 1.10), and 5 pt gives 1.08 (clamped to 1.09).
	/// </summary>
	private float GetFixedTickLabelCenterX( float point )
	{
		float val = RightAxisTextFormatter.mediumTickLabelCenterX + ((point - 7) * 0.005F);
		return Math.Min( Math.Max( val, RightAxisTextFormatter.mediumTickLabelCenterX ),
			RightAxisTextFormatter.largestTickLabelCenterX );
	}

	private float GetRelativeTickLabelCenterX( RelativeTextSize size )
	{
		using( RelativeTextSizeTransform.FloatPredicate predicator =
			new RelativeTextSizeTransform.FloatPredicate(
				new RelativeTextSizeTransform.FloatPredicate.Method( this.GetLargestTickLabelCenterX ),
				new RelativeTextSizeTransform.FloatPredicate.Method( this.GetLargeTickLabelCenterX ),
				new RelativeTextSizeTransform.FloatPredicate.Method( this.GetMediumTickLabelCenterX ),
				new RelativeTextSizeTransform.FloatPredicate.Method( this.GetSmallTickLabelCenterX ),
				new RelativeTextSizeTransform.FloatPredicate.Method( this.GetSmallestTickLabelCenterX ) ) )
		{
			return predicator.Predicate( size );
		}
	}
	#endregion Predicator
	#endregion Inner Class

	#region OverrideMethod
	/// <summary>
	/// After the base applies the snapshot, the minor-tick value visibility is captured for
	/// CreateTickTexts.
	/// </summary>
	public override void ApplyPreferences( GraphPreferenceSnapshot prefSnapshot )
	{
		base.ApplyPreferences( prefSnapshot );

		this.minorTicksValueVisible = prefSnapshot.MinorTicksValueVisible;
	}

	/// <summary>
	/// Preview counterpart: takes the minor-tick value visibility from the preview suite's graph
	/// preferences instead of a snapshot.
	/// </summary>
	public override void ApplyPreviewPreferences( )
	{
		base.ApplyPreviewPreferences( );

		this.minorTicksValueVisible = this.prevPrefSuite.Graph.MinorTicksValueVisible;
	}


	#endregion OverrideMethod
}
}

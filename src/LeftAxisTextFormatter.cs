using System;
using System.Drawing;
using System.Collections;
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;

namespace Agilent.BELDEREX.Analysis.Operation
{

	/// <summary>
	/// <ja>
	/// 左軸に描画するテキストの位置とサイズを保持するメンバーを持つクラス
	/// </ja>
	/// <en>
	/// The class that has a member that holds the position of the text to draw and size
	/// on a left vertical axis.
	/// </en>
	/// </summary>
	public class LeftAxisTextFormatter : AxisTextFormatter
	{
		#region constants

		/// <summary>
		/// <ja>
		/// Title の位置と大きさ(Point)
		/// </ja>
		/// <en>
		/// Title position and size(Point)
		/// </en>
		/// </summary>
		private const float defaultTitleWidth = 0.4f;

		/// <summary>
		/// <ja>
		/// Division の位置と大きさ(Point)
		/// </ja>
		/// <en>
		/// Division position and size(Point)
		/// </en>
		/// </summary>
		private const float defaultDivisionWidth = 0.35f;

		/// <summary>
		/// <ja>
		/// Title の文字角度
		/// </ja>
		/// <en>
		/// Character angle of Title
		/// </en>
		/// </summary>
		private const float titleAngle = 270;

		/// <summary>
		/// <ja>
		/// Division の文字角度
		/// </ja>
		/// <en>
		/// Character angle of Division
		/// </en>
		/// </summary>
		private const float divisionAngle = 270;

		/// <summary>
		/// <ja>
		/// 最大設定値時での Title の文字サイズ(Point)
		/// </ja>
		/// <en>
		/// Character size of Title at a maximum setting(Point)
		/// </en>
		/// </summary>
		private const float largestTitleFontSize = 10;

		/// <summary>
		/// <ja>
		/// 大設定値時での Title の文字サイズ(Point)
		/// </ja>
		/// <en>
		/// Character size of Title at a large setting(Point)
		/// </en>
		/// </summary>
		private const float largeTitleFontSize = 9;

		/// <summary>
		/// <ja>
		/// 中設定値時での Title の文字サイズ(Point)
		/// </ja>
		/// <en>
		/// Character size of Title at a medium setting(Point)
		/// </en>
		/// </summary>
		private const float mediumTitleFontSize = 7;

		/// <summary>
		/// <ja>
		/// 小設定値時での Title の文字サイズ(Point)
		/// </ja>
		/// <en>
		/// Character size of Title at a small setting(Point)
		/// </en>
		/// </summary>
		private const float smallTitleFontSize = 6;

		/// <summary>
		/// <ja>
		/// 最小設定値時での Title の文字サイズ(Point)
		/// </ja>
		/// <en>
		/// Character size of Title at a minimum setting(Point)
		/// </en>
		/// </summary>
		private const float smallestTitleFontSize = 5;

		/// <summary>
		/// <ja>
		/// 最大設定値時での Division の文字サイズ(Point)
		/// </ja>
		/// <en>
		/// Character size of Division at a maximum setting(Point)
		/// </en>
		/// </summary>
		private const float largestDivisionFontSize = 10;

		/// <summary>
		/// <ja>
		/// 大設定値時での Division の文字サイズ(Point)
		/// </ja>
		/// <en>
		/// Character size of Division at a large setting(Point)
		/// </en>
		/// </summary>
		private const float largeDivisionFontSize = 9;

		/// <summary>
		/// <ja>
		/// 中設定値時での Division の文字サイズ(Point)
		/// </ja>
		/// <en>
		/// Character size of Division at a medium setting(Point)
		/// </en>
		/// </summary>
		private const float mediumDivisionFontSize = 7;

		/// <summary>
		/// <ja>
		/// 小設定値時での Division の文字サイズ(Point)
		/// </ja>
		/// <en>
		/// Character size of Division at a small setting(Point)
		/// </en>
		/// </summary>
		private const float smallDivisionFontSize = 6;

		/// <summary>
		/// <ja>
		/// 最小設定値時での Division の文字サイズ(Point)
		/// </ja>
		/// <en>
		/// Character size of Division at a minimum setting(Point)
		/// </en>
		/// </summary>
		private const float smallestDivisionFontSize = 5;

		/// <summary>
		/// <ja>
		/// 最大設定値時での目盛ラベル文言領域のフォントサイズ(Point)
		/// </ja>
		/// <en>
		/// Font size of the tick label text area at a largest setting(Point)
		/// </en>
		/// </summary>
		private const float largestTickLabelFontSize = 10;

		/// <summary>
		/// <ja>
		/// 大設定値時での目盛ラベル文言領域のフォントサイズ(Point)
		/// </ja>
		/// <en>
		/// Font size of the tick label text area at a large setting(Point)
		/// </en>
		/// </summary>
		private const float largeTickLabelFontSize = 9;

		/// <summary>
		/// <ja>
		/// 中設定値時での目盛ラベル文言領域のフォントサイズ(Point)
		/// </ja>
		/// <en>
		/// Font size of the tick label text area at a medium setting(Point)
		/// </en>
		/// </summary>
		private const float mediumTickLabelFontSize = 7;

		/// <summary>
		/// <ja>
		/// 小設定値時での目盛ラベル文言領域のフォントサイズ(Point)
		/// </ja>
		/// <en>
		/// Font size of the tick label text area at a small setting(Point)
		/// </en>
		/// </summary>
		private const float smallTickLabelFontSize = 6;

		/// <summary>
		/// <ja>
		/// 最小設定値時での目盛ラベル文言領域のフォントサイズ(Point)
		/// </ja>
		/// <en>
		/// Font size of the tick label text area at a smallest setting(Point)
		/// </en>
		/// </summary>
		private const float smallestTickLabelFontSize = 5;

		/// <summary>
		/// <ja>
		/// 最大設定値時での目盛ラベル文言領域の横幅
		/// </ja>
		/// <en>
		/// The width of the tick label text area at a largest setting
		/// </en>
		/// </summary>
		private const float largestTickLabelWidth = 0.16f;

		/// <summary>
		/// <ja>
		/// 大設定値時での目盛ラベル文言領域の横幅
		/// </ja>
		/// <en>
		/// The width of the tick label text area at a large setting
		/// </en>
		/// </summary>
		private const float largeTickLabelWidth = 0.15f;

		/// <summary>
		/// <ja>
		/// 中設定値時での目盛ラベル文言領域の横幅
		/// </ja>
		/// <en>
		/// The width of the tick label text area at a medium setting
		/// </en>
		/// </summary>
		private const float mediumTickLabelWidth = 0.14f;

		/// <summary>
		/// <ja>
		/// 小設定値時での目盛ラベル文言領域の横幅
		/// </ja>
		/// <en>
		/// The width of the tick label text area at a small setting
		/// </en>
		/// </summary>
		private const float smallTickLabelWidth = 0.13f;

		/// <summary>
		/// <ja>
		/// 最小設定値時での目盛ラベル文言領域の横幅
		/// </ja>
		/// <en>
		/// The width of the tick label text area at a smallest setting
		/// </en>
		/// </summary>
		private const float smallestTickLabelWidth = 0.12f;

		/// <summary>
		/// <ja>
		/// 最大設定値時での目盛ラベル文言領域の横位置の中心
		/// </ja>
		/// <en>
		/// The center of the horizontal position of the tick label text
		/// area at a largest setting
		/// </en>
		/// </summary>
		private const float largestTickLabelCenterX = -0.1f;

		/// <summary>
		/// <ja>
		/// 大設定値時での目盛ラベル文言領域の横位置の中心
		/// </ja>
		/// <en>
		/// The center of the horizontal position of the tick label text
		/// area at a large setting
		/// </en>
		/// </summary>
		private const float largeTickLabelCenterX = -0.095f;

		/// <summary>
		/// <ja>
		/// 中設定値時での目盛ラベル文言領域の横位置の中心
		/// </ja>
		/// <en>
		/// The center of the horizontal position of the tick label text
		/// area at a medium setting
		/// </en>
		/// </summary>
		private const float mediumTickLabelCenterX = -0.09f;

		/// <summary>
		/// <ja>
		/// 小設定値時での目盛ラベル文言領域の横位置の中心
		/// </ja>
		/// <en>
		/// The center of the horizontal position of the tick label text
		/// area at a small setting
		/// </en>
		/// </summary>
		private const float smallTickLabelCenterX = -0.09f;

		/// <summary>
		/// <ja>
		/// 最小設定値時での目盛ラベル文言領域の横位置の中心
		/// </ja>
		/// <en>
		/// The center of the horizontal position of the tick label text
		/// area at a smallest setting
		/// </en>
		/// </summary>
		private const float smallestTickLabelCenterX = -0.09f;

		/// <summary>
		/// Locations are fractions of the graph area. A negative X places the text left of the
		/// graph, and Y sets the vertical position, such as 0.25 for titles and 0.75 for units.
		/// </summary>
		private static readonly PointF defaultTitleLocation = new PointF(-0.16f, 0.25f);
		private static readonly PointF defaultDivisionLocation = new PointF(-0.16f, 0.75f);
		private static readonly PointF largestTitleLocation = new PointF(-0.18f, 0.25f);
		private static readonly PointF largeTitleLocation = new PointF(-0.17f, 0.25f);
		/// <summary>
		/// The medium, small and smallest sizes share the default locations; only the large and
		/// largest sizes move the text further left.
		/// </summary>
		private static readonly PointF mediumTitleLocation = defaultTitleLocation;
		private static readonly PointF smallTitleLocation = defaultTitleLocation;
		private static readonly PointF smallestTitleLocation = defaultTitleLocation;
		/// <summary>
		/// The large and largest unit locations also sit lower, at 0.8 instead of 0.75.
		/// </summary>
		private static readonly PointF largestDivisionLocation = new PointF(-0.18f, 0.8f);
		private static readonly PointF largeDivisionLocation = new PointF(-0.17f, 0.8f);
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
		static LeftAxisTextFormatter()
		{

			// Title の描画方法を設定
			titleFormat = new StringFormat();
			titleFormat.Alignment = StringAlignment.Center;
			titleFormat.LineAlignment = StringAlignment.Center;
			// Overlong titles are cut with an ellipsis instead of spilling past the axis area.
			titleFormat.Trimming = StringTrimming.EllipsisCharacter;

			// Division の描画方法を設定
			divisionFormat = new StringFormat();
			// Units are drawn from the near edge, while titles are centred.
			divisionFormat.Alignment = StringAlignment.Near;
			divisionFormat.LineAlignment = StringAlignment.Center;
			divisionFormat.Trimming = StringTrimming.EllipsisCharacter;
		}

		/// <summary>
		/// <ja>
		/// インスタンスを生成する
		/// </ja>
		/// <en>
		/// Creates an instance
		/// </en>
		/// </summary>
		public LeftAxisTextFormatter()
		{

		}

		/// <summary>
		/// The copy constructor leaves all copying to the base class; this class has no instance
		/// fields of its own.
		/// </summary>
		private LeftAxisTextFormatter(LeftAxisTextFormatter org)
			: base(org)
		{
		}

		#endregion

		#region public methods

		/// <summary>
		/// Clone returns a LeftAxisTextFormatter so the copy keeps the left axis layout.
		/// </summary>
		public override object Clone()
		{
			return new LeftAxisTextFormatter(this);
		}

		#endregion

		#region protected methods
		/// <summary>
		/// <ja>
		/// 文言を生成する
		/// </ja>
		/// <en>
		/// Creates the text
		/// </en>
		/// </summary>
		/// <param name="ticks"><ja>目盛り文言</ja><en>Tick texts</en></param>
		/// <param name="titles"><ja>軸名文言</ja><en>Axis texts</en></param>
		/// <param name="g">Graphicsobject</param>
		/// <param name="transform"><ja>座標系の情報</ja><en>Structures coordinate system data</en></param>
		/// <param name="titleScaledFont"><ja>軸名描画文字を拡大した文字</ja><en>Axis title charactors for a drawing title a title drawing character</en></param>
		/// <param name="titleFontSize"><ja>軸名のフォントサイズ</ja><en>Font size of an axis name</en></param>
		protected override void CreateTexts(out RenderableMultiText.TextEntry[] ticks,
			out RenderableMultiText.TextEntry[] titles,
			System.Drawing.Graphics g,
			Transform transform,
			Font titleScaledFont,
			float titleFontSize)
		{
			// When the setup or the left axis is disabled, both outputs are empty arrays and never
			// null, so callers can loop over them without checks.
			if (IsSetupEnabled() && IsAxisEnabled())
			{
				// 目盛ラベル文言Entryを算出する
				ticks = CreateTickTexts(g, transform);

				// 軸名文言Entryを算出する
				titles = CreateTitleTexts(g, titleScaledFont, titleFontSize, transform);
			}
			else
			{
				ticks = new RenderableMultiText.TextEntry[0];
				titles = new RenderableMultiText.TextEntry[0];
			}
		}

		/// <summary>
		/// <ja>
		/// 目盛ラベル文言Entryを生成する
		/// </ja>
		/// <en>
		/// Creates the tick label text entries.
		/// </en>
		/// </summary>
		/// <param name="g">Graphics object</param>
		/// <param name="transform"><ja>座標系の情報</ja><en>Structures coordinate system data</en></param>
		/// <returns>Tick label text entries</returns>
		private RenderableMultiText.TextEntry[] CreateTickTexts(Graphics g, Transform transform)
		{
			// メモリ使用削減のため、ベースとなるフォントサイズは、目盛りラベルのフォントサイズを設定
			TickTextGenerator texts = TickTextGenerator.FromAxisSetup(GetAxisSetup(),
				prefSnapshot.Scale, prefSnapshot.GridNumberFixity);
			// The base font uses the tick label size, scaled by the font magnification, so the
			// full vertical tick text is measured at the size it will be drawn.
			float fontSizeBase = TickLabelFontSize;
			// The base font is disposed when this method returns, after the tick entries have been
			// built.
			using (Font labelFontBase = new Font(defaultFontName,
				fontSizeBase * GetFontMagnification()))
			{
				// Full tick text that needs the Graphics object is built only for the active axis,
				// or when minor tick values are shown. Every other case takes the minimum variant,
				// which needs only the font name.
				if (IsAxisActive() || minorTicksValueVisible)
				{
					return texts.GetVerticalTickText(g, labelFontBase, fontSizeBase,
						TickLabelWidth, TickLabelCenterX, transform);
				}
				else
				{
					return texts.GetMinimumVerticalTickText(defaultFontName,
						fontSizeBase, TickLabelWidth, TickLabelCenterX);
				}
			}
		}

		/// <summary>
		/// <ja>
		/// 軸名文言Entryを生成する
		/// </ja>
		/// <en>
		/// Creates the axis title text entries.
		/// </en>
		/// </summary>
		/// <param name="g">Graphics object</param>
		/// <param name="scaledFont"><ja>軸名描画文字を拡大した文字</ja><en>Axis title charactors for a drawing title a title drawing character</en></param>
		/// <param name="fontSize"><ja>軸名描画文字サイズ</ja><en>Axis title drawing character size.</en></param>
		/// <param name="transform"><ja>座標系の情報</ja><en>Structures coordinate system data</en></param>
		/// <returns><ja>軸名文言Entry</ja><en>Axis title text entry</en></returns>
		private RenderableMultiText.TextEntry[] CreateTitleTexts(Graphics g,
			Font scaledFont, float fontSize, Transform transform)
		{
			IAxisSetup[] setups = GetScaleSharingAxes(analysisSetup.LeftYAxis);
			// Title entries are made only when two or more axes share the left axis scale; a
			// single axis, or none, returns an empty array.
			if (setups.Length <= 1)
			{
				return new RenderableMultiText.TextEntry[0];
			}
			else
			{
				// The shared static titleFormat is cloned before its alignment and trimming
				// change, so other users still see centred, ellipsis-trimmed titles.
				StringFormat format = (StringFormat)titleFormat.Clone();
				format.Alignment = StringAlignment.Near;
				// Character trimming is used without an ellipsis; each shared-scale title is cut
				// at a character boundary.
				format.Trimming = StringTrimming.Character;
				ArrayList entries = new ArrayList();
				foreach (IAxisSetup setup in setups)
				{
					// Every entry starts at the default title location. LayoutTitleTexts later
					// places the entries side by side along the axis.
					entries.Add(new RenderableMultiText.TextEntry(
							GetTitleText(setup),
							defaultTitleLocation,
							0,
							GetTextColor(setup),
							fontSize,
							scaledFont.Name,
							titleAngle,
							format));
				}
				return (RenderableMultiText.TextEntry[])entries.ToArray(
							typeof(RenderableMultiText.TextEntry));
			}
		}

		/// <summary>
		/// <ja>
		/// Title文言を再レイアウトする
		/// </ja>
		/// <en>
		/// Updates layout for title text.
		/// </en>
		/// </summary>
		/// <param name="titles"><ja>軸名文言Entry</ja>
		/// <en>Axis title text entry</en></param>
		/// <param name="division"><ja>単位文字列のEntry</ja><en>Unit string entry</en></param>
		/// <param name="g">Graphics object</param>
		/// <param name="scaledFont"><ja>軸名描画文字を拡大した文字</ja><en>Axis title charactors for a drawing title a title drawing character</en></param>
		/// <param name="transform"><ja>座標系の情報</ja><en>Structures coordinate system data</en></param>
		protected override void LayoutTitleTexts(RenderableMultiText.TextEntry[] titles,
			RenderableMultiText.TextEntry division, Graphics g, Font scaledFont, Transform transform)
		{
			// Layout runs only when there are title entries, which means two or more axes share
			// the scale; otherwise the titles stay as they are.
			if (titles.Length > 0)
			{
				// Here 0 and 1 bound the layout along the axis as fractions of its length.
				TitleTextLayouter.LayoutForLeftAxis(titles, division,
					0, 1, g, scaledFont, transform);
			}
		}

		protected override float DefaultTitleWidth
		{
			get { return LeftAxisTextFormatter.defaultTitleWidth; }
		}
		protected override float DefaultDivisionWidth
		{
			get { return LeftAxisTextFormatter.defaultDivisionWidth; }
		}
		protected override PointF DefaultTitleLocation
		{
			get { return LeftAxisTextFormatter.defaultTitleLocation; }
		}
		protected override PointF DefaultDivisionLocation
		{
			get { return LeftAxisTextFormatter.defaultDivisionLocation; }
		}
		/// <summary>
		/// The title and unit widths are always the defaults, whatever the font preference.
		/// </summary>
		protected override float TitleWidth
		{
			get
			{
				return LeftAxisTextFormatter.defaultTitleWidth;
			}
		}
		protected override float DivisionWidth
		{
			get
			{
				return LeftAxisTextFormatter.defaultDivisionWidth;
			}
		}
		protected override PointF TitleLocation
		{
			get
			{
				// 軸名の文言を描画する位置を算出する
				FontPreferenceSnapshot snap = GetTitleFontSnapshot();
				// A relative size such as XXL to XXS takes priority. The numeric point size is
				// used only when the relative size is Empty.
				if (!snap.RelativeSize.Equals(RelativeTextSize.Empty))
				{
					// RelativeTextSize で記述されていれば、相対比でさがす
					return GetRelativeTitleLocationi(snap.RelativeSize);
				}
				else
				{
					// The fixed-size branch ignores the point size and always returns the default
					// location.
					return GetFixedTitleLocation(snap.Size);
				}
			}
		}

		protected override PointF DivisionLocation
		{
			get
			{

				// 単位文字列の描画位置を算出する
				FontPreferenceSnapshot snap = GetDivisionFontSnapshot();
				if (!snap.RelativeSize.Equals(RelativeTextSize.Empty))
				{
					// RelativeTextSize で記述されていれば、相対比でさがす
					return GetRelativeDivisionLocation(snap.RelativeSize);
				}
				else
				{
					// The fixed-size branch ignores the point size and always returns the default
					// unit location.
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
					// A fixed preference uses the point size exactly as given, with no limits,
					// while the relative sizes are limited to 5 to 10 points.
					return GetFixedTitleFontSize(snap.Size);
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
					return GetFixedDivisionFontSize(snap.Size);
				}
			}
		}

		/// <summary>
		/// Font size, width and centre X each read the same tick label snapshot, so all three
		/// follow one preference.
		/// </summary>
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
					return GetFixedTickLabelFontSize(snap.Size);
				}
			}
		}


		private float TickLabelWidth
		{
			get
			{
				FontPreferenceSnapshot snap = GetTickLabelFontSnapshot();
				if (!snap.RelativeSize.Equals(RelativeTextSize.Empty))
				{
					return GetRelativeTickLabelWidth(snap.RelativeSize);
				}
				else
				{
					return GetFixedTickLabelWidth(snap.Size);
				}
			}
		}

		private float TickLabelCenterX
		{
			get
			{
				FontPreferenceSnapshot snap = GetTickLabelFontSnapshot();
				if (!snap.RelativeSize.Equals(RelativeTextSize.Empty))
				{
					return GetRelativeTickLabelCenterX(snap.RelativeSize);
				}
				else
				{

					return GetFixedTickLabelCenterX(snap.Size);
				}
			}
		}
		protected override float TitleAngle
		{
			get { return LeftAxisTextFormatter.titleAngle; }
		}
		protected override float DivisionAngle
		{
			get { return LeftAxisTextFormatter.divisionAngle; }
		}
		protected override StringFormat TitleFormat
		{
			get { return LeftAxisTextFormatter.titleFormat; }
		}

		protected override StringFormat DivisionFormat
		{
			get { return LeftAxisTextFormatter.divisionFormat; }
		}

		protected override IAxisSetup GetAxisSetup()
		{
			if (analysisSetup == null)
			{
				return null;
			}
			else
			{
				return this.analysisSetup.LeftYAxis;
			}
		}

		protected override bool IsAxisEnabled()
		{
			// The left axis counts as enabled only when a setup exists and it has a left vertical
			// axis.
			return analysisSetup != null && analysisSetup.LeftYAxis != null;
		}

		protected override bool IsAxisActive()
		{
			// The left axis is active only when its index equals the active vertical axis index;
			// with no setup it is never active.
			return (analysisSetup != null
				&& analysisSetup.LeftYAxisIndex == analysisSetup.ActiveYAxisIndex);
		}

		protected override Color GetTextColor()
		{
			return GetTextColor(prefSnapshot.Plot.Y, analysisSetup.LeftYAxisIndex);
		}

		protected override Color GetPreviewTextColor()
		{
			return GetTextColor(prevPrefSuite.Graph.Snapshot().Plot.Y,
				analysisSetup.LeftYAxisIndex);
		}

		protected override string GetPreviewAxisTitle()
		{
			if (analysisSetup == null || prevPrefSuite == null)
			{
				return string.Empty;
			}
			int axisIndex = analysisSetup.LeftYAxisIndex;
			// A negative left axis index gives an empty preview title instead of indexing
			// YAxesTitle.
			if (axisIndex < 0)
			{
				return string.Empty;
			}
			return prevPrefSuite.GraphPreview.YAxesTitle[axisIndex];
		}

		#region RelativeTitleLocrion delegates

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
		/// <ja>
		/// 軸名の文言を描画する起点位置を決定する
		/// </ja>
		/// <en>
		/// Decides the title origin of biginning drawing textdescription.
		/// </en>
		/// </summary>
		/// <param name="point">軸名描画文字サイズ</param>
		/// <returns><ja>軸名の文言を描画する起点位置</ja>
		/// <en>The title origin of biginning drawing textdescription of the title.</en></returns>
		private PointF GetFixedTitleLocation(float point)
		{
			return defaultTitleLocation;
		}

		/// <summary>
		/// <ja>
		/// Preference に記載されている RelativeTextSize からサイズを変換する
		/// </ja>
		/// <en>
		/// Converts the size from Relativetextsize described in Preference.
		/// </en>
		/// </summary>
		/// <exception cref="System.ArgumentException">
		/// <ja>
		/// Preference に記述可能なサイズ(XXL ~ XXS)以外の　
		/// RelativeTextSize が渡されたとき
		/// </ja>
		/// <en>
		/// When a transferred value is neither a float nor a RelativeTextSize, which are
		/// types available on the size of beginning drawing characters of the title.
		/// </en>
		/// </exception>
		/// <param name="size"><ja>サイズ</ja><en>Size</en></param>
		/// <returns><ja>軸名の文言を描画する起点位置</ja>
		/// <en>The title origin of biginning drawing textdescription of the title.</en></returns>
		private PointF GetRelativeTitleLocationi(RelativeTextSize size)
		{
			// The five delegates must stay in order from largest to smallest; the predicate picks
			// one by the relative size and throws ArgumentException for any other value.
			using (RelativeTextSizeTransform.PointPredicate predicate =
				new RelativeTextSizeTransform.PointPredicate(
				new RelativeTextSizeTransform.PointPredicate.Method(GetLargestTitleLocation),
				new RelativeTextSizeTransform.PointPredicate.Method(GetLargeTitleLocation),
				new RelativeTextSizeTransform.PointPredicate.Method(GetMediumTitleLocation),
				new RelativeTextSizeTransform.PointPredicate.Method(GetSmallTitleLocation),
				new RelativeTextSizeTransform.PointPredicate.Method(GetSmallestTitleLocation)))
			{
				// The predicate is disposed once the chosen value has been returned.
				return predicate.Predicate(size);
			}
		}

		#region RelativeDivisionLocrion delegates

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

		/// <summary>
		/// <ja>
		/// 単位文字列を描画する起点位置を決定する
		/// </ja>
		/// <en>
		/// Decides the title origin of biginning drawing textdescription of a unit string.
		/// </en>
		/// </summary>
		/// <param name="point">単位文字列の文字サイズ</param>
		/// <returns><ja>単位文字列を描画する起点位置</ja>
		/// <en>The title origin of beginning drawing textdescription of a unit string.</en>
		/// </returns>
		private PointF GetFixedDivisionLocation(float point)
		{
			return defaultDivisionLocation;
		}

		/// <summary>
		/// <ja>
		/// Preference に記載されている RelativeTextSize から単位文字列のサイズを変換する
		/// </ja>
		/// <en>
		/// Converts the size from Relativetextsize described in Preference.
		/// </en>
		/// </summary>
		/// <exception cref="System.ArgumentException">
		/// <ja>Preference
		/// に記述可能なサイズ(XXL ~ XXS)以外の　RelativeTextSize が渡されたとき</ja>
		/// <en>
		/// When a transferred value is neither a float nor a RelativeTextSize, which are
		/// types available on the size of beginning drawing characters of the title.
		/// </en>
		/// </exception>
		/// <param name="size"><ja>サイズ</ja><en>Size</en></param>
		/// <returns><ja>単位文字列を描画する起点位置</ja>
		/// <en>The title origin of biginning drawing textdescription of a unit string.</en></returns>
		private PointF GetRelativeDivisionLocation(RelativeTextSize size)
		{
			// The delegates go from largest to smallest, the same order as the title location
			// predicate.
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

		#region RelativeTitleFontSizeDelegates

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

		/// <summary>
		/// <ja>
		/// 軸名の文字サイズを決定する
		/// </ja>
		/// <en>
		/// Decides a character size of the title.
		/// </en>
		/// </summary>
		/// <param name="point">軸名描画文字サイズ</param>
		/// <returns><ja>軸名の文字サイズ</ja><en>Character size of the title</en></returns>
		private float GetFixedTitleFontSize(float point)
		{
			// The point size passes through unchanged; no clamping is applied here.
			return point;
		}

		/// <summary>
		/// <ja>
		/// Preference
		/// に記載されている RelativeTextSize から軸名の文言の文字サイズを決定する
		/// </ja>
		/// <en>
		/// Converts the size from Relativetextsize described in Preference.
		/// </en>
		/// </summary>
		/// <exception cref="System.ArgumentException">
		/// <ja>Preference
		/// に記述可能なサイズ(XXL ~ XXS)以外の　RelativeTextSize が渡されたとき</ja>
		/// <en>
		/// When a transferred value is neither a float nor a RelativeTextSize, which are
		/// types available on the size of beginning drawing characters of the title.
		/// </en>
		/// </exception>
		/// <param name="size"><ja>フォントのサイズ</ja><en>Size</en></param>
		/// <returns><ja>軸名の文言の文字サイズ</ja>
		/// <en>Character size of the title.</en></returns>
		private float GetRelativeTitleFontSize(RelativeTextSize size)
		{
			// The relative title sizes are 10, 9, 7, 6 and 5 points from largest to smallest.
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

		#region RelativeDivisionFontSizeDelegates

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

		/// <summary>
		/// <ja>
		/// 単位文字列の文字サイズを決定する
		/// </ja>
		/// <en>
		/// Decides a character size of a unit string.
		/// </en>
		/// </summary>
		/// <param name="point">軸名描画文字サイズ</param>
		/// <returns><ja>単位文字列の文字サイズ</ja><en>Character size of a unit string</en></returns>
		private float GetFixedDivisionFontSize(float point)
		{
			return point;
		}

		/// <summary>
		/// <ja>
		/// Preference
		/// に記載されている RelativeTextSize から単位文字列の文字サイズを決定する
		/// </ja>
		/// <en>
		/// Converts the size from Relativetextsize described in Preference.
		/// </en>
		/// </summary>
		/// <exception cref="System.ArgumentException">
		/// <ja>Preference に記述可能なサイズ(XXL ~ XXS)以外の
		///RelativeTextSize が渡されたとき</ja>
		/// <en>
		/// When a transferred value is neither a float nor a RelativeTextSize, which are types
		/// available on the size of beginning drawing characters of the title.
		/// </en>
		/// </exception>
		/// <param name="size"><ja>フォントのサイズ</ja><en>Size</en></param>
		/// <returns><ja>単位文字列の文字サイズ</ja><en>Character size of a unit string</en></returns>
		private float GetRelativeDivisionFontSize(RelativeTextSize size)
		{
			// The relative unit sizes match the title sizes, 10 down to 5 points.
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

		#region RelativeTickLabelFontSizeDelegates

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

		/// <summary>
		/// <ja>
		/// 目盛ラベル文言領域の文字サイズを決定する
		/// </ja>
		/// <en>
		/// Decides the font size of the tick label text area.
		/// </en>
		/// </summary>
		/// <param name="point">描画文字サイズ</param>
		/// <returns><ja>目盛ラベル文言領域の文字サイズ</ja><en>Font size of the tick label
		/// text area</en>.</returns>
		private float GetFixedTickLabelFontSize(float point)
		{
			return point;
		}

		/// <summary>
		/// <ja>
		/// Preference
		/// に記載されている RelativeTextSize から目盛ラベル文言領域の文字サイズを決定する
		/// </ja>
		/// <en>
		/// Converts the size from Relativetextsize described in Preference.
		/// </en>
		/// </summary>
		/// <exception cref="System.ArgumentException">
		/// <ja>Preference に記述可能なサイズ(XXL ~ XXS)以外の　
		/// RelativeTextSize が渡されたとき</ja>
		/// <en>
		/// When a transferred value is neither a float nor a RelativeTextSize, which are types
		/// available on the size of beginning drawing characters of the title.
		/// </en>
		/// </exception>
		/// <param name="size"><ja>フォントのサイズ</ja><en>Size</en></param>
		/// <returns><ja>目盛ラベル文言領域の文字サイズ</ja>
		/// <en>Font size of the tick label text area</en></returns>
		private float GetRelativeTickLabelFontSize(RelativeTextSize size)
		{
			// The relative tick label sizes match the title sizes, 10 down to 5 points.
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

		/// <summary>
		/// <ja>
		/// 目盛ラベル文言領域のグラフ領域に対する横幅の比率を返す。
		/// </ja>
		/// <en>
		/// Returns the ratio of the width of tick label text area to the graph area
		/// </en>
		/// </summary>
		/// <param name="point">描画文字サイズ</param>
		/// <returns>目盛ラベル文言領域のグラフ領域に対する横幅の比率
		/// Ratio of the width of tick label text area to the graph area</returns>
		private float GetFixedTickLabelWidth(float point)
		{
			// Width grows by 0.01 per point from 0.14 at 7 pt and is clamped to the range 0.12 to
			// 0.16. For example, 7 pt gives 0.14, 10 pt gives 0.17 clamped to 0.16, and 3 pt gives
			// 0.10 clamped to 0.12.
			float width = mediumTickLabelWidth + (point - mediumTickLabelFontSize) * 0.01f;
			return Math.Min(Math.Max(width, smallestTickLabelWidth), largestTickLabelWidth);
		}

		#region RelativeTickLabelWidth delegates

		private float GetLargestTickLabelWidth()
		{
			return largestTickLabelWidth;
		}

		private float GetLargeTickLabelWidth()
		{
			return largeTickLabelWidth;
		}

		private float GetMediumTickLabelWidth()
		{
			return mediumTickLabelWidth;
		}

		private float GetSmallTickLabelWidth()
		{
			return smallTickLabelWidth;
		}

		private float GetSmallestTickLabelWidth()
		{
			return smallestTickLabelWidth;
		}

		#endregion

		/// <summary>
		/// <ja>
		/// Preference に記載されている RelativeTextSize から目盛ラベル文言領域のグラフ領域に対する
		/// 横幅の比率を変換する
		/// </ja>
		/// <en>
		/// Ratio of the width of tick label text area to the graph area
		/// </en>
		/// </summary>
		/// <exception cref="System.ArgumentException">
		/// <ja>Preference に記述可能なサイズ(XXL ~ XXS)以外の　RelativeTextSize が渡されたとき</ja>
		/// <en>
		/// When a transferred value is neither a float nor a RelativeTextSize, which are types
		/// available on the size of beginning drawing characters of the title.
		/// </en>
		/// </exception>
		/// <param name="size"><ja>フォントのサイズ</ja><en>Size</en></param>
		/// <returns><ja>目盛ラベル文言領域のグラフ領域に対する横幅の比率</ja>
		/// <en>Ratio of the width of tick label text area to the graph area</en></returns>
		private float GetRelativeTickLabelWidth(RelativeTextSize size)
		{
			// The relative widths run 0.16, 0.15, 0.14, 0.13 and 0.12, one step of 0.01 per size.
			using (RelativeTextSizeTransform.FloatPredicate predicate =
					new RelativeTextSizeTransform.FloatPredicate(
					new RelativeTextSizeTransform.FloatPredicate.Method(GetLargestTickLabelWidth),
					new RelativeTextSizeTransform.FloatPredicate.Method(GetLargeTickLabelWidth),
					new RelativeTextSizeTransform.FloatPredicate.Method(GetMediumTickLabelWidth),
					new RelativeTextSizeTransform.FloatPredicate.Method(GetSmallTickLabelWidth),
					new RelativeTextSizeTransform.FloatPredicate.Method(GetSmallestTickLabelWidth)))
			{
				return predicate.Predicate(size);
			}
		}

		#region RelativeTickLabelCenterX delegates

		private float GetLargestTickLabelCenterX()
		{
			return largestTickLabelCenterX;
		}

		private float GetLargeTickLabelCenterX()
		{
			return largeTickLabelCenterX;
		}

		private float GetMediumTickLabelCenterX()
		{
			return mediumTickLabelCenterX;
		}

		private float GetSmallTickLabelCenterX()
		{
			return smallTickLabelCenterX;
		}

		private float GetSmallestTickLabelCenterX()
		{
			return smallestTickLabelCenterX;
		}

		#endregion

		/// <summary>
		/// <ja>
		/// 画像のサイズに対して目盛ラベル文言領域の横位置を決定するための線形補間である。
		/// グラフ領域に対する目盛ラベル文言領域の横位置の中心を決定する
		/// </ja>
		/// <en>
		/// Linear interpolation for horizontal position of a tick label text
		/// to image size.
		/// Decides the center of the horizontal position of the tick label
		/// text area at the graph area
		/// </en>
		/// </summary>
		/// <param name="point">描画文字サイズ</param>
		/// <returns><ja>目盛ラベル文言領域の横位置の中心</ja>
		/// <en>center of the horizontal position of the tick label text area </en></returns>
		private float GetFixedTickLabelCenterX(float point)
		{
			// The centre moves left by 0.005 per point above 7 pt and is clamped to the range -0.1
			// to -0.09. Sizes at or below 7 pt stay at -0.09. For example, 9 pt gives -0.10, and
			// 10 pt gives -0.105 clamped to -0.1.
			float centerX = mediumTickLabelCenterX - (point - mediumTickLabelFontSize) * 0.005f;
			// The inner Min stops smaller fonts from moving right of the medium centre; the outer
			// Max stops larger fonts from moving past the largest centre.
			return Math.Max(Math.Min(centerX, mediumTickLabelCenterX), largestTickLabelCenterX);
		}

		/// <summary>
		/// <ja>
		/// Preference に記載されている RelativeTextSize からグラフ領域に対する
		/// 目盛ラベル文言領域の横位置の中心を決定する
		/// </ja>
		/// <en>
		/// Decides the center of the horizontal position of the tick label text area at the
		/// graph area based on the Relativetextsize which is described in Preference.
		/// </en>
		/// </summary>
		/// <exception cref="System.ArgumentException">
		/// <ja>
		/// Preference に記述可能なサイズ( XXL ~ XXS)以外の
		/// RelativeTextSize が渡されたとき。
		/// </ja>
		/// <en>
		/// When a RelativeTextSize, except for the sizes (XXL ~ XXS) available to write in Preference,
		/// been passed.
		/// </en>
		/// </exception>
		/// <param name="size"><ja>フォントのサイズ</ja><en>Size</en></param>
		/// <returns><ja>目盛ラベル文言領域の横位置の中心</ja>
		/// <en>center of the horizontal position of the tick label text area</en></returns>
		private float GetRelativeTickLabelCenterX(RelativeTextSize size)
		{
			// Small and smallest share the medium centre of -0.09; only the large and largest
			// sizes move further left.
			using (RelativeTextSizeTransform.FloatPredicate predicate =
					new RelativeTextSizeTransform.FloatPredicate(
					new RelativeTextSizeTransform.FloatPredicate.Method(GetLargestTickLabelCenterX),
					new RelativeTextSizeTransform.FloatPredicate.Method(GetLargeTickLabelCenterX),
					new RelativeTextSizeTransform.FloatPredicate.Method(GetMediumTickLabelCenterX),
					new RelativeTextSizeTransform.FloatPredicate.Method(GetSmallTickLabelCenterX),
					new RelativeTextSizeTransform.FloatPredicate.Method(GetSmallestTickLabelCenterX)))
			{
				return predicate.Predicate(size);
			}
		}

		#endregion

		public override void ApplyPreferences(GraphPreferenceSnapshot prefSnapshot)
		{

			// The base preferences are applied first. The minor tick flag is then read from the
			// same snapshot that CreateTickTexts uses to choose between full and minimum tick
			// text.
			base.ApplyPreferences(prefSnapshot);
			minorTicksValueVisible = prefSnapshot.MinorTicksValueVisible;
		}

		public override void ApplyPreviewPreferences()
		{

			base.ApplyPreviewPreferences();
			// Preview mode reads the flag from the preview preference suite, so prevPrefSuite must
			// be set before this call.
			minorTicksValueVisible = prevPrefSuite.Graph.MinorTicksValueVisible;
		}
	}
}

/*
 * Keeps an editable copy of graph and analysis display preferences, so values can change without
 * touching the stored setup until they are written back. ReadSetup and ReadDefaultSetup copy
 * flags, colors, number formats, line styles and eight per-Y-axis plot entries from an
 * IGraphPreferenceSetup into private fields. They also copy three visibility flags from an
 * IAnalysisPreferenceSetup when one is given, then have the nested text and scale proxies read
 * their own sections. Properties and Get/Set methods edit the copy, turning strings from the
 * Enumerate* candidate lists into enum and float values and clamping digit counts. WriteSetup and
 * WriteDefaultSetup push the copy back in the same shape, and CopyValuesTo duplicates the whole
 * state into another instance.
 */
namespace Agilent.BELDEREX.Analysis.Operation
{
    using System;
    using Agilent.BELDEREX.Instruments;
    using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using DashStyle = System.Drawing.Drawing2D.DashStyle;
    using Agilent.BELDEREX.DataModels;
    using Agilent.BELDEREX.GuiModels;
    using IWLIB = Agilent.BELDEREX.Nls.Analysis.Operation;

    /// <summary>
    /// PreferenceのEdit用インスタンス。Dialog <> Pageで使う。
    /// </summary>
    public class PreferenceEditProxy
    {
        /// <summary>
        /// The constructor sets all of these flags to false except zoomAllYAxes, alwaysOnTop and
        /// addsVerticalMargin, which start true. ReadSetup overwrites them all, except that
        /// graphVisible, listVisible and scalarVisible change only when an analysis setup is
        /// passed.
        /// </summary>
        private bool graphVisible;
        private bool logoVisible;
        private bool gridVisible;
        private bool setupSummaryVisible;
        private bool markerGuideLineVisible;
        private bool listVisible;
        private bool scalarVisible;
        private bool unitSymbolAdditional;
        private bool activeSideIndicatorVisible;
        private bool changeColorEnabled;
        private bool deviceIdVisible;
        private bool setupNameVisible;
        private bool minorTicksValueVisible;
        private bool zoomAllYAxes;
        private bool var2LabelVisible;
        private bool parametersVisible;
        private bool alwaysOnTop;
        private bool gridNumberFixity;
        private bool addsVerticalMargin;

        /// <summary>
        /// These are not assigned in the constructor, so until ReadSetup runs they hold their
        /// enums' zero values; for DashStyle that is Solid.
        /// </summary>
        private DashStyle gridStyle;
        private DashStyle lineStyle;
        private Var2LabelStatus var2LabelStyle;

        /// <summary>
        /// Colors start as Color.Empty and are copied unchanged to and from the setup, so writing
        /// back without a prior read stores empty colors.
        /// </summary>
        private Color bgColor;
        private Color textColor;
        private Color gridColor;
        private Color lineColor;
        private Color var2LabelColor;
        private Color changeToColor;

        /// <summary>
        /// Formats are held as NumberDisplayFormat here but as int in the setup, so ReadSetup and
        /// WriteSetup cast in each direction. The digit counts start at 0 and are clamped to 3..8
        /// only by the IQualifiedDouble setters.
        /// </summary>
        private NumberDisplayFormat cursorFormat;
        private int cursorDigits;
        private NumberDisplayFormat markerFormat;
        private int markerDigits;
        private NumberDisplayFormat interceptFormat;
        private int interceptDigits;

        /// <summary>
        /// Holds one entry per Y axis. Its length, fixed at eight by the constructor and never
        /// reassigned, is MaxYAxesCount and bounds every yAxisIndex and the read, write and copy
        /// loops.
        /// </summary>
        private PlotInfo[] plotInfo;

        /// <summary>
        /// Both sub-proxies are assigned only in the constructor, so TextProxy and ScaleProxy
        /// always return the instances that ReadSetup, WriteSetup and CopyValuesTo work on.
        /// </summary>
        private TextPreferenceEditProxy textProxy;
        private ScalePreferenceEditProxy scaleProxy;

        /// <summary>
        /// SetPlotThickness accepts only a string equal to one of these. GetPlotThickness formats
        /// the stored float, so a width of 3 comes back as "3" and matches again.
        /// </summary>
        private readonly string[] thicknessCandidates = new string[] { "1", "2", "3", "4", "5" };
        /// <summary>
        /// GetPlotStyle and SetPlotStyle both pass these names to Enum.Parse for PlotStyle.
        /// GetPlotStyle shows the first entry, in this order, whose parsed value equals the stored
        /// style.
        /// </summary>
        private readonly string[] plotStyleCandidates = new string[] { "Line", "Dot", "Square", "Diamond", "Triangle", "LineAndDot", "LineAndSquare", "LineAndDiamond", "LineAndTriangle" };
        /// <summary>
        /// These are DashStyle member names offered for the grid and line styles; the two style
        /// setters parse the chosen string with Enum.Parse.
        /// </summary>
        private readonly string[] styleCandidates = new string[] { "Solid", "Dash", "Dot", "DashDot" };
        /// <summary>
        /// This array is static and shared by every instance. EnumerateVar2LabelStyle turns it into
        /// strings, and SetVar2LabelStyle compares a string against the same ToString results, so
        /// an offered name round-trips to its enum value.
        /// </summary>
        private static Var2LabelStatus[] var2LabelStyleCandidates = new Var2LabelStatus[] 
                {
                    Var2LabelStatus.BesidePlot, 
                    Var2LabelStatus.BesidePlotPointer,
                    Var2LabelStatus.BesidePlotMerge,
                    Var2LabelStatus.BesidePlotPointerMerge,
                    Var2LabelStatus.InLinePointer
                };

        /// <summary>
        /// 構築
        /// </summary>
        public PreferenceEditProxy()
        {
            // Every instance starts from these defaults. A proxy written back without a prior
            // ReadSetup therefore stores false for most flags, empty colors and default plot
            // entries.
            graphVisible = false;
            logoVisible = false;
            gridVisible = false;
            setupSummaryVisible = false;
            markerGuideLineVisible = false;
            listVisible = false;
            scalarVisible = false;
            unitSymbolAdditional = false;
            activeSideIndicatorVisible = false;
            changeColorEnabled = false;
            deviceIdVisible = false;
            setupNameVisible = false;
            minorTicksValueVisible = false;
            zoomAllYAxes = true;
            var2LabelVisible = false;
            parametersVisible = false;
            alwaysOnTop = true;
            gridNumberFixity = false;
            addsVerticalMargin = true;

            bgColor = Color.Empty;
            textColor = Color.Empty;
            gridColor = Color.Empty;
            lineColor = Color.Empty;
            var2LabelColor = Color.Empty;
            changeToColor = Color.Empty;
            // Creates eight default PlotInfo structs: not visible, default color, thickness 0 and
            // the zero PlotStyle value.
            plotInfo = new PlotInfo[]
            {
                new PlotInfo(),
                new PlotInfo(),
                new PlotInfo(),
                new PlotInfo(),
                new PlotInfo(),
                new PlotInfo(),
                new PlotInfo(),
                new PlotInfo()
            };

            // Both sub-proxies exist from construction on, because the read, write and copy
            // methods call into them unconditionally.
            textProxy = new TextPreferenceEditProxy();
            scaleProxy = new ScalePreferenceEditProxy();
        }

        /// <summary>
        /// Preference情報から状態を取得。
        /// </summary>
        /// <param name="graphSetup">Preference情報</param>
        public void ReadSetup(IGraphPreferenceSetup graphSetup)
        {
            // graphSetup goes through Throw.ForNull before graphSetup.Plot.Y is dereferenced.
            // Passing null as the analysis setup leaves graphVisible, listVisible and
            // scalarVisible at their current values.
            Throw.ForNull(graphSetup);
            ReadSetup(null, graphSetup, graphSetup.Plot.Y);
            // The nested proxies read their sections, graphSetup.Text and graphSetup.Scale, only
            // after all main fields and plot entries are loaded.
            textProxy.ReadSetup(graphSetup.Text);
            scaleProxy.ReadSetup(graphSetup.Scale);
        }

        /// <summary>
        /// Preference情報から状態を取得。
        /// </summary>
        /// <param name="analysisSetup">Analysis情報</param>
        /// <param name="graphSetup">Preference情報</param>
        public void ReadSetup(IAnalysisPreferenceSetup analysisSetup, IGraphPreferenceSetup graphSetup)
        {
            Throw.ForNull(graphSetup);
            // This follows the same sequence as the one-argument overload, but the graph, list and
            // scalar visibility flags are also read when analysisSetup is not null.
            ReadSetup(analysisSetup, graphSetup, graphSetup.Plot.Y);
            textProxy.ReadSetup(graphSetup.Text);
            scaleProxy.ReadSetup(graphSetup.Scale);
        }

        /// <summary>
        /// 既定のPreference情報から状態を取得。
        /// </summary>
        /// <param name="analysisSetup">Analysis情報</param>
        /// <param name="graphSetup">Preference情報</param>
        public void ReadDefaultSetup(IAnalysisPreferenceSetup analysisSetup, IGraphPreferenceSetup graphSetup)
        {
            Throw.ForNull(graphSetup);
            // This takes the same path as ReadSetup with both setups; whether the values are
            // defaults depends only on which setup objects the caller passes.
            ReadSetup(analysisSetup, graphSetup, graphSetup.Plot.Y);
            textProxy.ReadSetup(graphSetup.Text);
            scaleProxy.ReadSetup(graphSetup.Scale);
        }

        /// <summary>
        /// Preference情報へ現状態を書き込む。
        /// </summary>
        /// <param name="graphSetup">Preference情報</param>
        public void WriteSetup(IGraphPreferenceSetup graphSetup)
        {
            Throw.ForNull(graphSetup);
            // The analysis setup passed here is null, so this overload writes the graph, list and
            // scalar visibility flags nowhere.
            WriteSetup(null, graphSetup, graphSetup.Plot.Y);
            textProxy.WriteSetup(graphSetup.Text);
            scaleProxy.WriteSetup(graphSetup.Scale);
        }

        /// <summary>
        /// Preference情報へ現状態を書き込む。
        /// </summary>
        /// <param name="analysisSetup">Analysis情報</param>
        /// <param name="graphSetup">Preference情報</param>
        public void WriteSetup(IAnalysisPreferenceSetup analysisSetup, IGraphPreferenceSetup graphSetup)
        {
            Throw.ForNull(graphSetup);
            // Main fields go first, including the eight plot entries into graphSetup.Plot.Y, and
            // then the text and scale proxies write their sections.
            WriteSetup(analysisSetup, graphSetup, graphSetup.Plot.Y);
            textProxy.WriteSetup(graphSetup.Text);
            scaleProxy.WriteSetup(graphSetup.Scale);
        }

        /// <summary>
        /// 既定のPreference情報へ現状態を書き込む。
        /// </summary>
        /// <param name="analysisSetup">Analysis情報</param>
        /// <param name="graphSetup">Preference情報</param>
        public void WriteDefaultSetup(IAnalysisPreferenceSetup analysisSetup, IGraphPreferenceSetup graphSetup)
        {
            Throw.ForNull(graphSetup);
            // This takes the same path as WriteSetup with both setups; the caller decides which
            // setup objects receive the values.
            WriteSetup(analysisSetup, graphSetup, graphSetup.Plot.Y);
            textProxy.WriteSetup(graphSetup.Text);
            scaleProxy.WriteSetup(graphSetup.Scale);
        }

        /// <summary>
        /// TextProxy
        /// </summary>
        public TextPreferenceEditProxy TextProxy
        {
            get
            {
                return this.textProxy;
            }
        }

        /// <summary>
        /// ScaleProxy
        /// </summary>
        public ScalePreferenceEditProxy ScaleProxy
        {
            get
            {
                return this.scaleProxy;
            }
        }

        /// <summary>
        /// Plotの線の太さの候補一覧を返す。
        /// </summary>
        /// <returns>Plotの線の太さの候補一覧</returns>
        public string[] EnumerateThickness()
        {
            // Returns the same array instance that SetPlotThickness matches against, not a copy,
            // so changing its elements changes which strings are accepted.
            return this.thicknessCandidates;
        }

        /// <summary>
        /// 線スタイルの候補一覧を返す。
        /// </summary>
        /// <returns>線スタイルの候補一覧</returns>
        public string[] EnumerateStyle()
        {
            // Returns the shared instance, like the thickness list; SetPlotGridStyle and
            // SetPlotLineStyle parse these names into DashStyle.
            return this.styleCandidates;
        }

        /// <summary>
        /// Plotのスタイルの候補一覧を返す。
        /// </summary>
        /// <returns>Plotのスタイルの候補一覧</returns>
        public string[] EnumeratePlotStyle()
        {
            // Returns the instance GetPlotStyle searches, so its order decides which name is
            // shown.
            return this.plotStyleCandidates;
        }

        /// <summary>
        /// Var2Labelのスタイルの候補一覧を返す。
        /// </summary>
        /// <returns>Var2Labelのスタイルの候補一覧</returns>
        public string[] EnumerateVar2LabelStyle()
        {
            // A new array is built on each call in var2LabelStyleCandidates order, so callers may
            // change the result without affecting what SetVar2LabelStyle accepts.
            string[] ret = new string[var2LabelStyleCandidates.Length];
            for(int i = 0 ; i < ret.Length ; i ++)
            {
                ret[i] = var2LabelStyleCandidates[i].ToString();
            }
            return ret;
        }


        /// <summary>
        /// Graphの表示の有無。
        /// </summary>
        public bool GraphVisible
        {
            get
            {
                return graphVisible;
            }
            set
            {
                graphVisible = value;
            }
        }

        /// <summary>
        /// Listの表示の有無。
        /// </summary>
        public bool ListVisible
        {
            get
            {
                return listVisible;
            }
            set
            {
                listVisible = value;
            }
        }

        /// <summary>
        /// Scalarの表示の有無。
        /// </summary>
        public bool ScalarVisible
        {
            get
            {
                return scalarVisible;
            }
            set
            {
                scalarVisible = value;
            }
        }

        /// <summary>
        /// Logoの表示の有無。
        /// </summary>
        public bool LogoVisible
        {
            get
            {
                return logoVisible;
            }
            set
            {
                logoVisible = value;
            }
        }

        /// <summary>
        /// Gridの表示の有無。
        /// </summary>
        public bool GridVisible
        {
            get
            {
                return gridVisible;
            }
            set
            {
                gridVisible = value;
            }
        }

        /// <summary>
        /// 刻み線の数値表示の有無。
        /// </summary>
        public bool MinorTicksValueVisible
        {
            get
            {
                return minorTicksValueVisible;
            }
            set
            {
                minorTicksValueVisible = value;
            }
        }

        /// <summary>
        /// セットアップ概要の表示の有無。
        /// </summary>
        public bool SetupSummaryVisible
        {
            get
            {
                return setupSummaryVisible;
            }
            set
            {
                setupSummaryVisible = value;
            }
        }

        /// <summary>
        /// マーカ補助線の表示の有無。
        /// </summary>
        public bool MarkerGuideLineVisible
        {
            get
            {
                return markerGuideLineVisible;
            }
            set
            {
                markerGuideLineVisible = value;
            }
        }

        /// <summary>
        /// 単位記号の付加の有無。
        /// </summary>
        public bool UnitSymbolAdditional
        {
            get
            {
                return unitSymbolAdditional;
            }
            set
            {
                unitSymbolAdditional = value;
            }
        }

        /// <summary>
        /// Active Sideインジケータの表示の有無。
        /// </summary>
        public bool ActiveSideIndicatorVisible
        {
            get
            {
                return activeSideIndicatorVisible;
            }
            set
            {
                activeSideIndicatorVisible = value;
            }
        }

        /// <summary>
        /// 第2Y軸ズーム連動の有無。
        /// </summary>
        public bool ZoomAllYAxes
        {
            get
            {
                return zoomAllYAxes;
            }
            set
            {
                zoomAllYAxes = value;
            }
        }

        /// <summary>
        /// Var2Labelの表示設定。
        /// </summary>
        public bool Var2LabelVisible
        {
            get
            {
                return var2LabelVisible;
            }
            set
            {
                var2LabelVisible = value;
            }
        }

        /// <summary>
        /// Parametersの表示設定。
        /// </summary>
        public bool ParametersVisible
        {
            get
            {
                return parametersVisible;
            }
            set
            {
                parametersVisible = value;
            }
        }

        /// <summary>
        /// Graph Axis Spacingを取得/設定する。
        /// </summary>
        public bool GridNumberFixity
        {
            get
            {
                return this.gridNumberFixity;
            }

            set
            {
                this.gridNumberFixity = value;
            }
        }

        /// <summary>
        /// Graph Axis Autoscaleのマージンを取得/設定する。
        /// </summary>
        public bool AddsVerticalMargin
        {
            get
            {
                return this.addsVerticalMargin;
            }

            set
            {
                this.addsVerticalMargin = value;
            }
        }

        /// <summary>
        /// カーソルのマーカを色変更可能にするか。
        /// </summary>
        public bool ChangeColorEnabled
        {
            get
            {
                return changeColorEnabled;
            }
            set
            {
                changeColorEnabled = value;
            }
        }
        
        /// <summary>
        /// Device IDの表示の有無。
        /// </summary>
        public bool DeviceIdVisible
        {
            get
            {
                return deviceIdVisible;
            }
            set
            {
                deviceIdVisible = value;
            }
        }

        /// <summary>
        /// Setup Nameの表示の有無。
        /// </summary>
        public bool SetupNameVisible
        {
            get
            {
                return setupNameVisible;
            }
            set
            {
                setupNameVisible = value;
            }
        }

        /// <summary>
        /// 常に最前面で使用するか。
        /// </summary>
        public bool AlwaysOnTop
        {
            get
            {
                return alwaysOnTop;
            }
            set
            {
                alwaysOnTop = value;
            }
        }

        /// <summary>
        /// 背景色。
        /// </summary>
        public Color BgColor
        {
            get
            {
                return bgColor;
            }
            set
            {
                bgColor = value;
            }
        }

        /// <summary>
        /// テキスト色。
        /// </summary>
        public Color TextColor
        {
            get
            {
                return textColor;
            }
            set
            {
                textColor = value;
            }
        }

        /// <summary>
        /// 目盛り色。
        /// </summary>
        public Color GridColor
        {
            get
            {
                return gridColor;
            }
            set
            {
                gridColor = value;
            }
        }

        /// <summary>
        /// 四角、ひし形、三角の線色。
        /// </summary>
        public Color LineColor
        {
            get
            {
                return lineColor;
            }
            set
            {
                lineColor = value;
            }
        }

        /// <summary>
        /// ポインタの線色。
        /// </summary>
        public Color Var2LabelColor
        {
            get
            {
                return var2LabelColor;
            }
            set
            {
                var2LabelColor = value;
            }
        }

        /// <summary>
        /// 色を変更する際の色。
        /// </summary>
        public Color ChangeToColor
        {
            get
            {
                return changeToColor;
            }
            set
            {
                changeToColor = value;
            }
        }

        /// <summary>
        /// カーソルスケーラの表示形式。
        /// </summary>
        /// <see cref="NumberDisplayFormat"/>
        public NumberDisplayFormat CursorFormat
        {
            get
            {
                return this.cursorFormat;
            }
            set
            {

                this.cursorFormat = value;
            }
        }

        /// <summary>
        /// カーソルスケーラの有効桁数。
        /// </summary>
        public int CursorDigits
        {
            // Unlike SetCursorDigits, this setter stores the value without clamping to 3..8.
            get
            {
                return this.cursorDigits;
            }
            set
            {
                this.cursorDigits = value;
            }
        }

        /// <summary>
        /// マーカスケーラの表示形式
        /// </summary>
        /// <see cref="NumberDisplayFormat"/>
        public NumberDisplayFormat MarkerFormat
        {
            get
            {
                return this.markerFormat;
            }
            set
            {
                this.markerFormat = value;
            }
        }

        /// <summary>
        /// マーカスケーラの有効桁数
        /// </summary>
        public int MarkerDigits
        {
            get
            {
                return this.markerDigits;
            }
            // Stored unclamped, unlike SetMarkerDigits.
            set
            {
                this.markerDigits = value;
            }
        }

        /// <summary>
        /// リグレッション切片の表示形式
        /// </summary>
        /// <see cref="NumberDisplayFormat"/>
        public NumberDisplayFormat InterceptFormat
        {
            get
            {
                return this.interceptFormat;
            }
            set
            {
                this.interceptFormat = value;
            }
        }

        /// <summary>
        /// リグレッション切片の有効桁数
        /// </summary>
        public int InterceptDigits
        {
            get
            {
                return this.interceptDigits;
            }
            // Stored unclamped, unlike SetInterceptDigits.
            set
            {
                this.interceptDigits = value;
            }
        }

        /// <summary>
        /// ArrayYの要素数
        /// </summary>
        public int MaxYAxesCount
        {
            get
            {
                // This is always eight, because plotInfo is created with eight entries in the
                // constructor and never reassigned.
                return this.plotInfo.Length;
            }
        }

        private void ValidateArgument(int yAxisIndex)
        {
            // Valid indices are 0 to MaxYAxesCount - 1, that is 0..7. For example, -1 or 8 throws
            // ArgumentOutOfRangeException before plotInfo is touched.
            if(yAxisIndex < 0 || this.MaxYAxesCount <= yAxisIndex)
            {
                throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Plotの表示の有無。
        /// </summary>
        public bool GetPlotVisible(int yAxisIndex)
        {
            this.ValidateArgument(yAxisIndex);
            return this.plotInfo[yAxisIndex].Visible;
        }

        /// <summary>
        /// Plotの色。
        /// </summary>
        public Color GetPlotColor(int yAxisIndex)
        {
            this.ValidateArgument(yAxisIndex);
            return this.plotInfo[yAxisIndex].PlotColor;
        }

        /// <summary>
        /// Plotの線の太さ。
        /// </summary>
        public string GetPlotThickness(int yAxisIndex)
        {
            this.ValidateArgument(yAxisIndex);
            // The stored float is formatted with ToString; for example, a thickness of 2 read from
            // the setup returns "2", which equals a thickness candidate.
            return this.plotInfo[yAxisIndex].Thickness.ToString();
        }

        /// <summary>
        /// Plotの表示の有無。
        /// </summary>
        public void SetPlotVisible(int yAxisIndex, bool value)
        {
            this.ValidateArgument(yAxisIndex);
            // PlotInfo is a struct, so the field is assigned through the array element itself;
            // copying the element into a local first would change only the copy.
            this.plotInfo[yAxisIndex].Visible = value;
        }

        /// <summary>
        /// Plotの色。
        /// </summary>
        public void SetPlotColor(int yAxisIndex, Color value)
        {
            this.ValidateArgument(yAxisIndex);
            this.plotInfo[yAxisIndex].PlotColor = value;
        }

        /// <summary>
        /// Plotの線の太さ。
        /// </summary>
        public void SetPlotThickness(int yAxisIndex, string value)
        {
            this.ValidateArgument(yAxisIndex);
            try
            {
                // The value must equal a candidate exactly. "3" stores 3.0, while "3.0", " 3" or
                // null match nothing and end in NotCandidateInputException.
                foreach(string candidate in this.thicknessCandidates)
                {
                    if(candidate.Equals(value))
                    {
                        float result = float.Parse(candidate);
                        this.plotInfo[yAxisIndex].Thickness = result;
                        // Returning right after storing means the throw below is reached only when
                        // no candidate matched.
                        return;
                    }
                }
            }
            catch(FormatException)
            {
            }
            throw new NotCandidateInputException();
        }

        /// <summary>
        /// Plotのスタイル。
        /// </summary>
        public string GetPlotStyle(int yAxisIndex)
        {
            // After the index check, each candidate is parsed into PlotStyle and compared with the
            // stored value; Array.Find yields null when none matches.
            this.ValidateArgument(yAxisIndex);
            // A style has several names; the one among the candidates is shown.
            return Array.Find(this.plotStyleCandidates, name => Enum.Parse(typeof(PlotStyle), name).Equals(this.plotInfo[yAxisIndex].PlotStyle));
        }

        /// <summary>
        /// Plotのスタイル。
        /// </summary>
        public void SetPlotStyle(int yAxisIndex, string value)
        {
            this.ValidateArgument(yAxisIndex);
            try
            {
                // Enum.Parse with this overload is case-sensitive and accepts any PlotStyle name,
                // not only the entries in plotStyleCandidates.
                this.plotInfo[yAxisIndex].PlotStyle = (PlotStyle)Enum.Parse(typeof(PlotStyle), value);
            }
            catch(FormatException) {
                throw new NotCandidateInputException();
            }
        }

        /// <summary>
        /// 目盛りのスタイル。
        /// </summary>
        public string GetPlotGridStyle()
        {
            // Enum.ToString gives the member name, so a style set from an EnumerateStyle entry
            // comes back as the same string.
            return this.gridStyle.ToString();
        }

        /// <summary>
        /// 目盛りのスタイル。
        /// </summary>
        public void SetPlotGridStyle(string value)
        {
            try
            {
                // Any DashStyle member name is accepted here, including names not offered by
                // EnumerateStyle, such as Custom.
                this.gridStyle = (DashStyle)Enum.Parse(typeof(DashStyle), value);
            }
            catch(FormatException)
            {
                throw new NotCandidateInputException();
            }
        }

        /// <summary>
        /// 四角、ひし形、三角の線スタイル。
        /// </summary>
        public string GetPlotLineStyle()
        {
            return this.lineStyle.ToString();
        }

        /// <summary>
        /// 四角、ひし形、三角の線スタイル。
        /// </summary>
        public void SetPlotLineStyle(string value)
        {
            try
            {
                // This parses the same way as SetPlotGridStyle but into the separate lineStyle
                // field.
                this.lineStyle = (DashStyle)Enum.Parse(typeof(DashStyle), value);
            }
            catch(FormatException)
            {
                throw new NotCandidateInputException();
            }
        }

        /// <summary>
        /// Var2 Labelのスタイル
        /// </summary>
        public string GetVar2LabelStyle()
        {
            return this.var2LabelStyle.ToString();
        }

        /// <summary>
        /// Var2 Labelのスタイル。
        /// </summary>
        public void SetVar2LabelStyle(string value)
        {
            try
            {
                // Compares value with the ToString of each candidate. On a match the style is
                // stored and the loop stops; with no match, including null, var2LabelStyle keeps
                // its previous value.
                foreach(Var2LabelStatus candidate in var2LabelStyleCandidates)
                {
                    if(value == candidate.ToString())
                    {
                        this.var2LabelStyle = candidate;
                        break;
                    }
                }
            }
            catch(FormatException)
            {
                throw new NotCandidateInputException();
            }
        }

        /// <summary>
        /// カーソルスケーラの有効桁数。
        /// </summary>
        public IQualifiedDouble GetCursorDigits()
        {
            // Wraps the stored count as a double for the numeric editor; for example, 5 becomes
            // 5.0.
            return new QualifiedDouble((double)cursorDigits);
        }

        /// <summary>
        /// These are the bounds applied by SetCursorDigits, SetMarkerDigits and SetInterceptDigits.
        /// </summary>
        private const int EngineeringFormatMinDigits = 3;
        private const int EngineeringFormatMaxDigits = 8;

        /// <summary>
        /// カーソルスケーラの有効桁数。
        /// </summary>
        public void SetCursorDigits(IQualifiedDouble value)
        {
            // The int cast truncates toward zero and the result is then clamped to 3..8: 5.9 gives
            // 5, 12 gives 8, 1 gives 3 and -2.5 gives 3.
            this.cursorDigits = Math.Max(EngineeringFormatMinDigits, Math.Min(EngineeringFormatMaxDigits, (int)value.Value));
        }

        /// <summary>
        /// マーカスケーラの有効桁数
        /// </summary>
        public IQualifiedDouble GetMarkerDigits()
        {
            return new QualifiedDouble((double)markerDigits);
        }

        /// <summary>
        /// マーカスケーラの有効桁数
        /// </summary>
        public void SetMarkerDigits(IQualifiedDouble value)
        {
            // Uses the same truncation and 3..8 clamp as SetCursorDigits.
            this.markerDigits = Math.Max(EngineeringFormatMinDigits, Math.Min(EngineeringFormatMaxDigits, (int)value.Value));
        }

        /// <summary>
        /// リグレッション切片の有効桁数
        /// </summary>
        public IQualifiedDouble GetInterceptDigits()
        {
            return new QualifiedDouble((double)this.interceptDigits);
        }

        /// <summary>
        /// リグレッション切片の有効桁数
        /// </summary>
        public void SetInterceptDigits(IQualifiedDouble value)
        {
            // Uses the same truncation and 3..8 clamp as SetCursorDigits.
            this.interceptDigits = Math.Max(EngineeringFormatMinDigits, Math.Min(EngineeringFormatMaxDigits, (int)value.Value));
        }

        /// <summary>
        /// As a value type, each element is copied whole by CopyValuesTo, giving the destination an
        /// independent copy of all four fields.
        /// </summary>
        private struct PlotInfo
        {
            public bool Visible;
            public Color PlotColor;
            public float Thickness;
            public PlotStyle PlotStyle;
        }

        /// <summary>
        /// Loads every field from the setups. plotSetup must have at least MaxYAxesCount (eight)
        /// entries, because the loop indexes it up to seven; later entries are ignored.
        /// </summary>
        private void ReadSetup(IAnalysisPreferenceSetup analysisSetup, IGraphPreferenceSetup graphSetup, IPlotPreference[] plotSetup)
        {
            // The graph, list and scalar flags are refreshed only when an analysis setup is given;
            // otherwise they keep the values held before the call.
            if (analysisSetup != null)
            {
                this.graphVisible = analysisSetup.GraphVisible;
                this.listVisible = analysisSetup.ListVisible;
                this.scalarVisible = analysisSetup.ScalarVisible;
            }
            this.logoVisible = graphSetup.LogoVisible;
            this.gridVisible = graphSetup.GridVisible;
            this.minorTicksValueVisible = graphSetup.MinorTicksValueVisible;
            this.setupSummaryVisible = graphSetup.SetupSummaryVisible;
            this.markerGuideLineVisible = graphSetup.MarkerGuideLineVisible;
            this.unitSymbolAdditional = graphSetup.UnitSymbolAdditional;
            this.activeSideIndicatorVisible = graphSetup.ActiveSideIndicatorVisible;
            this.zoomAllYAxes = graphSetup.ZoomAllYAxes;
            this.var2LabelVisible = graphSetup.Var2LabelVisible;
            this.parametersVisible = graphSetup.ParametersVisible;
            this.gridNumberFixity = graphSetup.GridNumberFixity;
            this.addsVerticalMargin = graphSetup.AddsVerticalMargin;
            this.changeColorEnabled = graphSetup.ChangeColorEnabled;
            this.deviceIdVisible = graphSetup.DeviceIdVisible;
            this.setupNameVisible = graphSetup.SetupNameVisible;
            this.bgColor = graphSetup.BackgroundColor;
            this.textColor = graphSetup.TextColor;
            this.gridColor = graphSetup.GridColor;
            this.lineColor = graphSetup.LineColor;
            this.var2LabelColor = graphSetup.Var2LabelColor;
            this.changeToColor = graphSetup.ChangeToColor;
            this.alwaysOnTop = graphSetup.AllwaysOnTop;

            for(int i = 0 ; i < this.MaxYAxesCount ; i ++)
            {
                this.plotInfo[i].Visible = plotSetup[i].Visible;
                this.plotInfo[i].PlotColor = plotSetup[i].PlotColor;
                this.plotInfo[i].Thickness = plotSetup[i].Thickness;
                this.plotInfo[i].PlotStyle = plotSetup[i].PlotStyle;
            }
            this.gridStyle = graphSetup.GridStyle;
            this.lineStyle = graphSetup.LineStyle;
            this.var2LabelStyle = graphSetup.Var2LabelStyle;
            // The setup holds formats as int and they are cast to NumberDisplayFormat here. Digit
            // counts are taken as stored, without the 3..8 clamp.
            this.cursorFormat = (NumberDisplayFormat)graphSetup.CursorFormat;
            this.cursorDigits = graphSetup.CursorDigits;
            this.markerFormat = (NumberDisplayFormat)graphSetup.MarkerFormat;
            this.markerDigits = graphSetup.MarkerDigits;
            this.interceptFormat = (NumberDisplayFormat)graphSetup.InterceptFormat;
            this.interceptDigits = graphSetup.InterceptDigits;
        }

        /// <summary>
        /// Mirrors the private ReadSetup: each field goes back to the setup member it was read
        /// from, formats are cast back to int, and the first eight plotSetup entries are written.
        /// </summary>
        private void WriteSetup(IAnalysisPreferenceSetup analysisSetup, IGraphPreferenceSetup graphSetup, IPlotPreference[] plotSetup)
        {
            // Without an analysis setup, the graph, list and scalar flags are not written.
            if (analysisSetup != null)
            {
                analysisSetup.GraphVisible = this.graphVisible;
                analysisSetup.ListVisible = this.listVisible;
                analysisSetup.ScalarVisible = this.scalarVisible;
            }
            graphSetup.LogoVisible = this.logoVisible;
            graphSetup.GridVisible = this.gridVisible;
            graphSetup.MinorTicksValueVisible = this.minorTicksValueVisible;
            graphSetup.SetupSummaryVisible = this.setupSummaryVisible;
            graphSetup.MarkerGuideLineVisible = this.markerGuideLineVisible;
            graphSetup.UnitSymbolAdditional = this.unitSymbolAdditional;
            graphSetup.ActiveSideIndicatorVisible = this.activeSideIndicatorVisible;
            graphSetup.ZoomAllYAxes = this.zoomAllYAxes;
            graphSetup.Var2LabelVisible = this.var2LabelVisible;
            graphSetup.ParametersVisible = this.parametersVisible;
            graphSetup.GridNumberFixity = this.gridNumberFixity;
            graphSetup.AddsVerticalMargin = this.addsVerticalMargin;
            graphSetup.ChangeColorEnabled = this.changeColorEnabled;
            graphSetup.DeviceIdVisible = this.deviceIdVisible;
            graphSetup.SetupNameVisible = this.setupNameVisible;
            graphSetup.BackgroundColor = this.bgColor;
            graphSetup.TextColor = this.textColor;
            graphSetup.GridColor = this.gridColor;
            graphSetup.LineColor = this.lineColor;
            graphSetup.Var2LabelColor = this.var2LabelColor;
            graphSetup.ChangeToColor = this.changeToColor;
            graphSetup.AllwaysOnTop = this.alwaysOnTop;

            // Each plotSetup element is an interface reference, so setting its properties changes
            // the objects the setup's Plot.Y array refers to.
            for(int i = 0 ; i < this.MaxYAxesCount ; i ++)
            {
                plotSetup[i].Visible = this.plotInfo[i].Visible;
                plotSetup[i].PlotColor = this.plotInfo[i].PlotColor;
                plotSetup[i].Thickness = this.plotInfo[i].Thickness;
                plotSetup[i].PlotStyle = this.plotInfo[i].PlotStyle;
            }
            graphSetup.GridStyle = this.gridStyle;
            graphSetup.LineStyle = this.lineStyle;
            graphSetup.Var2LabelStyle = this.var2LabelStyle;
            graphSetup.CursorFormat = (int)this.cursorFormat;
            graphSetup.CursorDigits = this.cursorDigits;
            graphSetup.MarkerFormat = (int)this.markerFormat;
            graphSetup.MarkerDigits = this.markerDigits;
            graphSetup.InterceptFormat = (int)this.interceptFormat;
            graphSetup.InterceptDigits = this.interceptDigits;
        }

        /// <summary>
        /// 値をコピーする。
        /// </summary>
        /// <param name="dest">コピー先</param>
        public void CopyValuesTo(PreferenceEditProxy dest)
        {
            // A null destination is ignored without an error.
            if(dest == null) { return; }

            // Every field is copied directly, including the graph, list and scalar flags that
            // WriteSetup skips when no analysis setup is given.
            dest.graphVisible = this.graphVisible;
            dest.logoVisible = this.logoVisible;
            dest.gridVisible = this.gridVisible;
            dest.setupSummaryVisible = this.setupSummaryVisible;
            dest.markerGuideLineVisible = this.markerGuideLineVisible;
            dest.listVisible = this.listVisible;
            dest.scalarVisible = this.scalarVisible;
            dest.unitSymbolAdditional = this.unitSymbolAdditional;
            dest.activeSideIndicatorVisible = this.activeSideIndicatorVisible;
            dest.changeColorEnabled = this.changeColorEnabled;
            dest.deviceIdVisible = this.deviceIdVisible;
            dest.setupNameVisible = this.setupNameVisible;
            dest.minorTicksValueVisible = this.minorTicksValueVisible;
            dest.zoomAllYAxes = this.zoomAllYAxes;
            dest.var2LabelVisible = this.var2LabelVisible;
            dest.parametersVisible = this.parametersVisible;
            dest.gridNumberFixity = this.gridNumberFixity;
            dest.addsVerticalMargin = this.addsVerticalMargin;
            dest.alwaysOnTop = this.alwaysOnTop;

            dest.cursorDigits = this.cursorDigits;
            dest.interceptDigits = this.interceptDigits;
            dest.markerDigits = this.markerDigits;

            dest.cursorFormat = this.cursorFormat;
            dest.interceptFormat = this.interceptFormat;
            dest.markerFormat = this.markerFormat;

            dest.bgColor = this.bgColor;
            dest.textColor = this.textColor;
            dest.gridColor = this.gridColor;
            dest.lineColor = this.lineColor;
            dest.var2LabelColor = this.var2LabelColor;
            dest.changeToColor = this.changeToColor;

            dest.gridStyle = this.gridStyle;
            dest.lineStyle = this.lineStyle;
            dest.var2LabelStyle = this.var2LabelStyle;

            // Writes into dest.plotInfo using this instance's length; both arrays have eight
            // entries, since each comes from the constructor. Each struct is copied by value, so
            // later edits on one proxy do not reach the other.
            for(int i = 0 ; i < this.plotInfo.Length ; i ++)
            {
                dest.plotInfo[i] = this.plotInfo[i];
            }

            // The sub-proxies copy their state into the destination's own sub-proxies, which stay
            // the same instances.
            this.scaleProxy.CopyValuesTo(dest.scaleProxy);
            this.textProxy.CopyValuesTo(dest.textProxy);
        }
    }
}

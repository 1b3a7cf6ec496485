/*
 * Binds one analysis line to its drawing objects and two cursors, and keeps flag fields that
 * mirror the line data's status. SetUp attaches the analysis, the preference snapshot and the line
 * data, and gives each cursor its own part of the line data. It then applies preferences and
 * refreshes the rendering; assigning Renders does the same for new drawing objects and moves the
 * click subscription. Each mutator writes to the line data, calls PresetRendering to read the
 * status back, reposition the line, rewrite the gradient and intercept labels and refresh the
 * cursors, and then raises its event. The shared Empty instance ignores setup, render changes,
 * clicks and refreshes.
 */
using System;
using System.Drawing;
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;
using Agilent.BELDEREX.InterOpModels;
using Agilent.BELDEREX.DataModels;

namespace Agilent.BELDEREX.Analysis.Operation
{
    /// <summary>
    /// ラインのインスタンスを保持します。
    /// 入力される解析結果はNULLを受け取らないようにして下さい。
    /// </summary>
    public class GraphLine : MultiAutoRefHolder
    {
        // === MEMBERS ===
        // === FIELD ===
        // === Flags ===
        private bool enabled = false;
        /// <summary>
        /// Cached status flags, overwritten from the line data by PresetRenderingImpl, so a
        /// setter's effect shows in the getters only after that refresh.
        /// </summary>
        private bool active = false;
        private bool fix = false;
        /// <summary>
        /// Marks the shared Empty instance: SetUp, the Renders setter, PresetRendering and
        /// Line_Click return at once when it is set, and Dispose then only runs the base dispose.
        /// </summary>
        private bool empty = false;

        // === Renders ===
        private GraphCursor[] cursors;
        // === Analysis ===
        private IGraphAnalysisSetup analysis = null;
        private GraphPreferenceSnapshot preferenceSnapshot = null;
        /// <summary>
        /// Set only together with analysis in SetUp, so wherever lineData is non-null, analysis is
        /// non-null too, which UpdateInfoText relies on.
        /// </summary>
        private IAnalysisLine lineData = null;
        /// <summary>
        /// The constructor and the Renders setter substitute LineRenderSet.Empty for null, so
        /// renders.Line is dereferenced without a check outside Dispose.
        /// </summary>
        private LineRenderSet renders = null;

        // === Property ===
        private NumberDisplayFormat interceptValueFormat = NumberDisplayFormat.Fixed;
        /// <summary>
        /// Default intercept digits, used until ApplyPreferences copies InterceptDigits from a
        /// snapshot.
        /// </summary>
        private int interceptValueDigits = 6;
        /// <summary>
        /// Last type read from the line data; unlike the other flags it is not reset when the line
        /// data is null.
        /// </summary>
        private LineType type = LineType.None;

        // CONSTANTS
        private const int DIGITS_GRADVALUE = 7;  // グラフの傾きに表示する桁数
        private const int DIGITS_INTCPVALUE = 6;  // グラフのY切片に表示する桁数
        private const string GRAD_INFOTEXTFORMAT = "{0:s}";  // グラフの傾きに表示する文字列フォーマット
        private const string INTCP_INFOTEXTFORMAT = "{0:s}{1:s}";  // グラフのY切片に表示する文字列フォーマット
        private const string LINEDATA_INFOTEXTFORMAT = "{0:s}";  // 傾き、Intercept値のラベルに表示する文字列フォーマット
        public static readonly string GradientInfoLabel = "Gradient:";
        public static readonly string InterceptInfoLabel = "Intercept:";

        /// <summary>
        /// Shared placeholder built by the normal constructor before the initializer sets empty, so
        /// it still owns two cursors wired to Cursor_Moved.
        /// </summary>
        public static readonly GraphLine Empty = new GraphLine() { empty = true };

        public GraphLine()
        {
            cursors = new GraphCursor[] 
            {
                new GraphCursor(),
                new GraphCursor(),
            };
            // A move of either cursor recomputes this line's geometry and labels and redraws it;
            // see Cursor_Moved.
            cursors[0].Moved += new EventHandler(Cursor_Moved);
            cursors[1].Moved += new EventHandler(Cursor_Moved);
            // Starting with the empty set lets ApplyPreferences and PresetRendering dereference
            // renders.Line before Renders is assigned.
            renders = LineRenderSet.Empty;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (!empty)
                {
                    cursors[0].Dispose();
                    cursors[1].Dispose();

                    if (renders != null)
                    {
                        // Detaches the click handler so the render line no longer calls back into
                        // this object after disposal.
                        renders.Line.Click -= new MouseClickHandler(Line_Click);
                        renders = null;
                    }

                    analysis = null;
                    preferenceSnapshot = null;
                    lineData = null;
                }
            }
            base.Dispose(disposing);
        }

        public void SetUp(IGraphAnalysisSetup argAnalysis, GraphPreferenceSnapshot argPreferenceSnapshot, IAnalysisLine argLineData)
        {
            if (this.empty)
            {
                return;
            }

            // Analysis and line data are kept only as a pair; if either is null both are cleared,
            // which leaves the line disabled at the next refresh.
            if (argAnalysis != null && argLineData != null)
            {
                this.analysis = argAnalysis;
                this.lineData = argLineData;
            }
            else
            {
                this.analysis = null;
                this.lineData = null;
            }
            preferenceSnapshot = argPreferenceSnapshot;

            //------------------------------
            // AutoRef
            //
            RenewAutoRefs(lineData);
            //
            //------------------------------

            cursors[0].SetUp(analysis, preferenceSnapshot, (lineData != null ? lineData.Cursor1 : null));
            // Each cursor receives its own cursor data from the line, or null when there is no
            // line data.
            cursors[1].SetUp(analysis, preferenceSnapshot, (lineData != null ? lineData.Cursor2 : null));

            // Preferences are applied before PresetRendering so the refreshed labels use the
            // snapshot's intercept format and digits.
            ApplyPreferences(preferenceSnapshot);
            PresetRendering();
        }

        public LineRenderSet Renders
        {
            set
            {
                if (empty)
                {
                    return;
                }

                // The handler is removed from the current render line before replacement; this
                // needs no null check because renders is never null here.
                renders.Line.Click -= new MouseClickHandler(Line_Click);
                this.renders = value != null ? value : LineRenderSet.Empty;
                renders.Line.Click += new MouseClickHandler(Line_Click);
                cursors[0].Renders = (value != null ? value.Cursor1 : null);
                cursors[1].Renders = (value != null ? value.Cursor2 : null);

                // New drawing objects carry no colors, style or positions yet, so preferences and
                // geometry are pushed again.
                ApplyPreferences(preferenceSnapshot);
                PresetRendering();
            }
            get
            {
                return renders;
            }
        }

        // === Properties ===
        public bool Enabled
        {
            get
            {
                return enabled;
            }
            set
            {
                // Without line data the assignment is ignored and no event is raised; the getter
                // keeps returning the cached flag.
                if (lineData != null)
                {
                    lineData.Enabled = value;
                    PresetRendering();

                    //------------------------------
                    // Event
                    //
                    OnEnabledChanged();
                    // Both EnabledChanged and ActiveChanged are raised, after PresetRendering has
                    // re-read both flags from the line data.
                    OnActiveChanged();
                    //
                    //------------------------------ 

                }
            }
        }

        public bool Active
        {
            get { return this.active; }
        }

        public void Activate()
        {
            if (lineData != null)
            {
                // Activation is carried out by the line data; the cached active flag follows at
                // the PresetRendering call.
                lineData.Activate();
                PresetRendering();

                //------------------------------
                // Event
                //
                OnActiveChanged();
                //
                //------------------------------ 
            }
        }

        public bool Fix
        {
            get { return fix; }
            set
            {
                if (lineData != null)
                {
                    lineData.Fix = value;
                    PresetRendering();
                }
            }
        }

        public GraphCursor[] Cursors
        {
            get { return this.cursors; }
        }

        public LineType Type
        {
            set
            {
                // Checks the cached enabled flag, so a type change is dropped for a disabled line
                // or one not refreshed since it was enabled.
                if (!this.enabled)
                {
                    return;
                }
                if (lineData != null)
                {
                    try
                    {
                        lineData.Type = value;
                    }
                    catch
                    {
                        // A type the line data rejects leaves rendering untouched and raises no
                        // TypeChanged; the exception is not propagated.
                        return;
                    }

                    PresetRendering();

                    //------------------------------
                    // Event
                    //
                    OnTypeChanged();
                    //
                    //------------------------------ 
                }
            }
            get
            {
                return this.type;
            }
        }

        internal void IncrementGradient(int count)
        {
            if (lineData != null)
            {
                // The count is negated before reaching the line data, so IncrementGradient(3)
                // passes -3.
                lineData.IncrementGradient(-count);
                PresetRendering();

                //------------------------------
                // Event
                //
                OnGradientChanged();
                //
                //------------------------------ 
            }
        }

        public void ProcessEditGradientValue(Agilent.BELDEREX.GuiModels.IMessenger messenger)
        {
            GradientValueCoordinator coordinator = new GradientValueCoordinator();
            // The coordinator reports whether a gradient value was applied; only then is the line
            // refreshed, GradientChanged raised and the render set drawn.
            if (coordinator.SetUp(lineData, messenger))
            {
                PresetRendering();

                //------------------------------
                // Event
                //
                OnGradientChanged();
                //
                //------------------------------ 

                renders.Render();
            }
        }

        private void Cursor_Moved(object sender, EventArgs e)
        {
            // Only the line's own geometry and labels are recomputed here, not the cursors'
            // presets, and the render set is redrawn immediately.
            this.PresetRenderingImpl();
            this.Render();
        }

        private void Line_Click()
        {
            if (empty)
            {
                return;
            }

            //------------------------------
            // Event
            //
            OnClick();
            //
            //------------------------------ 

            PresetRendering();
        }

        public void ApplyPreferences(GraphPreferenceSnapshot preferenceSnapshot)
        {
            // The argument is stored even when null; in that case the previous colors, style and
            // number format stay as they were.
            this.preferenceSnapshot = preferenceSnapshot;

            if (this.preferenceSnapshot != null)
            {
                // InactiveLineColor becomes the normal color and LineColor the active color.
                this.renders.Line.SetColor(this.preferenceSnapshot.InactiveLineColor);
                this.renders.Line.SetActiveColor(this.preferenceSnapshot.LineColor);
                this.renders.Line.SetStyle(this.preferenceSnapshot.LineStyle);

                cursors[0].ApplyPreferences(this.preferenceSnapshot);
                cursors[1].ApplyPreferences(this.preferenceSnapshot);

                // The snapshot's format is cast to NumberDisplayFormat; any value other than Fixed
                // is shown in scientific notation by UpdateInfoText.
                this.interceptValueFormat = (NumberDisplayFormat)preferenceSnapshot.InterceptFormat;
                this.interceptValueDigits = preferenceSnapshot.InterceptDigits;
            }
        }

        public void PresetRendering()
        {
            if (empty)
            {
                return;
            }

            // The line is refreshed before its cursors.
            PresetRenderingImpl();

            cursors[0].PresetRendering();
            cursors[1].PresetRendering();
        }

        private void PresetRenderingImpl()
        {
            if (lineData != null)
            {
                // All four cached flags are pulled from the line data in one call.
                lineData.GetStatus(out this.enabled, out this.active, out this.fix, out this.type);
            }
            else
            {
                // Without line data every flag except type is cleared, which hides the line and
                // skips the point and label update below.
                this.enabled = false;
                this.active = false;
                this.fix = false;
            }

            this.renders.Line.Visible = this.enabled;
            this.renders.Line.Active = this.active;


            // Enabled can only be true when lineData is non-null, so the calls below need no null
            // check.
            if (this.enabled)
            {
                double x1, y1, x2, y2;

                // The endpoints come back as normalized coordinates and are narrowed to float for
                // PointF.
                lineData.GetNormalPoints(out x1, out y1, out x2, out y2);

                this.renders.Line.SetStartPoint(new PointF((float)x1, (float)y1));
                this.renders.Line.SetEndPoint(new PointF((float)x2, (float)y2));


                UpdateInfoText();


            }
        }

        public void Render()
        {
            // Draws whatever render set is current, which is the empty set until Renders is
            // assigned.
            this.renders.Render();
        }

        internal void UpdateInfoText()
        {
            if (!this.enabled)
            {
                return;
            }
            if (lineData == null)
            {
                return;
            }

            int axisX;
            int indexY_L, indexY_R;

            IAxisSetup axisX1;
            IAxisSetupCollection axisYs;

            // Both axis objects are wrapped in AutoRef for the duration of the label update and
            // disposed when the using blocks end.
            using (AutoRef axisXRef = new AutoRef(axisX1 = analysis.XAxis))
            using (AutoRef axisYsRef = new AutoRef(axisYs = analysis.YAxes))
            {
                // The left and right Y indices pick the Y axes whose units label the intercepts; a
                // negative or out-of-range index means that side is not filled.
                analysis.GetAxisIndex(out axisX, out indexY_L, out indexY_R);

                // Get Value
                double interceptX;
                double gradValue_L, gradValue_R;
                double interceptY_L, interceptY_R;
                
                // Gradient and Y intercept for the left and right Y axes, plus the X intercept,
                // come from a single call.
                lineData.GetProperties(indexY_L, indexY_R, out interceptX, out gradValue_L, out interceptY_L, out gradValue_R, out interceptY_R);
                

                // Show Raw Value
                if (indexY_L >= 0 && indexY_L < axisYs.Count)
                {
                    // Gradients always use fixed notation with seven digits and no unit, while
                    // intercepts follow the preference format and carry the axis unit.
                    string gradValueStr = Utility.GetFixedValueString(gradValue_L, DIGITS_GRADVALUE, PhysicalUnit.None);
                    string interceptY_LStr = null;
                    if (this.interceptValueFormat == NumberDisplayFormat.Fixed)
                    {
                        interceptY_LStr = Utility.GetFixedValueString(interceptY_L, this.interceptValueDigits, axisYs[indexY_L].Descriptor.Unit);
                    }
                    else
                    {
                        // For non-fixed formats the raw double is wrapped in QualifiedDouble and
                        // rendered in scientific notation.
                        interceptY_LStr = Utility.GetValueString(new QualifiedDouble(interceptY_L), axisYs[indexY_L].Descriptor.Unit, true, NumberDisplayFormat.Scientific);
                    }

                    this.renders.LeftGrad.SetText(string.Format(GRAD_INFOTEXTFORMAT, gradValueStr));
                    this.renders.LeftIntcp.SetText(string.Format(GRAD_INFOTEXTFORMAT, interceptY_LStr));
                }
                if (indexY_R >= 0 && indexY_R < axisYs.Count)
                {
                    string gradValueStr = Utility.GetFixedValueString(gradValue_R, DIGITS_GRADVALUE, PhysicalUnit.None);
                    string interceptY_RStr = null;
                    if (this.interceptValueFormat == NumberDisplayFormat.Fixed)
                    {
                        interceptY_RStr = Utility.GetFixedValueString(interceptY_R, this.interceptValueDigits, axisYs[indexY_R].Descriptor.Unit);
                    }
                    else
                    {
                        interceptY_RStr = Utility.GetValueString(new QualifiedDouble(interceptY_R), axisYs[indexY_R].Descriptor.Unit, true, NumberDisplayFormat.Scientific);
                    }

                    this.renders.RightGrad.SetText(string.Format(GRAD_INFOTEXTFORMAT, gradValueStr));
                    this.renders.RightIntcp.SetText(string.Format(GRAD_INFOTEXTFORMAT, interceptY_RStr));
                }
                else
                {
                    // A right index outside the Y axis collection blanks both right-hand labels.
                    this.renders.RightGrad.SetText(string.Empty);
                    this.renders.RightIntcp.SetText(string.Empty);
                }

                string interceptXStr = null;
                if (this.interceptValueFormat == NumberDisplayFormat.Fixed)
                {
                    // The X intercept uses the X axis unit with the same format and digits as the
                    // Y intercepts.
                    interceptXStr = Utility.GetFixedValueString(interceptX, this.interceptValueDigits, axisX1.Descriptor.Unit);
                }
                else
                {
                    interceptXStr = Utility.GetValueString(new QualifiedDouble(interceptX), axisX1.Descriptor.Unit, true, NumberDisplayFormat.Scientific);
                }
                this.renders.BottomIntcp.SetText(string.Format(GRAD_INFOTEXTFORMAT, interceptXStr));
            }
        }

        // === Events ===
        private event EventHandler click = Fallback;
        /// <summary>
        /// Each event starts with the no-op Fallback subscribed, so the On methods invoke it
        /// without a null check, and removing external handlers never empties it.
        /// </summary>
        private event EventHandler activeChanged = Fallback;
        private event EventHandler enabledChanged = Fallback;
        private event EventHandler typeChanged = Fallback;
        private event EventHandler gradientChanged = Fallback;

        /// <summary>
        /// Subscription is internal to the assembly; raising stays with the protected On methods.
        /// </summary>
        internal event EventHandler Click
        {
            add { click += value; }
            remove { click -= value; }
        }
        protected void OnClick()
        {
            click(this, EventArgs.Empty);
        }

        internal event EventHandler EnabledChanged
        {
            add { enabledChanged += value; }
            remove { enabledChanged -= value; }
        }
        protected void OnEnabledChanged()
        {
            enabledChanged(this, EventArgs.Empty);
        }

        internal event EventHandler ActiveChanged
        {
            add { activeChanged += value; }
            remove { activeChanged -= value; }
        }
        protected void OnActiveChanged()
        {
            activeChanged(this, EventArgs.Empty);
        }

        internal event EventHandler TypeChanged
        {
            add { typeChanged += value; }
            remove { typeChanged -= value; }
        }
        protected void OnTypeChanged()
        {
            typeChanged(this, EventArgs.Empty);
        }

        internal event EventHandler GradientChanged
        {
            add { gradientChanged += value; }
            remove { gradientChanged -= value; }
        }
        protected void OnGradientChanged()
        {
            gradientChanged(this, EventArgs.Empty);
        }

        // デフォルトイベントハンドラ
        private static void Fallback(object sender, EventArgs e)
        {
        }
    }
}

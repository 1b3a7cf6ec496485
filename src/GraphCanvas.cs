/*
 * A Windows Forms control that hosts a graph render set, works out the drawing area from
 * preference settings, and draws the same picture to the screen, a printed page, image files,
 * enhanced metafiles and the clipboard. Each export path sets the target device, takes a shared
 * lock and calls OnPaint with its own Graphics, so one paint routine serves every device.
 * Render-set events either ask for a refresh or re-run the layout. Refresh requests can be
 * gathered between BeginRefresh and EndRefresh into a single RefreshRequested event, and each
 * layout pass raises ProportionChanged. Layout does nothing until a preference snapshot has been
 * supplied, notes stay empty until an analysis setup has been supplied, and preview preferences
 * take precedence over the snapshot when they are set.
 */
using System;
using Print = System.Drawing.Printing;
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;
using Agilent.BELDEREX.GuiModels;
using Agilent.BELDEREX.GuiModels.Applications;
using Agilent.BELDEREX.Test.Methods.ApplicationTest.ServiceInterface;
using Agilent.BELDEREX.Test.Methods.PrimitiveTest.ServiceInterface;
using Agilent.BELDEREX.Test.Methods.ServiceInterface;

using System.Drawing;
using System.IO;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Drawing.Printing;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;

namespace Agilent.BELDEREX.Analysis.Operation
{
    public class GraphCanvas : UserControl, IGraphicsProvider, IDrawAreaInformer
    {
        /// <summary>
        /// SaveImagefile lower-cases the extension of the chosen file name and compares it with
        /// these values. A file with any other extension is not written.
        /// </summary>
        public const string SAVEIMG_EXTBMP = ".bmp";
        public const string SAVEIMG_EXTEMF = ".emf";
        public const string SAVEIMG_EXTGIF = ".gif";
        public const string SAVEIMG_EXTPNG = ".png";

        private const string SAVEIMG_DIALOGTITLE = "Save Image As...";
        private const string SAVEIMG_DEFAULTEXT = ".bmp";
        private const string SAVEIMG_FILTERBMP = "Bitmap Image (*.bmp)|*.bmp";
        private const string SAVEIMG_FILTERGIF = "GIF Image (*.gif)|*.gif";
        private const string SAVEIMG_FILTERPNG = "PNG Image (*.png)|*.png";
        private const string SAVEIMG_FILTEREMF = "Enhanced Metafile (*.emf)|*.emf";

        /// <summary>
        /// The render area is given as fractions of the control. Starting at -0.05 with a height of
        /// 1.1, it spans -0.05 to 1.05, which adds a 5% margin above and below the unit area. The
        /// no-margin ratio is the unit area itself.
        /// </summary>
        private static readonly RectangleF DefaultRenderAreaRatio = new RectangleF(0, -0.05f, 1, 1.1f);
        private static readonly RectangleF NoMarginRenderAreaRatio = new RectangleF(0, 0, 1, 1);
        /// <summary>
        /// Static and shared by every canvas. The logo is drawn at the origin of whichever Graphics
        /// is passed in.
        /// </summary>
        private static PointF LogoImageLocation = new PointF(0, 0);

        /// <summary>
        /// The render set reads both ratios through the IDrawAreaInformer implementation registered
        /// in the constructor. Proportion recomputes the graph ratio, and the preference methods
        /// choose the render ratio.
        /// </summary>
        private RectangleF graphAreaRatio;
        private RectangleF renderAreaRatio;
        private Print.PrintPageEventHandler printPage;
        private GraphRenderSet renders;
        /// <summary>
        /// Non-null only between BeginOffScreenDrawing and EndOffScreenDrawing. While it is set,
        /// this class's CreateGraphics draws into it instead of the window.
        /// </summary>
        private Bitmap offScreen;
        private string[] notes;
        private string[,] parameterNotes;
        private IGraphAnalysisSetup analysisSetup;
        private GraphPreferenceSnapshot preferenceSnapshot;
        private IPreviewPreferenceSuite previewPreferences;
        /// <summary>
        /// The chosen background colour. The base control shows either this colour or
        /// transparentColor, depending on transparency, so turning transparency off can bring the
        /// chosen colour back.
        /// </summary>
        private Color backColor;
        private Color transparentColor;
        private bool transparency;
        /// <summary>
        /// The device the current OnPaint call draws to. Each export method switches it and
        /// restores Screen in a finally block; it is exposed through Target.
        /// </summary>
        private DrawDevice target;
        /// <summary>
        /// One-based index of the filter last picked in the save dialog. It is -1 before any save,
        /// so the dialog starts on the first filter.
        /// </summary>
        private int filterindex = -1;
        /// <summary>
        /// Win32 clipboard and GDI functions that SetClipboard2 uses to hand raw metafile and
        /// bitmap handles to the system clipboard.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern Boolean OpenClipboard(IntPtr hWndNewOwner);
        [DllImport("user32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern Boolean EmptyClipboard();
        [DllImport("user32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern IntPtr SetClipboardData(uint uFormat, IntPtr hMem);
        [DllImport("user32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern Boolean CloseClipboard();
        [DllImport("gdi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern IntPtr CopyEnhMetaFile(IntPtr hemfSrc, IntPtr hNULL);
        [DllImport("gdi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern Boolean DeleteEnhMetaFile(IntPtr hemf);
        [DllImport("gdi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern Boolean DeleteObject(IntPtr hObject);
        /// <summary>
        /// Double buffering, with all painting done in WM_PAINT, avoids flicker, and ResizeRedraw
        /// repaints on every resize. The three event fields start with the empty Fallback handler
        /// so they can be invoked without a null check. refreshRequestCount starts at -1, meaning
        /// refreshes are not being batched.
        /// </summary>
        public GraphCanvas()
        {
            this.InitializeComponent();
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            graphAreaRatio = GraphAreaProportioner.DefaultRatio;
            renderAreaRatio = DefaultRenderAreaRatio;
            backColor = base.BackColor = Color.White;
            transparentColor = Color.Empty;
            transparency = false;
            renders = new GraphRenderSet();
            // Registers this control as the source of the graph and render ratios that the render
            // set lays out with.
            renders.SetDrawAreaInformer(this);
            offScreen = null;
            notes = new string[0];
            parameterNotes = new string[0,0];
            // Changes to content only request a refresh. Legend and title visibility changes
            // re-run the layout, because they change how much space the graph gets.
            renders.Plane.RenderRequested += Plane_RenderRequested;
            renders.Plots.RenderRequesed +=Plots_RenderRequesed;
            renders.Line1.RenderRequested += Line_RenderRequested;
            renders.Line2.RenderRequested += Line_RenderRequested;
            renders.Legend.VisibleChanged += Legend_VisibleChanged;
            renders.Texts.TitleVisibleChanged += Texts_TitleVisibleChanged;
            renders.Texts.LineInfoVisibleChanged += Texts_LineInfoVisibleChanged;
            renders.Texts.VAR2LabelsVisibleChanged += Texts_VAR2LabelsVisibleChanged;
            analysisSetup = null;
            preferenceSnapshot = null;
            previewPreferences = null;
            printPage = PrintPageImpl;
            target = DrawDevice.Screen;
            refreshRequested = Fallback;
            refreshRequestCount = -1;
            proportionChanged = Fallback;
            filterSaveRequested = Fallback;
            // Sets the shared save directory to the user data directory only while it is still
            // empty. Later canvases keep the folder of the last save.
            DirectoryManager.Initialize();
        }

        RectangleF IDrawAreaInformer.GraphRatio
        {
            get { return this.graphAreaRatio; }
        }

        RectangleF IDrawAreaInformer.RenderRatio
        {
            get { return this.renderAreaRatio; }
        }
            
        public GraphRenderSet Renders
        {
            get { return renders; }
        }

        /// <summary>
        /// Height in pixels kept free at the bottom for setup-summary lines, one label height per
        /// note. For example, 3 notes with a 13-pixel label give 39. The value is 0 when the
        /// summary is hidden or no preferences exist.
        /// </summary>
        public int BottomOffset
        {
            get
            {
                if (previewPreferences != null)
                    return previewPreferences.Graph.SetupSummaryVisible ? notes.Length * this.noteLabel.Height : 0;
                else
                    return (preferenceSnapshot == null || !preferenceSnapshot.SetupSummaryVisible) ? 0 : notes.Length * this.noteLabel.Height;
            }
        }

        /// <summary>
        /// A fixed 150-pixel band on the right while parameters are shown. It covers the two
        /// 70-pixel columns that StackParameterNote places 140 pixels from the right edge.
        /// </summary>
        public int RightOffset
        {
            get
            {
                if (previewPreferences != null)
                    return previewPreferences.Graph.ParametersVisible ? 150 : 0;
                else
                    return (preferenceSnapshot == null || !preferenceSnapshot.ParametersVisible) ? 0 : 150;
            }
        }

        /// <summary>
        /// Clears through this class's CreateGraphics, so during off-screen drawing it clears the
        /// bitmap rather than the window.
        /// </summary>
        public void Clear()
        {
            using (Graphics gra = this.CreateGraphics())
            {
                gra.Clear(base.BackColor);
            }
        }

        /// <summary>
        /// Hides the base property. A set writes the value both to the stored colour and to the
        /// base control's background.
        /// </summary>
        public Color BackColor
        {
            get { return backColor; }
            set
            {
                backColor = value;
                base.BackColor = backColor;
            }
        }

        internal Color TransparentColor
        {
            // The visible background only changes while transparency is on. Otherwise the colour
            // is kept for the next time transparency is turned on.
            set
            {
                transparentColor = value;
                if (transparency)
                {
                    base.BackColor = transparentColor;
                    this.Invalidate(this.Bounds);
                }
            }

            get { return transparentColor; }
        }

        internal bool Transparency
        {
            // Swaps the displayed background between the transparent colour and the chosen colour,
            // then repaints the whole control.
            set
            {
                transparency = value;
                base.BackColor = (value) ? transparentColor : backColor;
                this.Invalidate(this.Bounds);
            }

            get { return transparency; }
        }

        internal Control LogoControl
        {
            get { return this.logoPictureBox; }
        }

        public int FillterIndex
        {
            get { return this.filterindex; }
            set { this.filterindex = value; }
        }

        /// <summary>
        /// Copies only the background colour and the render set's state from the other canvas.
        /// Preferences, notes and the setup are not copied.
        /// </summary>
        public void Imitate(GraphCanvas org)
        {

            Throw.ForNull(org);

            backColor = org.backColor;
            base.BackColor = this.backColor;
            renders.Imitate(org.renders);
        }

        #region Setup and Analysis

        /// <summary>
        /// Stores both references without applying anything. ApplyPreferences puts the snapshot's
        /// colour and margin into effect.
        /// </summary>
        public void SetUp(IGraphAnalysisSetup analysisSetup, GraphPreferenceSnapshot preferenceSnapshot)
        {
            this.analysisSetup = analysisSetup;

            this.preferenceSnapshot = preferenceSnapshot;
        }
        /// <summary>
        /// UpdateParameterNotes calls this on every note update once an analysis setup exists, so
        /// it must be assigned by then. The rows and columns of the returned array become the grid
        /// that StackParameterNote lays out.
        /// </summary>
        public System.Func<String[,]> GetParameterNotes { get; set; }

        public void SetPreviewPreferences(IPreviewPreferenceSuite preferences)
        {
            this.previewPreferences = preferences;
        }

        public void ApplyPreferences()
        {
            ApplyPreferences(preferenceSnapshot);
        }

        /// <summary>
        /// The field is assigned before the null test, so passing null also clears the stored
        /// snapshot. After that, Proportion returns at once and the offsets are 0 unless preview
        /// preferences are set.
        /// </summary>
        public void ApplyPreferences(GraphPreferenceSnapshot preferenceSnapshot)
        {
            if ((this.preferenceSnapshot = preferenceSnapshot) == null) return;

            BackColor = this.preferenceSnapshot.BackgroundColor;
            // The margin choice becomes the render ratio handed out through IDrawAreaInformer.
            // Proportion then lays out with the new settings.
            renderAreaRatio = (preferenceSnapshot.AddsVerticalMargin) ? DefaultRenderAreaRatio : NoMarginRenderAreaRatio;
            Proportion();

        }

        /// <summary>
        /// Needs both preview preferences and an analysis setup. Background and margin are applied
        /// even when the setup is disabled, but render preferences and layout are updated only for
        /// an enabled setup.
        /// </summary>
        public void ApplyPreviewPreferences()
        {
            if (this.previewPreferences == null) return;
            if (this.analysisSetup == null) return;

            IGraphPreferenceSetup pref = this.previewPreferences.Graph;
            this.backColor = pref.BackgroundColor;
            renderAreaRatio = (pref.AddsVerticalMargin) ? DefaultRenderAreaRatio : NoMarginRenderAreaRatio;
            base.BackColor = this.backColor;
            if (!analysisSetup.Enabled) return;
            renders.ApplyPreviewPreferences(this.previewPreferences, this.analysisSetup);
            // Proportion reads the preview preferences, but it still returns early when no
            // preference snapshot has been given.
            Proportion();

        }

        #endregion

        /// <summary>
        /// -1 means refreshes run at once. A value of 0 or more means a batch is open, and it
        /// counts the refreshes requested inside that batch.
        /// </summary>
        private int refreshRequestCount;

        /// <summary>
        /// Opens a batch. Until EndRefresh, Refresh calls and render-set refresh requests are only
        /// counted.
        /// </summary>
        public void BeginRefresh()
        {
            refreshRequestCount = 0;
        }

        /// <summary>
        /// Raises RefreshRequested once if anything was requested during the batch. For example,
        /// five Refresh calls give one event, and none gives no event. It does not call
        /// base.Refresh. The count returns to -1 even if a handler throws.
        /// </summary>
        public void EndRefresh()
        {
            try
            {
                if (refreshRequestCount > 0)
                    refreshRequested(this, EventArgs.Empty);
            }
            finally
            {
                refreshRequestCount = -1;
            }
        }

        /// <summary>
        /// Inside a batch the repaint is not done; it is counted instead.
        /// </summary>
        public override void Refresh()
        {
            if (refreshRequestCount < 0)
                base.Refresh();
            else
                refreshRequestCount++;
        }

        /// <summary>
        /// Hides the base method rather than overriding it, so only callers holding a GraphCanvas
        /// reference are sent to the off-screen bitmap.
        /// </summary>
        public new Graphics CreateGraphics()
        {
            return (offScreen == null) ? base.CreateGraphics() : Graphics.FromImage(offScreen);
        }

        public void BeginOffScreenDrawing()
        {
            // The captured picture becomes the background, so the window keeps showing the last
            // frame while new drawing goes to the bitmap. For a control with zero width or height
            // no bitmap is made, and drawing goes to the window.
            this.BackgroundImage = this.GetCapturedImage();
            if (offScreen != null) offScreen.Dispose();
            offScreen = (Size.Width >= 1 && Size.Height >= 1) ? (new Bitmap(Size.Width, Size.Height)) : null;
        }

        /// <summary>
        /// Copies the finished bitmap to the window in one draw, then releases it so that
        /// CreateGraphics goes back to the window.
        /// </summary>
        public void EndOffScreenDrawing()
        {
            this.BackgroundImage = null;
            if (offScreen != null)
            {
                // offScreen is still set here, so the base CreateGraphics is used to reach the
                // window rather than the bitmap.
                using (Graphics windowGraphics = base.CreateGraphics()) windowGraphics.DrawImage(offScreen, new Point(0, 0));
                offScreen.Dispose();
                offScreen = null;
            }
        }
        /// <summary>
        /// The events use explicit accessors over delegates that start out holding Fallback, so
        /// they can be raised without a null check.
        /// </summary>
        private EventHandler refreshRequested;

        public event EventHandler RefreshRequested
        {
            add { refreshRequested += value; }
            remove { refreshRequested -= value; }
        }

        /// <summary>
        /// Follows the same batching rule as Refresh, but outside a batch it raises
        /// RefreshRequested instead of repainting directly.
        /// </summary>
        private void OnRefreshRequested()
        {
            if (refreshRequestCount < 0)
                refreshRequested(this, EventArgs.Empty);
            else
                refreshRequestCount++;
        }

        private EventHandler proportionChanged;

        public event EventHandler ProportionChanged
        {
            add { proportionChanged += value; }
            remove { proportionChanged -= value; }
        }

        private void OnProportionChanged()
        {
            proportionChanged(this, EventArgs.Empty);
        }
        private EventHandler filterSaveRequested;

        public event EventHandler FilterSaveRequested
        {
            add { filterSaveRequested += value; }
            remove { filterSaveRequested -= value; }
        }

        private void OnFilterSaveRequested()
        {
            filterSaveRequested(this, EventArgs.Empty);

        }

        private void Fallback(object sender, EventArgs e) { }

        private void Plane_RenderRequested(object sender, EventArgs e)
        {
            this.OnRefreshRequested();
        }

        private void Plots_RenderRequesed(object sender, EventArgs e)
        {
            this.OnRefreshRequested();
        }

        private void Line_RenderRequested(object sender, EventArgs e)
        {
            this.OnRefreshRequested();
        }

        private void Legend_VisibleChanged(object sender, EventArgs e)
        {
            this.Proportion();
        }

        private void Texts_TitleVisibleChanged(object sender, EventArgs e)
        {
            this.Proportion();
        }

        private void Texts_LineInfoVisibleChanged(object sender, EventArgs e)
        {
            this.OnRefreshRequested();
        }

        private void Texts_VAR2LabelsVisibleChanged(object sender, EventArgs e)
        {
            this.OnRefreshRequested();
        }

        /// <summary>
        /// Only the base painting runs here. Export paths call this with their own Graphics, so
        /// Paint handlers draw onto the bitmap, metafile or printer page.
        /// </summary>
        protected override void OnPaint(PaintEventArgs args)
        {
            base.OnPaint(args);
        }

        private void ProcessPainting(PaintEventArgs args)
        {
            // Layout is redone first if the number of notes or parameter cells changed, because
            // the offsets depend on those counts. The non-short-circuit | makes sure both lists
            // are updated.
            if (UpdateNotes() | UpdateParameterNotes())
                this.Proportion();

            base.OnPaint(args);

            if (logoVisible)
            {
                args.Graphics.DrawImage(this.logoPictureBox.Image, LogoImageLocation);
            }

            // The summary settings are read only when notes exist. With no notes the summary stays
            // hidden.
            bool setupSummaryVisible = false;
            Color noteColor = Color.Black;
            if (this.notes.Length > 0)
            {
                if (this.previewPreferences != null)
                {
                    setupSummaryVisible = this.previewPreferences.Graph.SetupSummaryVisible;
                    noteColor = this.previewPreferences.Graph.TextColor;
                }
                else
                {
                    setupSummaryVisible = this.preferenceSnapshot.SetupSummaryVisible;
                    noteColor = this.preferenceSnapshot.TextColor;
                }
            }
            if (setupSummaryVisible)
            {

                using (Brush brush = new SolidBrush(noteColor))
                {
                    for (int i = 0; i < notes.Length; i++)
                    {

                        args.Graphics.DrawString(notes[i], noteLabel.Font, brush, StackNote(i));
                    }
                }
            }

            // Here the parameter settings are also read only when setup notes exist. Otherwise the
            // grid is drawn in black whatever the preferences say.
            bool parametersVisible = true;
            Color parameterColor = Color.Black;

            if (this.notes.Length > 0)
            {
                if (this.previewPreferences != null)
                {
                    parametersVisible = this.previewPreferences.Graph.ParametersVisible;
                    parameterColor = this.previewPreferences.Graph.TextColor;
                }
                else
                {
                    parametersVisible = this.preferenceSnapshot.ParametersVisible;
                    parameterColor = this.preferenceSnapshot.TextColor;
                }
            }
            if (parametersVisible)
            {
                using (Brush brush = new SolidBrush(parameterColor))
                {
                    StringFormat format = new StringFormat(StringFormatFlags.NoWrap);
                    format.Trimming = StringTrimming.EllipsisCharacter;
                    for (int i = 0; i < parameterNotes.GetLength(0); i++)
                    {
                        for (int j = 0; j < parameterNotes.GetLength(1); j++)
                        {
                            args.Graphics.DrawString(parameterNotes[i, j], noteLabel.Font, brush, StackParameterNote(i, j), format);
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Draws the logo, summary and parameter grid onto a Graphics supplied by the caller, using
        /// the same layout as a paint pass. It does nothing until preferences of either kind are
        /// set.
        /// </summary>
        public void DrawLogoAndSetupSummary(Graphics grp)
        {
            if (this.previewPreferences == null && this.preferenceSnapshot == null) return;

            if (UpdateNotes() | UpdateParameterNotes())
                this.Proportion();


            if (logoVisible)
            {
                grp.DrawImage(this.logoPictureBox.Image, LogoImageLocation);
            }

            bool setupSummaryVisible = false;
            Color noteColor = Color.Black;
            if (this.notes.Length > 0)
            {
                if (this.previewPreferences != null)
                {
                    setupSummaryVisible = this.previewPreferences.Graph.SetupSummaryVisible;
                    noteColor = this.previewPreferences.Graph.TextColor;
                }
                else
                {
                    setupSummaryVisible = this.preferenceSnapshot.SetupSummaryVisible;
                    noteColor = this.preferenceSnapshot.TextColor;
                }
            }
            if (setupSummaryVisible)
            {

                using (Brush brush = new SolidBrush(noteColor))
                {
                    for (int i = 0; i < notes.Length; i++)
                    {
                        grp.DrawString(this.notes[i], this.noteLabel.Font, brush, this.StackNote(i));
                    }
                }
            }

            // Unlike the summary, the parameter settings here are read only when parameter cells
            // exist. With none, the loops below draw nothing.
            bool parametersVisible = true;
            Color parameterColor = Color.Black;

            if (this.parameterNotes.Length > 0)
            {
                if (this.previewPreferences != null)
                {
                    parametersVisible = this.previewPreferences.Graph.ParametersVisible;
                    parameterColor = this.previewPreferences.Graph.TextColor;
                }
                else
                {
                    parametersVisible = this.preferenceSnapshot.ParametersVisible;
                    parameterColor = this.preferenceSnapshot.TextColor;
                }
            }
            if (parametersVisible)
            {
                using (Brush brush = new SolidBrush(parameterColor))

                {
                    // Text stays on one line and is cut with an ellipsis, so a long value stays
                    // inside its 65-pixel cell.
                    StringFormat format = new StringFormat(StringFormatFlags.NoWrap);
                    format.Trimming = StringTrimming.EllipsisCharacter;
                    for (int i = 0; i < parameterNotes.GetLength(0); i++)
                    {
                        for (int j = 0; j < parameterNotes.GetLength(1); j++)
                        {
                            grp.DrawString(parameterNotes[i, j], noteLabel.Font, brush, StackParameterNote(i, j), format);
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Replaces the notes with the setup's current list. It reports whether the count changed,
        /// and that decides whether layout must be redone.
        /// </summary>
        private bool UpdateNotes()
        {
            if (this.analysisSetup == null) return false;

            int length = this.notes.Length;
            this.notes = this.analysisSetup.GetNotes();
            return (this.notes.Length != length);
        }

        private bool UpdateParameterNotes()
        {
            if (this.analysisSetup == null) return false;

            // Length of a two-dimensional array is its total number of cells. So a 3x2 grid
            // turning into a 2x3 grid is not reported as a change.
            int length = this.parameterNotes.Length;
            this.parameterNotes = this.GetParameterNotes();
            return (this.parameterNotes.Length != length);
        }

        /// <summary>
        /// Stacks notes upward from the bottom edge. With a height of 400, three notes and a
        /// 13-pixel label, notes 0, 1 and 2 start at y 361, 374 and 387, so the last line ends at
        /// the bottom. x is a twentieth of the width, using integer division.
        /// </summary>
        private PointF StackNote(int index)
        {
            return new PointF(this.Width / 20, this.Height - (notes.Length - index) * noteLabel.Height);
        }

        /// <summary>
        /// Two columns 70 pixels apart, each 65 wide and one label high, with rows starting 8
        /// pixels from the top. With a width of 600, column 0 starts at x 460 and column 1 at x
        /// 530.
        /// </summary>
        private RectangleF StackParameterNote(int index, int column)
        {
            return new RectangleF(this.Width - 140 + column * 70, 8 + index * this.noteLabel.Height, 65, this.noteLabel.Height);
        }

        /// <summary>
        /// Requires a snapshot even when preview preferences exist. Otherwise it takes logo
        /// visibility and the layout source from the preview preferences first. The proportioner
        /// gives the grid ratio handed out through IDrawAreaInformer and the title position, and
        /// listeners are told afterwards.
        /// </summary>
        private void Proportion()
        {
            if (this.preferenceSnapshot == null) return;

            logoVisible = (this.previewPreferences != null) ? this.previewPreferences.Graph.LogoVisible : this.preferenceSnapshot.LogoVisible;
            GraphAreaProportioner prop = new GraphAreaProportioner((this.previewPreferences != null) ? this.previewPreferences.Graph.Snapshot() : this.preferenceSnapshot, renders);
            graphAreaRatio = prop.GetAdjustedGridRatio();
            PointF pt = prop.GetAdjustedTitleLocation();
            // Raises the title by 0.07, in the proportioner's units, when the preview shows the
            // device id.
            if (this.previewPreferences != null && this.previewPreferences.Graph.DeviceIdVisible)
                pt.Y -= 0.07f;
            renders.Texts.GraphTitle.SetLocation(pt);
            OnProportionChanged();
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Arrow keys are normally used for focus navigation and never reach OnKeyDown; they
            // are raised here as KeyDown and taken, so the focus stays on the canvas (Mono's
            // containers would otherwise move it to the next control).
            Keys keyCode = keyData & Keys.KeyCode;
            if (keyCode.Equals(Keys.Up) || keyCode.Equals(Keys.Down) || keyCode.Equals(Keys.Left) || keyCode.Equals(Keys.Right))
            {
                this.OnKeyDown(new KeyEventArgs(keyData));
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// A handler to attach to a print document's PrintPage event. It scales the canvas onto the
        /// page's margin area.
        /// </summary>
        public Print.PrintPageEventHandler PrintPage
        {
            get { return this.printPage; }
        }

        /// <summary>
        /// Reads the scaling settings from the sender as a DataDisplayPrintDocument. AdjustTo
        /// applies the percentage to both axes. FitToPage stretches the canvas to the margin area,
        /// or with KeepAspect uses the smaller scale and centres the result.
        /// </summary>
        private void PrintPageImpl(object sender, Print.PrintPageEventArgs e)
        {
            Graphics grp = e.Graphics;
            DataDisplayPrintDocument ddp = sender as DataDisplayPrintDocument;

            float xScale = 1;
            float yScale = 1;
            if (ddp.Scaling.Equals(PrintScaling.AdjustTo))
            {
                xScale = yScale = ddp.ScalingPercentage / 100f;
            }

            float width = e.MarginBounds.Width;
            float height = e.MarginBounds.Height;
            int xMargin = 0;        // margin in x direction
            int yMargin = 0;          // margin in y direction
            // For a 700x500 margin area and a 350x200 canvas, FitToPage gives scales of 2 and 2.5.
            // KeepAspect picks 2 and centres the drawing with xMargin 0 and yMargin (500-400)/2 =
            // 50.
            if (ddp.Scaling.Equals(PrintScaling.FitToPage))
            {
                xScale = width / this.Width;
                yScale = height / this.Height;
                if (ddp.KeepAspect)
                {
                    xScale = yScale = Math.Min(xScale, yScale);
                    xMargin = (int)((width - this.Width * xScale) / 2);
                    yMargin = (int)((height - this.Height * yScale) / 2);
                }
            }

            // Bounds are in canvas units after scaling. In the example above, (700-0)/2 by
            // (500-100)/2 gives 350x200, which is the canvas size. With AdjustTo at 50 percent,
            // the same page gives 1400x1000.
            Rectangle bounds = new Rectangle(0, 0, (int)((width - xMargin * 2) / xScale), (int)((height - yMargin * 2) / yScale));

            target = DrawDevice.Printer;
            try
            {
                grp.TranslateTransform(e.MarginBounds.Left + xMargin, e.MarginBounds.Top + yMargin);
                // Prepending the scale applies it before the translation. So the margin offset
                // stays in page units while the drawing itself is scaled.
                grp.ScaleTransform(xScale, yScale, MatrixOrder.Prepend);
                grp.SetClip(bounds);
                this.OnPaint(new PaintEventArgs(grp, bounds));
            }
            finally
            {
                target = DrawDevice.Screen;
            }

        }

        internal DrawDevice Target
        {
            get { return this.target; }
        }

        /// <summary>
        /// Asks for a file name with the save dialog, then writes the format chosen by the
        /// extension. A cancelled dialog gives an empty name, and nothing is written.
        /// </summary>
        internal void SaveImagefile()
        {
            string filename = this.GetImageFileName();
            if (filename != string.Empty)
            {
                string extension = Path.GetExtension(filename).ToLower();
                if (extension.Equals(SAVEIMG_EXTBMP)) WriteImagefile(filename, ImageFormat.Bmp);
                if (extension.Equals(SAVEIMG_EXTEMF)) this.WriteMetafile(filename);
                if (extension.Equals(SAVEIMG_EXTGIF)) WriteImagefile(filename, ImageFormat.Gif);
                if (extension.Equals(SAVEIMG_EXTPNG)) WriteImagefile(filename, ImageFormat.Png);

            }
        }
        /// <summary>
        /// Same dispatch by extension for a name given by the caller.
        /// </summary>
        public void SaveImagefile(string filename)
        {
            if (filename != string.Empty)
            {
                string extension = Path.GetExtension(filename).ToLower();
                if (extension.Equals(SAVEIMG_EXTBMP)) WriteImagefile(filename, ImageFormat.Bmp);
                if (extension.Equals(SAVEIMG_EXTEMF)) this.WriteMetafile(filename);
                if (extension.Equals(SAVEIMG_EXTGIF)) WriteImagefile(filename, ImageFormat.Gif);
                if (extension.Equals(SAVEIMG_EXTPNG)) WriteImagefile(filename, ImageFormat.Png);
            }
        }

        public string GetImageFileName()
        {
            using (SaveFileDialog dlg = new SaveFileDialog())
            {
                dlg.Title = SAVEIMG_DIALOGTITLE;
                dlg.DefaultExt = SAVEIMG_DEFAULTEXT;
                dlg.AddExtension = true;
                dlg.CheckPathExists = true;
                dlg.OverwritePrompt = true;
                // Joined in this order, the filters give FilterIndex 1 for bitmap, 2 for metafile,
                // 3 for GIF and 4 for PNG, since SaveFileDialog counts from one.
                dlg.Filter = SAVEIMG_FILTERBMP + "|" + SAVEIMG_FILTEREMF + "|" + SAVEIMG_FILTERGIF + "|" + SAVEIMG_FILTERPNG;
                dlg.FilterIndex = 1;
                // Reopens on the filter used last. The value -1 before any save keeps the first
                // filter.
                if (filterindex > 0)
                {
                    dlg.FilterIndex = filterindex;
                }
                dlg.RestoreDirectory = true;
                dlg.InitialDirectory = DirectoryManager.GetDirectory();
                // On OK the filter choice is remembered and announced. The folder of the chosen
                // file becomes the starting folder of the next dialog on every canvas.
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    filterindex = dlg.FilterIndex;
                    OnFilterSaveRequested();

                    DirectoryManager.SetDirectory(dlg.FileName);
                    return dlg.FileName;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Puts both a metafile and a bitmap of the canvas on the clipboard, owned by this
        /// control's window. Nothing happens if the clipboard cannot be opened. Once it is open, it
        /// is closed in the finally block whatever happens.
        /// </summary>
        internal void SetClipboard2()
        {

            if (OpenClipboard(this.Handle))
            {
                try
                {
                    // Returning here still runs the finally block that closes the clipboard.
                    if (!EmptyClipboard())
                    {
                        return;
                    }

                    using (Stream stream = new MemoryStream())
                    {
                        using (Metafile metafile = CreateMetafile(stream))
                        {
                            // The picture must be recorded, and its Graphics disposed inside
                            // WriteMetadata, before the handle is taken from the metafile.
                            WriteMetadata(metafile);
                            IntPtr hemf = metafile.GetHenhmetafile();
                            if (!hemf.Equals(new IntPtr(0)))
                            {
                                try
                                {
                                    // Once SetClipboardData succeeds the system owns the handle,
                                    // so it is zeroed to keep the finally block from deleting it.
                                    // If the call fails, the handle is deleted there.
                                    if (SetClipboardData(14, hemf) != IntPtr.Zero) hemf = IntPtr.Zero;
                                }
                                finally
                                {
                                    if (hemf != IntPtr.Zero) DeleteEnhMetaFile(hemf);
                                }

                            }


                        }
                    }
                    // The bitmap is drawn at the control's size. Its GDI handle follows the same
                    // ownership rule as the metafile handle.
                    using (Bitmap bmp = new Bitmap(this.Width, this.Height))
                    {
                        this.WriteCanvasImage(bmp);
                        IntPtr hbmp = bmp.GetHbitmap();
                        if (!hbmp.Equals(new IntPtr(0)))
                        {
                            try
                            {
                                if (SetClipboardData(2, hbmp) != IntPtr.Zero) hbmp = IntPtr.Zero;
                            }
                            finally
                            {

                                if (hbmp != IntPtr.Zero) DeleteObject(hbmp);
                            }

                        }
                    }
                }
                finally
                {
                    CloseClipboard();
                }
            }
        }

        /// <summary>
        /// Records into the stream using a device context from this class's CreateGraphics as
        /// reference and the control's bounds in pixels as the frame. The device context is
        /// released whether or not the Metafile constructor throws.
        /// </summary>
        private Metafile CreateMetafile(Stream stream)
        {
            using (Graphics grp = this.CreateGraphics())
            {
                IntPtr hDC = grp.GetHdc();
                try
                {
                    return new Metafile(stream, hDC, this.Bounds, MetafileFrameUnit.Pixel);
                }
                finally
                {
                    grp.ReleaseHdc(hDC);
                }
            }
        }

        /// <summary>
        /// Same as the stream overload, except that the metafile records into the named file.
        /// </summary>
        private Metafile CreateMetafile(string fileName)
        {
            using (Graphics grp = CreateGraphics())
            {
                IntPtr hDC = grp.GetHdc();
                try
                {
                    return new Metafile(fileName, hDC, this.Bounds, MetafileFrameUnit.Pixel);
                }
                finally
                {
                    grp.ReleaseHdc(hDC);
                }
            }
        }

        /// <summary>
        /// The using block disposes the metafile once the single paint pass has been recorded into
        /// it.
        /// </summary>
        private void WriteMetafile(string fileName)
        {
            using (Metafile metafile = this.CreateMetafile(fileName))
            {
                this.WriteMetadata(metafile);
            }
        }

        /// <summary>
        /// Renders at the control's size and falls back to 512 pixels for a zero dimension. For
        /// example, a 0x300 control is saved as 512x300.
        /// </summary>
        private void WriteImagefile(string filename, ImageFormat format)
        {
            if (filename == null) { throw new ArgumentNullException(); }
            int width = (this.Width > 0) ? this.Width : 512;
            int height = (this.Height > 0) ? this.Height : 512;
            Bitmap bmp = new Bitmap(width, height);
            this.WriteCanvasImage(bmp);
            bmp.Save(filename, format);
            bmp.Dispose();
        }

        /// <summary>
        /// Paints one pass into the metafile with the target set to Metafile. The static lock is
        /// shared by every canvas, so only one export paint runs at a time across them. The target
        /// is reset and the Graphics disposed even if painting throws.
        /// </summary>
        private void WriteMetadata(Metafile metafile)
        {
            Graphics grp = Graphics.FromImage(metafile);
            target = DrawDevice.Metafile;
            lock (lockObject)
            {
                try
                {
                    this.OnPaint(new PaintEventArgs(grp, Bounds));
                }
                finally
                {
                    target = DrawDevice.Screen;
                    grp.Dispose();
                }
            }
        }

        /// <summary>
        /// Clears to the chosen background rather than the transparent colour, then paints using
        /// the control's bounds. When the control has no area yet, it uses the image's own size
        /// instead. The target is Bitmap during the pass.
        /// </summary>
        public void WriteCanvasImage(Bitmap image)
        {
            Graphics grp = Graphics.FromImage(image);
            target = DrawDevice.Bitmap;
            lock (lockObject)
            {
                try
                {
                    grp.Clear(this.BackColor);
                    Rectangle rect = this.Bounds;
                    if (rect.Width <= 0 || rect.Height <= 0)
                        rect = new Rectangle(0, 0, image.Width, image.Height);
                    this.OnPaint(new PaintEventArgs(grp, rect));
                }
                finally
                {
                    target = DrawDevice.Screen;
                    grp.Dispose();
                }
            }
        }

        public Bitmap GetCapturedImage()
        {
            // The image is at least 1x1, so a zero-size control still gives an image.
            // WriteCanvasImage takes the same lock again, which Monitor allows on the same thread.
            Bitmap image = new Bitmap(Math.Max(this.Width, 1), Math.Max(this.Height, 1));
            lock (lockObject)
            {
                this.WriteCanvasImage(image);
            }

            return image;
        }

        /// <summary>
        /// Static, so it serializes export paints across all canvases, not just this one.
        /// </summary>
        private static object lockObject = new object();

        /// <summary>
        /// Set by Proportion from the preferences. The logo is drawn from the hidden picture box's
        /// image rather than by showing the box.
        /// </summary>
        private bool logoVisible;

        /// <summary>
        /// The flag makes repeated disposal harmless. The render set and the off-screen bitmap are
        /// released only on explicit disposal, not from a finalizer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    renders.Dispose();
                    if (offScreen != null)
                    {
                        offScreen.Dispose();
                        offScreen = null;
                    }
                }
                base.Dispose(disposing);
                disposed = true;
            }
        }


        #region Contorols

        private bool disposed;

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Both child controls stay hidden. The picture box only supplies the logo image, and the
        /// label only supplies the font and line height used for notes.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GraphCanvas));
            this.logoPictureBox = new System.Windows.Forms.PictureBox();
            this.noteLabel = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.logoPictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // logoPictureBox
            // 
            this.logoPictureBox.Image = ((System.Drawing.Image)(resources.GetObject("logoPictureBox.Image")));
            this.logoPictureBox.Location = new System.Drawing.Point(0, 0);
            this.logoPictureBox.Name = "logoPictureBox";
            this.logoPictureBox.Size = new System.Drawing.Size(90, 31);
            this.logoPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.logoPictureBox.TabIndex = 0;
            this.logoPictureBox.TabStop = false;
            this.logoPictureBox.Visible = false;
            // 
            // noteLabel
            // 
            this.noteLabel.AutoSize = true;
            this.noteLabel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.noteLabel.Location = new System.Drawing.Point(3, 135);
            this.noteLabel.Name = "noteLabel";
            this.noteLabel.Size = new System.Drawing.Size(80, 13);
            this.noteLabel.TabIndex = 1;
            this.noteLabel.Text = "setup summary";
            this.noteLabel.Visible = false;
            // 
            // GraphCanvas
            // 
            this.Controls.Add(this.noteLabel);
            this.Controls.Add(this.logoPictureBox);
            this.Name = "GraphCanvas";
            ((System.ComponentModel.ISupportInitialize)(this.logoPictureBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private PictureBox logoPictureBox;
        private Label noteLabel;

        #endregion

        #region Directory manager class

        /// <summary>
        /// Holds one save directory for all canvases in a static field. It starts at the user data
        /// directory and then follows the folder of the last saved file.
        /// </summary>
        private class DirectoryManager
        {
            public static void Initialize()
            {
                lock (directory)
                {
                    if (directory == string.Empty)
                        directory = Agilent.BELDEREX.GuiModels.Applications.FileOp.Hints.UserDataDirectory.FullPath;
                }
            }

            public static string GetDirectory()
            {
                string path;
                lock (directory)
                {
                    path = directory;
                }
                return path;
            }

            public static void SetDirectory(string path)
            {
                lock (directory)
                {
                    // Keeps only the directory part of the chosen file name.
                    directory = Path.GetDirectoryName(path);
                }
            }

            private static string directory = string.Empty;
        }

        #endregion


    }


}

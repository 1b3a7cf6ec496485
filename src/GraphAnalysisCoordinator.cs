/*
 * Coordinates one focused analysis setup and its graph preferences with the rendering objects of a
 * graph canvas: the plane, the legend, the marker, five cursors, two lines, annotations, pointers
 * and one GraphPlot per data setup. Overwrite, Append, Replace and Focus calls go through SetUp,
 * which wires mouse handlers to the focused plots and pushes a preference snapshot into every
 * renderer. Zoom, undo, redo and auto-scale requests change the focused setup's axes, check them
 * with VerifyAxes and fall back to RestoreAxesSet on failure. Operations share the dataViews list
 * and a disposing flag, both guarded by lockObj. The class also stores tool strip layout and
 * builds parameters for the export manager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Resources;
using System.Reflection;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using Microsoft.VisualBasic;
using Agilent.BELDEREX.Nls;
using Agilent.BELDEREX.InterOpModels;
using Agilent.BELDEREX.GuiModels;
using Agilent.BELDEREX.DataModels;
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;
using Agilent.BELDEREX.Test.Methods.ServiceInterface;
using Agilent.BELDEREX.Test.Methods.ApplicationTest.ServiceInterface;
using Agilent.BELDEREX.Test.Methods.PrimitiveTest.ServiceInterface;

namespace Agilent.BELDEREX.Analysis.Operation
{
    /// <summary>
    /// Dispose and every operator request lock lockObj and return early once disposing is set, so
    /// work that arrives after disposal starts becomes a no-op.
    /// </summary>
    public class GraphAnalysisCoordinator : MultiAutoRefHolder, IMessaging
    {
        /// <summary>
        /// The focused setup. SetUp replaces it, and most operations return early while it is null
        /// or disabled.
        /// </summary>
        private IGraphAnalysisSetup analysisSetup;
        private IGraphPreferenceSetup preferenceSetup;
        private IAnalysisPreferenceSuite defaultPreference;

        private GraphCanvas canvas;
        private RenderingStack stack;
        /// <summary>
        /// Holds one GraphPlot per distinct data setup. List order sets z-order: the first view
        /// gets the highest z. Changes happen under lockObj.
        /// </summary>
        private ArrayList dataViews;
        private GraphPlane plane;
        private GraphLegend legend;
        private GraphMarker marker;
        /// <summary>
        /// Always five entries: the free cursor, then two cursors owned by each line.
        /// UpdateWorkingCursor and SetCursorHighlight rely on this order.
        /// </summary>
        private GraphCursor[] cursors;
        /// <summary>
        /// Holds GraphCursor.Empty when no cursor is both active and enabled, so callers compare
        /// against Empty rather than null.
        /// </summary>
        private GraphCursor workingCursor;
        private GraphLine[] lines;
        private GraphLine workingLine;
        private GraphCursor pureCursor;
        private RenderableRect renderRect;
        private GraphSearchCoordinator searchTool;
        private GraphAnnotationCoordinator annotations;
        private GraphPointerCoordinator pointers;
        private GraphContextMenuCoordinator contextMenu;

        /// <summary>
        /// The user's choice to show line readouts. The texts are shown only when this is true and
        /// a line is active (activeLineExistence).
        /// </summary>
        private bool lineInfoVisible;
        private bool activeLineExistence;
        private Var2LabelStatus var2LabelsStatus;
        /// <summary>
        /// Copied from the preference on every SetUp and ApplyPreferences. It is true when there is
        /// no preference.
        /// </summary>
        private bool allwaysOnTop;

        /// <summary>
        /// Runtime auto-scaling runs at most once per interval per caller's timestamp. See
        /// OptimizeScale.
        /// </summary>
        private static readonly TimeSpan runtimeAutoScaleInterval = TimeSpan.FromMilliseconds(800);

        /// <summary>
        /// Both dictionaries are keyed by analysis suite. setupInfo feeds the VAR2 labels;
        /// testSetups holds each test setup with an AutoRef until it is removed or the coordinator
        /// is disposed.
        /// </summary>
        private Dictionary<IAnalysisSuite, Agilent.BELDEREX.DataModels.SetupInfo> setupInfo;
        private Dictionary<IAnalysisSuite, ITestSetup> testSetups;

        public ITestSetup CurrentTestSetup { get; set; }
        public IAnalysisSuite CurrentAnalysisSuite { get; set; }

        /// <summary>
        /// It is volatile because some readers check it without taking lockObj, for example
        /// SetZoomTargetAxis.
        /// </summary>
        private volatile bool disposing;
        private object lockObj;

        private IItemizer itemizer;
        private IMessenger messenger;

        private ResourceManager resources;
        /// <summary>
        /// Set while a rubber-band rectangle is being dragged on the render rect. Rect_MouseMove
        /// extends the rectangle only while it is set.
        /// </summary>
        private bool mouseRightDownFlag;
        private bool plotDragging;
        /// <summary>
        /// Created lazily by ProcessAutoAnalysis and reused until the form is disposed or closed.
        /// </summary>
        private AnalysisSetupForm autoAnalysisSetupForm;
        /// <summary>
        /// Passed to each new AnalysisSetupForm as its change callback. It is read at form
        /// creation, so assign it before the first ProcessAutoAnalysis.
        /// </summary>
        public EventHandler OnAutoAnalysisSetupChanged;

        #region Event
        public IAnalysisPreferenceSuite DefaultPreference
        {
            get { return defaultPreference; }
        }

        /// <summary>
        /// The constructor initialises each backing event to a no-op handler, so the On... raisers
        /// can invoke them without a null check.
        /// </summary>
        private event EventHandler scaleRefreshing;
        private event EventHandler readoutChanged;
        private event EventHandler autoAnalysisApplied;
        private event EventHandler axisCountChanged;
        private event EventHandler lineInfoVisibleChanged;
        private event EventHandler var2LabelsVisibleChanged;
        private event EventHandler workingLineChanged;
        private event EventHandler workingCursorChanged;
        private event EventHandler allwaysOnTopChanged;
        private event EventHandler displaySetupCall;
        private event EventHandler exportToExcelSelected;

        /// <summary>
        /// Invoked without a null check after zoom-to-rect, undo and redo succeed, so it must be
        /// assigned before those operations run.
        /// </summary>
        public Action UpdateAxisSettingToolBar { get; set; }

        /// <summary>
        /// Optional hook that lets the owner configure the export manager before a single export.
        /// It is skipped when null.
        /// </summary>
        public System.Action<ExportManager> SetRecordingSetupToExportManager { get; set; }
        #endregion

        #region Constructor/Destructor
        /// <summary>
        /// Builds the fixed object graph: the lines first, because the cursors array takes two
        /// cursors from each line. Then it subscribes to their events and points annotation and
        /// pointer refreshes at the current stack.
        /// </summary>
        public GraphAnalysisCoordinator()
        {
            this.analysisSetup = null;
            this.preferenceSetup = null;
            this.defaultPreference = null;

            this.canvas = null;
            this.stack = new RenderingStack();
            this.plane = new GraphPlane();
            this.legend = new GraphLegend();
            this.dataViews = new ArrayList();
            this.itemizer = null;
            this.messenger = new DefaultMessenger();

            this.lineInfoVisible = true;
            this.activeLineExistence = false;
            this.allwaysOnTop = true;

            this.disposing = false;
            this.lockObj = new object();

            this.mouseRightDownFlag = false;

            // Both lines share the same handlers. The sender tells them apart, for example
            // UpdateWorkingLine skips re-presetting the line that raised ActiveChanged.
            this.lines = new GraphLine[2];
            lines[0] = new GraphLine();
            lines[0].Click += new EventHandler(Line_Click);
            lines[0].EnabledChanged += new EventHandler(Line_EnabledChanged);
            lines[0].ActiveChanged +=
                new EventHandler(UpdateWorkingLine);
            lines[0].GradientChanged += new EventHandler(Line_GradientChanged);
            lines[1] = new GraphLine();
            lines[1].Click += new EventHandler(Line_Click);
            lines[1].EnabledChanged += new EventHandler(Line_EnabledChanged);
            lines[1].ActiveChanged +=
                new EventHandler(UpdateWorkingLine);
            lines[1].GradientChanged += new EventHandler(Line_GradientChanged);

            this.marker = new GraphMarker();

            this.pureCursor = new GraphCursor();
            pureCursor.EnabledChanged += new EventHandler(PureCursor_EnabledChanged);
            this.cursors = new GraphCursor[5] {
                pureCursor,
                lines[0].Cursors[0],
                lines[0].Cursors[1],
                lines[1].Cursors[0],
                lines[1].Cursors[1]
            };
            // ActiveChanged and EnabledChanged both recompute the working cursor, so enabling,
            // disabling or activating any of the five cursors keeps workingCursor current.
            foreach (GraphCursor c in cursors)
            {
                c.Click += new EventHandler(Cursor_Click);
                c.Moved += new EventHandler(Cursor_Moved);
                c.ActiveChanged += new EventHandler(UpdateWorkingCursor);
                c.EnabledChanged += new EventHandler(UpdateWorkingCursor);
            }

            this.annotations = new GraphAnnotationCoordinator();
            // The method group binds to the current stack instance. SetRenderingStack rebinds it
            // when the stack is swapped.
            annotations.SetRefreshMethod(new MethodInvoker(stack.Refresh));

            this.pointers = new GraphPointerCoordinator();
            pointers.SetRefreshMethod(new MethodInvoker(stack.Refresh));

            this.contextMenu = new GraphContextMenuCoordinator();
            contextMenu.UndoSelected += new EventHandler(ContextMenu_Undo);
            contextMenu.RedoSelected += new EventHandler(ContextMenu_Redo);
            // ValidUndoScaling and ValidRedoScaling get the context menu as their first
            // subscriber. ValidZoomToRect gets no subscriber here.
            this.ValidUndoScaling += contextMenu.ValidUndoScaling;
            this.ValidRedoScaling += contextMenu.ValidRedoScaling;
            contextMenu.SaveImageSelected += new EventHandler(ContextMenu_SaveImage);
            contextMenu.ExportToExcelSelected += new EventHandler(ContextMenu_ExportToExcel);

            marker.Moved += new EventHandler(Marker_Moved);

            stack.LeftAxisClick += new EventHandler(RenderingStack_LeftAxisClick);
            stack.RightAxisClick += new EventHandler(RenderingStack_RightAxisClick);
            stack.LeftAxisDoubleClick += new EventHandler(RenderingStack_LeftAxisDoubleClick);
            stack.RightAxisDoubleClick += new EventHandler(RenderingStack_RightAxisDoubleClick);
            stack.XAxisDoubleClick += new EventHandler(RenderingStack_XAxisDoubleClick);
            stack.SetCursorHighlight = new Func<bool, bool>(SetCursorHighlight);
            stack.SetMarkerHighlight = new Action<float, float>(SetMarkerHighlight);
            stack.SetPointerHighlight = new Func<float, float, bool>(SetPointerHighlight);

            // Gives every private event the static Fallback handler, so raising it with no
            // external subscribers does nothing instead of throwing.
            this.scaleRefreshing = Fallback;
            this.readoutChanged = Fallback;
            this.autoAnalysisApplied = Fallback;
            this.axisCountChanged = Fallback;
            this.lineInfoVisibleChanged = Fallback;
            this.workingLineChanged = Fallback;
            this.workingCursorChanged = Fallback;
            this.var2LabelsVisibleChanged = Fallback;
            this.allwaysOnTopChanged = Fallback;
            this.displaySetupCall = Fallback;
            this.exportToExcelSelected = Fallback;

            // Returns at once here because preferenceSetup is still null. Preferences take effect
            // on the first SetUp or canvas assignment.
            this.ApplyPreferences();

            this.searchTool = new GraphSearchCoordinator();

            // The three strategy delegates start as no-ops. SetRuntimeAutoScaleEnablement,
            // SetCoerceScaleMethod and SetRestoreAllDisplaysScaleMethod replace them.
            this.optimizeScale = Fallback;
            this.coerceScale = Fallback;
            this.restoreAllDisplaysScale = Fallback;

            this.setupInfo = new Dictionary<IAnalysisSuite, Agilent.BELDEREX.DataModels.SetupInfo>();
            this.testSetups = new Dictionary<IAnalysisSuite, ITestSetup>();

            this.resources = new ResourceManager(typeof(GraphAnalysisCoordinator));
        }

        /// <summary>
        /// Three no-op overloads whose signatures match EventHandler, PeriodicAutoScaleMethod and
        /// MethodInvoker. They serve as default targets for events and strategy delegates.
        /// </summary>
        static void Fallback(object sender, EventArgs e) { }
        static void Fallback(IGraphDataView dataView, bool redraw, ref DateTime lastScaled) { }
        static void Fallback() { }

        /// <summary>
        /// Sets disposing under the lock before tearing anything down, so a locked operation
        /// waiting on another thread sees the flag and returns instead of using disposed parts.
        /// </summary>
        protected override void Dispose(bool callingIDisposableDispose)
        {
            lock (lockObj)
            {
                disposing = true;

                pointers.Dispose();
                annotations.Dispose();
                searchTool.Dispose();
                contextMenu.Dispose();

                // Plot displays belong to the canvas renders and are removed only when a canvas
                // exists. Without a canvas the views never got a display.
                if (canvas != null)
                {
                    foreach (GraphPlot view in dataViews)
                    {
                        canvas.Renders.Plots.RemoveDisplay(view.Display);
                        view.Display = null;
                    }
                }

                legend.Dispose();
                plane.Dispose();
                marker.Dispose();
                pureCursor.Dispose();
                for (int i = 0; i < lines.Length; i++)
                {
                    lines[i].Dispose();
                }
                stack.Dispose();

                if (autoAnalysisSetupForm != null)
                {
                    autoAnalysisSetupForm.Dispose();
                }

                // Releases the AutoRef taken for each test setup by AddAnalysisSuiteAndTestSetup.
                // The dictionaries themselves are not cleared.
                for (int li = 0; li < testSetups.Count; li++)
                {
                    ITestSetup ts = testSetups.Values.ElementAt(li);
                    RemoveAutoRef(ts);
                }

                analysisSetup = null;
                defaultPreference = null;

                base.Dispose(callingIDisposableDispose);
            }
        }

        #endregion

        #region Interface
        public void SetItemizer(IItemizer itemizer) { this.itemizer = itemizer; }
        /// <summary>
        /// A null messenger is replaced by a DefaultMessenger, so messenger is never null. The same
        /// instance is shared with the annotation and pointer coordinators.
        /// </summary>
        public void SetMessenger(IMessenger messenger)
        {
            this.messenger = (messenger != null) ? messenger : new DefaultMessenger();
            this.annotations.SetMessenger(this.messenger);
            this.pointers.SetMessenger(this.messenger);
        }

        /// <summary>
        /// Swaps the rendering stack. It detaches this coordinator's axis handlers from the old
        /// stack and disposes it, then attaches the canvas, the refresh targets, each plot's
        /// UpdateCanvas and the handlers to the new one. The new stack must not be the current one,
        /// because the old stack is disposed before assignment.
        /// </summary>
        public void SetRenderingStack(RenderingStack newStack)
        {
            Throw.ForNull(newStack);

            stack.LeftAxisClick -= new EventHandler(RenderingStack_LeftAxisClick);
            stack.RightAxisClick -= new EventHandler(RenderingStack_RightAxisClick);
            stack.LeftAxisDoubleClick -= new EventHandler(RenderingStack_LeftAxisDoubleClick);
            stack.RightAxisDoubleClick -= new EventHandler(RenderingStack_RightAxisDoubleClick);
            stack.XAxisDoubleClick -= new EventHandler(RenderingStack_XAxisDoubleClick);
            stack.Dispose();


            stack = newStack;
            // Without a canvas the new stack gets none. The Canvas setter calls AssignCanvas
            // later.
            if (canvas != null) stack.AssignCanvas(canvas);

            annotations.SetRefreshMethod(new MethodInvoker(stack.Refresh));
            pointers.SetRefreshMethod(new MethodInvoker(stack.Refresh));
            foreach (GraphPlot view in dataViews)
            {
                view.UpdateCanvas = stack.UpdateCanvas;
            }

            stack.LeftAxisClick += new EventHandler(RenderingStack_LeftAxisClick);
            stack.RightAxisClick += new EventHandler(RenderingStack_RightAxisClick);
            stack.LeftAxisDoubleClick += new EventHandler(RenderingStack_LeftAxisDoubleClick);
            stack.RightAxisDoubleClick += new EventHandler(RenderingStack_RightAxisDoubleClick);
            stack.XAxisDoubleClick += new EventHandler(RenderingStack_XAxisDoubleClick);
            // The cursor, marker and pointer highlight callbacks are set on the new stack too.
            stack.SetCursorHighlight = new Func<bool, bool>(SetCursorHighlight);
            stack.SetMarkerHighlight = new Action<float, float>(SetMarkerHighlight);
            stack.SetPointerHighlight = new Func<float, float, bool>(SetPointerHighlight);
        }

        /// <summary>Gets or sets the graph canvas that shows the plot. </summary>
        public GraphCanvas Canvas
        {
            get { return canvas; }
            // Detaches every renderer from the old canvas before attaching to the new one, so no
            // object draws into two canvases. Setting null only detaches.
            set
            {
                if (canvas != null)
                {
                    foreach (GraphPlot view in dataViews)
                    {
                        canvas.Renders.Plots.RemoveDisplay(view.Display);
                        view.Display = null;
                        view.GraphicsProvider = null;
                    }
                    plane.Renders = null;
                    pureCursor.Renders = null;
                    marker.Renders = null;
                    lines[0].Renders = null;
                    lines[1].Renders = null;
                    legend.Renders = null;

                    annotations.SetRenderer(null);
                    annotations.SetCanvas(null);

                    pointers.SetRenderer(null);
                    pointers.SetCanvas(null);

                    // renderRect is null until a canvas has been assigned at least once, so the
                    // first detach is skipped.
                    if (renderRect != null)
                    {
                        renderRect.Click -= new MouseClickPointHandler(Rect_Click);
                        renderRect.MouseUp -= new MouseClickPointHandler(Rect_MouseUp);
                        renderRect.Moved -= new MouseMoveOffsetHandler(Rect_MouseMove);
                        renderRect.RightMouseUp -= new MouseClickPointHandler(Rect_MouseRightUp);
                    }

                    stack.RemoveCanvas();
                }
                canvas = value;
                if (canvas != null)
                {
                    stack.AssignCanvas(canvas);

                    foreach (GraphPlot view in dataViews)
                    {
                        // Each plot gets a fresh display appended to the canvas plot renders. The
                        // display removed from the old canvas is not reused.
                        view.Display = canvas.Renders.Plots.AppendDisplay();
                        view.GraphicsProvider = canvas;
                    }
                    plane.Renders = canvas.Renders.Plane;
                    pureCursor.Renders = canvas.Renders.Cursor;
                    marker.Renders = canvas.Renders.Marker;
                    lines[0].Renders = canvas.Renders.Line1;
                    lines[1].Renders = canvas.Renders.Line2;
                    legend.Renders = canvas.Renders.Legend;
                    renderRect = canvas.Renders.Rect;
                    // Rect mouse handlers are wired here only when a setup is already focused.
                    // Otherwise SetUp wires them when a setup arrives.
                    if (analysisSetup != null)
                    {
                        renderRect.Click += new MouseClickPointHandler(Rect_Click);
                        renderRect.MouseUp += new MouseClickPointHandler(Rect_MouseUp);
                        renderRect.Moved += new MouseMoveOffsetHandler(Rect_MouseMove);
                        renderRect.RightMouseUp += new MouseClickPointHandler(Rect_MouseRightUp);
                    }

                    annotations.SetCanvas(canvas);
                    annotations.SetRenderer(canvas.Renders.Annotations);
                    annotations.Sync();

                    pointers.SetCanvas(canvas);
                    pointers.SetRenderer(canvas.Renders.Pointers);
                    pointers.Sync();

                    contextMenu.SetCanvas(canvas);

                    // Reapplies preferences and recomputes working cursor and line, because the
                    // new renderers start without the current state.
                    ApplyPreferences();
                    UpdateWorkingCursor();
                    UpdateWorkingLine();
                    stack.Refresh();
                }
            }
        }

        /// <summary>
        /// Does nothing until a canvas has been assigned.
        /// </summary>
        public void InitializeRenders()
        {
            if (canvas != null)
            {
                stack.InitializeRenders();
            }
        }

        /// <summary>Initializes positions of objects in the graph canvas. </summary>
        public void ApplyInitialTransform() { plane.PresetRendering(); }
        /// <summary>
        /// Preview counterpart of ApplyInitialTransform, used for print-preview copies.
        /// </summary>
        public void ApplyInitialPreviewTransform() { plane.PresetPreviewRendering(); }

        public IGraphAnalysisSetup AnalysisSetup { get { return analysisSetup; } }

        /// <summary>
        /// Clears every view, adds one for the setup and focuses it. The append happens before
        /// SetUp so that SetUp finds the new view and wires its plot handlers and z-order.
        /// </summary>
        public IGraphDataView OverwriteAnalysisSetup(
            IGraphAnalysisSetup setup,
            IGraphPreferenceSetup preference)
        {
            ClearDataView();
            IGraphDataView dataView =
                AppendDataView(setup, preference);
            SetUp(setup, preference);
            return dataView;
        }

        /// <summary>
        /// Adds a view for the setup, or returns the existing one whose DataSetup equals it, then
        /// focuses the setup.
        /// </summary>
        public IGraphDataView AppendAnalysisSetup(
            IGraphAnalysisSetup setup,
            IGraphPreferenceSetup preference)
        {
            IGraphDataView dataView =
                AppendDataView(setup, preference);
            SetUp(setup, preference);
            return dataView;
        }

        /// <summary>
        /// Drops dropView and then appends a view for the new setup and focuses it. The two views
        /// may be different objects.
        /// </summary>
        public IGraphDataView ReplaceAnalysisSetup(
            IGraphAnalysisSetup setup,
            IGraphPreferenceSetup preference,
            IGraphDataView dropView)
        {
            RemoveDataView(dropView);
            IGraphDataView dataView =
                AppendDataView(setup, preference);
            SetUp(setup, preference);
            return dataView;
        }

        /// <summary>
        /// Rebinds an existing plot to a changed setup without recreating its display.
        /// </summary>
        public void UpdateAnalysisSetup(
            IGraphAnalysisSetup setup,
            IGraphPreferenceSetup preference,
            GraphPlot view)
        {
            view.SetDataSetup(setup, preference);
            SetUp(setup, preference);
        }

        /// <summary>
        /// Removes a view and moves focus to nextFocused. Null arguments clear focus, because SetUp
        /// accepts null.
        /// </summary>
        public void RemoveDataView(
            IGraphDataView dataView,
            IGraphAnalysisSetup nextFocused,
            IGraphPreferenceSetup nextPreference)
        {
            RemoveDataView(dataView);
            SetUp(nextFocused, nextPreference);
        }

        /// <summary>
        /// SetUp runs before the view is re-added, so the focused setup already equals the view's
        /// data. The three-argument AppendDataView then wires the plot mouse handlers itself.
        /// </summary>
        public void RefreshAnalysisSetup(
            IGraphDataView dataView,
            IGraphAnalysisSetup setup,
            IGraphPreferenceSetup preference)
        {
            RemoveDataView(dataView);
            SetUp(setup, preference);
            AppendDataView(setup, preference, dataView);
        }

        /// <summary>
        /// Leaves the coordinator with no views and no focused setup. Renderers are set up with
        /// null and show nothing.
        /// </summary>
        public void ClearAnalysisSetup()
        {
            ClearDataView();
            SetUp(null, null);
        }

        public void FocusAnalysisSetup(IGraphAnalysisSetup setup, IGraphPreferenceSetup preference)
        {
            SetUp(setup, preference);
        }

        public void CancelEdit()
        {
            annotations.CancelTextEditing();
        }

        /// <summary>
        /// Moves focus to a new setup and preference. It unhooks the old setup's plot and rect
        /// handlers, swaps the AutoRefs, rewires the handlers for the new setup, and pushes one
        /// preference snapshot into every renderer. With a null analysis, no handlers are rewired
        /// and the cursor and lines get null models.
        /// </summary>
        private void SetUp(IGraphAnalysisSetup analysis, IGraphPreferenceSetup preference)
        {
            if (analysisSetup != null)
            {
                foreach (GraphPlot view in dataViews)
                {
                    if (analysisSetup.Equals(view.DataSetup))
                    {
                        view.Click -= new MouseClickPointHandler(Plot_Click);
                        view.MouseUp -= new MouseClickPointHandler(Plot_MouseUp);
                        view.Move -= new MouseMoveToPointHandler(Plot_Move);
                    }
                }
            }
            // Runs regardless of which setup was focused. It assumes a canvas has been assigned
            // before, because renderRect comes from the canvas.
            renderRect.Click -= new MouseClickPointHandler(Rect_Click);
            renderRect.MouseUp -= new MouseClickPointHandler(Rect_MouseUp);
            renderRect.Moved -= new MouseMoveOffsetHandler(Rect_MouseMove);
            renderRect.RightMouseUp -= new MouseClickPointHandler(Rect_MouseRightUp);

            // The old setup and preference are released before the new ones are held, so calling
            // SetUp again with the same objects keeps exactly one reference each.
            RemoveAutoRef(analysisSetup);
            AddAutoRef(analysisSetup = analysis);

            RemoveAutoRef(preferenceSetup);
            AddAutoRef(preferenceSetup = preference);

            IAnalysisCursor analysisCursor = null;
            IAnalysisLine[] analysisLines = new IAnalysisLine[2];
            if (analysisSetup != null)
            {
                IGraphOperationSetup ops;
                // ApplyGraphSetup must run before PureCursor and Lines are read, so those models
                // reflect the current graph setup.
                using (AutoRef ar = new AutoRef(ops = analysisSetup.Operation))
                {
                    ops.ApplyGraphSetup();

                    analysisCursor = ops.PureCursor;
                    analysisLines = ops.Lines;

                    foreach (GraphPlot view in dataViews)
                    {
                        if (analysisSetup.Equals(view.DataSetup))
                        {
                            view.Click += new MouseClickPointHandler(Plot_Click);
                            view.MouseUp += new MouseClickPointHandler(Plot_MouseUp);
                            view.Move += new MouseMoveToPointHandler(Plot_Move);
                        }
                    }

                    analysisCursor = ops.PureCursor;
                    analysisLines = ops.Lines;

                    renderRect.Click += new MouseClickPointHandler(Rect_Click);
                    renderRect.MouseUp += new MouseClickPointHandler(Rect_MouseUp);
                    renderRect.Moved += new MouseMoveOffsetHandler(Rect_MouseMove);
                    renderRect.RightMouseUp += new MouseClickPointHandler(Rect_MouseRightUp);
                }
            }
            else
            {
                analysisCursor = null;
                analysisLines = new IAnalysisLine[2] { null, null };
            }


            if (preferenceSetup != null)
            {
                // When no preference is given, the flag defaults to true.
                if (preferenceSetup.AllwaysOnTop)
                    allwaysOnTop = true;
                else
                    allwaysOnTop = false;
            }
            else
            {
                allwaysOnTop = true;
            }

            // Holds the cursor and line models for the duration of the renderer SetUp calls below.
            using (AutoRef ar0 = new AutoRef(analysisCursor))
            using (AutoRefBox ar1 = new AutoRefBox(analysisLines))

            {
                // One snapshot is taken and shared, so every renderer sees the same preference
                // values even if the preference changes during the calls.
                GraphPreferenceSnapshot prefSnapshot = (preferenceSetup != null) ?
                    (GraphPreferenceSnapshot)preferenceSetup.Snapshot() :
                    null;

                plane.SetUp(analysisSetup, prefSnapshot);
                marker.SetUp(analysisSetup, prefSnapshot);
                pureCursor.SetUp(analysisSetup, prefSnapshot, analysisCursor);
                lines[0].SetUp(analysisSetup, prefSnapshot, analysisLines[0]);
                lines[1].SetUp(analysisSetup, prefSnapshot, analysisLines[1]);
                legend.SetUp(analysisSetup, prefSnapshot);

                annotations.SetUp(analysisSetup, prefSnapshot);
                annotations.Sync();

                pointers.SetUp(analysisSetup, prefSnapshot);
                pointers.Sync();

                // Assigns descending z: with three views, the first gets 2, the second 1 and the
                // last 0. ApplyPreferences uses the same numbering.
                int z = dataViews.Count - 1;
                foreach (GraphPlot dataView in dataViews)
                {
                    dataView.SetAnalysisSetup(analysisSetup, z, preferenceSetup);
                    z--;
                }
                // Canvas-level setup and text colours are applied only when a canvas exists.
                // Renderers without a canvas have nothing to draw into.
                if (canvas != null)
                {
                    canvas.SetUp(analysisSetup, prefSnapshot);
                    canvas.ApplyPreferences();
                    ApplyPreferencesToText();
                }
            }
            UpdateWorkingCursor();
            UpdateWorkingLine();
        }

        /// <summary>
        /// Returns the existing view whose DataSetup equals dataSetup without taking new
        /// references. Otherwise it creates a GraphPlot, holds setup and preference, attaches a
        /// display if a canvas exists, and wires mouse handlers only when dataSetup is the focused
        /// setup.
        /// </summary>
        private IGraphDataView AppendDataView(
            IGraphAnalysisSetup dataSetup,
            IGraphPreferenceSetup dataPreference)
        {
            Throw.ForNull(dataSetup);

            GraphPlot dataView = null;
            foreach (GraphPlot view in dataViews)
            {
                if (dataSetup.Equals(view.DataSetup))
                {
                    dataView = view;
                    break;
                }
            }

            if (dataView == null)
            {
                AddAutoRef(dataSetup);
                AddAutoRef(dataPreference);
                dataView = new GraphPlot();

                // The view learns the focused setup first and gets its own data setup second. When
                // called from OverwriteAnalysisSetup, the focused setup may still be the previous
                // one until SetUp runs.
                dataView.SetAnalysisSetup(analysisSetup);
                dataView.SetDataSetup(dataSetup, dataPreference);
                if (canvas != null)
                {
                    dataView.Display = canvas.Renders.Plots.AppendDisplay();
                    dataView.GraphicsProvider = canvas;
                }
                else
                {
                    dataView.Display = null;
                    dataView.GraphicsProvider = null;
                }

                if (dataSetup.Equals(analysisSetup))
                {
                    dataView.Click += new MouseClickPointHandler(Plot_Click);
                    dataView.MouseUp += new MouseClickPointHandler(Plot_MouseUp);
                    dataView.Move += new MouseMoveToPointHandler(Plot_Move);
                }

                dataView.UpdateCanvas = stack.UpdateCanvas;

                // Only the add is locked. The search above reads dataViews without the lock.
                lock (lockObj)
                    dataViews.Add(dataView);
                return dataView;
            }
            else return dataView;
        }

        /// <summary>
        /// Re-adds a known view object. Unlike the two-argument overload it does not look for a
        /// view with an equal setup, it raises AxisCountChanged, and it adds a non-GraphPlot view
        /// to the list without further setup.
        /// </summary>
        private void AppendDataView(
            IGraphAnalysisSetup dataSetup,
            IGraphPreferenceSetup dataPreference,
            IGraphDataView dataView)
        {
            Throw.ForNullArgs(dataSetup, dataView);

            if (dataViews.Contains(dataView) == false)
            {
                if (dataView is GraphPlot)
                {
                    GraphPlot plot = dataView as GraphPlot;
                    AddAutoRef(dataSetup);
                    AddAutoRef(dataPreference);

                    plot.SetAnalysisSetup(analysisSetup);
                    plot.SetDataSetup(dataSetup, dataPreference);
                    if (canvas != null)
                    {
                        plot.Display = canvas.Renders.Plots.AppendDisplay();
                        plot.GraphicsProvider = canvas;
                    }
                    else
                    {
                        plot.Display = null;
                        plot.GraphicsProvider = null;
                    }

                    if (analysisSetup != null && analysisSetup.Equals(plot.DataSetup))
                    {
                        plot.Click += new MouseClickPointHandler(Plot_Click);
                        plot.MouseUp += new MouseClickPointHandler(Plot_MouseUp);
                        plot.Move += new MouseMoveToPointHandler(Plot_Move);
                    }
                }

                lock (lockObj)
                    dataViews.Add(dataView);
                OnAxisCountChanged();
            }
        }

        /// <summary>
        /// Undoes everything AppendDataView did for a GraphPlot: display, references, data setup
        /// and mouse handlers. A view that is not in the list is ignored.
        /// </summary>
        private void RemoveDataView(IGraphDataView dataView)
        {
            Throw.ForNull(dataView);

            if (dataViews.Contains(dataView))
            {
                if (dataView is GraphPlot)
                {
                    GraphPlot plot = dataView as GraphPlot;
                    plot.SetAnalysisSetup(null);
                    if (canvas != null)
                    {
                        canvas.Renders.Plots.RemoveDisplay(plot.Display);
                        plot.Display = null;
                        plot.GraphicsProvider = null;
                    }
                    RemoveAutoRef(plot.DataPreference);
                    RemoveAutoRef(plot.DataSetup);
                    plot.SetDataSetup(null, null);
                    plot.Click -= new MouseClickPointHandler(Plot_Click);
                    plot.MouseUp -= new MouseClickPointHandler(Plot_MouseUp);
                    plot.Move -= new MouseMoveToPointHandler(Plot_Move);
                    lock (lockObj)
                        dataViews.Remove(dataView);
                }
            }
        }

        /// <summary>
        /// Releases every view's references and handlers first. It then removes displays only when
        /// a canvas exists, and finally empties the list under the lock.
        /// </summary>
        private void ClearDataView()
        {
            foreach (GraphPlot view in dataViews)
            {
                RemoveAutoRef(view.DataPreference);
                RemoveAutoRef(view.DataSetup);
                view.SetAnalysisSetup(null);

                view.Click -= new MouseClickPointHandler(Plot_Click);
                view.MouseUp -= new MouseClickPointHandler(Plot_MouseUp);
                view.Move -= new MouseMoveToPointHandler(Plot_Move);
            }
            if (canvas != null)
            {
                foreach (GraphPlot view in dataViews)
                {
                    view.ClearRendering();
                    canvas.Renders.Plots.RemoveDisplay(view.Display);
                    view.Display = null;
                    view.GraphicsProvider = null;
                }
            }
            lock (lockObj)
                dataViews.Clear();
        }

        /// <summary>
        /// Returns the first view whose DataSetup equals setup. It returns null when there is none
        /// or when setup is null.
        /// </summary>
        private GraphPlot FindDataView(IGraphAnalysisSetup setup)
        {
            GraphPlot found = null;
            foreach (GraphPlot dataView in dataViews)
            {
                if (dataView.DataSetup != null && dataView.DataSetup.Equals(setup))
                {
                    found = dataView;
                    break;
                }
            }
            return found;
        }

        public void SetDefaultPreference(IAnalysisPreferenceSuite value)
        {
            defaultPreference = value;
        }

        #region preference

        #region Edit Preference
        /// The event indicates an operator requests application of the preferences.
        public void ProcessEditPreferences()
        {
            if (analysisSetup == null) return;

            lock (lockObj)
            {
                if (disposing) return;
                PreferenceEditCoordinator pec = new PreferenceEditCoordinator();
                pec.PreferenceChanged += new EventHandler(PrefEdit_PreferenceChanged);
                pec.LoadDefaultRequested += new PreferenceEditEventHandler(EditPreference_LoadDefault);
                pec.SaveAsDefaultRequested += new PreferenceEditEventHandler(EditPreference_SaveAsDefault);
                pec.LoadFactoryDefaultRequested += new PreferenceEditEventHandler(EditPreference_LoadFactoryDefaultRequested);

                pec.SetItemizer(itemizer);
                pec.SetMessenger(messenger);
                pec.OpenDialog(null, preferenceSetup);
                pec.Dispose();
            }
        }

        /// The event indicates an operator requests importing preference from an XML file.
        public void ProcessImportPreferences()
        {
            if (analysisSetup == null) return;
            lock (lockObj)
            {
                if (disposing) return;

                using (PreferenceEditCoordinator pec = new PreferenceEditCoordinator())
                    pec.LoadPreferenceFromXmlWithDialog(preferenceSetup);
            }
        }

        /// The event indicates an operator requests exporting preference to an XML file.
        public void ProcessExportPreferences()
        {
            if (analysisSetup == null) return;
            lock (lockObj)
            {
                if (disposing) return;

                using (PreferenceEditCoordinator pec = new PreferenceEditCoordinator())
                    pec.SavePreferenceToXmlWithDialog(preferenceSetup);
            }
        }

        /// The event indicates an operator requests save a preference as the default.
        public void ProcessSavePreferences()
        {
            if (analysisSetup == null) return;
            if (ConfirmSaveAsDefault() == false) return;
            lock (lockObj)
            {
                if (disposing) return;

                using (PreferenceEditCoordinator pec = new PreferenceEditCoordinator())
                {
                    IGraphPreferenceSetup savedPreference = defaultPreference.GraphPreference;
                    pec.LoadAndSaveSetup(preferenceSetup, savedPreference, true);
                    defaultPreference.GraphPreference = savedPreference;
                }
            }
        }

        // The event indicates an operator requests load parameters of the default preference.
        public void ProcessLoadDefaultPreferences()
        {
            if (analysisSetup == null) return;
            if (ConfirmResetToDefault() == false) return;
            lock (lockObj)
            {
                if (disposing) return;

                using (PreferenceEditCoordinator pec = new PreferenceEditCoordinator())
                    pec.LoadAndSaveSetup(defaultPreference.GraphPreference, preferenceSetup, false);
            }
        }

        /// The event indicates an operator requests load parameters of the factory default preference.
        public void ProcessLoadFactoryDefaultPreferences()
        {
            if (analysisSetup == null) return;
            if (ConfirmResetToFactoryDefault() == false) return;
            lock (lockObj)
            {
                if (disposing) return;

                using (PreferenceEditCoordinator pec = new PreferenceEditCoordinator())
                {
                    IGraphPreferenceSetup pref =
                        (IGraphPreferenceSetup)((ICloneable)defaultPreference.GraphPreference).Clone();
                    pref.Reset();
                    pec.LoadAndSaveSetup(pref, preferenceSetup, false);
                }
            }
        }

        #region Processing proper preference

        /// The event indicates an operator requests the auto analysis dialog. 
        public void ProcessAutoAnalysis()
        {
            if (analysisSetup == null) return;

            lock (lockObj)
            {
                if (disposing) return;

                if (autoAnalysisSetupForm == null)
                {
                    IPrimitiveTestSetup pts = CurrentTestSetup.GetActiveTestSetup() as IPrimitiveTestSetup;
                    if (pts != null)
                    {
                        autoAnalysisSetupForm = new AnalysisSetupForm(pts, CurrentAnalysisSuite, OnAutoAnalysisSetupChanged);
                    }
                    else
                    {
                        IApplicationTestSetup ats = CurrentTestSetup as IApplicationTestSetup;
                        if (ats != null)
                        {
                            autoAnalysisSetupForm = new AnalysisSetupForm(ats, CurrentAnalysisSuite, OnAutoAnalysisSetupChanged);
                        }
                    }
                }

                if (autoAnalysisSetupForm != null)
                {
                    // Clears the field when the form is disposed, so the next request builds a new
                    // form instead of showing a disposed one.
                    autoAnalysisSetupForm.Disposed += delegate(object sender, EventArgs e)
                    {
                        autoAnalysisSetupForm = null;
                    };
                    autoAnalysisSetupForm.Show(canvas.ParentForm);
                }
            }
        }

        /// <summary>
        /// Its signature matches EventHandler, so it can be subscribed directly to an event.
        /// Setting the field to null also lets the next ProcessAutoAnalysis rebuild the form.
        /// </summary>
        public void CloseAutoAnalysisSetupForm(object sender, EventArgs e)
        {
            if (autoAnalysisSetupForm != null)
            {
                autoAnalysisSetupForm.Close();
                autoAnalysisSetupForm = null;
            }
        }

        /// <summary>
        ///  Saving the state of the tool strips in display setup form. 
        /// </summary>
        public void SaveToolStripInfo(Form form)
        {
            if (defaultPreference == null)
                return;
            if (!form.Visible)
                return;

            // Find tool strips in the set of form
            List<Control> tsps = new List<Control>();
            FindControls(typeof(ToolStripPanel), form.Controls, ref tsps);

            List<List<ToolStripSetting>> settings = new List<List<ToolStripSetting>>();
            foreach (ToolStripPanel tsp in tsps)
            {
                //The name of the Dock will blank when setting to Dock.None with a toolStrip. [Left] - [None] 
                if (String.IsNullOrEmpty(tsp.Name))
                    continue;

                List<ToolStripSetting> aRowInf = new List<ToolStripSetting>();
                int i = 0;

                foreach (ToolStripPanelRow row in tsp.Rows)
                {
                    foreach (Control c in row.Controls)
                    {
                        // Ignore the control such as ImageComboBox, TextBox, Label and CheckBox.
                        if (!(c is ToolStrip) || String.IsNullOrEmpty(c.Name))
                            continue;
                        ToolStripSetting ti;
                        ti.Name = ((ToolStrip)c).Name;
                        ti.Location = ((ToolStrip)c).Location;
                        ti.Size = ((ToolStrip)c).Size;
                        ti.Visible = ((ToolStrip)c).Visible;
                        ti.RowsNum = i;
                        aRowInf.Add(ti);
                    }
                    // The row counter advances for every panel row, including rows with no named
                    // ToolStrip, so RowsNum keeps the panel's own row numbering.
                    i++;
                }
                settings.Add(aRowInf);
            }

            IDisplayPreferenceSetup displayPreference = defaultPreference.DisplayPreference;
            displayPreference.SetToolStripRows(settings);
            // A maximised or minimised form saves its restore size, so the next load does not open
            // at the maximised size.
            if (form.WindowState == FormWindowState.Normal)
                displayPreference.Size = form.Size;
            else
                displayPreference.Size = form.RestoreBounds.Size;
            defaultPreference.SetDisplayPreference(displayPreference);
        }

        /// <summary>
        ///  Load the saved state of the tool strips breifly.
        /// </summary>
        public bool LoadToolStripInfo(Form form)
        {
            if (defaultPreference == null)
                return false;

            // A default display preference resets the form and its strips through DataDisplayForm
            // instead of replaying saved rows. Other form types report false.
            if (defaultPreference.DisplayPreference.IsDefaultSetup)
            {
                DataDisplayForm ddf = form as DataDisplayForm;
                if (ddf != null)
                {
                    ddf.ResetFormSizeToDefault();
                    ddf.ResetMenuToolStripsLocationToDefault();
                    return true;
                }
                return false;
            }

            if (defaultPreference.DisplayPreference.ToolStripRows.Count <= 0)
                return false; // Not bookmarked yet or Initialize.

            SizeF savedSize = defaultPreference.DisplayPreference.Size;
            // The form is widened before the panels are rebuilt only if the saved width is larger.
            // The exact saved size is applied after all panels are rebuilt.
            if (!Single.IsNaN(savedSize.Height) && !Single.IsNaN(savedSize.Width))
            {
                if ((int)savedSize.Width > form.Size.Width)
                    form.Size = Size.Round(savedSize);
            }

            // Find tool strip panels in the set of form
            List<Control> tsps = new List<Control>();
            FindControls(typeof(ToolStripPanel), form.Controls, ref tsps);

            List<List<ToolStripSetting>> settings = defaultPreference.DisplayPreference.ToolStripRows;

            // Make tool strip array with the items owned tool strip panels
            Dictionary<string, ToolStrip> aSets = new Dictionary<string, ToolStrip>();
            foreach (ToolStripPanel tsp in tsps)
            {
                if (String.IsNullOrEmpty(tsp.Name))
                    continue;
                // Every child of a named panel is cast to ToolStrip and keyed by name, so the
                // children must be ToolStrips with unique names. Clearing the panel afterwards
                // lets Join re-insert them in saved order.
                foreach (Control c in tsp.Controls)
                    aSets.Add(c.Name, (ToolStrip)c);
                tsp.Controls.Clear();
            }

            List<ToolStrip> hits = new List<ToolStrip>();
            form.SuspendLayout();
            int ii = 0;
            foreach (ToolStripPanel tsp in tsps)
            {
                if (String.IsNullOrEmpty(tsp.Name))
                    continue;

                hits.Clear();

                // Hidden strips are joined at their saved place, and later strips are shifted
                // right. Example: RowMargin.Left 3; A at X 3, width 100, visible sets lastVisibleX
                // to 103; hidden B at X 110, width 50 adds 110-103+50 = 57 to the offset; C saved
                // at X 170 is joined at 227.
                int visibleOffset = 0;
                int lastVisibleX = tsp.RowMargin.Left;
                foreach (ToolStripSetting setting in settings[ii])
                {
                    ToolStrip ts = null;
                    if (aSets.ContainsKey(setting.Name)) // Get tool strip
                    {
                        ts = aSets[setting.Name];
                        ts.AutoSize = false;
                        ts.Size = setting.Size;
                        ts.Visible = true;
                    }
                    else   // Find tool strip 
                    {
                        // A strip that was moved out of this panel is searched for across the
                        // whole form. It is used only when exactly one ToolStrip has that name.
                        Control[] find = form.Controls.Find(setting.Name, true);
                        if (find != null && find.Length == 1 && find[0] is ToolStrip)
                        {
                            ts = (ToolStrip)find[0];
                            ts.Visible = true;
                        }
                    }

                    if (ts != null)
                    {
                        tsp.Join(ts, new Point(setting.Location.X + visibleOffset, setting.Location.Y));
                        if (setting.Visible)
                            lastVisibleX = setting.Location.X + ts.Width; // setting.(Offset.X + Size.Width)
                        else
                        {
                            // In the case setup information contains invisible tools.
                            visibleOffset += (setting.Location.X - lastVisibleX + ts.Width);
                            hits.Add(ts);
                        }
                    }
                }
                // Hidden strips stay visible while joining, so they take up their width during
                // layout, and are hidden only after the whole panel is placed.
                foreach (ToolStrip ts in hits) // Invisible tool strips has to non-visible finally.
                    ts.Visible = false;

                // Restore auto sizing
                foreach (Control c in tsp.Controls)
                {
                    ((ToolStrip)c).AutoSize = true;
                }
                ii++;
            }
            if (!Single.IsNaN(savedSize.Height) &&
                !Single.IsNaN(savedSize.Width))
            {
                form.Size = Size.Round(savedSize);
            }

            form.ResumeLayout(false);
            return true;
        }

        /// <summary>
        /// Depth-first search over the control tree that adds every control assignable to findType,
        /// parents before their children.
        /// </summary>
        internal static void FindControls(Type findType, Control.ControlCollection conts, ref List<Control> foundList)
        {
            foreach (Control c in conts)
            {
                // Find Type specified
                if (findType.IsAssignableFrom(c.GetType()))
                    foundList.Add(c);
                if (c.Controls.Count > 0)
                    FindControls(findType, c.Controls, ref foundList);
            }
        }

        #region dialog events
        /// The method occurs if a property in the preference suite changes.
        private void PrefEdit_PreferenceChanged(object sender, EventArgs e)
        {
            ApplyPreferences();
        }

        /// The event on requesting resetting to factory default preference in EditPreference window.
        private void EditPreference_LoadFactoryDefaultRequested(
            object sender, PreferenceEditEventArgs e)
        {
            if (defaultPreference != null) // Disposed check
            {
                // Confirm
                PreferenceEditCoordinator pec = sender as PreferenceEditCoordinator;
                if (pec != null)
                {
                    if (ConfirmResetToFactoryDefault())
                    {
                        IGraphPreferenceSetup pref =
                            (IGraphPreferenceSetup)((ICloneable)defaultPreference.GraphPreference).Clone();
                        pref.Reset();
                        pec.LoadDefaultSetup(pref);
                    }
                }
            }
        }

        /// <summarry>It asks confirmation to reset the display preference to the factory default.</summary>
        private bool ConfirmResetToFactoryDefault()
        {
            // The OK/Cancel box defaults to Cancel (Button2), so pressing Enter does not reset.
            return System.Windows.Forms.MessageBox.Show(
                resources.GetString("ConfirmationForResetDataDisplayPreferenceToFactoryDefault.NlsMessage"), "",
                System.Windows.Forms.MessageBoxButtons.OKCancel,
                System.Windows.Forms.MessageBoxIcon.Exclamation,
                System.Windows.Forms.MessageBoxDefaultButton.Button2) ==
                System.Windows.Forms.DialogResult.OK;
        }

        /// The event on requesting resetting graph setup in EditPreference window.
        private void EditPreference_LoadDefault(object sender, PreferenceEditEventArgs e)
        {
            if (defaultPreference != null)
            {
                // Confirm
                PreferenceEditCoordinator pec = sender as PreferenceEditCoordinator;
                if (pec != null)
                {
                    if (ConfirmResetToDefault())
                    {
                        IGraphPreferenceSetup savedPreference = defaultPreference.GraphPreference;
                        pec.LoadDefaultSetup(savedPreference);
                    }
                }
            }
        }

        /// <summarry>It asks confirmation to reset the display preference to the default.</summary>
        private bool ConfirmResetToDefault()
        {
            return System.Windows.Forms.MessageBox.Show(
                resources.GetString("ConfirmationForResetPreferenceToDefault.NlsMessage"), "",
                System.Windows.Forms.MessageBoxButtons.OKCancel,
                System.Windows.Forms.MessageBoxIcon.Exclamation,
                System.Windows.Forms.MessageBoxDefaultButton.Button2) ==
                System.Windows.Forms.DialogResult.OK;
        }

        /// The event on requesting saving EditPreference window settings as the default.
        private void EditPreference_SaveAsDefault(object sender, PreferenceEditEventArgs e)
        {
            if (defaultPreference != null) // Disposed check
            {
                // Confirm
                PreferenceEditCoordinator pec = sender as PreferenceEditCoordinator;
                if (pec != null)
                {
                    if (ConfirmSaveAsDefault())
                    {
                        IGraphPreferenceSetup savedPreference = defaultPreference.GraphPreference;
                        pec.SaveDefaultSetup(savedPreference);
                        defaultPreference.GraphPreference = savedPreference;
                    }
                }
            }
        }

        /// <summarry>It asks confirmation to save the default preference.</summary>
        private bool ConfirmSaveAsDefault()
        {
            return System.Windows.Forms.MessageBox.Show(
                resources.GetString("ConfirmationForSaveAsDefault.NlsMessage"), "",
                System.Windows.Forms.MessageBoxButtons.OKCancel,
                System.Windows.Forms.MessageBoxIcon.Exclamation,
                System.Windows.Forms.MessageBoxDefaultButton.Button2) ==
                System.Windows.Forms.DialogResult.OK;
        }
        #endregion

        #region PrintPreview Preferences
        // The event indicates an operator requests applying the IPreviewPreferenceSuite.
        public void SetUpForPreview(IPreviewPreferenceSuite prevPrefSuite, GraphAnalysisCoordinator org)
        {
            plane.SetUpForPreview(prevPrefSuite, org.plane);
            annotations.SetUpForPreview(prevPrefSuite, org.annotations);
            pointers.SetUpForPreview(prevPrefSuite, org.pointers);
            legend.SetPreviewPreferences(prevPrefSuite);
            canvas.SetPreviewPreferences(prevPrefSuite);
        }

        /// <summary>
        /// Runs inside BeginRefresh and EndRefresh, so the preview redraws once after all parts are
        /// updated. The positions are preset last, after the preferences that affect them.
        /// </summary>
        public void ApplyPreviewPreferences()
        {
            if (canvas == null)
                return;

            canvas.BeginRefresh();
            try
            {
                plane.ApplyPreviewPreferences();
                legend.ApplyPreviewPreferences();
                annotations.ApplyPreviewPreferences();
                pointers.ApplyPreviewPreferences();
                canvas.ApplyPreviewPreferences();
                plane.PresetPreviewRendering();
            }
            finally { canvas.EndRefresh(); }
        }

        #endregion

        #endregion

        public void Redraw()
        {
            stack.Refresh();
        }
        #endregion

        #region graph scaling
        /// Restores axes to the limits of settings if user goes back to the default values.
        internal void RestoreScale()
        {
            if (analysisSetup == null) return;
            lock (lockObj)
            {
                if (disposing) return;

                renderRect.Cancel();
                ValidZoomToRect(false);
                ValidUndoScaling(false);
                analysisSetup.ClearUndoScalingBuffer();
                ValidRedoScaling(false);
                analysisSetup.ClearRedoScalingBuffer();
                analysisSetup.RestoreAxesSet();
                annotations.Sync();
                pointers.Sync();
                OnScaleRefreshing();
                OnAxisCountChanged();
            }
        }

        /// <summary>
        /// Delegates the rescale to the restoreAllDisplaysScale strategy, a no-op unless
        /// SetRestoreAllDisplaysScaleMethod set one. Unlike RestoreScale, it disables the undo and
        /// redo commands without clearing this setup's buffers.
        /// </summary>
        public void RestoreAllDisplaysScale()
        {
            if (analysisSetup == null) return;
            lock (lockObj)
            {
                if (disposing) return;
                restoreAllDisplaysScale();
                renderRect.Cancel();
                ValidZoomToRect(false);
                ValidUndoScaling(false);
                ValidRedoScaling(false);
                annotations.Sync();
                pointers.Sync();
                OnScaleRefreshing();
                OnAxisCountChanged();
            }
        }
        #endregion

        #region toggling
        ///<summary>Turns on or off the cursor.</summary>
        internal void ToggleCursor(bool enabled)
        {
            if (analysisSetup == null || analysisSetup.Enabled == false) return;

            analysisSetup.Operation.CursorEnabled = enabled;
            pureCursor.PresetRendering();
            pureCursor.Render();
            stack.Refresh();
        }
        #endregion

        #region search graph
        /// <summary>
        /// Hands the focused setup, the marker and the current working cursor to the search tool. A
        /// later change of working cursor is not passed on.
        /// </summary>
        internal void ProcessGraphSearch()
        {
            if (analysisSetup == null || analysisSetup.Enabled == false) return;
            lock (lockObj)
            {
                if (disposing) return;
                searchTool.SetUp(analysisSetup, marker, workingCursor);
            }
        }
        #endregion

        #region scaling
        /// <summary>
        /// Shares the flow of ChangeAxisSetup_Common with ZoomIn as the step. Nothing changes when
        /// ZoomIn reports false.
        /// </summary>
        internal void ProcessZoomIn()
        {
            if (analysisSetup == null || analysisSetup.Enabled == false) return;
            lock (lockObj)
            {
                if (disposing) return;

                if (analysisSetup.ZoomIn())
                {
                    renderRect.Cancel();
                    ValidZoomToRect(false);
                    ValidUndoScaling(analysisSetup.CanUndoScaling);
                    ValidRedoScaling(analysisSetup.CanRedoScaling);
                    if (VerifyAxes())
                    {
                        coerceScale();
                        OnScaleRefreshing();
                    }
                    else
                    {
                        analysisSetup.RestoreAxesSet();
                        coerceScale();
                        OnScaleRefreshing();
                        OnAxisCountChanged();
                    }
                }
            }
        }

        internal void ProcessZoomOut()
        {
            if (analysisSetup == null || analysisSetup.Enabled == false) return;
            lock (lockObj)
            {
                if (disposing) return;

                if (analysisSetup.ZoomOut())
                {
                    renderRect.Cancel();
                    ValidZoomToRect(false);
                    ValidUndoScaling(analysisSetup.CanUndoScaling);
                    ValidRedoScaling(analysisSetup.CanRedoScaling);
                    if (VerifyAxes())
                    {
                        coerceScale();
                        OnScaleRefreshing();
                    }
                    else
                    {
                        analysisSetup.RestoreAxesSet();
                        coerceScale();
                        OnScaleRefreshing();
                        OnAxisCountChanged();
                    }
                }
            }
        }

        /// <summary>
        /// Stores whether vertical zoom, reverse, scale and polarity commands target all Y axes. It
        /// returns false without storing when no enabled setup is focused.
        /// </summary>
        internal bool SetZoomTargetAxis(bool enabled)
        {
            if (analysisSetup == null || analysisSetup.Enabled == false) return false;
            if (disposing) return false;

            preferenceSetup.ZoomAllYAxes = enabled;

            return true;
        }
        internal bool GetZoomTargetAxis()
        {
            if (analysisSetup == null || analysisSetup.Enabled == false) return false;
            if (disposing) return false;

            return preferenceSetup.ZoomAllYAxes;
        }

        /// <summary>
        /// Zooms to analysisSetup.SelectedRect, which Rect_MouseUp stores. The rubber band is
        /// cancelled whether or not the zoom succeeded.
        /// </summary>
        internal void ProcessZoomToRect()
        {
            if (analysisSetup == null || analysisSetup.Enabled == false) return;
            lock (lockObj)
            {
                if (disposing) return;

                if (analysisSetup.ZoomToRect(preferenceSetup.ZoomAllYAxes))
                {
                    ValidZoomToRect(false);
                    ValidUndoScaling(analysisSetup.CanUndoScaling);
                    ValidRedoScaling(analysisSetup.CanRedoScaling);
                    UpdateAxisSettingToolBar();
                    if (VerifyAxes())
                    {
                        coerceScale();
                        OnScaleRefreshing();
                    }
                    else
                    {
                        analysisSetup.RestoreAxesSet();
                        coerceScale();
                        OnScaleRefreshing();
                        OnAxisCountChanged();
                    }
                }
                renderRect.Cancel();
            }
        }

        /// <summary>
        /// Shows a wait cursor during the undo and restores the previous cursor in finally, even if
        /// the undo throws.
        /// </summary>
        internal void ProcessUndoScaling()
        {
            if (analysisSetup == null || analysisSetup.Enabled == false) return;
            lock (lockObj)
            {
                if (disposing) return;
                Cursor originalCursor = Cursor.Current;
                try
                {
                    Cursor.Current = Cursors.WaitCursor;
                    if (analysisSetup.UndoScaling())
                    {
                        renderRect.Cancel();
                        ValidZoomToRect(false);
                        ValidUndoScaling(analysisSetup.CanUndoScaling);
                        ValidRedoScaling(analysisSetup.CanRedoScaling);
                        UpdateAxisSettingToolBar();
                        if (VerifyAxes())
                        {
                            coerceScale();
                            OnScaleRefreshing();
                        }
                        else
                        {
                            analysisSetup.RestoreAxesSet();
                            coerceScale();
                            OnScaleRefreshing();
                            OnAxisCountChanged();
                        }
                    }
                }
                finally { Cursor.Current = originalCursor; }
            }
        }

        internal void ProcessRedoScaling()
        {
            if (analysisSetup == null || analysisSetup.Enabled == false) return;
            lock (lockObj)
            {
                if (disposing) return;
                Cursor originalCursor = Cursor.Current;
                try
                {
                    Cursor.Current = Cursors.WaitCursor;

                    if (analysisSetup.RedoScaling())
                    {
                        renderRect.Cancel();
                        ValidZoomToRect(false);
                        ValidUndoScaling(analysisSetup.CanUndoScaling);
                        ValidRedoScaling(analysisSetup.CanRedoScaling);
                        UpdateAxisSettingToolBar();
                        if (VerifyAxes())
                        {
                            coerceScale();
                            OnScaleRefreshing();
                        }
                        else
                        {
                            analysisSetup.RestoreAxesSet();
                            coerceScale();
                            OnScaleRefreshing();
                            OnAxisCountChanged();
                        }
                    }
                }
                finally { Cursor.Current = originalCursor; }
            }
        }

        /// <summary>
        /// Common flow for axis-changing commands. If process reports a change, the rubber band is
        /// cancelled and the undo and redo commands are re-enabled from the setup. The new axes are
        /// then verified: on success the coerce strategy runs and a scale refresh is raised; on
        /// failure the axes are restored, then coerced and refreshed, and an axis-count change is
        /// also raised.
        /// </summary>
        private void ChangeAxisSetup_Common(Func<bool> process)
        {
            if (analysisSetup == null || analysisSetup.Enabled == false)
                return;

            lock (lockObj)
            {
                if (disposing) return;

                if (process())
                {
                    renderRect.Cancel();
                    ValidZoomToRect(false);
                    ValidUndoScaling(analysisSetup.CanUndoScaling);
                    ValidRedoScaling(analysisSetup.CanRedoScaling);
                    if (VerifyAxes())
                    {
                        coerceScale();
                        OnScaleRefreshing();
                    }
                    else
                    {
                        analysisSetup.RestoreAxesSet();
                        coerceScale();
                        OnScaleRefreshing();
                        OnAxisCountChanged();
                    }
                }
            }
        }

        public void ReverseHorizontalAxisRange()
        {
            ChangeAxisSetup_Common(() => analysisSetup.ReverseHorizontalAxisRange());
        }

        public void ReverseVerticalAxisRange()
        {
            // The vertical variants pass the all-Y-axes preference, so they affect either the
            // active axis or every Y axis.
            ChangeAxisSetup_Common(() => analysisSetup.ReverseVerticalAxisRange(GetZoomTargetAxis()));
        }

        // Switches a YAxis linear/log depending on the preferenceSetup when
        // zooms the axis. 
        public void SwitchHorizontalAxisScale()
        {
            ChangeAxisSetup_Common(() => analysisSetup.SwitchHorizontalAxisScale());
        }

        public void SwitchVerticalAxisScale()
        {
            ChangeAxisSetup_Common(() => analysisSetup.SwitchVerticalAxisScale(GetZoomTargetAxis()));
        }

        public void SwitchHorizontalAxisPolarity(AxisPolarity polarity)
        {
            ChangeAxisSetup_Common(() => analysisSetup.SwitchHorizontalAxisPolarity(polarity));
        }

        public void SwitchVerticalAxisPolarity(AxisPolarity polarity)
        {
            ChangeAxisSetup_Common(() => analysisSetup.SwitchVerticalAxisPolarity(GetZoomTargetAxis(), polarity));
        }
        #endregion

        #region process for runtime auto scale / auto mode
        /// <summary>
        /// Both returned delegates call optimizeScale when invoked, so they follow later
        /// SetRuntimeAutoScaleEnablement changes without being fetched again.
        /// </summary>
        public DataReader.TimedGraphDataViewMethod GetScaleOptimizeMethod()
        {
            return new DataReader.TimedGraphDataViewMethod(OptimizeScale);
        }

        /// <summary>
        /// The final variant does not redraw and uses DateTime.MinValue as its timestamp, so the
        /// interval check always passes and the last scaling is never skipped.
        /// </summary>
        public DataReader.GraphDataViewMethod GetFinalScaleOptimizeMethod()
        {
            return new DataReader.GraphDataViewMethod(OptimizeScale);
        }

        /// <summary>
        /// Chooses the strategy: both flags select XY, X only selects X, Y only selects Y, and
        /// neither selects the no-op. Every Y axis is targeted through the shared eight-entry array
        /// of true values.
        /// </summary>
        public void SetRuntimeAutoScaleEnablement(
            bool xAxisEnabled, bool yAxesEnabled)
        {
            lock (lockObj)
            {
                if (disposing)
                    return;

                isTargetYAxes = targetAllYAxes;
                optimizeScale = (xAxisEnabled && yAxesEnabled) ?
                    new PeriodicAutoScaleMethod(OptimizeXYScale) :
                    ((xAxisEnabled) ? new PeriodicAutoScaleMethod(OptimizeXScale) :
                    ((yAxesEnabled) ? new PeriodicAutoScaleMethod(OptimizeYScale) :
                    new PeriodicAutoScaleMethod(Fallback)));
            }
        }

        /// <summary>
        /// Per-axis form. It counts the enabled Y axes, picks the strategy as the two-flag overload
        /// does, and copies the flags into each axis's RunTimeAutoScale. Flags past the setup's Y
        /// axis count are ignored. Example: x false, {false, true} gives OptimizeYScale, and only
        /// axis 1 is united.
        /// </summary>
        public void SetRuntimeAutoScaleEnablement(bool xAxisEnabled, bool[] yAxesEnabled)
        {
            lock (lockObj)
            {
                if (disposing)
                    return;

                int enabledYAxisCount = 0;
                for (int d = 0; d < yAxesEnabled.Length; d++)
                {
                    if (yAxesEnabled[d])
                        enabledYAxisCount++;
                }

                isTargetYAxes = yAxesEnabled;
                optimizeScale = ((xAxisEnabled && enabledYAxisCount > 0) ?
                    new PeriodicAutoScaleMethod(OptimizeXYScale) :
                    ((xAxisEnabled && enabledYAxisCount == 0) ? new PeriodicAutoScaleMethod(OptimizeXScale) :
                    ((!xAxisEnabled && enabledYAxisCount > 0) ? new PeriodicAutoScaleMethod(OptimizeYScale) :
                    new PeriodicAutoScaleMethod(Fallback))));

                if (analysisSetup != null)
                {
                    if (analysisSetup.XAxis != null)
                        analysisSetup.XAxis.RunTimeAutoScale = xAxisEnabled;
                    if (analysisSetup.YAxes != null)
                    {
                        for (int d = 0; d < yAxesEnabled.Length; d++)
                        {
                            if (analysisSetup.YAxes.Count > d)
                                analysisSetup.YAxes[d].RunTimeAutoScale = yAxesEnabled[d];
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Null restores the no-op, so coerceScale can always be invoked without a check.
        /// </summary>
        public void SetCoerceScaleMethod(MethodInvoker method)
        {
            coerceScale = method ?? new MethodInvoker(Fallback);
        }

        public void SetRestoreAllDisplaysScaleMethod(MethodInvoker method)
        {
            restoreAllDisplaysScale = method ?? new MethodInvoker(Fallback);
        }
        #endregion

        #region process after runtime auto scale / for manual mode
        /// <summary>
        /// Scales every Y axis when the preference says so. Without a preference only the active
        /// axis is scaled.
        /// </summary>
        internal void ProcessAutoScaling()
        {
            if (preferenceSetup != null && preferenceSetup.ZoomAllYAxes)
                ProcessAutoScalingAllYAxes();
            else
                ProcessAutoScalingActiveYAxis();
        }

        internal void ProcessAutoScalingActiveYAxis()
        {
            ProcessAutoScalingCommon(() =>
            {
                int activeIndex = analysisSetup.ActiveYAxisIndex;
                analysisSetup.OptimizeScales(GetUnitedXBand(), GetUnitedYBand(activeIndex), activeIndex);
            });
        }

        /// <summary>
        /// Each Y axis is optimised against the union of X bands and its own united Y band, in
        /// index order.
        /// </summary>
        internal void ProcessAutoScalingAllYAxes()
        {
            ProcessAutoScalingCommon(() =>
            {
                for (int i = 0; i < YAxesCount; i++)
                    analysisSetup.OptimizeScales(GetUnitedXBand(), GetUnitedYBand(i), i);
            });
        }

        /// <summary>
        /// Manual auto-scale. The current range is pushed to the undo buffer and redo is cleared
        /// before scaling, so one undo returns to the pre-scale view. The coerce strategy runs
        /// before verification here, unlike in ChangeAxisSetup_Common.
        /// </summary>
        private void ProcessAutoScalingCommon(Action scalingMethod)
        {
            if (analysisSetup == null || analysisSetup.Enabled == false) return;
            lock (lockObj)
            {
                if (disposing) return;

                analysisSetup.AddCurrentRangeToUndoScalingBuffer();
                analysisSetup.ClearRedoScalingBuffer();
                scalingMethod();

                coerceScale();
                if (VerifyAxes())
                {
                    OnScaleRefreshing();
                    renderRect.Cancel();
                    ValidZoomToRect(false);
                    ValidUndoScaling(analysisSetup.CanUndoScaling);
                    ValidRedoScaling(analysisSetup.CanRedoScaling);
                }
                else
                {
                    analysisSetup.RestoreAxesSet();
                    OnScaleRefreshing();
                    OnAxisCountChanged();
                }
            }
        }

        /// <summary>
        /// Copies another coordinator's X and Y axis setups onto this one. It does not take lockObj
        /// and does not touch the undo buffer. Both setups must be present and enabled.
        /// </summary>
        internal void CoerceScale(GraphAnalysisCoordinator original)
        {
            Throw.ForNull(original);

            if (analysisSetup == null || analysisSetup.Enabled == false) return;
            if (original.analysisSetup == null || original.analysisSetup.Enabled == false) return;

            IAxisSetup tocoerceXSetup = original.analysisSetup.XAxis;
            IAxisSetupCollection tocoerceYSetups = original.analysisSetup.YAxes;

            analysisSetup.CoerceScale(tocoerceXSetup, (IAxisSetup[])tocoerceYSetups.ToArray());
            renderRect.Cancel();
            ValidZoomToRect(false);

            // Remains the same setting before coercing when verify fails
            if (VerifyAxes())
                OnScaleRefreshing();
            else
            {
                analysisSetup.RestoreAxesSet();
                OnScaleRefreshing();
                OnAxisCountChanged();
            }
        }

        /// <summary>
        /// All axes are verified before any is conformed, so a range error on one Y axis leaves
        /// every axis unconformed. The exception goes to the messenger and the result is false.
        /// </summary>
        private bool VerifyAxes()
        {
            bool isVerified = false;
            if (analysisSetup != null && analysisSetup.Enabled)
            {
                IAxisSetupCollection ys = analysisSetup.YAxes;
                int yc = ys.Count;
                try
                {
                    analysisSetup.XAxis.Verify();
                    for (int i = 0; i < yc; i++)
                        ys[i].Verify();

                    analysisSetup.XAxis.ConformRange();
                    for (int i = 0; i < yc; i++)
                        ys[i].ConformRange();
                    isVerified = true;
                }
                catch (InvalidAxisValueRangeException ex)
                {
                    messenger.Notify(ex);
                }
            }
            return isVerified;
        }

        #endregion

        #region runtime auto scaling
        /// <summary>
        /// Same as RefreshScaling, then a stack refresh to redraw.
        /// </summary>
        public void RefreshScalingVisibly()
        {
            RefreshScaling();
            stack.Refresh();
        }

        /// <summary>
        /// Re-applies the graph setup after an axis change and re-presets every renderer against
        /// the new axes. It then recomputes the working cursor and line, raises readouts and
        /// updates VAR2 texts.
        /// </summary>
        private void RefreshScaling()
        {
            if (analysisSetup != null)
            {
                analysisSetup.Operation.ApplyGraphSetup();
                plane.PresetRendering();
                marker.PresetRendering();
                marker.Renders.RefreshBounds();
                pureCursor.PresetRendering();
                pureCursor.Renders.RefreshBounds();
                lines[0].PresetRendering();
                lines[1].PresetRendering();
                legend.ApplyAxesSetup();
                annotations.PresetRendering();
                pointers.PresetRendering();
                foreach (GraphPlot dataView in dataViews)
                {
                    dataView.ApplyAxesSetup();
                    dataView.PresetRendering();
                }
                UpdateWorkingCursor();
                UpdateWorkingLine();
                OnReadoutChanged();
                UpdateVar2Text();
            }
        }

        /// <summary>
        /// Re-presets after an analysis changed cursor or line values. The active line is passed as
        /// sender, so UpdateWorkingLine does not preset it a second time.
        /// </summary>
        public void ApplyAutoAnalysis()
        {
            plane.PresetRendering();
            marker.PresetRendering();
            marker.Renders.RefreshBounds();
            pureCursor.PresetRendering();
            lines[0].PresetRendering();
            lines[1].PresetRendering();
            if (lines[0].Active) UpdateWorkingLine(lines[0]);
            else if (lines[1].Active) UpdateWorkingLine(lines[1]);
            annotations.UpdateAnnotaionFrame();
            annotations.PresetRendering();
            stack.Refresh();
            OnAutoAnalysisApplied();
        }

        /// <summary>
        /// Clears both scaling buffers, because a new display setup invalidates earlier ranges. The
        /// coerce strategy runs before RefreshScaling applies the new axes.
        /// </summary>
        public void ApplyDisplaySetup()
        {
            if (analysisSetup != null)
            {
                lock (lockObj)
                {
                    if (disposing) return;

                    renderRect.Cancel();
                    ValidZoomToRect(false);
                    analysisSetup.ClearRedoScalingBuffer();
                    analysisSetup.ClearUndoScalingBuffer();
                    annotations.Sync();
                    pointers.Sync();
                    coerceScale();
                    RefreshScaling();
                    OnAxisCountChanged();
                    stack.Refresh();
                }
            }
        }

        /// <summary>
        /// Gives every analysis text the preference text colour and a default font size of 7. VAR2
        /// texts get only their own colour. Device ID and setup name visibility follow the
        /// preference.
        /// </summary>
        private void ApplyPreferencesToText()
        {
            if (preferenceSetup != null && canvas != null)
            {
                Color tc = preferenceSetup.TextColor;
                TextRenderSet texts = canvas.Renders.Texts;
                RenderableText[] allTexts =
                    {	texts.Cursor,
						texts.Marker,
						texts.LeftGradLabel,	texts.LeftGrad,
						texts.LeftIntcpLabel,	texts.LeftIntcp,
						texts.RightGradLabel,	texts.RightGrad,
						texts.RightIntcpLabel,	texts.RightIntcp,
						texts.BottomIntcpLabel, texts.BottomIntcp,
						texts.DeviceID, texts.SetupName };
                foreach (RenderableText text in allTexts)
                {
                    text.SetColor(tc);
                    text.SetDefaultFontSize(7f);
                }
                foreach (RenderableText text in texts.Var2Texts)
                {
                    text.SetColor(preferenceSetup.Var2LabelColor);
                }
                texts.DeviceID.Visible = preferenceSetup.DeviceIdVisible;
                texts.SetupName.Visible = preferenceSetup.SetupNameVisible;
            }
        }
        #endregion

        /// <summary>
        /// Pushes one preference snapshot to the canvas and every renderer inside BeginRefresh and
        /// EndRefresh. It does nothing until a preference is focused.
        /// </summary>
        public void ApplyPreferences()
        {
            if (preferenceSetup == null) return;

            if (canvas != null) canvas.BeginRefresh();
            try
            {
                allwaysOnTop = preferenceSetup.AllwaysOnTop;
                GraphPreferenceSnapshot prefSnapshot = preferenceSetup.Snapshot();
                if (canvas != null) canvas.ApplyPreferences(prefSnapshot);

                ApplyPreferencesToText();
                plane.ApplyPreferences(prefSnapshot);
                plane.PresetRendering();
                marker.ApplyPreferences(prefSnapshot);
                marker.PresetRendering();
                pureCursor.ApplyPreferences(prefSnapshot);
                pureCursor.PresetRendering();
                // The active line gets its preferences last: Line1 when it is active, otherwise
                // Line2.
                if (lines[0].Active) UpdateLineWithInfoOfLine1(prefSnapshot);
                else UpdateLineWithInfoOfLine2(prefSnapshot);

                legend.ApplyPreferences(prefSnapshot);
                annotations.ApplyPreferences(prefSnapshot);
                pointers.ApplyPreferences(prefSnapshot);
                int z = dataViews.Count - 1;
                foreach (GraphPlot dataView in dataViews)
                {
                    dataView.ApplyPreferences(z, preferenceSetup);
                    dataView.PresetRendering();
                    z--;
                }
                // The property setter refreshes VAR2 texts when a canvas exists, before the
                // visibility flag is copied into the stored status.
                Var2LabelsStatus = preferenceSetup.Var2LabelStatus;
                var2LabelsStatus.Visibled = preferenceSetup.Var2LabelVisible;

                OnAllwaysOnTopChanged();

                stack.Refresh();
            }
            finally { if (canvas != null) canvas.EndRefresh(); }
        }

        /// <summary>Updates the line setting using line information of line 1.</summary>
        private void UpdateLineWithInfoOfLine1(GraphPreferenceSnapshot prefSnapshot)
        {
            lines[1].ApplyPreferences(prefSnapshot);
            lines[1].PresetRendering();
            lines[0].ApplyPreferences(prefSnapshot);
            lines[0].PresetRendering();
        }

        /// <summary>Updates the line setting using line information of line 2.</summary>
        private void UpdateLineWithInfoOfLine2(GraphPreferenceSnapshot prefSnapshot)
        {
            lines[0].ApplyPreferences(prefSnapshot);
            lines[0].PresetRendering();
            lines[1].ApplyPreferences(prefSnapshot);
            lines[1].PresetRendering();
        }

        #endregion

        #endregion

        #region GraphsetAccessor
        internal bool Enabled
        {
            // False while no setup is focused or the focused setup is disabled.
            get { return analysisSetup != null && analysisSetup.Enabled; }
        }
        internal int YAxesCount
        {
            // Zero when no enabled setup is focused, so loops over YAxesCount then do nothing.
            get { return (analysisSetup != null && analysisSetup.Enabled) ? analysisSetup.YAxes.Count : 0; }
        }

        internal GraphMarker Marker { get { return marker; } }
        internal GraphCursor PureCursor { get { return pureCursor; } }

        public GraphLine Line1 { get { return lines[0]; } }
        public GraphLine Line2 { get { return lines[1]; } }
        public GraphLegend Legend { get { return legend; } }
        public GraphAnnotationCoordinator Annotations { get { return annotations; } }
        public GraphPointerCoordinator Pointers { get { return pointers; } }
        public bool LineInfoVisible
        {
            get { return lineInfoVisible; }
            // Readout texts show only when the flag is set and a line is active. The change event
            // is raised only with a canvas.
            set
            {
                lineInfoVisible = value;
                if (canvas != null)
                {
                    canvas.Renders.Texts.LineInfoVisible = lineInfoVisible && activeLineExistence;
                    OnLineInfoVisibleChanged();
                }
            }

        }
        public Var2LabelStatus Var2LabelsStatus
        {
            get { return var2LabelsStatus; }
            // Setting the status redraws VAR2 texts only when a canvas exists. Otherwise only the
            // field changes.
            set
            {
                var2LabelsStatus = value;
                if (canvas != null)
                {
                    UpdateVar2Text();
                }
            }
        }
        public bool AllwaysOnTop { get { return allwaysOnTop; } }


        internal GraphCursor WorkingCursor { get { return workingCursor; } }
        /// <summary>
        /// Depends on workingCursor, which stays GraphCursor.Empty until UpdateWorkingCursor finds
        /// an active, enabled cursor.
        /// </summary>
        public bool IsCursorWorking() { return !workingCursor.Equals(GraphCursor.Empty); }


        internal GraphLine WorkingLine { get { return workingLine; } }
        public bool IsLineWorking() { return !workingLine.Equals(GraphLine.Empty); }

        private void UpdateWorkingCursor(object sender, EventArgs e) { UpdateWorkingCursor(); }
        /// <summary>
        /// Presets every cursor and picks the last one in array order that is both active and
        /// enabled. The free cursor's info text shows only when that pick is enabled.
        /// </summary>
        private void UpdateWorkingCursor()
        {
            workingCursor = GraphCursor.Empty;
            foreach (GraphCursor c in cursors)
            {
                c.PresetRendering();
                if (c.Active && c.Enabled) workingCursor = c;
            }
            RenderableText infoText = pureCursor.Renders.InfoText;
            infoText.Visible = workingCursor.Enabled;
            OnWorkingCursorChanged();
            OnReadoutChanged();
        }

        /// <summary>
        /// Plane and marker are preset before the lines, and the working cursor is recomputed
        /// after, because each line owns two of the cursors.
        /// </summary>
        private void UpdateWorkingLine(object sender, EventArgs e)
        {
            plane.PresetRendering();
            marker.PresetRendering();
            UpdateWorkingLine(sender as GraphLine);
            UpdateWorkingCursor();
        }

        private void UpdateWorkingLine() { UpdateWorkingLine(null as GraphLine); }

        /// <summary>
        /// Presets every line except sender and makes the last active line the working line, Line2
        /// winning over Line1. Texts marked RightMember show only with more than one Y axis, an
        /// active line and line info turned on. The other texts need only the last two.
        /// </summary>
        private void UpdateWorkingLine(GraphLine sender)
        {
            workingLine = GraphLine.Empty;
            foreach (GraphLine l in lines)
            {
                if (l.Equals(sender) == false) l.PresetRendering();
                if (l.Active) workingLine = l;
            }
            workingLine.UpdateInfoText();

            activeLineExistence = workingLine.Active;
            foreach (RenderableText text in lines[0].Renders.Texts)
            {
                if (text.Attribute == RenderableText.TextAttribute.RightMember)
                {
                    if (analysisSetup != null)
                        text.Visible =
                            analysisSetup.YAxes.Count > 1 && activeLineExistence && lineInfoVisible;
                    else
                        text.Visible = false;
                }
                else
                    text.Visible = activeLineExistence && lineInfoVisible;
            }

            OnWorkingLineChanged();
        }

        /// <summary>
        /// Enabling a line whose type is LinearMarker also enables the marker. Other types leave
        /// the marker unchanged.
        /// </summary>
        private void Line_EnabledChanged(object sender, EventArgs e)
        {
            GraphLine line = sender as GraphLine;
            if (line != null)
            {
                if (line.Enabled && line.Type.Equals(LineType.LinearMarker))
                    marker.Enabled = true;
            }
        }
        #endregion

        #region Axis Reacting

        public int ActiveYAxisIndex
        {
            get
            {
                return (analysisSetup != null && analysisSetup.Enabled) ? analysisSetup.ActiveYAxisIndex : -1;
            }
            // Out-of-range values wrap: -1 becomes the last index, and a value at or past the
            // count becomes 0. With no Y axes the result is -1, which SetActiveYAxisIndex ignores.
            set
            {
                if (analysisSetup != null && analysisSetup.Enabled)
                {
                    int axisCount = analysisSetup.YAxes.Count;
                    if (value < 0)
                        value = axisCount - 1;
                    else if (value >= axisCount)
                        value = Math.Min(0, axisCount - 1);
                    SetActiveYAxisIndex(value);
                }
            }
        }

        /// <summary>Changes the active or right Y axis.</summary>
        private void SetActiveYAxisIndex(int index)
        {
            if (analysisSetup != null && analysisSetup.Enabled && 0 <= index && index < analysisSetup.YAxes.Count)
            {
                analysisSetup.ActiveYAxisIndex = index;
                if (1 <= index) analysisSetup.RightYAxisIndex = index;

                plane.PresetRendering();
                marker.PresetRendering();
                workingCursor.PresetRendering();
                workingLine.PresetRendering();
                annotations.UpdateAnnotaionFrame();

                stack.Refresh();
                OnReadoutChanged();
            }
        }

        /// <summary>
        /// Steps the right axis through indexes 1 to count-1. Example: three axes with right axis 2
        /// gives 3, which wraps to 1. It needs at least two Y axes.
        /// </summary>
        internal void ForwardRightYAxis()
        {
            if (analysisSetup != null && analysisSetup.Enabled)
            {
                int count = analysisSetup.YAxes.Count;
                if (2 <= count)
                {
                    int index = analysisSetup.RightYAxisIndex + 1;
                    if (count <= index) index = 1;
                    SetActiveYAxisIndex(index);
                }
            }
        }

        /// <summary>
        /// Steps backwards. Example: three axes with right axis 1 gives 0, which wraps to 2.
        /// </summary>
        internal void ReverseRightYAxis()
        {
            if (analysisSetup != null && analysisSetup.Enabled)
            {
                int count = analysisSetup.YAxes.Count;
                if (2 <= count)
                {
                    int index = analysisSetup.RightYAxisIndex - 1;
                    if (index < 1) index = count - 1;
                    SetActiveYAxisIndex(index);
                }
            }
        }

        #region Axes' events
        public event EventHandler ScaleRefreshing
        {
            add { scaleRefreshing += value; }
            remove { scaleRefreshing -= value; }
        }
        private void OnScaleRefreshing() { scaleRefreshing(this, EventArgs.Empty); }

        public event EventHandler AxisCountChanged
        {
            add { axisCountChanged += value; }
            remove { axisCountChanged -= value; }
        }
        private void OnAxisCountChanged() { axisCountChanged(this, EventArgs.Empty); }
        #endregion
        #endregion

        #region Canvas Reacting
        public event EventHandler LineInfoVisibleChanged
        {
            add { lineInfoVisibleChanged += value; }
            remove { lineInfoVisibleChanged -= value; }
        }
        private void OnLineInfoVisibleChanged() { lineInfoVisibleChanged(this, EventArgs.Empty); }
        public event EventHandler VAR2LabelsVisibleChanged
        {
            add { var2LabelsVisibleChanged += value; }
            remove { var2LabelsVisibleChanged -= value; }
        }
        private void OnVAR2LabelsVisibleChanged() { var2LabelsVisibleChanged(this, EventArgs.Empty); }
        public event EventHandler AllwaysOnTopChanged
        {
            add { allwaysOnTopChanged += value; }
            remove { allwaysOnTopChanged -= value; }
        }
        private void OnAllwaysOnTopChanged() { allwaysOnTopChanged(this, EventArgs.Empty); }
        #endregion

        #region DisplaySetupCallEvent
        public event EventHandler DisplaySetupCall
        {
            add { displaySetupCall += value; }
            remove { displaySetupCall -= value; }
        }
        public event EventHandler ExportToExcelSelected
        {
            add { exportToExcelSelected += value; }
            remove { exportToExcelSelected -= value; }
        }
        #endregion

        #region Event/Methods for WorkingCursor
        public event EventHandler WorkingCursorChanged
        {
            add { workingCursorChanged += value; }
            remove { workingCursorChanged -= value; }
        }
        private void OnWorkingCursorChanged() { workingCursorChanged(this, EventArgs.Empty); }
        #endregion

        #region Event/Methods for WorkingLine
        public event EventHandler WorkingLineChanged
        {
            add { workingLineChanged += value; }
            remove { workingLineChanged -= value; }
        }
        private void OnWorkingLineChanged() { workingLineChanged(this, EventArgs.Empty); }
        #endregion

        #region Event/Methods for AutoAnalysis
        public event EventHandler AutoAnalysisApplied
        {
            add { autoAnalysisApplied += value; }
            remove { autoAnalysisApplied -= value; }
        }
        private void OnAutoAnalysisApplied() { autoAnalysisApplied(this, EventArgs.Empty); }
        #endregion

        #region Event/Methods for Readouts
        internal event EventHandler ReadoutChanged
        {
            add { readoutChanged += value; }
            remove { readoutChanged -= value; }
        }
        /// <summary>
        /// Readout changes are held back while any view of the focused setup is tracing, and
        /// nothing is raised without a focused setup.
        /// </summary>
        private void OnReadoutChanged()
        {
            if (analysisSetup != null)
            {
                bool tracing = false;
                foreach (GraphPlot dataView in dataViews)
                {
                    if (dataView.Tracing && analysisSetup.Equals(dataView.DataSetup))
                    {
                        tracing = true;
                        break;
                    }
                }
                if (!tracing) readoutChanged(this, EventArgs.Empty);
            }
        }
        #endregion

        #region Event handling
        // Mouse Events
        private void Plot_Click(PointF point, ref bool handled)
        {
            if (analysisSetup == null) return;
            lock (lockObj)
            {
                if (disposing) return;
                if (marker.Enabled)
                {
                    SearchMarkerPosition(point);
                    plotDragging = true;
                    handled = true;
                }
            }
        }
        /// <summary>
        /// Always marks the release handled through finally, and ends any marker drag.
        /// </summary>
        private void Plot_MouseUp(PointF point, ref bool handled)
        {
            if (analysisSetup == null) return;
            lock (lockObj)
            {
                if (disposing) return;
                try
                {
                    if (marker.Enabled && plotDragging)
                    {
                        plotDragging = false;
                    }
                }
                finally { handled = true; }
            }
        }
        private void Plot_Move(PointF point)
        {
            if (analysisSetup == null) return;
            lock (lockObj)
            {
                if (disposing) return;
                if (marker.Enabled && plotDragging) SearchMarkerPosition(point);
            }
        }
        /// <summary>
        /// Sets the marker highlight and reports whether it changed. Example: false set to true
        /// returns true, and true set to true returns false.
        /// </summary>
        private bool SetMarkerHighlight(bool value)
        {
            if (analysisSetup != null)
            {
                lock (lockObj)
                {
                    if (disposing) return false;
                    bool confirmed = false, formerValue = marker.Highlight;
                    confirmed = (marker.Highlight = value) != formerValue;
                    return confirmed;
                }
            }
            return false;
        }
        /// <summary>
        /// Turns the canvas point into data values through the X and active Y normalizers, so the
        /// marker searches along the active Y axis.
        /// </summary>
        private void SearchMarkerPosition(PointF point)
        {
            double x = analysisSetup.XAxis.Normalizer.Denormalize(point.X);
            double y = analysisSetup.ActiveYAxis.Normalizer.Denormalize(point.Y);

            marker.Search(analysisSetup.XAxis, x, analysisSetup.ActiveYAxis, y);
            marker.Render();
        }
        /// <summary>
        /// These three are not given Fallback handlers, unlike the private events above.
        /// </summary>
        public event Action<bool> ValidZoomToRect;
        public event Action<bool> ValidUndoScaling;
        public event Action<bool> ValidRedoScaling;
        /// <summary>
        /// Starts a rubber-band rectangle with zero size at the click point, so a click without a
        /// drag leaves width and height at zero.
        /// </summary>
        private void Rect_Click(PointF point, ref bool handled)
        {
            if (analysisSetup == null) return;
            lock (lockObj)
            {
                if (disposing) return;
                try
                {
                    if (renderRect != null)
                    {
                        renderRect.SetStartPoint(point);
                        renderRect.SetEndPoint(point);
                        renderRect.ApplyChanges();
                        mouseRightDownFlag = true;
                    }
                }
                finally { handled = true; }
            }
        }
        /// <summary>
        /// Right button release on the render rect opens the graph context menu.
        /// </summary>
        private void Rect_MouseRightUp(PointF point, ref bool handled)
        {
            contextMenu.Show();
        }

        /// <summary>
        /// Stores the dragged rectangle in the setup and zooms only when both its width and height
        /// are non-zero, so a plain click does nothing.
        /// </summary>
        private void Rect_MouseUp(PointF point, ref bool handled)
        {
            mouseRightDownFlag = false;
            analysisSetup.SelectedRect = renderRect.GetDrawingRect();
            if (CanZoomToRect)
            {
                ProcessZoomToRect();
            }
        }
        private void Rect_MouseMove(float argOffsetX, float argOffsetY)
        {
            if (mouseRightDownFlag && analysisSetup != null)
            {
                lock (lockObj)
                {
                    if (disposing) return;
                    if (renderRect != null)
                    {
                        renderRect.SetEndPoint(new PointF(argOffsetX, argOffsetY));
                        renderRect.ApplyChanges();
                        mouseRightDownFlag = true;
                    }
                }
            }
        }
        /// <summary>
        /// Public so that an owner can subscribe it to an event that aborts a drag.
        /// </summary>
        public void Rect_CancelDragging(object sender, EventArgs e) { mouseRightDownFlag = false; }
    
        /// <summary>
        /// Enabling the free cursor also activates it.
        /// </summary>
        private void PureCursor_EnabledChanged(object sender, EventArgs e)
        {
            if (sender.Equals(pureCursor) && pureCursor.Enabled)
            {
                pureCursor.Activate();
            }
        }

        /// <summary>
        /// Lines of a marker type follow the marker, so the working line is re-preset before the
        /// redraw.
        /// </summary>
        private void Marker_Moved(object sender, EventArgs e)
        {
            if (workingLine.Type.Equals(LineType.LinearMarker) ||
                workingLine.Type.Equals(LineType.LogMarker))
            {
                workingLine.PresetRendering();
                stack.Refresh();
                marker.Renders.RefreshBounds();
            }
            else
            {
                stack.Refresh();
            }
            OnReadoutChanged();
        }

        private void Cursor_Click(object sender, EventArgs e)
        {
            GraphCursor cursor;
            lock (lockObj)
            {
                if (disposing) return;
                cursor = sender as GraphCursor;
                if (cursor != null)
                {
                    cursor.Activate();
                    cursor.Render();
                }
            }
        }
        /// <summary>
        /// Readouts are raised first. Only the free cursor re-renders itself here, and the stack
        /// refresh redraws the rest.
        /// </summary>
        private void Cursor_Moved(object sender, EventArgs e)
        {
            OnReadoutChanged();
            if (sender.Equals(pureCursor))
            {
                pureCursor.Render();
            }
            stack.Refresh();
        }
        /// <summary>
        /// A clicked line becomes active and re-renders. Its ActiveChanged event then updates the
        /// working line.
        /// </summary>
        private void Line_Click(object sender, EventArgs e)
        {
            GraphLine line;
            lock (lockObj)
            {
                if (disposing) return;
                line = sender as GraphLine;
                if (line != null)
                {
                    line.Activate();
                    line.Render();
                }
            }
        }
        private void Line_GradientChanged(object sender, EventArgs e) { OnReadoutChanged(); }

        /// <summary>
        /// A click on the left axis activates the left Y axis and refreshes VAR2 texts for it.
        /// </summary>
        private void RenderingStack_LeftAxisClick(object sender, EventArgs e)
        {
            if (analysisSetup == null) return;
            lock (lockObj)
            {
                if (disposing) return;
                SetActiveYAxisIndex(analysisSetup.LeftYAxisIndex);
                UpdateVar2Text();
            }
        }

        /// <summary>
        /// A click on the right axis first activates it. A second click while it is active steps to
        /// the next right axis.
        /// </summary>
        private void RenderingStack_RightAxisClick(object sender, EventArgs e)
        {
            if (analysisSetup == null) return;
            lock (lockObj)
            {
                if (disposing) return;
                if (analysisSetup.ActiveYAxisIndex == analysisSetup.RightYAxisIndex)
                    ForwardRightYAxis();
                else
                    SetActiveYAxisIndex(analysisSetup.RightYAxisIndex);
                UpdateVar2Text();
            }
        }

        /// <summary>
        /// Axis double-clicks are passed on to DisplaySetupCall listeners with the original sender
        /// and only while a setup is focused.
        /// </summary>
        private void RenderingStack_LeftAxisDoubleClick(object sender, EventArgs e)
        {
            if (analysisSetup != null)
                displaySetupCall(sender, e);
        }
        private void RenderingStack_RightAxisDoubleClick(object sender, EventArgs e)
        {
            if (analysisSetup != null)
                displaySetupCall(sender, e);
        }
        private void RenderingStack_XAxisDoubleClick(object sender, EventArgs e)
        {
            if (analysisSetup != null)
                displaySetupCall(sender, e);
        }
        #endregion

        #region for DirectX

        /// <summary>
        /// Marker movements act only while the marker is enabled and take lockObj like the other
        /// operator commands.
        /// </summary>
        public void MoveMarker(float offset)
        {
            lock (lockObj)
            {
                if (disposing) return;
                if (marker.Enabled) marker.MoveOffset(offset);
            }
        }

        public void SkipMarker(int step)
        {
            lock (lockObj)
            {
                if (disposing) return;
                if (marker.Enabled) marker.Skip(step);
            }
        }

        public void MoveMarkerToMinimum()
        {
            lock (lockObj)
            {
                if (disposing) return;
                if (marker.Enabled) marker.GoToMinimum();
            }
        }

        public void MoveMarkerToMaximum()
        {
            lock (lockObj)
            {
                if (disposing) return;
                if (marker.Enabled) marker.GoToMaximum();
            }
        }

        /// <summary>
        /// Cycles the working line through types 1 to 4, wrapping past 4 to 1, and stops at the
        /// first type the line accepts. Example: from 4 the next tried is 1. The loop ends if it
        /// returns to the starting type.
        /// </summary>
        public void SwitchLineType()
        {
            LineType initialType = workingLine.Type;
            for (LineType type = initialType + 1; type != initialType; type++)
            {
                if (4 < (int)type)
                    type = (LineType)1;
                SwitchLineTypeImpl(type);
                if (workingLine.Type.Equals(type))
                    break;
            }
            stack.Refresh();
        }

        public void SwitchLineType(LineType type)
        {
            SwitchLineTypeImpl(type);
            stack.Refresh();
        }

        /// <summary>
        /// Selected pointers take the knob step first. Only without a selection does the marker
        /// move, followed by a canvas update.
        /// </summary>
        public void HandleKnobStepping(float offset)
        {
            lock (lockObj)
            {
                if (disposing) return;

                if (pointers.SelectedPointersCount > 0)
                {
                    pointers.Move(offset);
                }
                else if (marker.Enabled)
                {
                    marker.MoveOffset(offset);
                    UpdateCanvas();
                }  
            }
        }

        /// <summary>
        /// Does nothing while no line is working. Errors from editing go to the shared messenger.
        /// </summary>
        public void ProcessEditGradientValue()
        {
            if (workingLine.Equals(GraphLine.Empty)) return;
            workingLine.ProcessEditGradientValue(messenger);
        }

        public void ValidateWorkingLine()
        {
            lock (lockObj)
            {
                if (disposing) return;

                workingLine.Enabled = true;
            }
        }

        /// <summary>
        /// Choosing LinearMarker also enables the marker, as Line_EnabledChanged does.
        /// </summary>
        private void SwitchLineTypeImpl(LineType type)
        {
            lock (lockObj)
            {
                if (disposing) return;

                workingLine.Type = type;
                if (workingLine.Type.Equals(LineType.LinearMarker)) marker.Enabled = true;
            }
        }

        /// <summary>
        /// Steps the working line's gradient by count and re-renders it.
        /// </summary>
        internal void AdjustLineGradient(int count)
        {
            lock (lockObj)
            {
                if (disposing) return;
                workingLine.IncrementGradient(count);
                workingLine.Render();
            }
        }

        #endregion

        #region Annotation

        /// <summary>
        /// Turns editing of annotations and pointers on or off together.
        /// </summary>
        public void SetOperability(bool value)
        {
            annotations.SetOperability(value);
            pointers.SetOperability(value);
        }

        #endregion

        #region Runtime Auto Scaler
        // Callbackable method for Default Scale Optimization.
        delegate void PeriodicAutoScaleMethod(
            IGraphDataView dataView, bool redraw, ref DateTime lastScaled);

        private PeriodicAutoScaleMethod optimizeScale;
        private MethodInvoker coerceScale;
        private MethodInvoker restoreAllDisplaysScale;

        /// <summary>
        /// Timed entry for data readers: it redraws and is throttled by the caller's timestamp.
        /// </summary>
        private void OptimizeScale(IGraphDataView dataView, ref DateTime lastScaled)
        {
            optimizeScale(dataView, true, ref lastScaled);
        }

        /// <summary>
        /// Final entry: a local MinValue timestamp bypasses throttling, and RefreshScaling runs
        /// instead of only raising the event.
        /// </summary>
        private void OptimizeScale(IGraphDataView dataView)
        {
            DateTime dummy = DateTime.MinValue;
            optimizeScale(dataView, false, ref dummy);
        }

        /// <summary>
        /// X only: the Y band array is empty, so no Y axis is optimised.
        /// </summary>
        private void OptimizeXScale(IGraphDataView dataView, bool redraw, ref DateTime lastScaled)
        {
            OptimizeScale(GetUnitedXBand(), new DataBandSet[0], redraw, ref lastScaled);
        }

        /// <summary>
        /// Y only: X gets an empty band set, so only the targeted Y axes change.
        /// </summary>
        private void OptimizeYScale(IGraphDataView dataView, bool redraw, ref DateTime lastScaled)
        {
            OptimizeScale(DataBandSet.Empty, GetUnitedYBands(), redraw, ref lastScaled);
        }

        private void OptimizeXYScale(IGraphDataView dataView, bool redraw, ref DateTime lastScaled)
        {
            OptimizeScale(GetUnitedXBand(), GetUnitedYBands(), redraw, ref lastScaled);
        }

        private void OptimizeTargetScale(
            IGraphDataView dataView,
            bool redraw, ref DateTime lastScaled)
        {
            OptimizeScale(GetUnitedXBand(), GetUnitedYBands(), redraw, ref lastScaled);
        }

        // The criteria of optimization timing supposes 0.8(s).
        private void OptimizeScale(
            DataBandSet xBand, DataBandSet[] yBands,
            bool redraw, ref DateTime lastScaled)
        {
            if (analysisSetup == null) return;
            // Returns while less than the interval has passed. Example: the last scale was 500 ms
            // ago, 800 ms compared with 500 ms gives > 0, so it skips. At 900 ms it proceeds. The
            // check happens before the lock below; the bands passed in were gathered under lockObj.
            if (runtimeAutoScaleInterval.CompareTo(DateTime.Now - lastScaled) > 0)
                return;
            // The timestamp is updated even when OptimizeScales reports no change, so the next
            // attempt waits a full interval either way.
            lock (lockObj)
            {
                if (disposing) return;
                if (analysisSetup.OptimizeScales(xBand, yBands))
                {
                    if (redraw)
                    {
                        // Data readers may call from another thread. BeginInvoke queues the
                        // refresh on the canvas's thread without blocking the reader, and the
                        // canvas must be set once scales change.
                        if (canvas.InvokeRequired)
                            canvas.BeginInvoke(new MethodInvoker(OnScaleRefreshing));
                        else
                            OnScaleRefreshing();
                    }
                    else if (canvas.InvokeRequired)
                        canvas.BeginInvoke(new MethodInvoker(RefreshScaling));
                    else
                        RefreshScaling();
                }
                lastScaled = DateTime.Now;
            }
        }

        /// <summary>
        /// Unions the X bands of enabled views whose X axis descriptor equals the focused setup's,
        /// so views plotting a different X quantity do not widen the axis.
        /// </summary>
        private DataBandSet GetUnitedXBand()
        {
            DataBandSet xbs = DataBandSet.Empty;
            lock (lockObj)
            foreach (GraphPlot dataView in dataViews)
            {
                IGraphDataView gdv = dataView;
                if (dataView.DataSetup != null && dataView.DataSetup.Enabled &&
                    analysisSetup.XAxis.Descriptor.Equals(dataView.DataSetup.XAxis.Descriptor))
                    xbs = DataBandSet.Union(xbs, gdv.XBand);
            }
            return xbs;
        }

        /// <summary>
        /// Unions the band at yIndex of each enabled view that shares the X descriptor and the Y
        /// descriptor at the same index. Views with fewer Y bands or axes are skipped for that
        /// index.
        /// </summary>
        private DataBandSet GetUnitedYBand(int yIndex)
        {
            DataBandSet ybs = DataBandSet.Empty;
            lock (lockObj)
            foreach (GraphPlot dataView in dataViews)
            {
                IGraphDataView gdv = dataView;
                if (dataView.DataSetup != null && dataView.DataSetup.Enabled &&
                    analysisSetup.XAxis.Descriptor.Equals(dataView.DataSetup.XAxis.Descriptor) &&
                    yIndex < gdv.YBands.Length && yIndex < dataView.DataSetup.YAxes.Count &&
                    analysisSetup.YAxes[yIndex].Descriptor.Equals(dataView.DataSetup.YAxes[yIndex].Descriptor))
                    ybs = DataBandSet.Union(ybs, gdv.YBands[yIndex]);
            }
            return ybs;
        }

        /// <summary>
        /// Builds one united band per focused Y axis, using the same descriptor matching as
        /// GetUnitedYBand. Indexes past the end of isTargetYAxes count as targeted. Example: flags
        /// {true, false} with three axes unite axes 0 and 2 and leave axis 1 empty.
        /// </summary>
        private DataBandSet[] GetUnitedYBands()
        {
            DataBandSet[] ybs = new DataBandSet[analysisSetup.YAxes.Count];
            for (int i = 0; i < ybs.Length; i++)
                ybs[i] = DataBandSet.Empty;
            lock (lockObj)
            foreach (GraphPlot dataView in dataViews)
            {
                IGraphDataView gdv = dataView;
                if (dataView.DataSetup != null && dataView.DataSetup.Enabled &&
                    analysisSetup.XAxis.Descriptor.Equals(dataView.DataSetup.XAxis.Descriptor))
                {
                    int dvCount = Math.Min(gdv.YBands.Length, ybs.Length);
                    for (int i = 0; i < dvCount; i++)
                    {
                        if (i >= isTargetYAxes.Length || isTargetYAxes[i])
                        {
                            if (i < gdv.YBands.Length &&
                                i < dataView.DataSetup.YAxes.Count &&
                                analysisSetup.YAxes[i].Descriptor.Equals(dataView.DataSetup.YAxes[i].Descriptor))
                                ybs[i] = DataBandSet.Union(ybs[i], gdv.YBands[i]);
                        }
                    }
                }
            }
            return ybs;
        }

        /// <summary>
        /// Shared by every coordinator as the all-axes target list for the two-flag
        /// SetRuntimeAutoScaleEnablement.
        /// </summary>
        private static bool[] targetAllYAxes = new bool[] { true, true, true, true, true, true, true, true };
        private bool[] isTargetYAxes;
        #endregion

        #region Analysis Values
        /// <summary>
        /// Needs a canvas. It moves the analysis value texts back to their default places.
        /// </summary>
        public void SetAnalysisValuesDefaultLocation()
        {
            TextRenderSet texts = canvas.Renders.Texts;
            texts.SetDefaultLocation();
        }

        /// <summary>Displays all VAR2 texts.</summary>
        public void UpdateVar2Text()
        {
            UpdateVar2Text(CurrentAnalysisSuite);
        }

        /// <summary>
        /// Makes suite current, syncs the stored VAR2 status from the preference, and updates the
        /// labels of the first plot of the focused setup with that suite's SetupInfo. A suite
        /// without SetupInfo ends the search without an update, and listeners are notified either
        /// way.
        /// </summary>
        public void UpdateVar2Text(IAnalysisSuite suite)
        {
            if (suite == null) return;

            this.CurrentAnalysisSuite = suite;
            if (!preferenceSetup.Var2LabelStatus.Equals(var2LabelsStatus))
            {
                var2LabelsStatus = preferenceSetup.Var2LabelStatus;
            }

            SetupInfo info;
            foreach (GraphPlot plot in dataViews)
            {
                if (analysisSetup.Equals(plot.DataSetup))
                {
                    try
                    {
                        info = setupInfo[suite];
                        stack.UpdateVar2Texts(plot.Renders, analysisSetup.XAxis, preferenceSetup, analysisSetup.ActiveYAxisIndex, info);
                        break;
                    }
                    catch { break; }
                }
            }
            OnVAR2LabelsVisibleChanged();
        }

        /// <summary>
        /// Uses the focused preference's status when it differs from the stored one. Otherwise,
        /// including when no preference is focused, it uses the argument's status. The stack is
        /// updated from the argument.
        /// </summary>
        public void UpdateVar2TextNoParam(IGraphPreferenceSetup preference)
        {
            if (preferenceSetup != null && !preferenceSetup.Var2LabelStatus.Equals(var2LabelsStatus))
            {
                var2LabelsStatus = preferenceSetup.Var2LabelStatus;
            }
            else
            {
                var2LabelsStatus = preference.Var2LabelStatus;
            }
            stack.UpdateVar2Texts(preference);
            OnVAR2LabelsVisibleChanged();
        }

        public void ClearVar2Text()
        {
            stack.ClearVar2Text();
        }

        public void AutoMove()
        {
            stack.AutoMove();
        }

        /// <summary>
        /// Dictionary.Add throws for a suite that already has info, so each suite is registered
        /// once.
        /// </summary>
        public void DisplaySetupInfo(IAnalysisSuite suite, SetupInfo info)
        {
            setupInfo.Add(suite, info);
        }

        #endregion

        #region rectangle zoom property

        /// <summary>
        /// Negative sizes from dragging up or left still count. Only a zero width or height blocks
        /// the zoom.
        /// </summary>
        public bool CanZoomToRect
        {
            get
            {
                RectangleF rect = analysisSetup.SelectedRect;
                return rect.Width != 0 && analysisSetup.SelectedRect.Height != 0;
            }
        }
        #endregion

        #region Search tool property and methods

        /// <summary>
        /// With allOff it clears every highlight and returns false. Otherwise it scans from the
        /// last cursor to the first, so line cursors win over the free cursor where they overlap.
        /// The first enabled hovered cursor is highlighted, all others cleared, and true returned.
        /// With no hover the highlights stay unchanged.
        /// </summary>
        public bool SetCursorHighlight(bool allOff)
        {
            if (allOff)
            {
                foreach (GraphCursor cur in cursors)
                {
                    cur.Highlight = false;
                }

                return false;
            }
            {
                // It is just checking the cursor is selected or not.
                for (int i = cursors.Length - 1; i >= 0; --i)
                {
                    GraphCursor cur = cursors[i];
                    if (cur.Enabled && cur.IsMouseHovering)
                    {
                        cur.Highlight = true;
                        foreach (GraphCursor other in cursors.Where(x => (object)x != (object)cur))
                        {
                            other.Highlight = false;
                        }

                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Highlights the marker when the point lies near a data point of any plot of the focused
        /// setup, and clears it otherwise. A disabled marker is left unchanged.
        /// </summary>
        public void SetMarkerHighlight(float x, float y)
        {
            if (!marker.Enabled) return;

            bool pointNear = false;
            foreach (object item in dataViews)
            {
                GraphPlot dataView = item as GraphPlot;
                if (dataView != null && analysisSetup.Equals(dataView.DataSetup))
                {
                    if (dataView.CheckPointIsNear(x, y))
                    {
                        pointNear = true;
                        break;
                    }
                }
            }
            marker.Highlight = pointNear;
        }

        /// <summary>
        /// Returns false at once when no pointer is available. Otherwise the pointer coordinator
        /// decides the highlight.
        /// </summary>
        public bool SetPointerHighlight(float x, float y)
        {
            if (pointers.GetAvailableCount() <= 0) return false;

            return pointers.SetHighlight(x, y);
        }

        public bool CheckCursorIsHighlighted()
        {
            foreach (GraphCursor cur in cursors)
            {
                if (cur.Highlight) return true;
            }
            return false;
        }

        public void UpdateCanvas()
        {
            stack.UpdateCanvas();
        }

        #endregion

        #region Properties and methods for MenuTraceController

        /// <summary>
        /// Writes the status into the focused preference, then sets it through the property so the
        /// VAR2 texts redraw.
        /// </summary>
        public void SetVar2LabelStatusInPreference(Var2LabelStatus status)
        {
            preferenceSetup.Var2LabelStyle = status;
            preferenceSetup.Var2LabelVisible = status.Visibled;
            Var2LabelsStatus = status;
        }

        /// <summary>
        /// A suite without stored info gets a new SetupInfo instead of an exception.
        /// </summary>
        public SetupInfo GetSetupInfo(IAnalysisSuite suite)
        {
            try
            {
                return (SetupInfo)setupInfo[suite];
            }
            catch { return new SetupInfo(); }
        }
        #endregion

        #region Export to Excel

        /// <summary>
        /// Optional hook that receives the suite and the filled parameters and returns the
        /// parameters used for the export.
        /// </summary>
        public Func<IAnalysisSuite, ExcelExportManager.ExcelExportParameters, ExcelExportManager.ExcelExportParameters> Export { get; set; }

        /// <summary>
        /// Synchronous export of the focused setup. It fills names, values, the X range and scale,
        /// and the first Y axis range and scale, then applies the Export hook and the recording
        /// setup hook. With no Y axes the list values come from listValuesGetter with a null setup
        /// and no chart is drawn. The test profile name is preferred over the setup name when a
        /// test setup is current.
        /// </summary>
        public void ExportToExcelOnce(Func<ExcelExportManager.ExcelExportParameters, IListAnalysisSetup, ExcelExportManager.ExcelExportParameters> listValuesGetter)
        {
            ExcelExportManager.ExcelExportParameters parameters;
            parameters = new ExcelExportManager.ExcelExportParameters();
            parameters.DeviceTag = canvas.Renders.Texts.DeviceID.Text;

            if (CurrentTestSetup != null)
                parameters.SetupName = CurrentTestSetup.Profile.Name;
            else
                parameters.SetupName = analysisSetup.Name;
            parameters.XValues = analysisSetup.GetXAxisDoubleArray();
            parameters.YValues = analysisSetup.GetYAxesDoubleArray();
            int axisCount = analysisSetup.YAxes.Count;
            parameters.XName = analysisSetup.XAxis.Descriptor.Name;
            parameters.YNames = new string[axisCount];
            for (int i = 0; i < axisCount; i++)
            {
                parameters.YNames[i] = analysisSetup.YAxes[i].Descriptor.Name;
            }
            if (analysisSetup.XAxis.ScaleType.IsLog())
            {
                parameters.XScaleType = XlScaleType.xlScaleLogarithmic;
            }
            else
            {
                parameters.XScaleType = XlScaleType.xlScaleLinear;
            }
            parameters.XMinRange = analysisSetup.XAxis.Range.MinValue.Value;
            parameters.XMaxRange = analysisSetup.XAxis.Range.MaxValue.Value;
            if (axisCount > 0)
            {
                if (analysisSetup.YAxes[0].ScaleType.IsLog())
                {
                    parameters.YScaleType = XlScaleType.xlScaleLogarithmic;
                }
                else
                {
                    parameters.YScaleType = XlScaleType.xlScaleLinear;
                }
                parameters.YMinRange = analysisSetup.YAxes[0].Range.MinValue.Value;
                parameters.YMaxRange = analysisSetup.YAxes[0].Range.MaxValue.Value;
            }

            parameters.GridStyle = preferenceSetup.GridStyle;
            parameters.ChartType = XlChartType.xlXYScatterLinesNoMarkers;
            parameters.SetupText = analysisSetup.GetNotes();
            parameters.Count = analysisSetup.IterationCount;
            parameters.RecordTime = analysisSetup.RecordTime;

            if (Export != null && CurrentAnalysisSuite != null)
                parameters = Export(CurrentAnalysisSuite, parameters);

            var exportMgr = new ExcelExportManager();

            if (SetRecordingSetupToExportManager != null)
                SetRecordingSetupToExportManager(exportMgr);

            if (axisCount <= 0)
            {
                parameters = listValuesGetter(parameters, null);
                parameters.NoGraph = true;
            }

            exportMgr.ExportToExcelOnce(parameters);
        }

        /// <summary>
        /// Same parameters as ExportToExcelOnce, but always with the setup name. They are built now
        /// and exported on a thread pool thread, so later graph changes do not affect this export.
        /// NoGraph is set before the Export hook here.
        /// </summary>
        public void ExportToExcelPerMeasuring(ExcelExportManager exportManager)
        {
            ExcelExportManager.ExcelExportParameters parameters;
            parameters = new ExcelExportManager.ExcelExportParameters();
            parameters.DeviceTag = canvas.Renders.Texts.DeviceID.Text;
            parameters.SetupName = analysisSetup.Name;
            parameters.XValues = analysisSetup.GetXAxisDoubleArray();
            parameters.YValues = analysisSetup.GetYAxesDoubleArray();
            int axisCount = analysisSetup.YAxes.Count;
            parameters.XName = analysisSetup.XAxis.Descriptor.Name;
            parameters.YNames = new string[axisCount];
            for (int i = 0; i < axisCount; i++)
            {
                parameters.YNames[i] = analysisSetup.YAxes[i].Descriptor.Name;
            }
            if (analysisSetup.XAxis.ScaleType.IsLog())
            {
                parameters.XScaleType = XlScaleType.xlScaleLogarithmic;
            }
            else
            {
                parameters.XScaleType = XlScaleType.xlScaleLinear;
            }
            parameters.XMinRange = analysisSetup.XAxis.Range.MinValue.Value;
            parameters.XMaxRange = analysisSetup.XAxis.Range.MaxValue.Value;
            if (axisCount > 0)
            {
                if (analysisSetup.YAxes[0].ScaleType.IsLog())
                {
                    parameters.YScaleType = XlScaleType.xlScaleLogarithmic;
                }
                else
                {
                    parameters.YScaleType = XlScaleType.xlScaleLinear;
                }
                parameters.YMinRange = analysisSetup.YAxes[0].Range.MinValue.Value;
                parameters.YMaxRange = analysisSetup.YAxes[0].Range.MaxValue.Value;
            }
            else
            {
                parameters.NoGraph = true;
            }
            parameters.GridStyle = preferenceSetup.GridStyle;
            parameters.ChartType = XlChartType.xlXYScatterLinesNoMarkers;
            parameters.SetupText = analysisSetup.GetNotes();
            parameters.Count = analysisSetup.IterationCount;
            parameters.RecordTime = analysisSetup.RecordTime;

            if (Export != null && CurrentAnalysisSuite != null)
                parameters = Export(CurrentAnalysisSuite, parameters);

            ThreadPool.QueueUserWorkItem(new WaitCallback(exportManager.ExportToExcelPerMeasuring), parameters);


        }

        /// <summary>
        /// Returns whatever was filled before any exception, with the Export hook still applied.
        /// Without a focused setup it returns default parameters.
        /// </summary>
        public ExcelExportManager.ExcelExportParameters GetExcelExportParameter(IAnalysisSuite suite)
        {
            ExcelExportManager.ExcelExportParameters parameters = new ExcelExportManager.ExcelExportParameters();
            if (analysisSetup == null)
                return parameters;
            try
            {
                parameters.DeviceTag = canvas.Renders.Texts.DeviceID.Text;
                parameters.SetupName = analysisSetup.Name;
                parameters.XValues = analysisSetup.GetXAxisDoubleArray();
                parameters.YValues = analysisSetup.GetYAxesDoubleArray();
                int axisCount = analysisSetup.YAxes.Count;
                parameters.XName = analysisSetup.XAxis.Descriptor.Name;
                parameters.YNames = new string[axisCount];
                for (int i = 0; i < axisCount; i++)
                {
                    parameters.YNames[i] = analysisSetup.YAxes[i].Descriptor.Name;
                }
                if (analysisSetup.XAxis.ScaleType.IsLog())
                {
                    parameters.XScaleType = XlScaleType.xlScaleLogarithmic;
                }
                else
                {
                    parameters.XScaleType = XlScaleType.xlScaleLinear;
                }
                parameters.XMinRange = analysisSetup.XAxis.Range.MinValue.Value;
                parameters.XMaxRange = analysisSetup.XAxis.Range.MaxValue.Value;
                if (analysisSetup.YAxes.Count > 0)
                {
                    if (analysisSetup.YAxes[0].ScaleType.IsLog())
                    {
                        parameters.YScaleType = XlScaleType.xlScaleLogarithmic;
                    }
                    else
                    {
                        parameters.YScaleType = XlScaleType.xlScaleLinear;
                    }
                    parameters.YMinRange = analysisSetup.YAxes[0].Range.MinValue.Value;
                    parameters.YMaxRange = analysisSetup.YAxes[0].Range.MaxValue.Value;
                }
                parameters.GridStyle = preferenceSetup.GridStyle;
                parameters.ChartType = XlChartType.xlXYScatterLinesNoMarkers;
                parameters.SetupText = analysisSetup.GetNotes();
                parameters.Count = analysisSetup.IterationCount;
                parameters.RecordTime = analysisSetup.RecordTime;

                if (axisCount <= 0)
                    parameters.NoGraph = true;
            }
            catch { }

            if (Export != null && suite != null)
                parameters = Export(suite, parameters);

            return parameters;
        }
        #endregion

        #region Working with external suites
        /// <summary>Removes the analysis suite from the coordinators collection.</summary>
        public void RemoveAnalysisSuiteAndTestSetup(IAnalysisSuite suite)
        {
            if (suite == null) return;

            try
            {
                ITestSetup ts = (ITestSetup)testSetups[suite];
                RemoveAutoRef(ts);
            }
            catch { }

            testSetups.Remove(suite);
            setupInfo.Remove(suite);
        }

        /// <summary>Adds the analysis suite to the coordinators collection.</summary>
        public void AddAnalysisSuiteAndTestSetup(IAnalysisSuite suite, ITestSetup setup)
        {
            AddAutoRef(setup);
            try
            {
                testSetups[suite] = setup;
            }
            catch { }
        }
        /// <summary>Adds the analysis suites to the coordinators collection.</summary>
        public void AddAnalysisSuiteAndTestSetup(IAnalysisSuite[] suites, ITestSetup[] setups)
        {
            for (int i = 0; i < suites.Length; i++)
            {
                AddAnalysisSuiteAndTestSetup(suites[i], setups[i]);
            }
        }

        /// <summary>Sets the coordinator tthe to the current analysis setup.</summary>
        public void SetCurrentSetup(IAnalysisSuite suite)
        {
            try
            {
                ITestSetup test = (ITestSetup)testSetups[suite];
                CurrentAnalysisSuite = suite;
                CurrentTestSetup = test;
            }
            catch { }
        }
        #endregion

        #region Graph Context Menu
        private void ContextMenu_Undo(object sender, EventArgs e) { ProcessUndoScaling(); }
        private void ContextMenu_Redo(object sender, EventArgs e) { ProcessRedoScaling(); }

        private void ContextMenu_SaveImage(object sender, EventArgs e)
        {
            if (canvas != null)
                canvas.SaveImagefile();
        }

        /// <summary>
        /// Passes the menu choice on to ExportToExcelSelected listeners with the menu's sender.
        /// </summary>
        private void ContextMenu_ExportToExcel(object sender, EventArgs e)
        {
            exportToExcelSelected(sender, e);
        }
        #endregion

    }
}

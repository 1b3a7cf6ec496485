/*
 * A Windows Forms user control that arranges a title strip, a graph pane, a list pane and a scalar
 * pane into one of eight docked layouts, chosen from three visibility flags plus a compact
 * graph-only mode. Callers set the flags through LayoutPanes or RefreshListLayout. Each layout
 * routine first asks a matching IsLayout check whether the current Controls collection already has
 * that shape, and rebuilds only if it does not. The list pane can sit at the bottom under a
 * horizontal splitter or on the right, where the full layout nests the scalar and list panes in a
 * SplitContainer. Splitter drag tracking arms a synthetic mouse release that runs when events are
 * detached or the control is disposed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;

namespace Agilent.BELDEREX.Analysis.Operation {
    public class DataDisplayUI : UserControl {
        /// <summary>
        /// Extra pixels added to the graph's minimum height when setting hrSplitter.MinExtra, so
        /// the Fill pane above the bottom splitter keeps 160 + 10 = 170 pixels.
        /// </summary>
        private const int graphOnlyMargin = 10;

        /// <summary>
        /// Fallback list-pane sizes for when the caller's stored size is Size.Empty; only Height is
        /// read for the bottom position and only Width for the right.
        /// </summary>
        private static readonly Size defaultVectorSizeAtBottom = new Size(800, 100);
        private static readonly Size defaultVectorSizeAtRight = new Size(210, 454);
        /// <summary>
        /// Applied by ResetParameterPanelSizeToDefault; it matches the scalar panel's designer
        /// size.
        /// </summary>
        private static readonly Size defaultParameterSize = new Size(205, 454);

        private bool graphVisible;
        private bool listVisible;
        private bool scalarVisible;
        private bool graphOnly;
        private int graphMinimumHeight;
        private event EventHandler activated;
        private event EventHandler deactivated;
        private event EventHandler graphVisibleChanged;
        private event EventHandler vectorSizeChanged;
        /// <summary>
        /// Holds either the no-op Fallback or SendMouseLeftButtonRelease; a SplitterMoving handler
        /// arms it and a SplitterMoved handler disarms it, so calling it ends a drag still in
        /// progress.
        /// </summary>
        private MethodInvoker releaseSplitter;
        /// <summary>
        /// Once set, compact and normal modes stop hiding or showing the graph's property button;
        /// nothing clears it again.
        /// </summary>
        private bool previewMode;
        /// <summary>
        /// Chooses between the bottom and right arrangements in every layout that includes the list
        /// pane.
        /// </summary>
        private ListDisplayPosition vectorPosition;
        /// <summary>
        /// Used only in the full layout with the list on the right, with the scalar pane in Panel1
        /// and the list pane in Panel2.
        /// </summary>
        private SplitContainer rightBackwardSplitContainer;
        /// <summary>
        /// Caller-supplied list sizes from RefreshListLayout; Size.Empty means use the matching
        /// default.
        /// </summary>
        private Size vectorSizeAtBottom;
        private Size vectorSizeAtRight;

        private Container components;
        private Panel titlePanel;
        private Panel graphPanel;
        private Panel vectorPanel;
        private Panel scalarPanel;
        private Splitter hrSplitter;
        private Splitter vtSplitter;
        private SetupTitleUI titleUI;
        private GraphOutputUI graphUI;
        private ListOutputUI listUI;
        private ScalarOutputUI scalarUI;

        /// <summary>
        /// Win32 SendInput, used only to inject one mouse-button-up event.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SendInput")]
        private static extern uint SendInput(uint nInputs, INPUT[] pInputs, int cbSize);

        /// <summary>
        /// Managed mirror of the Win32 INPUT record; type 0 selects the mouse variant, so only the
        /// mouse fields are declared.
        /// </summary>
        private struct INPUT {
            public int type;
            public MOUSEINPUT mi;
        }

        private struct MOUSEINPUT {
            public int dx;
            public int dy;
            public int mouseData;
            public int dwFlags;
            public int time;
            public IntPtr dwExtraInfo;
        }

        /// <summary>
        /// No-op targets so every event field and releaseSplitter always hold a delegate and can be
        /// invoked without a null check.
        /// </summary>
        private static void Fallback() {
        }

        private static void Fallback(object sender, EventArgs e) {
        }

        /// <summary>
        /// The designer code adds every panel and splitter, and the constructor then removes them.
        /// The control therefore starts empty, no IsLayout check matches, and the first LayoutPanes
        /// call always builds a layout.
        /// </summary>
        public DataDisplayUI() {
            InitializeComponent();
            InitializeComponentForVectorRight();
            this.Controls.Remove(titlePanel);
            this.Controls.Remove(vectorPanel);
            this.Controls.Remove(hrSplitter);
            this.Controls.Remove(scalarPanel);
            this.Controls.Remove(vtSplitter);
            this.Controls.Remove(graphPanel);
            activated = new EventHandler(Fallback);
            deactivated = new EventHandler(Fallback);
            graphVisibleChanged = new EventHandler(Fallback);
            vectorSizeChanged = new EventHandler(Fallback);
            releaseSplitter = new MethodInvoker(Fallback);
            graphVisible = listVisible = scalarVisible = graphOnly = false;
            graphMinimumHeight = 160;
            // Splitter.MinExtra limits how small the Fill control can be dragged, so the graph
            // keeps at least 170 pixels.
            hrSplitter.MinExtra = graphMinimumHeight + graphOnlyMargin;
            previewMode = false;
            vectorPosition = ListDisplayPosition.Bottom;
            vectorSizeAtBottom = Size.Empty;
            vectorSizeAtRight = Size.Empty;
        }

        public SetupTitleUI TitleUI {
            get { return titleUI; }
        }

        public GraphOutputUI GraphUI {
            get { return graphUI; }
            set { graphUI = value; }
        }

        public ListOutputUI ListUI {
            get { return listUI; }
            set { listUI = value; }
        }

        public ScalarOutputUI ScalarUI {
            get { return scalarUI; }
            set { scalarUI = value; }
        }

        /// <summary>
        /// InitializeComponent sets the graph UI's Canvas to null, so this returns null until a
        /// canvas is assigned to graphUI.
        /// </summary>
        public GraphCanvas GraphCanvas {
            get { return graphUI.Canvas; }
        }

        internal string Title {
            get { return titleUI.Text; }
            set { titleUI.Text = value; }
        }

        internal bool GraphPaneVisible {
            get { return graphVisible; }
        }

        internal bool ListPaneVisible {
            get { return listVisible; }
        }

        internal ListDisplayPosition ListDisplayPosition {
            get { return vectorPosition; }
        }

        internal Size ListSize {
            get { return vectorPanel.Size; }
        }

        internal bool ScalarPaneVisible {
            get { return scalarVisible; }
        }

        /// <summary>
        /// The setter re-lays out with the stored visibility flags. True forces the compact
        /// graph-only layout whatever those flags are, and false picks one of the eight normal
        /// layouts.
        /// </summary>
        internal bool GraphOnly {
            get { return graphOnly; }
            set { LayoutPanes(value); }
        }

        internal int GraphMinimumHeight {
            get { return graphMinimumHeight; }
        }

        public void SetPreviewMode() {
            previewMode = true;
        }

        /// <summary>
        /// Sends one INPUT_MOUSE record with dwFlags 4, the left-button-up flag, with zero offsets.
        /// This releases the button at the current pointer position, which ends any splitter drag
        /// still tracking the mouse.
        /// </summary>
        public void SendMouseLeftButtonRelease() {
            INPUT[] inputs = new INPUT[1];
            inputs[0].type = 0;
            inputs[0].mi.dwFlags = 4;
            SendInput(1u, inputs, Marshal.SizeOf(inputs[0]));
        }

        /// <summary>
        /// Hooks all three splitters to the drag-tracking handlers; it pairs with
        /// ReleaseSplitterEvents and is not guarded against being called twice.
        /// </summary>
        public void AssignSplitterEvents() {
            hrSplitter.SplitterMoving += new SplitterEventHandler(Splitter_SplitterMoving);
            vtSplitter.SplitterMoving += new SplitterEventHandler(Splitter_SplitterMoving);
            rightBackwardSplitContainer.SplitterMoving += new SplitterCancelEventHandler(Splitter_SplitterMoving);
            hrSplitter.SplitterMoved += new SplitterEventHandler(Splitter_SplitterMoved);
            vtSplitter.SplitterMoved += new SplitterEventHandler(Splitter_SplitterMoved);
            rightBackwardSplitContainer.SplitterMoved += new SplitterEventHandler(Splitter_SplitterMoved);
        }

        /// <summary>
        /// Moving handlers are unhooked first so no new drag can re-arm releaseSplitter. The armed
        /// release then runs, if any, and is reset before the moved handlers are removed. Removal
        /// works with fresh delegates because delegates compare equal by target and method.
        /// </summary>
        public void ReleaseSplitterEvents() {
            hrSplitter.SplitterMoving -= new SplitterEventHandler(Splitter_SplitterMoving);
            vtSplitter.SplitterMoving -= new SplitterEventHandler(Splitter_SplitterMoving);
            rightBackwardSplitContainer.SplitterMoving -= new SplitterCancelEventHandler(Splitter_SplitterMoving);
            releaseSplitter();
            releaseSplitter = new MethodInvoker(Fallback);
            hrSplitter.SplitterMoved -= new SplitterEventHandler(Splitter_SplitterMoved);
            vtSplitter.SplitterMoved -= new SplitterEventHandler(Splitter_SplitterMoved);
            rightBackwardSplitContainer.SplitterMoved -= new SplitterEventHandler(Splitter_SplitterMoved);
        }

        private void Splitter_SplitterMoving(object sender, SplitterEventArgs e) {
            releaseSplitter = new MethodInvoker(SendMouseLeftButtonRelease);
        }

        /// <summary>
        /// Overload for the SplitContainer, which reports moves with a cancellable argument; it
        /// also gives the container focus when its own splitter is dragged.
        /// </summary>
        private void Splitter_SplitterMoving(object sender, SplitterCancelEventArgs e) {
            releaseSplitter = new MethodInvoker(SendMouseLeftButtonRelease);
            if (sender == rightBackwardSplitContainer) {
                rightBackwardSplitContainer.Select();
            }
        }

        /// <summary>
        /// A completed move disarms the release so detaching or disposing later sends no input.
        /// </summary>
        private void Splitter_SplitterMoved(object sender, SplitterEventArgs e) {
            releaseSplitter = new MethodInvoker(Fallback);
        }

        /// <summary>
        /// Copies title, list and scalar display settings and all three splitter positions from
        /// another instance. The layout is applied last, with the source's visibility flags and
        /// this instance's graphOnly. Throws through Throw.ForNull when org is null.
        /// </summary>
        public void Imitate(DataDisplayUI org) {
            Throw.ForNull(org);
            Title = org.Title;
            listUI.Display.Imitate(org.listUI.Display);
            scalarUI.Display.Imitate(org.scalarUI.Display);
            hrSplitter.SplitPosition = org.hrSplitter.SplitPosition;
            vtSplitter.SplitPosition = org.vtSplitter.SplitPosition;
            rightBackwardSplitContainer.SplitterDistance = org.rightBackwardSplitContainer.SplitterDistance;
            LayoutPanes(org.GraphPaneVisible, org.ListPaneVisible, org.ScalarPaneVisible);
        }

        /// <summary>
        /// Unlike Imitate, it applies the layout first and sets splitter positions afterwards, so
        /// the positions land on splitters already docked in the new arrangement. The cursor
        /// current before the assignments is restored even if one throws.
        /// </summary>
        internal void CoerceLayout(DataDisplayUI original) {
            LayoutPanes(original.graphVisible, original.listVisible, original.scalarVisible);
            Cursor cursor = Cursor.Current;
            try {
                hrSplitter.SplitPosition = original.hrSplitter.SplitPosition;
                vtSplitter.SplitPosition = original.vtSplitter.SplitPosition;
                rightBackwardSplitContainer.SplitterDistance = original.rightBackwardSplitContainer.SplitterDistance;
            } finally {
                Cursor.Current = cursor;
            }
        }

        /// <summary>
        /// Keeps the current compact setting and changes only the pane visibility.
        /// </summary>
        internal void LayoutPanes(bool argGraphVisible, bool argListVisible, bool argScalarVisible) {
            LayoutPanes(argGraphVisible, argListVisible, argScalarVisible, graphOnly);
        }

        /// <summary>
        /// The change test runs before graphVisible is overwritten, and the event is raised only
        /// after the new layout is in place. For example, going from graph off to graph on raises
        /// GraphVisibleChanged once, while repeating the same flags raises nothing.
        /// </summary>
        private void LayoutPanes(bool argGraphVisible, bool argListVisible, bool argScalarVisible, bool graphOnly) {
            bool graphVisibilityChanged = graphVisible != argGraphVisible;
            graphVisible = argGraphVisible;
            listVisible = argListVisible;
            scalarVisible = argScalarVisible;
            LayoutPanes(graphOnly);
            if (graphVisibilityChanged) {
                graphVisibleChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Compact mode wins over the flags. Otherwise the three flags form eight combinations, and
        /// exactly one of the following tests matches.
        /// </summary>
        private void LayoutPanes(bool graphOnly) {
            this.graphOnly = graphOnly;
            if (graphOnly) {
                SetCompactLookAndFeelOfGraphUI();
                LayoutCompact();
                return;
            }
            SetNormalLookAndFeelOfGraphUI();
            if (graphVisible && !listVisible && !scalarVisible) {
                LayoutGraphOnly();
            }
            if (!graphVisible && listVisible && !scalarVisible) {
                LayoutListOnly();
            }
            if (!graphVisible && !listVisible && scalarVisible) {
                LayoutScalarOnly();
            }
            if (graphVisible && listVisible && !scalarVisible) {
                LayoutGraphAndList();
            }
            if (graphVisible && !listVisible && scalarVisible) {
                LayoutGraphAndScalar();
            }
            if (!graphVisible && listVisible && scalarVisible) {
                LayoutListAndScalar();
            }
            if (graphVisible && listVisible && scalarVisible) {
                LayoutFull();
            }
            if (!graphVisible && !listVisible && !scalarVisible) {
                LayoutNone();
            }
        }

        /// <summary>
        /// The property button stays as it is in preview mode.
        /// </summary>
        private void SetCompactLookAndFeelOfGraphUI() {
            graphUI.BannerLabel.Hide();
            if (!previewMode) {
                graphUI.PropertyButton.Hide();
            }
        }

        private void SetNormalLookAndFeelOfGraphUI() {
            graphUI.BannerLabel.Show();
            if (!previewMode) {
                graphUI.PropertyButton.Show();
            }
        }

        /// <summary>
        /// Each layout routine suspends layout, strips every pane, sets Dock values and re-adds the
        /// panes. Docking is resolved from the last-added control back to the first, so the title,
        /// added last, claims the top strip and the Fill pane, added first, takes what remains.
        /// </summary>
        private void LayoutGraphOnly() {
            if (!IsLayoutGraphOnly()) {
                this.SuspendLayout();
                RemoveAllDisplayElements();
                graphPanel.Dock = DockStyle.Fill;
                titlePanel.Dock = DockStyle.Top;
                this.Controls.Add(graphPanel);
                this.Controls.Add(titlePanel);
                this.ResumeLayout();
            }
        }

        private void LayoutListOnly() {
            if (!IsLayoutListOnly()) {
                this.SuspendLayout();
                RemoveAllDisplayElements();
                vectorPanel.Dock = DockStyle.Fill;
                titlePanel.Dock = DockStyle.Top;
                this.Controls.Add(vectorPanel);
                this.Controls.Add(titlePanel);
                this.ResumeLayout();
            }
        }

        private void LayoutScalarOnly() {
            if (!IsLayoutScalarOnly()) {
                this.SuspendLayout();
                RemoveAllDisplayElements();
                scalarPanel.Dock = DockStyle.Fill;
                titlePanel.Dock = DockStyle.Top;
                this.Controls.Add(scalarPanel);
                this.Controls.Add(titlePanel);
                this.ResumeLayout();
            }
        }

        private void LayoutGraphAndList() {
            if (!IsLayoutGraphAndList()) {
                this.SuspendLayout();
                RemoveAllDisplayElements();
                if (vectorPosition == ListDisplayPosition.Bottom) {
                    graphPanel.Dock = DockStyle.Fill;
                    hrSplitter.Dock = DockStyle.Bottom;
                    vectorPanel.Dock = DockStyle.Bottom;
                    titlePanel.Dock = DockStyle.Top;
                    // The stored bottom height is used when set, otherwise the 100-pixel default;
                    // the width comes from bottom docking.
                    vectorPanel.Height = vectorSizeAtBottom.IsEmpty ? defaultVectorSizeAtBottom.Height : vectorSizeAtBottom.Height;
                    this.Controls.Add(graphPanel);
                    this.Controls.Add(hrSplitter);
                    this.Controls.Add(vectorPanel);
                    this.Controls.Add(titlePanel);
                } else {
                    graphPanel.Dock = DockStyle.Fill;
                    vtSplitter.Dock = DockStyle.Right;
                    vectorPanel.Dock = DockStyle.Right;
                    titlePanel.Dock = DockStyle.Top;
                    // Right docking takes only the width, from the stored size or the 210-pixel
                    // default.
                    vectorPanel.Width = vectorSizeAtRight.IsEmpty ? defaultVectorSizeAtRight.Width : vectorSizeAtRight.Width;
                    this.Controls.Add(graphPanel);
                    this.Controls.Add(vtSplitter);
                    this.Controls.Add(vectorPanel);
                    this.Controls.Add(titlePanel);
                }
                this.ResumeLayout();
            }
        }

        private void LayoutGraphAndScalar() {
            if (!IsLayoutGraphAndScalar()) {
                this.SuspendLayout();
                RemoveAllDisplayElements();
                graphPanel.Dock = DockStyle.Fill;
                vtSplitter.Dock = DockStyle.Right;
                scalarPanel.Dock = DockStyle.Right;
                titlePanel.Dock = DockStyle.Top;
                this.Controls.Add(graphPanel);
                this.Controls.Add(vtSplitter);
                this.Controls.Add(scalarPanel);
                this.Controls.Add(titlePanel);
                this.ResumeLayout();
            }
        }

        /// <summary>
        /// With the list at the bottom, the scalar pane fills the space above it; with the list on
        /// the right, the scalar pane docks left and the list fills the rest.
        /// </summary>
        private void LayoutListAndScalar() {
            if (!IsLayoutListAndScalar()) {
                this.SuspendLayout();
                RemoveAllDisplayElements();
                if (vectorPosition == ListDisplayPosition.Bottom) {
                    scalarPanel.Dock = DockStyle.Fill;
                    hrSplitter.Dock = DockStyle.Bottom;
                    vectorPanel.Dock = DockStyle.Bottom;
                    titlePanel.Dock = DockStyle.Top;
                    vectorPanel.Height = vectorSizeAtBottom.IsEmpty ? defaultVectorSizeAtBottom.Height : vectorSizeAtBottom.Height;
                    this.Controls.Add(scalarPanel);
                    this.Controls.Add(hrSplitter);
                    this.Controls.Add(vectorPanel);
                    this.Controls.Add(titlePanel);
                } else {
                    vectorPanel.Dock = DockStyle.Fill;
                    vtSplitter.Dock = DockStyle.Left;
                    scalarPanel.Dock = DockStyle.Left;
                    titlePanel.Dock = DockStyle.Top;
                    this.Controls.Add(vectorPanel);
                    this.Controls.Add(vtSplitter);
                    this.Controls.Add(scalarPanel);
                    this.Controls.Add(titlePanel);
                }
                this.ResumeLayout();
            }
        }

        private void LayoutFull() {
            if (!IsLayoutFull()) {
                this.SuspendLayout();
                RemoveAllDisplayElements();
                // Bottom variant: the list spans the width under hrSplitter, and graph and scalar
                // share the area above, with vtSplitter between them.
                if (vectorPosition == ListDisplayPosition.Bottom) {
                    graphPanel.Dock = DockStyle.Fill;
                    vtSplitter.Dock = DockStyle.Right;
                    scalarPanel.Dock = DockStyle.Right;
                    hrSplitter.Dock = DockStyle.Bottom;
                    vectorPanel.Dock = DockStyle.Bottom;
                    titlePanel.Dock = DockStyle.Top;
                    vectorPanel.Height = vectorSizeAtBottom.IsEmpty ? defaultVectorSizeAtBottom.Height : vectorSizeAtBottom.Height;
                    this.Controls.Add(graphPanel);
                    this.Controls.Add(vtSplitter);
                    this.Controls.Add(scalarPanel);
                    this.Controls.Add(hrSplitter);
                    this.Controls.Add(vectorPanel);
                    this.Controls.Add(titlePanel);
                } else {
                    // Right variant: the scalar and list panes fill their SplitContainer halves,
                    // and the container docks right beside the graph.
                    graphPanel.Dock = DockStyle.Fill;
                    vtSplitter.Dock = DockStyle.Right;
                    scalarPanel.Dock = DockStyle.Fill;
                    vectorPanel.Dock = DockStyle.Fill;
                    titlePanel.Dock = DockStyle.Top;
                    rightBackwardSplitContainer.Dock = DockStyle.Right;
                    this.Controls.Add(graphPanel);
                    this.Controls.Add(vtSplitter);
                    // Resizes the container so Panel2 gets the wanted list width. Starting from
                    // 410 wide, distance 205 and splitter 8, Panel2 is 197; the 210 default gives
                    // shrink -13 and width 423. Resizing can move the splitter, so the saved
                    // distance is reapplied and Panel1 stays at 205.
                    int distance = rightBackwardSplitContainer.SplitterDistance;
                    int shrink = rightBackwardSplitContainer.Panel2.Width - (vectorSizeAtRight.IsEmpty ? defaultVectorSizeAtRight.Width : vectorSizeAtRight.Width);
                    rightBackwardSplitContainer.Width = rightBackwardSplitContainer.Width - shrink;
                    rightBackwardSplitContainer.SplitterDistance = distance;
                    rightBackwardSplitContainer.Panel1.Controls.Add(scalarPanel);
                    rightBackwardSplitContainer.Panel2.Controls.Add(vectorPanel);
                    this.Controls.Add(rightBackwardSplitContainer);
                    this.Controls.Add(titlePanel);
                }
                this.ResumeLayout();
            }
        }

        /// <summary>
        /// No title and no splitters; the graph alone fills the control.
        /// </summary>
        private void LayoutCompact() {
            if (!IsLayoutCompact()) {
                this.SuspendLayout();
                RemoveAllDisplayElements();
                graphPanel.Dock = DockStyle.Fill;
                this.Controls.Add(graphPanel);
                this.ResumeLayout();
            }
        }

        private void LayoutNone() {
            if (!IsLayoutNone()) {
                this.SuspendLayout();
                RemoveAllDisplayElements();
                titlePanel.Dock = DockStyle.Top;
                this.Controls.Add(titlePanel);
                this.ResumeLayout();
            }
        }

        /// <summary>
        /// The IsLayout checks compare the current Controls collection with the target shape, using
        /// control count, membership and Dock values, so an unchanged layout is left as it is.
        /// </summary>
        private bool IsLayoutGraphOnly() {
            return this.Controls.Count == 2
                && this.Controls.Contains(graphPanel)
                && this.Controls.Contains(titlePanel)
                && graphPanel.Dock == DockStyle.Fill
                && titlePanel.Dock == DockStyle.Top;
        }

        private bool IsLayoutListOnly() {
            return this.Controls.Count == 2
                && this.Controls.Contains(vectorPanel)
                && this.Controls.Contains(titlePanel)
                && vectorPanel.Dock == DockStyle.Fill
                && titlePanel.Dock == DockStyle.Top;
        }

        private bool IsLayoutScalarOnly() {
            return this.Controls.Count == 2
                && this.Controls.Contains(scalarPanel)
                && this.Controls.Contains(titlePanel)
                && scalarPanel.Dock == DockStyle.Fill
                && titlePanel.Dock == DockStyle.Top;
        }

        /// <summary>
        /// The list variants also require vectorPanel.Size to equal the stored size. While the
        /// stored size is Size.Empty that comparison fails, so the layout is rebuilt on every call.
        /// </summary>
        private bool IsLayoutGraphAndList() {
            if (vectorPosition == ListDisplayPosition.Bottom) {
                return this.Controls.Count == 4
                    && this.Controls.Contains(graphPanel)
                    && this.Controls.Contains(hrSplitter)
                    && this.Controls.Contains(vectorPanel)
                    && this.Controls.Contains(titlePanel)
                    && graphPanel.Dock == DockStyle.Fill
                    && hrSplitter.Dock == DockStyle.Bottom
                    && vectorPanel.Dock == DockStyle.Bottom
                    && titlePanel.Dock == DockStyle.Top
                    && vectorSizeAtBottom.Equals(vectorPanel.Size);
            }
            return this.Controls.Count == 4
                && this.Controls.Contains(graphPanel)
                && this.Controls.Contains(vtSplitter)
                && this.Controls.Contains(vectorPanel)
                && this.Controls.Contains(titlePanel)
                && graphPanel.Dock == DockStyle.Fill
                && vtSplitter.Dock == DockStyle.Right
                && vectorPanel.Dock == DockStyle.Right
                && titlePanel.Dock == DockStyle.Top
                && vectorSizeAtRight.Equals(vectorPanel.Size);
        }

        private bool IsLayoutGraphAndScalar() {
            return this.Controls.Count == 4
                && this.Controls.Contains(graphPanel)
                && this.Controls.Contains(vtSplitter)
                && this.Controls.Contains(scalarPanel)
                && this.Controls.Contains(titlePanel)
                && graphPanel.Dock == DockStyle.Fill
                && vtSplitter.Dock == DockStyle.Right
                && scalarPanel.Dock == DockStyle.Right
                && titlePanel.Dock == DockStyle.Top;
        }

        private bool IsLayoutListAndScalar() {
            if (vectorPosition == ListDisplayPosition.Bottom) {
                return this.Controls.Count == 4
                    && this.Controls.Contains(scalarPanel)
                    && this.Controls.Contains(hrSplitter)
                    && this.Controls.Contains(vectorPanel)
                    && this.Controls.Contains(titlePanel)
                    && scalarPanel.Dock == DockStyle.Fill
                    && hrSplitter.Dock == DockStyle.Bottom
                    && vectorPanel.Dock == DockStyle.Bottom
                    && vectorSizeAtBottom.Equals(vectorPanel.Size);
            }
            return this.Controls.Count == 4
                && this.Controls.Contains(scalarPanel)
                && this.Controls.Contains(vtSplitter)
                && this.Controls.Contains(vectorPanel)
                && this.Controls.Contains(titlePanel)
                && scalarPanel.Dock == DockStyle.Left
                && vtSplitter.Dock == DockStyle.Left
                && vectorPanel.Dock == DockStyle.Fill;
        }

        /// <summary>
        /// The full layout is recognised mainly by whether the SplitContainer is hosted, plus the
        /// stored list size, rather than by each pane's Dock value.
        /// </summary>
        private bool IsLayoutFull() {
            if (vectorPosition == ListDisplayPosition.Bottom) {
                return this.Controls.Count == 6
                    && !this.Controls.Contains(rightBackwardSplitContainer)
                    && vectorSizeAtBottom.Equals(vectorPanel.Size);
            }
            return this.Controls.Count == 5
                && this.Controls.Contains(rightBackwardSplitContainer)
                && vectorSizeAtRight.Equals(vectorPanel.Size);
        }

        private bool IsLayoutCompact() {
            return this.Controls.Count == 1
                && this.Controls.Contains(graphPanel)
                && graphPanel.Dock == DockStyle.Fill;
        }

        private bool IsLayoutNone() {
            return this.Controls.Count == 1
                && this.Controls.Contains(titlePanel)
                && titlePanel.Dock == DockStyle.Top;
        }

        /// <summary>
        /// Removes every pane from both this control and the SplitContainer halves, because a panel
        /// can sit in either depending on the previous layout. Removing a control that is absent
        /// has no effect.
        /// </summary>
        private void RemoveAllDisplayElements() {
            this.Controls.Remove(graphPanel);
            this.Controls.Remove(vectorPanel);
            this.Controls.Remove(scalarPanel);
            this.Controls.Remove(hrSplitter);
            this.Controls.Remove(vtSplitter);
            this.Controls.Remove(titlePanel);
            rightBackwardSplitContainer.Panel1.Controls.Remove(scalarPanel);
            rightBackwardSplitContainer.Panel2.Controls.Remove(vectorPanel);
            this.Controls.Remove(rightBackwardSplitContainer);
        }

        /// <summary>
        /// Stores the list position and sizes, then rebuilds with the current visibility flags.
        /// Pass Size.Empty for a position to use its default size.
        /// </summary>
        public void RefreshListLayout(ListDisplayPosition pos, Size sizeAtBottom, Size sizeAtRight) {
            vectorPosition = pos;
            vectorSizeAtBottom = sizeAtBottom;
            vectorSizeAtRight = sizeAtRight;
            LayoutPanes(graphVisible, listVisible, scalarVisible);
        }

        /// <summary>
        /// Created in code rather than in InitializeComponent and never added in the constructor.
        /// Its 410 width, 205 distance and 8-pixel splitter are the starting values LayoutFull
        /// adjusts.
        /// </summary>
        private void InitializeComponentForVectorRight() {
            rightBackwardSplitContainer = new SplitContainer();
            rightBackwardSplitContainer.BackColor = SystemColors.Control;
            rightBackwardSplitContainer.Dock = DockStyle.Right;
            rightBackwardSplitContainer.Name = "rightBackwardSplitContainer";
            rightBackwardSplitContainer.Size = new Size(410, 454);
            rightBackwardSplitContainer.SplitterDistance = 205;
            rightBackwardSplitContainer.SplitterWidth = 8;
            rightBackwardSplitContainer.TabStop = false;
        }

        public event EventHandler Activated {
            add { activated += value; }
            remove { activated -= value; }
        }

        /// <summary>
        /// The backing delegate always contains Fallback, so raising is safe even with no external
        /// subscribers.
        /// </summary>
        protected void OnActivated(EventArgs e) {
            activated(this, e);
        }

        public event EventHandler Deactivated {
            add { deactivated += value; }
            remove { deactivated -= value; }
        }

        protected void OnDeactivated(EventArgs e) {
            deactivated(this, e);
        }

        public event EventHandler GraphVisibleChanged {
            add { graphVisibleChanged += value; }
            remove { graphVisibleChanged -= value; }
        }

        /// <summary>
        /// Raised from vectorPanel's Resize handler, which InitializeComponent wires, whenever the
        /// list pane changes size for any reason, including relayout.
        /// </summary>
        public event EventHandler ListSizeChanged {
            add { vectorSizeChanged += value; }
            remove { vectorSizeChanged -= value; }
        }

        private void vectorPanel_Resize(object sender, EventArgs e) {
            vectorSizeChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Only non-Fill scalar panes are resized. In the scalar-only layout, with the list at the
        /// bottom next to scalar, or inside the right-side split container, the scalar pane is Fill
        /// and nothing changes.
        /// </summary>
        public void ResetParameterPanelSizeToDefault() {
            if (scalarPanel.Dock != DockStyle.Fill) {
                scalarPanel.Size = defaultParameterSize;
            }
        }

        /// <summary>
        /// Fires any armed mouse release before disposal so a drag in progress does not outlive the
        /// control. It then resets the delegate so a second Dispose sends nothing.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                releaseSplitter();
                releaseSplitter = new MethodInvoker(Fallback);
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-style setup that creates the panes and child UIs and docks them all at once.
        /// The constructor removes them again right away, so the sizes and locations here matter
        /// only as initial values.
        /// </summary>
        private void InitializeComponent() {
            this.titlePanel = new Panel();
            this.vectorPanel = new Panel();
            this.hrSplitter = new Splitter();
            this.scalarPanel = new Panel();
            this.vtSplitter = new Splitter();
            this.graphPanel = new Panel();
            this.graphUI = new GraphOutputUI();
            this.scalarUI = new ScalarOutputUI();
            this.listUI = new ListOutputUI();
            this.titleUI = new SetupTitleUI();
            this.titlePanel.SuspendLayout();
            this.vectorPanel.SuspendLayout();
            this.scalarPanel.SuspendLayout();
            this.graphPanel.SuspendLayout();
            this.SuspendLayout();
            //
            // titlePanel
            //
            this.titlePanel.BorderStyle = BorderStyle.Fixed3D;
            this.titlePanel.Controls.Add(this.titleUI);
            this.titlePanel.Dock = DockStyle.Top;
            this.titlePanel.Location = new Point(0, 0);
            this.titlePanel.Name = "titlePanel";
            this.titlePanel.Size = new Size(800, 38);
            this.titlePanel.TabIndex = 0;
            //
            // vectorPanel
            //
            this.vectorPanel.BorderStyle = BorderStyle.Fixed3D;
            this.vectorPanel.Controls.Add(this.listUI);
            this.vectorPanel.Dock = DockStyle.Bottom;
            this.vectorPanel.Location = new Point(0, 500);
            this.vectorPanel.Name = "vectorPanel";
            this.vectorPanel.Size = new Size(800, 100);
            this.vectorPanel.TabIndex = 1;
            this.vectorPanel.Resize += new EventHandler(this.vectorPanel_Resize);
            //
            // hrSplitter
            //
            this.hrSplitter.Dock = DockStyle.Bottom;
            this.hrSplitter.Location = new Point(0, 492);
            this.hrSplitter.Name = "hrSplitter";
            this.hrSplitter.Size = new Size(800, 8);
            this.hrSplitter.TabIndex = 2;
            this.hrSplitter.TabStop = false;
            //
            // scalarPanel
            //
            this.scalarPanel.BorderStyle = BorderStyle.Fixed3D;
            this.scalarPanel.Controls.Add(this.scalarUI);
            this.scalarPanel.Dock = DockStyle.Right;
            this.scalarPanel.Location = new Point(595, 38);
            this.scalarPanel.Name = "scalarPanel";
            this.scalarPanel.Size = new Size(205, 454);
            this.scalarPanel.TabIndex = 3;
            //
            // vtSplitter
            //
            this.vtSplitter.Dock = DockStyle.Right;
            this.vtSplitter.Location = new Point(587, 38);
            this.vtSplitter.Name = "vtSplitter";
            this.vtSplitter.Size = new Size(8, 454);
            this.vtSplitter.TabIndex = 4;
            this.vtSplitter.TabStop = false;
            //
            // graphPanel
            //
            this.graphPanel.BorderStyle = BorderStyle.Fixed3D;
            this.graphPanel.Controls.Add(this.graphUI);
            this.graphPanel.Dock = DockStyle.Fill;
            this.graphPanel.Location = new Point(0, 38);
            this.graphPanel.Name = "graphPanel";
            this.graphPanel.Size = new Size(587, 454);
            this.graphPanel.TabIndex = 5;
            //
            // graphUI
            //
            this.graphUI.Canvas = null;
            this.graphUI.Dock = DockStyle.Fill;
            this.graphUI.Location = new Point(0, 0);
            this.graphUI.Name = "graphUI";
            this.graphUI.Size = new Size(583, 450);
            this.graphUI.TabIndex = 0;
            //
            // scalarUI
            //
            this.scalarUI.Dock = DockStyle.Fill;
            this.scalarUI.Location = new Point(0, 0);
            this.scalarUI.Name = "scalarUI";
            this.scalarUI.Size = new Size(201, 450);
            this.scalarUI.TabIndex = 0;
            //
            // listUI
            //
            this.listUI.Dock = DockStyle.Fill;
            this.listUI.ForeColor = Color.FromArgb(0, 0, 1);
            this.listUI.Location = new Point(0, 0);
            this.listUI.Name = "listUI";
            this.listUI.Size = new Size(796, 96);
            this.listUI.TabIndex = 0;
            //
            // titleUI
            //
            this.titleUI.Dock = DockStyle.Fill;
            this.titleUI.Location = new Point(0, 0);
            this.titleUI.Name = "titleUI";
            this.titleUI.PinButtonPushed = false;
            this.titleUI.Size = new Size(796, 34);
            this.titleUI.TabIndex = 0;
            //
            // DataDisplayUI
            //
            this.Controls.Add(this.graphPanel);
            this.Controls.Add(this.vtSplitter);
            this.Controls.Add(this.scalarPanel);
            this.Controls.Add(this.hrSplitter);
            this.Controls.Add(this.vectorPanel);
            this.Controls.Add(this.titlePanel);
            this.Name = "DataDisplayUI";
            this.Size = new Size(800, 600);
            this.titlePanel.ResumeLayout(false);
            this.vectorPanel.ResumeLayout(false);
            this.scalarPanel.ResumeLayout(false);
            this.graphPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}

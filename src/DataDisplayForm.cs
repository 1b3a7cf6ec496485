using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Agilent.BELDEREX.DataModels;
using Agilent.BELDEREX.GuiModels;
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;

namespace Agilent.BELDEREX.Analysis.Operation
{
	/// <summary>
	/// Window of a data display: a main menu and a tool bar over the body UI (title strip, graph,
	/// list and parameter panes) of an AnalysisCoordinator. It owns the command dispatcher, the
	/// print coordinator and the rotary knob; every menu item and tool bar button calls one
	/// command of the dispatcher, and the form's keys go to the dispatcher's key handler.
	/// Closing the window only hides it and raises Unvisualized; the owner decides whether to
	/// dispose it.
	/// </summary>
	public class DataDisplayForm : AutoForm
	{
		/// <summary>
		/// The buttons of the tool bar.
		/// </summary>
		public enum ButtonId
		{
			Print,
			GraphCopy,
			SaveImage,
			DisplaySetup,
			ZoomIn,
			ZoomOut,
			UndoScaling,
			RedoScaling,
			AutoScale,
			CancelScale,
		}

		private const string DefaultWindowTitle = "Data Display";

		/// <summary>
		/// Outer size of a window in its default layout, and the size the stacking layout gives
		/// every window.
		/// </summary>
		private static readonly Size defaultFormSize = new Size(820, 680);

		/// <summary>
		/// Smallest client area left to the body UI: the title strip plus the graph's minimum
		/// height, and a narrow graph.
		/// </summary>
		private static readonly Size minimumBodySize = new Size(320, 200);

		private static readonly Size toolBarImageSize = new Size(16, 16);

		/// <summary>
		/// Message that turns the redrawing of a window off (wParam 0) and on again (wParam 1).
		/// </summary>
		protected const int WM_SETREDRAW = 0x000B;

		[DllImport("user32.dll")]
		protected static extern IntPtr SendMessage(IntPtr hWnd, int msg, int wParam, int lParam);

		protected DataDisplayUI bodyUI;
		protected UICommandDispatcher dispatcher;
		protected DataDisplayPrintCoordinator printing;
		protected AnalysisCoordinator coordinator;
		protected ToolStripContainer toolStripContainer;
		protected ToolStrip toolBar;
		/// <summary>
		/// Title of the shown result without the window caption's suffix; never null.
		/// </summary>
		protected string title;

		private TogglingRotaryKnob knob;
		private EventHandler unvisualized;
		private DataDisplayMode displayMode;
		private bool transparent;
		private Bitmap printImage;
		private Bitmap blankImage;
		private int suiteSettingDepth;
		/// <summary>
		/// Set from the reader's thread while data is read; read on the UI thread when the
		/// menus open.
		/// </summary>
		private volatile bool dataSeeking;
		private bool zoomToRectValid;
		private bool undoScalingValid;
		private bool redoScalingValid;
		private Dictionary<ButtonId, ToolStripButton> toolBarButtons;

		private IContainer components;
		private MainMenu mainMenu;
		private MenuItem menuItem_File;
		private MenuItem menuItem_FileRemoveTestResult;
		private MenuItem menuItem_FileClose;
		private MenuItem menuItem_Edit;
		private MenuItem menuItem_EditAnnotationAdd;
		private MenuItem menuItem_EditAnnotationsVisible;
		private MenuItem menuItem_EditPointerAdd;
		private MenuItem menuItem_EditPointersVisible;
		private MenuItem menuItem_View;
		private MenuItem menuItem_ViewGraph;
		private MenuItem menuItem_ViewList;
		private MenuItem menuItem_ViewScalar;
		private MenuItem menuItem_ViewLegend;
		private MenuItem menuItem_ViewLineInfo;
		private MenuItem menuItem_ViewVar2Labels;
		private MenuItem menuItem_ViewVar2LabelsHide;
		private MenuItem menuItem_ViewOverwrite;
		private MenuItem menuItem_ViewAppend;
		private MenuItem menuItem_Graph;
		private MenuItem menuItem_GraphZoomToRect;
		private MenuItem menuItem_GraphZoomAllYAxes;
		private MenuItem menuItem_GraphUndoScaling;
		private MenuItem menuItem_GraphRedoScaling;
		private MenuItem menuItem_GraphRuntimeAutoScale;
		private MenuItem menuItem_GraphRuntimeAutoScaleX;
		private MenuItem[] menuItem_GraphRuntimeAutoScaleY;
		private MenuItem[] menuItem_GraphActiveYAxis;
		private MenuItem menuItem_GraphMarker;
		private MenuItem menuItem_GraphMarkerInterpolation;
		private MenuItem menuItem_GraphCursor;
		private MenuItem menuItem_GraphLine1;
		private MenuItem menuItem_GraphLine2;
		private MenuItem menuItem_GraphLine1Fix;
		private MenuItem menuItem_GraphLine2Fix;
		private MenuItem menuItem_GraphActiveLine1;
		private MenuItem menuItem_GraphActiveLine2;
		private MenuItem menuItem_GraphLineType;
		private MenuItem menuItem_GraphAdjustGradient;
		private MenuItem menuItem_GraphAxes;
		private MenuItem menuItem_Window;

		private static void Fallback(object sender, EventArgs e) {}

		/// <summary>
		/// The dispatcher is bound to this form, its knob and its print coordinator here, so the
		/// menu and the keys work before any coordinator is set; commands that need one do nothing
		/// until then.
		/// </summary>
		public DataDisplayForm()
			: base()
		{
			this.title = string.Empty;
			this.unvisualized = new EventHandler(Fallback);
			this.displayMode = DataDisplayMode.Overwrite;
			this.transparent = false;
			this.printImage = null;
			this.suiteSettingDepth = 0;
			this.dataSeeking = false;
			this.zoomToRectValid = true;
			this.undoScalingValid = false;
			this.redoScalingValid = false;

			this.knob = new TogglingRotaryKnob(this);
			this.printing = new DataDisplayPrintCoordinator();
			this.printing.AddRangeHandling(PrintRange.Whole, new PrintPageEventHandler(this.PrintWholeImage));
			this.dispatcher = new UICommandDispatcher();
			this.dispatcher.SetPrinting(this.printing);

			InitializeComponent();
			InitializeMainMenu();
			InitializeToolBar();

			this.dispatcher.SetForm(this);
			this.Text = DefaultWindowTitle;
			this.printing.SetDocumentName(this.title);
		}

		#region properties

		public UICommandDispatcher Dispatcher
		{
			get { return this.dispatcher; }
		}

		public DataDisplayPrintCoordinator Printing
		{
			get { return this.printing; }
		}

		/// <summary>
		/// The knob passes its events on only while this form is active.
		/// </summary>
		public TogglingRotaryKnob Knob
		{
			get { return this.knob; }
		}

		/// <summary>
		/// Setting a coordinator mounts its UI as the body, routes the dispatcher's commands to it
		/// and follows its reading and setup events; null takes the body away again.
		/// </summary>
		public AnalysisCoordinator Coordinator
		{
			get { return this.coordinator; }
			set { SetCoordinator(value); }
		}

		public string Title
		{
			get { return this.title; }
		}

		/// <summary>
		/// See-through mode used when windows are overlaid: the plot area of the graph is drawn in
		/// the graph's transparent colour, and that colour becomes the window's transparency key.
		/// </summary>
		public bool Transparent
		{
			get { return this.transparent; }
			set
			{
				this.transparent = value;
				GraphCanvas canvas = (this.coordinator != null) ? this.coordinator.UI.GraphCanvas : null;
				if (canvas != null)
				{
					canvas.Transparency = value;
				}
				this.TransparencyKey = (value && canvas != null) ? canvas.TransparentColor : Color.Empty;
			}
		}

		/// <summary>
		/// Outer size of a window in the default layout.
		/// </summary>
		public static Size FormSize
		{
			get { return defaultFormSize; }
		}

		/// <summary>
		/// Raised when the user closed the window: it is hidden, not disposed.
		/// </summary>
		public event EventHandler Unvisualized
		{
			add { this.unvisualized += value; }
			remove { this.unvisualized -= value; }
		}

		#endregion

		#region methods for the owner

		public void SetMessenger(IMessenger value)
		{
			this.dispatcher.SetMessenger(value);
		}

		/// <summary>
		/// Asks the dispatcher to switch the display mode (true for Overwrite); the mode shown in
		/// the View menu changes only when the display took it.
		/// </summary>
		public void ToggleDisplayMode(DataDisplayMode value)
		{
			if (this.dispatcher.DisplayModeToggle(value == DataDisplayMode.Overwrite))
			{
				this.displayMode = value;
			}
		}

		/// <summary>
		/// Brackets a change of the shown results. Nested calls are counted; while any is open the
		/// main menu and the tool bar are disabled, so no command runs on a half-changed display
		/// (the owner may pump messages while it waits for the reader).
		/// </summary>
		public void BeginSetSuite()
		{
			if (this.suiteSettingDepth++ == 0)
			{
				RunOnUIThread(new MethodInvoker(this.DisableCommands));
			}
		}

		public void EndSetSuite()
		{
			if (this.suiteSettingDepth > 0 && --this.suiteSettingDepth == 0)
			{
				RunOnUIThread(new MethodInvoker(this.EnableCommands));
			}
		}

		/// <summary>
		/// Gives the dispatcher the run-time auto-scale state of a new result without applying
		/// it; the Graph menu shows it when it opens next.
		/// </summary>
		public void SetRunTimeAutoScaleState(bool x, bool[] y)
		{
			this.dispatcher.SetRunTimeAutoScaleState(x, y);
		}

		public void SetRuntimeAutoScaleMenuEnabled(bool value)
		{
			this.menuItem_GraphRuntimeAutoScale.Enabled = value;
		}

		/// <summary>
		/// Window arrangement commands are locked while the windows are being arranged.
		/// </summary>
		public void DeactivateWindowMenu()
		{
			foreach (MenuItem item in this.menuItem_Window.MenuItems)
			{
				item.Enabled = false;
			}
		}

		public void ActivateWindowMenu()
		{
			foreach (MenuItem item in this.menuItem_Window.MenuItems)
			{
				item.Enabled = true;
			}
		}

		/// <summary>
		/// Takes bounds, tool bar visibility, pane arrangement and splitter positions from
		/// original, so that the plot areas of both windows coincide.
		/// </summary>
		public void CoerceLayout(DataDisplayForm original)
		{
			Throw.ForNull(original);
			if (original == this)
			{
				return;
			}

			this.WindowState = FormWindowState.Normal;
			this.Bounds = original.Bounds;
			this.toolBar.Visible = original.toolBar.Visible;
			if (this.bodyUI != null && original.bodyUI != null)
			{
				this.bodyUI.CoerceLayout(original.bodyUI);
			}
		}

		/// <summary>
		/// Keeps a picture of the whole result (title, graph, list and parameters) for printing
		/// with the Whole range; without a body there is nothing to print. A shown window is taken
		/// from the screen, as the user sees it, once it is in front; a hidden one is drawn control
		/// by control.
		/// </summary>
		public void PreparePrintImage()
		{
			if (this.printImage != null)
			{
				this.printImage.Dispose();
				this.printImage = null;
			}
			if (this.bodyUI == null || this.bodyUI.Width <= 0 || this.bodyUI.Height <= 0)
			{
				return;
			}

			Bitmap image = new Bitmap(this.bodyUI.Width, this.bodyUI.Height);
			using (Graphics graphics = Graphics.FromImage(image))
			{
				if (this.Visible && this.WindowState != FormWindowState.Minimized)
				{
					// The window is brought to the front, so that a display covered by another is
					// taken as itself; a dialog just closed over the window leaves its picture on
					// the screen until the window and its controls have painted again.
					this.BringToFront();
					this.Refresh();
					Application.DoEvents();
					graphics.CopyFromScreen(this.bodyUI.PointToScreen(Point.Empty), Point.Empty, image.Size);
				}
				else
				{
					DrawControl(this.bodyUI, graphics, Point.Empty);
				}
			}
			this.printImage = image;
		}

		/// <summary>
		/// Shows the panes the shown result has content for, among those the default preference
		/// shows.
		/// </summary>
		public void ResetLayoutPaneToDefault()
		{
			bool graphVisible, listVisible, scalarVisible;
			if (GetPaneVisibilityBySetup(out graphVisible, out listVisible, out scalarVisible))
			{
				OperatePaneLayout(graphVisible, listVisible, scalarVisible);
			}
		}

		public void ResetFormSizeToDefault()
		{
			if (this.WindowState != FormWindowState.Normal)
			{
				this.WindowState = FormWindowState.Normal;
			}
			this.Size = FormSize;
		}

		/// <summary>
		/// Puts the tool bar back on top and shows it, and moves the tool strips of the
		/// container's side panels back to its top panel in one row.
		/// </summary>
		public void ResetMenuToolStripsLocationToDefault()
		{
			this.toolBar.Dock = DockStyle.Top;
			this.toolBar.Visible = true;

			ToolStripPanel[] sidePanels = new ToolStripPanel[] {
				this.toolStripContainer.LeftToolStripPanel,
				this.toolStripContainer.RightToolStripPanel,
				this.toolStripContainer.BottomToolStripPanel };
			List<ToolStrip> strips = new List<ToolStrip>();
			foreach (ToolStripPanel panel in sidePanels)
			{
				foreach (Control control in panel.Controls)
				{
					ToolStrip strip = control as ToolStrip;
					if (strip != null)
					{
						strips.Add(strip);
					}
				}
			}
			ToolStripPanel top = this.toolStripContainer.TopToolStripPanel;
			foreach (ToolStrip strip in strips)
			{
				strip.Visible = true;
				top.Join(strip, 0);
			}
		}

		public void ToggleGraphPaneVisibility()
		{
			if (this.bodyUI == null)
			{
				return;
			}
			OperatePaneLayout(!this.bodyUI.GraphPaneVisible, this.bodyUI.ListPaneVisible, this.bodyUI.ScalarPaneVisible);
		}

		public void ToggleListPaneVisibility()
		{
			if (this.bodyUI == null)
			{
				return;
			}
			OperatePaneLayout(this.bodyUI.GraphPaneVisible, !this.bodyUI.ListPaneVisible, this.bodyUI.ScalarPaneVisible);
		}

		public void ToggleScalarPaneVisibility()
		{
			if (this.bodyUI == null)
			{
				return;
			}
			OperatePaneLayout(this.bodyUI.GraphPaneVisible, this.bodyUI.ListPaneVisible, !this.bodyUI.ScalarPaneVisible);
		}

		#endregion

		#region body UI and panes

		/// <summary>
		/// Mounts value under the tool bar and wires it to the dispatcher.
		/// </summary>
		protected virtual void SetBodyUI(DataDisplayUI value)
		{
			Throw.ForNull(value);
			this.bodyUI = value;
			this.bodyUI.Dock = DockStyle.Fill;
			this.toolStripContainer.ContentPanel.Controls.Add(this.bodyUI);
			AssignBodyUIEvents();
		}

		protected virtual void RemoveBodyUI()
		{
			if (this.bodyUI != null)
			{
				RemoveBodyUIEvents();
				Control parent = this.bodyUI.Parent;
				if (parent != null)
				{
					parent.Controls.Remove(this.bodyUI);
				}
				this.bodyUI = null;
			}
		}

		/// <summary>
		/// Connects the body's own buttons: the preference menus of the graph and the list, the
		/// title strip's close button (closes the shown result) and the splitters.
		/// </summary>
		protected void AssignBodyUIEvents()
		{
			GraphOutputUI graphUI = this.bodyUI.GraphUI;
			graphUI.EditToolStripMenuItem.Click += new EventHandler(this.GraphPreferenceEdit_Click);
			graphUI.ImportToolStripMenuItem.Click += new EventHandler(this.GraphPreferenceImport_Click);
			graphUI.ExportToolStripMenuItem.Click += new EventHandler(this.GraphPreferenceExport_Click);
			graphUI.SaveAsDefaultToolStripMenuItem.Click += new EventHandler(this.GraphPreferenceSave_Click);
			graphUI.ResetToDefaultToolStripMenuItem.Click += new EventHandler(this.GraphPreferenceReset_Click);
			graphUI.ResetToFactoryDefaultToolStripMenuItem.Click += new EventHandler(this.GraphPreferenceFactoryReset_Click);
			this.bodyUI.ListUI.EditToolStripMenuItem.Click += new EventHandler(this.ListPreferenceEdit_Click);
			this.bodyUI.ListUI.SaveAsDefaultToolStripMenuItem.Click += new EventHandler(this.ListPreferenceSave_Click);
			this.bodyUI.TitleUI.CloseButton.Click += new EventHandler(this.TitleCloseButton_Click);
			this.bodyUI.AssignSplitterEvents();
		}

		protected void RemoveBodyUIEvents()
		{
			GraphOutputUI graphUI = this.bodyUI.GraphUI;
			graphUI.EditToolStripMenuItem.Click -= new EventHandler(this.GraphPreferenceEdit_Click);
			graphUI.ImportToolStripMenuItem.Click -= new EventHandler(this.GraphPreferenceImport_Click);
			graphUI.ExportToolStripMenuItem.Click -= new EventHandler(this.GraphPreferenceExport_Click);
			graphUI.SaveAsDefaultToolStripMenuItem.Click -= new EventHandler(this.GraphPreferenceSave_Click);
			graphUI.ResetToDefaultToolStripMenuItem.Click -= new EventHandler(this.GraphPreferenceReset_Click);
			graphUI.ResetToFactoryDefaultToolStripMenuItem.Click -= new EventHandler(this.GraphPreferenceFactoryReset_Click);
			this.bodyUI.ListUI.EditToolStripMenuItem.Click -= new EventHandler(this.ListPreferenceEdit_Click);
			this.bodyUI.ListUI.SaveAsDefaultToolStripMenuItem.Click -= new EventHandler(this.ListPreferenceSave_Click);
			this.bodyUI.TitleUI.CloseButton.Click -= new EventHandler(this.TitleCloseButton_Click);
			// Also ends a splitter drag that is still going on.
			this.bodyUI.ReleaseSplitterEvents();
		}

		/// <summary>
		/// Arranges the panes without recording it as the user's choice.
		/// </summary>
		protected void LayoutPanes(bool graphVisible, bool listVisible, bool scalarVisible)
		{
			if (this.bodyUI == null)
			{
				return;
			}
			this.bodyUI.LayoutPanes(graphVisible, listVisible, scalarVisible);
			SetMenuItem_PaneVisibility();
		}

		/// <summary>
		/// Arranges the panes as the user asked (pane toggles and the reset to default).
		/// </summary>
		protected virtual void OperatePaneLayout(bool graphVisible, bool listVisible, bool scalarVisible)
		{
			LayoutPanes(graphVisible, listVisible, scalarVisible);
		}

		/// <summary>
		/// Shows the panes that the shown result has content for (an enabled graph, list columns,
		/// parameters) and that the default preference shows.
		/// </summary>
		protected void LayoutPaneBySetup()
		{
			bool graphVisible, listVisible, scalarVisible;
			if (GetPaneVisibilityBySetup(out graphVisible, out listVisible, out scalarVisible))
			{
				LayoutPanes(graphVisible, listVisible, scalarVisible);
			}
		}

		private bool GetPaneVisibilityBySetup(out bool graphVisible, out bool listVisible, out bool scalarVisible)
		{
			graphVisible = listVisible = scalarVisible = true;
			if (this.coordinator == null || this.bodyUI == null)
			{
				return false;
			}

			IAnalysisPreferenceSuite preferences = this.coordinator.Vector.Graph.DefaultPreference;
			IAnalysisPreferenceSetup analysisPreference = (preferences != null) ? preferences.AnalysisPreference : null;
			if (analysisPreference != null)
			{
				graphVisible = analysisPreference.GraphVisible;
				listVisible = analysisPreference.ListVisible;
				scalarVisible = analysisPreference.ScalarVisible;
			}

			IAnalysisSuite suite = this.coordinator.Analysis;
			if (suite != null)
			{
				IAnalysisSetup setup = suite.Setup;
				graphVisible &= setup.Vector.Graph.Enabled;
				IDatumDescriptor[] columns = setup.Vector.List.Descriptors;
				listVisible &= (columns != null && columns.Length > 0);
				scalarVisible &= (setup.Scalar.Count > 0);
			}
			return true;
		}

		/// <summary>
		/// Checks the pane items of the View menu by the panes shown.
		/// </summary>
		protected virtual void SetMenuItem_PaneVisibility()
		{
			if (this.bodyUI == null)
			{
				return;
			}
			this.menuItem_ViewGraph.Checked = this.bodyUI.GraphPaneVisible;
			this.menuItem_ViewList.Checked = this.bodyUI.ListPaneVisible;
			this.menuItem_ViewScalar.Checked = this.bodyUI.ScalarPaneVisible;
		}

		/// <summary>
		/// Shows value in the caption before the default caption ("Sweep - Data Display"), or the
		/// default caption alone for an empty title, and names print jobs after it.
		/// </summary>
		protected virtual void SetTitle(string value)
		{
			this.title = (value != null) ? value : string.Empty;
			this.Text = (this.title.Length > 0) ? this.title + " - " + DefaultWindowTitle : DefaultWindowTitle;
			this.printing.SetDocumentName(this.title);
		}

		/// <summary>
		/// Height the tool bar takes above the body.
		/// </summary>
		protected virtual int GetToolBoxHeight()
		{
			return (this.toolBar.Parent != null && this.toolBar.Visible) ? this.toolBar.Height : 0;
		}

		#endregion

		#region coordinator events

		private void SetCoordinator(AnalysisCoordinator value)
		{
			if (this.coordinator == value)
			{
				return;
			}

			if (this.coordinator != null)
			{
				if (this.transparent)
				{
					this.Transparent = false;
				}
				GraphAnalysisCoordinator graph = this.coordinator.Vector.Graph;
				graph.DisplaySetupCall -= new EventHandler(this.Graph_DisplaySetupCall);
				graph.ValidZoomToRect -= new Action<bool>(this.Graph_ValidZoomToRect);
				graph.ValidUndoScaling -= new Action<bool>(this.Graph_ValidUndoScaling);
				graph.ValidRedoScaling -= new Action<bool>(this.Graph_ValidRedoScaling);
				graph.UpdateAxisSettingToolBar = null;
				this.coordinator.Seeking -= new EventHandler(this.DataSeeking);
				this.coordinator.SeekFinished -= new EventHandler(this.DataSeekFinished);
				this.coordinator.DisplaySetupChanged -= new EventHandler(this.DisplaySetupChanged);
				this.printing.RemoveRangeHandling(PrintRange.GraphOnly);
				RemoveBodyUI();
			}

			this.coordinator = value;
			this.dispatcher.SetAnalysisCoordinator(value);

			if (this.coordinator != null)
			{
				GraphAnalysisCoordinator graph = this.coordinator.Vector.Graph;
				graph.DisplaySetupCall += new EventHandler(this.Graph_DisplaySetupCall);
				graph.ValidZoomToRect += new Action<bool>(this.Graph_ValidZoomToRect);
				graph.ValidUndoScaling += new Action<bool>(this.Graph_ValidUndoScaling);
				graph.ValidRedoScaling += new Action<bool>(this.Graph_ValidRedoScaling);
				graph.UpdateAxisSettingToolBar = new Action(this.UpdateAxisSettingToolBar);
				this.coordinator.Seeking += new EventHandler(this.DataSeeking);
				this.coordinator.SeekFinished += new EventHandler(this.DataSeekFinished);
				this.coordinator.DisplaySetupChanged += new EventHandler(this.DisplaySetupChanged);
				this.printing.AddRangeHandling(PrintRange.GraphOnly, this.coordinator.UI.GraphCanvas.PrintPage);

				SetBodyUI(this.coordinator.UI);
				// A new body shows no pane yet; a body that copied another's layout keeps it.
				if (this.bodyUI != null && !this.bodyUI.GraphPaneVisible && !this.bodyUI.ListPaneVisible && !this.bodyUI.ScalarPaneVisible)
				{
					LayoutPaneBySetup();
				}
			}
		}

		/// <summary>
		/// Raised on the reader's thread when data starts arriving.
		/// </summary>
		protected virtual void DataSeeking(object sender, EventArgs e)
		{
			this.dataSeeking = true;
		}

		protected virtual void DataSeekFinished(object sender, EventArgs e)
		{
			this.dataSeeking = false;
		}

		/// <summary>
		/// The display setup may give the result content for other panes, so they are laid out
		/// again; the change may come from the reader's thread.
		/// </summary>
		protected virtual void DisplaySetupChanged(object sender, EventArgs e)
		{
			if (this.InvokeRequired && this.IsHandleCreated)
			{
				this.Invoke(new MethodInvoker(this.LayoutPaneBySetup));
			}
			else
			{
				LayoutPaneBySetup();
			}
		}

		/// <summary>
		/// A double-click on an axis of the graph opens the display setup.
		/// </summary>
		private void Graph_DisplaySetupCall(object sender, EventArgs e)
		{
			this.dispatcher.DisplaySetup();
		}

		private void Graph_ValidZoomToRect(bool valid)
		{
			this.zoomToRectValid = valid;
		}

		private void Graph_ValidUndoScaling(bool valid)
		{
			this.undoScalingValid = valid;
			UpdateAxisSettingToolBar();
		}

		private void Graph_ValidRedoScaling(bool valid)
		{
			this.redoScalingValid = valid;
			UpdateAxisSettingToolBar();
		}

		/// <summary>
		/// Enables the scaling buttons of the tool bar by what the graph last reported.
		/// </summary>
		private void UpdateAxisSettingToolBar()
		{
			RunOnUIThread(new MethodInvoker(this.EnableScalingButtons));
		}

		private void EnableScalingButtons()
		{
			this.toolBarButtons[ButtonId.UndoScaling].Enabled = this.undoScalingValid;
			this.toolBarButtons[ButtonId.RedoScaling].Enabled = this.redoScalingValid;
		}

		#endregion

		#region form events

		/// <summary>
		/// The user's close hides the window and raises Unvisualized instead; closing for the
		/// application's end, the owner's closing or the system's shutdown goes on.
		/// </summary>
		protected virtual void Form_Closing(object sender, CancelEventArgs e)
		{
			SaveLayout();
			FormClosingEventArgs args = e as FormClosingEventArgs;
			if (args != null && args.CloseReason != CloseReason.UserClosing && args.CloseReason != CloseReason.None)
			{
				return;
			}
			e.Cancel = true;
			this.Hide();
			this.unvisualized(this, EventArgs.Empty);
		}

		/// <summary>
		/// The window takes the size and tool strip layout kept in the default preference (or its
		/// default layout while none is kept) before it is first shown.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			if (this.coordinator != null)
			{
				this.coordinator.Vector.Graph.LoadToolStripInfo(this);
			}
			base.OnLoad(e);
			Size frame = this.Size - this.ClientSize;
			this.MinimumSize = new Size(minimumBodySize.Width + frame.Width, minimumBodySize.Height + GetToolBoxHeight() + frame.Height);
		}

		/// <summary>
		/// The tool windows of the annotations and the pointers open at the top right corner of
		/// the graph, once the window is on the screen.
		/// </summary>
		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			if (this.coordinator != null)
			{
				this.coordinator.Vector.Graph.Annotations.InitializeToolDialogPosition();
				this.coordinator.Vector.Graph.Pointers.InitializeToolDialogPosition();
			}
		}

		/// <summary>
		/// Keeps the size and tool strip layout of the shown window in the default preference (its
		/// place goes there through ResizeEnd, which the pool follows).
		/// </summary>
		private void SaveLayout()
		{
			if (this.coordinator != null)
			{
				this.coordinator.Vector.Graph.SaveToolStripInfo(this);
			}
		}

		protected override void OnActivated(EventArgs e)
		{
			base.OnActivated(e);
			this.knob.Enabled = true;
		}

		protected override void OnDeactivate(EventArgs e)
		{
			this.knob.Enabled = false;
			base.OnDeactivate(e);
		}

		/// <summary>
		/// With KeyPreview on, the form sees every key first. Keys for the graph canvas are not
		/// raised here, because the dispatcher takes them from the canvas itself.
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			if (this.coordinator != null && this.coordinator.UI.GraphCanvas.ContainsFocus)
			{
				return;
			}
			base.OnKeyDown(e);
		}

		#endregion

		#region main menu

		/// <summary>
		/// Gives the form its own main menu back, enabled.
		/// </summary>
		protected virtual void EnableMainMenu()
		{
			foreach (MenuItem item in this.mainMenu.MenuItems)
			{
				item.Enabled = true;
			}
			this.Menu = this.mainMenu;
		}

		private void DisableMainMenu()
		{
			foreach (MenuItem item in this.mainMenu.MenuItems)
			{
				item.Enabled = false;
			}
		}

		private void DisableCommands()
		{
			DisableMainMenu();
			this.toolBar.Enabled = false;
		}

		private void EnableCommands()
		{
			EnableMainMenu();
			this.toolBar.Enabled = true;
		}

		/// <summary>
		/// Copies the pane that has the focus: the list, the parameters, or else the graph.
		/// </summary>
		protected void menuItem_EditCopy_Click(object sender, EventArgs e)
		{
			if (this.bodyUI != null && this.bodyUI.ListPaneVisible && this.bodyUI.ListUI.Focused)
			{
				this.dispatcher.EditListCopy();
			}
			else if (this.bodyUI != null && this.bodyUI.ScalarPaneVisible && this.bodyUI.ScalarUI.Focused)
			{
				this.dispatcher.EditScalarCopy();
			}
			else
			{
				this.dispatcher.EditGraphCopy();
			}
		}

		protected void menuItem_EditGraphCopy_Click(object sender, EventArgs e)
		{
			this.dispatcher.EditGraphCopy();
		}

		protected void menuItem_EditListCopy_Click(object sender, EventArgs e)
		{
			this.dispatcher.EditListCopy();
		}

		protected void menuItem_EditScalarCopy_Click(object sender, EventArgs e)
		{
			this.dispatcher.EditScalarCopy();
		}

		private void menuItem_File_Popup(object sender, EventArgs e)
		{
			// Results cannot be taken away while data is read.
			this.menuItem_FileRemoveTestResult.Enabled = !this.dataSeeking;
			this.menuItem_FileClose.Enabled = !this.dataSeeking;
		}

		private void menuItem_Edit_Popup(object sender, EventArgs e)
		{
			this.menuItem_EditAnnotationAdd.Enabled = this.dispatcher.CanAnnotationAdd();
			this.menuItem_EditAnnotationsVisible.Checked = this.dispatcher.AnnotationVisible;
			this.menuItem_EditPointerAdd.Enabled = this.dispatcher.CanPointerAdd();
			this.menuItem_EditPointersVisible.Checked = this.dispatcher.PointerVisible;
		}

		private void menuItem_View_Popup(object sender, EventArgs e)
		{
			SetMenuItem_PaneVisibility();
			this.menuItem_ViewOverwrite.Checked = (this.displayMode == DataDisplayMode.Overwrite);
			this.menuItem_ViewAppend.Checked = (this.displayMode == DataDisplayMode.Append);

			GraphAnalysisCoordinator graph = (this.coordinator != null) ? this.coordinator.Vector.Graph : null;
			bool graphShown = graph != null && graph.Enabled && graph.YAxesCount > 0;
			this.menuItem_ViewLegend.Enabled = graphShown;
			this.menuItem_ViewLegend.Checked = graphShown && graph.Legend.Visible;
			this.menuItem_ViewLineInfo.Enabled = graphShown;
			this.menuItem_ViewLineInfo.Checked = graphShown && graph.LineInfoVisible;
			this.menuItem_ViewVar2Labels.Enabled = graphShown;

			Var2LabelStatus status = graphShown ? graph.Var2LabelsStatus : null;
			foreach (MenuItem item in this.menuItem_ViewVar2Labels.MenuItems)
			{
				string name = item.Tag as string;
				if (name != null)
				{
					item.Checked = status != null && status.Visibled && status.ToString() == name;
				}
			}
			this.menuItem_ViewVar2LabelsHide.Checked = status != null && !status.Visibled;
		}

		private void menuItem_Graph_Popup(object sender, EventArgs e)
		{
			GraphAnalysisCoordinator graph = (this.coordinator != null) ? this.coordinator.Vector.Graph : null;
			bool shown = graph != null && graph.Enabled && this.coordinator.Analysis != null;

			this.menuItem_GraphZoomToRect.Enabled = shown && this.zoomToRectValid && graph.CanZoomToRect;
			this.menuItem_GraphZoomAllYAxes.Checked = shown && graph.GetZoomTargetAxis();
			this.menuItem_GraphUndoScaling.Enabled = this.undoScalingValid;
			this.menuItem_GraphRedoScaling.Enabled = this.redoScalingValid;

			this.menuItem_GraphRuntimeAutoScaleX.Checked = this.dispatcher.XRuntimeAutoScale;
			bool[] y = this.dispatcher.YRuntimeAutoScales;
			for (int i = 0; i < this.menuItem_GraphRuntimeAutoScaleY.Length; i++)
			{
				bool known = (y != null && i < y.Length);
				this.menuItem_GraphRuntimeAutoScaleY[i].Enabled = known;
				this.menuItem_GraphRuntimeAutoScaleY[i].Checked = known && y[i];
			}

			int axisCount = shown ? graph.YAxesCount : 0;
			int activeAxis = shown ? graph.ActiveYAxisIndex : -1;
			for (int i = 0; i < this.menuItem_GraphActiveYAxis.Length; i++)
			{
				this.menuItem_GraphActiveYAxis[i].Enabled = i < axisCount;
				this.menuItem_GraphActiveYAxis[i].Checked = i == activeAxis;
			}

			this.menuItem_GraphMarker.Checked = shown && graph.Marker.Enabled;
			this.menuItem_GraphMarkerInterpolation.Checked = shown && graph.Marker.Interpolation;
			this.menuItem_GraphCursor.Checked = shown && graph.PureCursor.Enabled;
			this.menuItem_GraphLine1.Checked = shown && graph.Line1.Enabled;
			this.menuItem_GraphLine2.Checked = shown && graph.Line2.Enabled;
			this.menuItem_GraphLine1Fix.Checked = shown && graph.Line1.Fix;
			this.menuItem_GraphLine2Fix.Checked = shown && graph.Line2.Fix;
			this.menuItem_GraphActiveLine1.Checked = shown && graph.Line1.Active;
			this.menuItem_GraphActiveLine2.Checked = shown && graph.Line2.Active;
			LineType workingType = (shown && graph.WorkingLine != null) ? graph.WorkingLine.Type : LineType.None;
			foreach (MenuItem item in this.menuItem_GraphLineType.MenuItems)
			{
				item.Checked = shown && item.Tag is LineType && (LineType)item.Tag == workingType;
			}
			this.menuItem_GraphAdjustGradient.Checked = this.dispatcher.IsAdjustGradientMode();
		}

		/// <summary>
		/// The axis items check the scale type and sign of the X axis and the active Y axis.
		/// </summary>
		private void menuItem_GraphAxes_Popup(object sender, EventArgs e)
		{
			GraphAnalysisCoordinator graph = (this.coordinator != null) ? this.coordinator.Vector.Graph : null;
			bool shown = graph != null && graph.Enabled && graph.YAxesCount > 0;
			IGraphAnalysisSetup setup = shown ? graph.AnalysisSetup : null;
			foreach (MenuItem item in this.menuItem_GraphAxes.MenuItems)
			{
				item.Enabled = shown;
			}
			Menu.MenuItemCollection items = this.menuItem_GraphAxes.MenuItems;
			items[2].Checked = shown && setup.XAxis.ScaleType.IsLog();
			items[3].Checked = shown && setup.ActiveYAxis.ScaleType.IsLog();
			items[4].Checked = shown && setup.GetHorizontalPolarityByRange() == AxisPolarity.Negative;
			items[5].Checked = shown && setup.GetVerticalPolarityByRange() == AxisPolarity.Negative;
		}

		private static AxisPolarity Opposite(AxisPolarity polarity)
		{
			return (polarity == AxisPolarity.Negative) ? AxisPolarity.Positive : AxisPolarity.Negative;
		}

		private void menuItem_Window_Popup(object sender, EventArgs e)
		{
			foreach (MenuItem item in this.menuItem_Window.MenuItems)
			{
				if (item.Tag != null)
				{
					// Close All takes results away, which cannot happen while data is read.
					item.Enabled = !this.dataSeeking;
				}
			}
		}

		private void Var2LabelsItem_Click(object sender, EventArgs e)
		{
			MenuItem item = sender as MenuItem;
			Var2LabelStatus status = (item != null) ? Var2LabelStatus.FromName(item.Tag as string) : null;
			if (status != null)
			{
				this.dispatcher.ViewVAR2Labels(status);
			}
		}

		/// <summary>
		/// Hides the labels and keeps their style, so choosing a style shows them again.
		/// </summary>
		private void Var2LabelsHide_Click(object sender, EventArgs e)
		{
			Var2LabelStatus current = (this.coordinator != null) ? this.coordinator.Vector.Graph.Var2LabelsStatus : null;
			Var2LabelStatus status = (current != null) ? Var2LabelStatus.FromName(current.ToString()) : null;
			if (status == null)
			{
				status = Var2LabelStatus.BesidePlot;
			}
			status.Visibled = false;
			this.dispatcher.ViewVAR2Labels(status);
		}

		private void ActiveYAxisItem_Click(object sender, EventArgs e)
		{
			MenuItem item = (MenuItem)sender;
			this.dispatcher.SwitchActiveYAxis((int)item.Tag);
		}

		private void LineTypeItem_Click(object sender, EventArgs e)
		{
			MenuItem item = (MenuItem)sender;
			this.dispatcher.LineSwitchType((int)(LineType)item.Tag);
		}

		private void RuntimeAutoScaleYItem_Click(object sender, EventArgs e)
		{
			MenuItem item = (MenuItem)sender;
			this.dispatcher.YRuntimeAutoScaleToggle[(int)item.Tag](!item.Checked);
		}

		private void GraphPreferenceEdit_Click(object sender, EventArgs e)
		{
			this.dispatcher.EditGraphProperties();
		}

		private void GraphPreferenceImport_Click(object sender, EventArgs e)
		{
			this.dispatcher.ImportGraphProperties();
		}

		private void GraphPreferenceExport_Click(object sender, EventArgs e)
		{
			this.dispatcher.ExportGraphProperties();
		}

		private void GraphPreferenceSave_Click(object sender, EventArgs e)
		{
			this.dispatcher.SaveGraphProperties();
		}

		private void GraphPreferenceReset_Click(object sender, EventArgs e)
		{
			this.dispatcher.ResetGraphProperties();
		}

		private void GraphPreferenceFactoryReset_Click(object sender, EventArgs e)
		{
			this.dispatcher.ResetGraphPropertiesToFactoryDefault();
		}

		private void ListPreferenceEdit_Click(object sender, EventArgs e)
		{
			this.dispatcher.EditListProperties();
		}

		private void ListPreferenceSave_Click(object sender, EventArgs e)
		{
			this.dispatcher.SaveListProperties();
		}

		private void TitleCloseButton_Click(object sender, EventArgs e)
		{
			this.dispatcher.CloseDisplay();
		}

		#endregion

		#region printing

		/// <summary>
		/// Prints the picture kept by PreparePrintImage inside the margins: at the given
		/// percentage, or fitted to the page (with the aspect kept, centred).
		/// </summary>
		private void PrintWholeImage(object sender, PrintPageEventArgs e)
		{
			DataDisplayPrintDocument document = sender as DataDisplayPrintDocument;
			if (document == null || this.printImage == null)
			{
				return;
			}

			Rectangle bounds = e.MarginBounds;
			float xScale, yScale;
			if (document.Scaling == PrintScaling.AdjustTo)
			{
				xScale = yScale = document.ScalingPercentage / 100f;
			}
			else
			{
				xScale = (float)bounds.Width / this.printImage.Width;
				yScale = (float)bounds.Height / this.printImage.Height;
				if (document.KeepAspect)
				{
					xScale = yScale = Math.Min(xScale, yScale);
				}
			}

			float width = this.printImage.Width * xScale;
			float height = this.printImage.Height * yScale;
			float left = bounds.Left;
			float top = bounds.Top;
			if (document.Scaling == PrintScaling.FitToPage)
			{
				left += (bounds.Width - width) / 2;
				top += (bounds.Height - height) / 2;
			}

			e.Graphics.SetClip(bounds);
			e.Graphics.DrawImage(this.printImage, left, top, width, height);
		}

		#endregion

		#region helpers

		/// <summary>
		/// Runs method on the UI thread: at once on it, queued from another thread once the window
		/// exists (before that, the window has no other thread to wait for).
		/// </summary>
		private void RunOnUIThread(MethodInvoker method)
		{
			if (this.InvokeRequired && this.IsHandleCreated)
			{
				this.BeginInvoke(method);
			}
			else
			{
				method();
			}
		}

		/// <summary>
		/// Draws control and, back to front, its visible children at location, each clipped to
		/// its parent.
		/// </summary>
		private static void DrawControl(Control control, Graphics target, Point location)
		{
			if (control.Width <= 0 || control.Height <= 0)
			{
				return;
			}
			GraphicsState state = target.Save();
			try
			{
				target.SetClip(new Rectangle(location, control.Size), CombineMode.Intersect);
				using (Bitmap image = new Bitmap(control.Width, control.Height))
				{
					control.DrawToBitmap(image, new Rectangle(Point.Empty, control.Size));
					target.DrawImage(image, location.X, location.Y, control.Width, control.Height);
				}
				for (int i = control.Controls.Count - 1; i >= 0; i--)
				{
					Control child = control.Controls[i];
					if (child.Visible)
					{
						DrawControl(child, target, new Point(location.X + child.Left, location.Y + child.Top));
					}
				}
			}
			finally
			{
				target.Restore(state);
			}
		}

		private static MenuItem NewMenu(string text, params MenuItem[] items)
		{
			return new MenuItem(text, items);
		}

		private static MenuItem NewSeparator()
		{
			return new MenuItem("-");
		}

		private static MenuItem NewItem(string text, EventHandler click)
		{
			MenuItem item = new MenuItem(text);
			item.Click += click;
			return item;
		}

		private static MenuItem NewItem(string text, UICommandMethod command)
		{
			return NewItem(text, Shortcut.None, command);
		}

		private static MenuItem NewItem(string text, Shortcut shortcut, UICommandMethod command)
		{
			MenuItem item = new MenuItem(text);
			item.Shortcut = shortcut;
			item.Click += delegate(object sender, EventArgs e) { command(); };
			return item;
		}

		/// <summary>
		/// An item whose check mark shows a state: a click asks for the other state. The check
		/// mark itself is set from the state when the menu opens.
		/// </summary>
		private static MenuItem NewToggleItem(string text, UIToggleCommandMethod command)
		{
			MenuItem item = new MenuItem(text);
			item.Click += delegate(object sender, EventArgs e) { command(!item.Checked); };
			return item;
		}

		private static MenuItem NewToggleItem(string text, bool value, UIToggleCommandMethod command)
		{
			MenuItem item = new MenuItem(text);
			item.Click += delegate(object sender, EventArgs e) { command(value); };
			return item;
		}

		#endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// The body belongs to the coordinator, so it is taken out before the controls of
				// this form are disposed.
				this.Coordinator = null;
				this.dispatcher.SetForm(null);
				this.dispatcher.Dispose();
				this.knob.Dispose();
				this.printing.Dispose();
				if (this.printImage != null)
				{
					this.printImage.Dispose();
					this.printImage = null;
				}
				if (this.components != null)
				{
					this.components.Dispose();
				}
				if (this.blankImage != null)
				{
					this.blankImage.Dispose();
					this.blankImage = null;
				}
			}
			base.Dispose(disposing);
		}

		#region initialization

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.mainMenu = new System.Windows.Forms.MainMenu(this.components);
			this.toolStripContainer = new System.Windows.Forms.ToolStripContainer();
			this.toolBar = new System.Windows.Forms.ToolStrip();
			this.toolStripContainer.SuspendLayout();
			this.SuspendLayout();
			//
			// toolStripContainer
			//
			this.toolStripContainer.ContentPanel.Size = new System.Drawing.Size(804, 566);
			this.toolStripContainer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.toolStripContainer.Location = new System.Drawing.Point(0, 25);
			this.toolStripContainer.Name = "toolStripContainer";
			this.toolStripContainer.Size = new System.Drawing.Size(804, 566);
			this.toolStripContainer.TabIndex = 1;
			// The panels are named after their side: the tool strip layout is kept per named panel.
			this.toolStripContainer.TopToolStripPanel.Name = "Top";
			this.toolStripContainer.BottomToolStripPanel.Name = "Bottom";
			this.toolStripContainer.LeftToolStripPanel.Name = "Left";
			this.toolStripContainer.RightToolStripPanel.Name = "Right";
			//
			// toolBar
			//
			this.toolBar.Dock = System.Windows.Forms.DockStyle.Top;
			this.toolBar.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.toolBar.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolBar.ImageScalingSize = toolBarImageSize;
			this.toolBar.Location = new System.Drawing.Point(0, 0);
			this.toolBar.Name = "toolBar";
			this.toolBar.Size = new System.Drawing.Size(804, 25);
			this.toolBar.TabIndex = 0;
			//
			// DataDisplayForm
			//
			this.ClientSize = new System.Drawing.Size(804, 591);
			this.Controls.Add(this.toolStripContainer);
			this.Controls.Add(this.toolBar);
			this.KeyPreview = true;
			this.Menu = this.mainMenu;
			this.Name = "DataDisplayForm";
			this.ShowInTaskbar = true;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form_Closing);
			this.toolStripContainer.ResumeLayout(false);
			this.toolStripContainer.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		/// <summary>
		/// Builds the main menu: each item calls one command of the dispatcher.
		/// </summary>
		private void InitializeMainMenu()
		{
			UICommandDispatcher d = this.dispatcher;

			this.menuItem_FileRemoveTestResult = NewItem("&Remove Test Result", d.RemoveTestResult);
			this.menuItem_FileClose = NewItem("&Close", d.CloseDisplay);
			this.menuItem_File = NewMenu("&File",
				NewItem("Page Set&up...", d.PageSetup),
				NewItem("Print Pre&view...", d.PrintPreview),
				NewItem("&Print...", Shortcut.CtrlP, d.Print),
				NewSeparator(),
				NewItem("Save &Image...", d.SaveImage),
				NewItem("&Export to Excel", d.ExportToExcel),
				NewSeparator(),
				NewItem("&Update Test Result", d.UpdateTestResult),
				this.menuItem_FileRemoveTestResult,
				NewSeparator(),
				this.menuItem_FileClose);
			this.menuItem_File.Popup += new EventHandler(this.menuItem_File_Popup);

			this.menuItem_EditAnnotationAdd = NewItem("&Add", d.AnnotationAdd);
			this.menuItem_EditAnnotationsVisible = NewItem("&Show Annotations", d.AnnotationVisibleToggle);
			this.menuItem_EditPointerAdd = NewItem("&Add", d.PointerAdd);
			this.menuItem_EditPointersVisible = NewItem("&Show Pointers", d.PointerVisibleToggle);
			MenuItem editCopy = NewItem("&Copy", new EventHandler(this.menuItem_EditCopy_Click));
			editCopy.Shortcut = Shortcut.CtrlC;
			this.menuItem_Edit = NewMenu("&Edit",
				editCopy,
				NewItem("Copy &Graph", new EventHandler(this.menuItem_EditGraphCopy_Click)),
				NewItem("Copy &List", new EventHandler(this.menuItem_EditListCopy_Click)),
				NewItem("Copy &Parameters", new EventHandler(this.menuItem_EditScalarCopy_Click)),
				NewSeparator(),
				NewMenu("A&nnotation",
					this.menuItem_EditAnnotationAdd,
					NewItem("&Edit Text", d.AnnotationTextEdit),
					NewToggleItem("Show &Frame", true, d.AnnotationFrameVisibleToggle),
					NewToggleItem("&Hide Frame", false, d.AnnotationFrameVisibleToggle),
					NewItem("&Delete", d.AnnotationDelete),
					NewItem("Delete A&ll", d.AllAnnotationsDelete),
					NewSeparator(),
					this.menuItem_EditAnnotationsVisible),
				NewMenu("P&ointer",
					this.menuItem_EditPointerAdd,
					NewToggleItem("Show D&escription", true, d.PointerDescriptionVisibleToggle),
					NewToggleItem("&Hide Description", false, d.PointerDescriptionVisibleToggle),
					NewItem("Show All Descriptions", d.PointerDescriptionShow),
					NewItem("Hide All Descriptions", d.PointerDescriptionHide),
					NewItem("&Delete", d.PointerDelete),
					NewItem("Delete A&ll", d.AllPointersDelete),
					NewSeparator(),
					this.menuItem_EditPointersVisible));
			this.menuItem_Edit.Popup += new EventHandler(this.menuItem_Edit_Popup);

			this.menuItem_ViewGraph = NewItem("&Graph", Shortcut.F2, new UICommandMethod(this.ToggleGraphPaneVisibility));
			this.menuItem_ViewList = NewItem("&List", Shortcut.F3, new UICommandMethod(this.ToggleListPaneVisibility));
			this.menuItem_ViewScalar = NewItem("&Parameters", Shortcut.F4, new UICommandMethod(this.ToggleScalarPaneVisibility));
			this.menuItem_ViewLegend = NewToggleItem("L&egend", d.ViewLegend);
			this.menuItem_ViewLineInfo = NewToggleItem("Line &Info", d.ViewLineInfo);
			this.menuItem_ViewVar2LabelsHide = NewItem("&Hide", new EventHandler(this.Var2LabelsHide_Click));
			this.menuItem_ViewVar2Labels = NewMenu("&VAR2 Labels");
			foreach (Var2LabelStatus status in new Var2LabelStatus[] {
				Var2LabelStatus.BesidePlot, Var2LabelStatus.BesidePlotPointer, Var2LabelStatus.BesidePlotMerge,
				Var2LabelStatus.BesidePlotPointerMerge, Var2LabelStatus.InLinePointer })
			{
				MenuItem item = NewItem(status.ToString(), new EventHandler(this.Var2LabelsItem_Click));
				item.RadioCheck = true;
				item.Tag = status.ToString();
				this.menuItem_ViewVar2Labels.MenuItems.Add(item);
			}
			this.menuItem_ViewVar2Labels.MenuItems.Add(NewSeparator());
			this.menuItem_ViewVar2Labels.MenuItems.Add(this.menuItem_ViewVar2LabelsHide);
			this.menuItem_ViewOverwrite = NewItem("&Overwrite", delegate(object sender, EventArgs e) { ToggleDisplayMode(DataDisplayMode.Overwrite); });
			this.menuItem_ViewOverwrite.RadioCheck = true;
			this.menuItem_ViewAppend = NewItem("&Append", delegate(object sender, EventArgs e) { ToggleDisplayMode(DataDisplayMode.Append); });
			this.menuItem_ViewAppend.RadioCheck = true;
			this.menuItem_View = NewMenu("&View",
				this.menuItem_ViewGraph,
				this.menuItem_ViewList,
				this.menuItem_ViewScalar,
				NewSeparator(),
				this.menuItem_ViewLegend,
				this.menuItem_ViewLineInfo,
				this.menuItem_ViewVar2Labels,
				NewSeparator(),
				NewMenu("&Display Mode", this.menuItem_ViewOverwrite, this.menuItem_ViewAppend),
				NewSeparator(),
				NewItem("P&review...", d.OpenPreview));
			this.menuItem_View.Popup += new EventHandler(this.menuItem_View_Popup);

			this.menuItem_GraphZoomToRect = NewItem("Zoom to &Rectangle", d.ZoomToRect);
			this.menuItem_GraphZoomAllYAxes = NewToggleItem("Zoom All &Y Axes", d.SetZoomTargetAxis);
			this.menuItem_GraphUndoScaling = NewItem("&Undo Scaling", d.UndoScaling);
			this.menuItem_GraphRedoScaling = NewItem("Red&o Scaling", d.RedoScaling);
			this.menuItem_GraphRuntimeAutoScaleX = NewToggleItem("&X Axis", d.XRuntimeAutoScaleToggle);
			this.menuItem_GraphRuntimeAutoScale = NewMenu("Run-&Time Auto Scale", this.menuItem_GraphRuntimeAutoScaleX);
			this.menuItem_GraphRuntimeAutoScaleY = new MenuItem[d.YRuntimeAutoScaleToggle.Length];
			this.menuItem_GraphActiveYAxis = new MenuItem[d.YRuntimeAutoScaleToggle.Length];
			MenuItem activeYAxis = NewMenu("Active Y A&xis");
			for (int i = 0; i < this.menuItem_GraphRuntimeAutoScaleY.Length; i++)
			{
				MenuItem autoScaleItem = NewItem("Y&" + (i + 1) + " Axis", new EventHandler(this.RuntimeAutoScaleYItem_Click));
				autoScaleItem.Tag = i;
				this.menuItem_GraphRuntimeAutoScaleY[i] = autoScaleItem;
				this.menuItem_GraphRuntimeAutoScale.MenuItems.Add(autoScaleItem);

				MenuItem axisItem = NewItem("Y&" + (i + 1), new EventHandler(this.ActiveYAxisItem_Click));
				axisItem.RadioCheck = true;
				axisItem.Tag = i;
				this.menuItem_GraphActiveYAxis[i] = axisItem;
				activeYAxis.MenuItems.Add(axisItem);
			}
			this.menuItem_GraphRuntimeAutoScale.Enabled = false;

			this.menuItem_GraphMarker = NewToggleItem("&Marker", d.MarkerToggle);
			this.menuItem_GraphMarkerInterpolation = NewToggleItem("&Interpolation", d.MarkerInterpolation);
			this.menuItem_GraphCursor = NewToggleItem("&Cursor", d.CursorToggle);
			this.menuItem_GraphLine1 = NewToggleItem("Line &1", d.Line1Toggle);
			this.menuItem_GraphLine2 = NewToggleItem("Line &2", d.Line2Toggle);
			this.menuItem_GraphLine1Fix = NewToggleItem("Fix Line 1", d.Line1Fix);
			this.menuItem_GraphLine2Fix = NewToggleItem("Fix Line 2", d.Line2Fix);
			this.menuItem_GraphActiveLine1 = NewItem("Line &1", delegate(object sender, EventArgs e) { d.LineSwitchActive(0); });
			this.menuItem_GraphActiveLine1.RadioCheck = true;
			this.menuItem_GraphActiveLine2 = NewItem("Line &2", delegate(object sender, EventArgs e) { d.LineSwitchActive(1); });
			this.menuItem_GraphActiveLine2.RadioCheck = true;
			this.menuItem_GraphLineType = NewMenu("Line &Type");
			string[] lineTypeNames = { "&Normal", "&Gradient", "&Tangent", "&Regression", "Through Marker (&Linear)", "Through Marker (L&og)", "&Function" };
			LineType[] lineTypes = { LineType.Normal, LineType.Gradient, LineType.Tangent, LineType.Regression, LineType.LinearMarker, LineType.LogMarker, LineType.Func };
			for (int i = 0; i < lineTypes.Length; i++)
			{
				MenuItem typeItem = NewItem(lineTypeNames[i], new EventHandler(this.LineTypeItem_Click));
				typeItem.RadioCheck = true;
				typeItem.Tag = lineTypes[i];
				this.menuItem_GraphLineType.MenuItems.Add(typeItem);
			}
			this.menuItem_GraphAdjustGradient = NewToggleItem("&Adjust Gradient", d.LineAdjustGradient);
			// The axis direction, scale type and sign; the vertical ones follow Zoom All Y Axes.
			this.menuItem_GraphAxes = NewMenu("Axis Settings",
				NewItem("Reverse X Axis", delegate(object sender, EventArgs e) { this.coordinator.ReverseHorizontalAxisRange(); }),
				NewItem("Reverse Y Axis", delegate(object sender, EventArgs e) { this.coordinator.ReverseVerticalAxisRange(); }),
				NewItem("Log Scale X Axis", delegate(object sender, EventArgs e) { this.coordinator.SwitchHorizontalAxisScale(); }),
				NewItem("Log Scale Y Axis", delegate(object sender, EventArgs e) { this.coordinator.SwitchVerticalAxisScale(); }),
				NewItem("Negative X Axis", delegate(object sender, EventArgs e) { this.coordinator.SwitchHorizontalAxisPolarity(Opposite(this.coordinator.GetHorizontalPolarityByRange())); }),
				NewItem("Negative Y Axis", delegate(object sender, EventArgs e) { this.coordinator.SwitchVerticalAxisPolarity(Opposite(this.coordinator.GetVerticalPolarityByRange())); }));
			this.menuItem_GraphAxes.Popup += new EventHandler(this.menuItem_GraphAxes_Popup);

			this.menuItem_Graph = NewMenu("&Graph",
				NewItem("Zoom &In", d.ZoomIn),
				NewItem("Zoom &Out", d.ZoomOut),
				this.menuItem_GraphZoomToRect,
				this.menuItem_GraphZoomAllYAxes,
				this.menuItem_GraphUndoScaling,
				this.menuItem_GraphRedoScaling,
				NewSeparator(),
				NewItem("&Auto Scale", d.AutoScale),
				NewItem("Auto Scale All Y Axes", d.AutoScaleAllYAxes),
				NewItem("Auto Scale Active Y Axis", d.AutoScaleActiveYAxis),
				NewItem("&Cancel Scale", d.CancelScale),
				NewItem("Cancel Scale on All Layers", d.CancelScaleAll),
				this.menuItem_GraphRuntimeAutoScale,
				activeYAxis,
				this.menuItem_GraphAxes,
				NewSeparator(),
				NewMenu("&Marker",
					this.menuItem_GraphMarker,
					this.menuItem_GraphMarkerInterpolation,
					NewItem("To Ma&ximum", d.MarkerToMax),
					NewItem("To Mi&nimum", d.MarkerToMin),
					NewItem("Next &Curve", d.MarkerSkip),
					NewItem("&Go To...", d.MarkerGoTo)),
				NewMenu("C&ursor",
					this.menuItem_GraphCursor,
					NewItem("To &Marker", d.CursorToMarker),
					NewItem("&Go To...", d.CursorGoTo)),
				NewMenu("&Lines",
					this.menuItem_GraphLine1,
					this.menuItem_GraphLine2,
					this.menuItem_GraphLine1Fix,
					this.menuItem_GraphLine2Fix,
					NewToggleItem("&Fix Active Line", true, d.LineFix),
					NewToggleItem("&Release Active Line", false, d.LineFix),
					NewSeparator(),
					NewMenu("&Active Line", this.menuItem_GraphActiveLine1, this.menuItem_GraphActiveLine2),
					this.menuItem_GraphLineType,
					this.menuItem_GraphAdjustGradient,
					NewItem("&Set Gradient...", d.LineSetGradient)),
				NewSeparator(),
				NewItem("Auto A&nalysis Setup...", d.EditAnalysisSetup));
			this.menuItem_Graph.Popup += new EventHandler(this.menuItem_Graph_Popup);

			MenuItem setup = NewMenu("&Setup",
				NewItem("&Display Setup...", d.DisplaySetup),
				NewSeparator(),
				NewMenu("&Graph Preference",
					NewItem("&Edit...", d.EditGraphProperties),
					NewItem("&Import...", new UICommandMethod(d.ImportGraphProperties)),
					NewItem("E&xport...", new UICommandMethod(d.ExportGraphProperties)),
					NewSeparator(),
					NewItem("&Save as Default", new UICommandMethod(d.SaveGraphProperties)),
					NewItem("&Reset to Default", new UICommandMethod(d.ResetGraphProperties)),
					NewItem("Reset to &Factory Default", new UICommandMethod(d.ResetGraphPropertiesToFactoryDefault))),
				NewMenu("&List Preference",
					NewItem("&Edit...", d.EditListProperties),
					NewItem("&Save as Default", new UICommandMethod(d.SaveListProperties))));

			MenuItem closeAll = NewItem("&Close All", d.CloseAllDisplay);
			closeAll.Tag = closeAll;
			this.menuItem_Window = NewMenu("&Window",
				NewItem("&Tile", d.WindowTiling),
				NewItem("&Stack", d.WindowStacking),
				NewItem("&Overlay", d.WindowOverlaying),
				NewSeparator(),
				closeAll);
			this.menuItem_Window.Popup += new EventHandler(this.menuItem_Window_Popup);

			MenuItem help = NewMenu("&Help",
				NewItem("&Contents...", Shortcut.F1, d.HelpOpen));

			this.mainMenu.MenuItems.AddRange(new MenuItem[] {
				this.menuItem_File, this.menuItem_Edit, this.menuItem_View, this.menuItem_Graph,
				setup, this.menuItem_Window, help });
		}

		/// <summary>
		/// Builds the tool bar: one button for each of the most used commands, named by its text
		/// beside a blank image that holds the place of an icon.
		/// </summary>
		private void InitializeToolBar()
		{
			UICommandDispatcher d = this.dispatcher;
			this.blankImage = new Bitmap(toolBarImageSize.Width, toolBarImageSize.Height);
			this.toolBarButtons = new Dictionary<ButtonId, ToolStripButton>();

			AddToolBarButton(ButtonId.Print, "Print", d.Print);
			AddToolBarButton(ButtonId.GraphCopy, "Copy Graph", d.EditGraphCopy);
			AddToolBarButton(ButtonId.SaveImage, "Save Image", d.SaveImage);
			this.toolBar.Items.Add(new ToolStripSeparator());
			AddToolBarButton(ButtonId.DisplaySetup, "Display Setup", d.DisplaySetup);
			this.toolBar.Items.Add(new ToolStripSeparator());
			AddToolBarButton(ButtonId.ZoomIn, "Zoom In", d.ZoomIn);
			AddToolBarButton(ButtonId.ZoomOut, "Zoom Out", d.ZoomOut);
			AddToolBarButton(ButtonId.UndoScaling, "Undo Scaling", d.UndoScaling);
			AddToolBarButton(ButtonId.RedoScaling, "Redo Scaling", d.RedoScaling);
			AddToolBarButton(ButtonId.AutoScale, "Auto Scale", d.AutoScale);
			AddToolBarButton(ButtonId.CancelScale, "Cancel Scale", d.CancelScale);
			UpdateAxisSettingToolBar();
		}

		private void AddToolBarButton(ButtonId id, string text, UICommandMethod command)
		{
			ToolStripButton button = new ToolStripButton(text, this.blankImage);
			button.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
			button.TextImageRelation = TextImageRelation.ImageBeforeText;
			button.Name = id.ToString();
			button.Tag = id;
			button.ToolTipText = text;
			button.Click += delegate(object sender, EventArgs e) { command(); };
			this.toolBar.Items.Add(button);
			this.toolBarButtons.Add(id, button);
		}

		#endregion
	}
}

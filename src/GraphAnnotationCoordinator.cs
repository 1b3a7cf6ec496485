using System;
using System.Collections;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Agilent.BELDEREX.InterOpModels;
using Agilent.BELDEREX.GuiModels;
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;
using Agilent.BELDEREX.Nls;
using Color = System.Drawing.Color;
using Point = System.Drawing.Point;
using Rectangle = System.Drawing.Rectangle;
using Size = System.Drawing.Size;
using MethodInvoker = System.Windows.Forms.MethodInvoker;
using Font = System.Drawing.Font;


namespace Agilent.BELDEREX.Analysis.Operation {
	/// <summary>
	///  Means for graph annotation control
	/// </summary>
	public class GraphAnnotationCoordinator : MultiAutoRefHolder, IDisposable, IMessaging {
		/// <summary>
		///  Method receiving a boolean toggle value
		/// </summary>
		/// <param name="value">
		///  <c>true</c> to validate gui, otherwise <c>false</c>
		/// </param>
		public delegate void ToggleMethod(bool value);

		/// <summary>
		/// Longest text allowed in the edit box, in characters.
		/// </summary>
		private const int maxTextLength = 1000;

		private const string deleteConfirmationCaption = "Delete Text";
		private const string deleteConfirmationMessageA = "Are you sure you want to delete ";
		private const string deleteSingularConfirmationMessageB = "a text?";
		private const string deletePluralConfirmationMessageB = "these {0:s} text?";

		private const string deleteAllConfirmationCaption = "Delete All Text";
		private const string deleteAllConfirmationMessage = "Are you sure you want to delete all text?";

		/// <summary>
		/// Frame colour for annotations on Y axes other than the active one.
		/// </summary>
		private static readonly Color inactiveFrameColor = Color.Gray;

		[DllImport("user32.dll")]
		private static extern int GetKeyboardState(Byte[] keys);

		private IGraphAnalysisSetup graphSetup = null;
		private GraphPreferenceSnapshot graphPrefSnapshot = null;
		private IGraphPreferenceSetup prevGraphPref = null;

		private RenderableMultiAnnotation renderer = null;
		private GraphCanvas canvas = null;

		private AnnotationToolDialog toolDialog = new AnnotationToolDialog();
		private GraphAnnotatorCollection annotators = new GraphAnnotatorCollection();
		private ArrayList selectedAnnotators = new ArrayList();
		private GraphAnnotator editingAnnotator = null;

		private TextBox textEditBox = null;
		private GraphAnnotationContextMenu contextMenu = null;
		private ColorContextMenu colorMenu = null;
		private FontContextMenu fontMenu = null;
		private TextSizeContextMenu textSizeMenu = null;

		/// <summary>
		/// These default to no-op methods until the window sets real ones, so calls are always
		/// safe.
		/// </summary>
		private MethodInvoker refresh = new MethodInvoker(Fallback);
		private ToggleMethod existenceUpdateMethod = new ToggleMethod(Fallback);
		private ToggleMethod frameVisibleUpdateMethod = new ToggleMethod(Fallback);
		private IMessenger messenger = new DefaultMessenger();

		private bool visible = true;
		private bool disposed = false;


		/// <summary>
		/// Private event wrappers that combine extra handlers onto the update delegates.
		/// </summary>
		private event ToggleMethod updateSelectedAnnotationExistence {
			add { existenceUpdateMethod += value; }
			remove { existenceUpdateMethod -= value; }
		}
		private event ToggleMethod updateSelectedAnnotationFrameVisible {
			add { frameVisibleUpdateMethod += value; }
			remove { frameVisibleUpdateMethod -= value; }
		}

		/// <summary>
		///  Constructs instance
		/// </summary>
		public GraphAnnotationCoordinator() {
			toolDialog.TextEditActionSelected += new EventHandler(this.ToolDialog_EditText);
			toolDialog.TextSizeActionSelected += new EventHandler(this.ToolDialog_SetTextSize);
			toolDialog.FontActionSelected += new EventHandler(this.ToolDialog_SetFont);
			toolDialog.ForeColorActionSelected += new EventHandler(this.ToolDialog_SetForeColor);
			toolDialog.BackColorActionSelected += new EventHandler(this.ToolDialog_SetBackColor);
			toolDialog.FrameVisibleButtonSelected += new EventHandler(this.ToolDialog_ToggleFrameVisible);
			toolDialog.DeleteActionSelected += new EventHandler(this.ToolDialog_Delete);
			toolDialog.Closing += new System.ComponentModel.CancelEventHandler(this.ToolDialog_Closing);
		}

		/// <summary>
		///  Safely destruction
		/// </summary>
		protected override void Dispose(bool disposing) {
			if(!disposed) {
				if(disposing) {
					selectedAnnotators.Clear();
					annotators.Dispose();

					toolDialog.Dispose();

					if(colorMenu != null) {colorMenu.Dispose();}
					if(fontMenu != null) {fontMenu.Dispose();}
					if(textSizeMenu != null) {textSizeMenu.Dispose();}
					if(contextMenu != null) {contextMenu.Dispose();}

					if(textEditBox != null) {textEditBox.Dispose();}

					canvas = null;
					if(renderer != null) {renderer.Clear();}
					prevGraphPref = null;
					graphPrefSnapshot = null;
					graphSetup = null;
					// Releases auto-referenced objects added in SetUpForPreview.
					RenewAutoRefs(null);
				}
				disposed = true;
			}
			base.Dispose(disposing);
		}



		/// <summary>
		///  Sets annotator's settings
		/// </summary>
		/// <param name="graphSetup">
		///  The graph setup settings contains annotator's settings
		/// </param>
		/// <param name="graphPrefSnapshot">
		///  Preference settings for inverser, display, and plot on graph
		/// </param>
		public void SetUp(IGraphAnalysisSetup graphSetup, GraphPreferenceSnapshot graphPrefSnapshot) {
			this.graphSetup = graphSetup;
			this.graphPrefSnapshot = graphPrefSnapshot;
			this.visible = true;
		}

		/// <summary>
		///  Sets the renderer for compositing multiple annotations
		/// </summary>
		/// <param name="renderer">
		///  A RendererableMultiAnnotation instance or <c>null</c>
		/// </param>
		public void SetRenderer(RenderableMultiAnnotation renderer) {
			// Events are moved from the old renderer to the new one, so only one renderer drives
			// selection and dragging at a time.
			if(this.renderer != null) {RemoveRendererEvents(this.renderer);}
			this.renderer = renderer;
			if(this.renderer != null) {AssignRendererEvents(this.renderer);}
			if(prevGraphPref != null) {SetUpForPreview();}
		}


		/// <summary>
		///  Sets the drawing canvas
		/// </summary>
		/// <param name="canvas">
		///  Drawing canvas, or <c>null</c>
		/// </param>
		public void SetCanvas(GraphCanvas canvas) {this.canvas = canvas;}

		/// <summary>
		///  Sets the method for ensuring work window behavior
		/// </summary>
		/// <param name="method">
		///  <c>ToggleMethod</c> instance, instance, or <c>null</c>
		/// </param>
		public void SetSelectedAnnotationExistenceUpdateMethod(ToggleMethod method) {
			existenceUpdateMethod = (method != null) ? method : new ToggleMethod(Fallback);
		}

		/// <summary>
		///  Sets the method for ensuring work window behavior
		/// </summary>
		/// <param name="method">
		///  <c>ToggleMethod</c> instance, instance, or <c>null</c>
		/// </param>
		public void SetSelectedAnnotationFrameVisibleUpdateMethod(ToggleMethod method) {
			frameVisibleUpdateMethod = (method != null) ? method : new ToggleMethod(Fallback);
		}


		/// <summary>
		///  Sets up for a review or preview graph
		/// </summary>
		/// <param name="prevPrefSuite">
		///  Preference holder as preview settings, which is not yet committed
		/// </param>
		/// <param name="org">
		///  Original coordinator whose graph setup contains the annotations
		/// </param>
		/// <exception cref="System.ArgumentNullException">
		///  One or more argument is null
		/// </exception>
		public void SetUpForPreview(IPreviewPreferenceSuite prevPrefSuite, GraphAnnotationCoordinator org) {
			Throw.ForNullArgs(prevPrefSuite, org);
			// The preview shares the original coordinator's graph setup object, so both work on
			// the same annotation data.
			AddAutoRef((this.graphSetup = org.graphSetup));
			AddAutoRef((this.prevGraphPref = prevPrefSuite.Graph));
			SetUpForPreview();
		}

		private void SetUpForPreview() {
			// Preview needs a graph setup, preview preferences and a renderer. SetRenderer calls
			// this again, so the two setup calls may come in either order.
			if((graphSetup != null) && (prevGraphPref != null) && (renderer != null)) {
				// Mouse events are detached so the preview graph stays read-only: nothing there
				// can be selected, dragged or edited.
				RemoveRendererEvents(renderer);
				Recall(prevGraphPref.Snapshot());
				ApplyPreviewPreferences();
			}
		}

		/// <summary>
		///  Sets the method for refreshing gui
		/// </summary>
		/// <param name="method">
		///  <c>MethodInvoker</c> instance, instance, or <c>null</c>
		/// </param>
		public void SetRefreshMethod(MethodInvoker method) {
			refresh = (method != null) ? method : new MethodInvoker(Fallback);
		}

		/// <summary>
		///  Sets the messenger for notifications
		/// </summary>
		/// <param name="messenger">
		///  <c>IMessenger</c> instance, or <c>null</c>
		/// </param>
		public void SetMessenger(IMessenger messenger) {
			this.messenger = (messenger != null) ? messenger : new DefaultMessenger();
		}

		/// <summary>
		///  Adds an annotator at center location
		/// </summary>
		public void Add() {
			if((graphSetup == null) || (renderer == null)) {return;}
			if((!graphSetup.Enabled) || (graphSetup.YAxes.Count == 0)) {return;}
			if(!visible) {return;}

			int yi = graphSetup.ActiveYAxisIndex;
			try {
				// Create and insert anntation to InterOp
				GraphAnnotator annotator = GraphAnnotator.CreateDefault(graphSetup.Annotations.Add(yi), graphSetup.XAxis, graphSetup.ActiveYAxis);
				// The new annotation is placed on the active Y axis, so its frame takes that
				// axis's plot colour.
				annotator.Renderer.FrameColor = graphPrefSnapshot.Plot.Y[yi].PlotColor;
				// Insert annotation
				annotators.Add(annotator);
				// Insert annotation entry
				renderer.Add(annotator.Renderer);
				// The renderer bounds are updated before entering edit mode, because the edit box
				// is sized from the entry's device bounds.
				renderer.UpdateBoundsVisibly(annotator.Renderer);
				// Edit text right-after
				EnterEditMode(annotator);
			} catch(TooManyAnnotationsException e) {
				messenger.Notify(e);
			}
		}

		/// <summary>
		///  Removes selected annotation(s)
		/// </summary>
		/// <returns>
		///  <c>true</c> if it's deleted; otherwise, <c>false</c>
		/// </returns>
		public bool Remove() {
			if((graphSetup == null) || (renderer == null)) {return false;}
			if(ConfirmRemove()) {
				RemoveEntries();
				refresh();
				existenceUpdateMethod(false);
				return true;
			} else {
				return false;
			}
		}

		/// <summary>
		///  Removes all annotations after confirmation
		/// </summary>
		public bool RemoveAll() {
			if((graphSetup == null) || (renderer == null)) {return false;}
			if(ConfirmRemoveAll()) {
				RemoveAllEntries();
				existenceUpdateMethod(false);
				return true;
			} else {
				return false;
			}
		}


		/// <summary>
		///  Controls visibility status
		/// </summary>
		public bool Visible {
			get {return visible;}
			set {
				// Without a setup or renderer the change is ignored and the visible flag keeps its
				// old value.
				if((graphSetup == null) || (renderer == null)) {return;}
				// Change visibility of all annotations
				foreach(GraphAnnotator annotator in annotators) {
					annotator.Renderer.Visible = value;
				}
				// Clear selection
				ClearSelection();
				visible = value;
				graphSetup.Annotations.Visible = value;
				// Hide tool dialog
				HideToolDialog();
			}
		}


		/// <summary>
		///  Initializes tool dialog location for setting up action buttons
		/// </summary>
		public void InitializeToolDialogPosition() {
			if(canvas == null) {return;}
			// The top-right corner of the canvas is converted to screen coordinates because the
			// dialog is a separate top-level window.
			Point toCanvasEdgePoint = canvas.PointToScreen(new Point(canvas.Right, canvas.Top));
			toolDialog.Location = new Point((toCanvasEdgePoint.X - toolDialog.Width), toCanvasEdgePoint.Y);
		}

		/// <summary>
		///  Applies preference addresses for graph inverser, display, and plot on graph.
		/// </summary>
		/// <param name="graphPrefSnapshot">
		///  Tuple preference addresses for inverser, display, and plot on graph
		/// </param>
		public void ApplyPreferences(GraphPreferenceSnapshot graphPrefSnapshot) {
			// The snapshot is stored even when the method returns early, so a later
			// UpdateAnnotaionFrame or Sync uses it.
			if((this.graphPrefSnapshot = graphPrefSnapshot) == null) {return;}
			if((graphSetup == null) || (renderer == null)) {return;}
			if((!graphSetup.Enabled) || (graphSetup.YAxes.Count == 0)) {return;}

			// Change frame color of selected annotations only
			int yi = graphSetup.ActiveYAxisIndex;
			IPointAnnotation[] inactives;
			IPointAnnotation[] actives = graphSetup.Annotations.Annotate(yi, out inactives);
			PlotPreferenceSnapshot[] prefs = this.graphPrefSnapshot.Plot.Y;
			foreach(IPointAnnotation service in actives) {
				// Every annotation returned by Annotate must already be in the collection, or this
				// lookup fails.
				RenderableMultiAnnotation.AnnotationEntry entry = annotators[service].Renderer;
				entry.FrameColor = prefs[yi].PlotColor;
			}
		}


		/// <summary>
		///  Applies preference addresses for graph inverser, display, and plot on graph.
		///  Created to provide for review and preview.
		/// </summary>
		public void ApplyPreviewPreferences() {
			if((graphSetup == null) || (prevGraphPref == null) || (renderer == null)) {return;}
			if((!graphSetup.Enabled) || (graphSetup.YAxes.Count == 0)) {return;}

			// Change frame color of selected annotations only
			int yi = graphSetup.ActiveYAxisIndex;
			IPointAnnotation[] inactives;
			IPointAnnotation[] actives = graphSetup.Annotations.Annotate(yi, out inactives);
			IPlotPreference[] prefs = prevGraphPref.Plot.Y;

			foreach(IPointAnnotation service in actives) {
				RenderableMultiAnnotation.AnnotationEntry entry = annotators[service].Renderer;
				entry.FrameColor = prefs[yi].PlotColor;
			}
		}



		/// <summary>
		///  Renders all annotations as GraphSetup defines
		/// </summary>
		public void PresetRendering() {
			if((graphSetup == null) || (renderer == null)) {return;}
			foreach(GraphAnnotator annotator in annotators) {
				annotator.UpdateLocation();
			}
			renderer.UpdateBounds();
		}


		/// <summary>
		///  Applies frame color for active multi-annotation
		/// </summary>
		public void UpdateAnnotaionFrame() {
			if((graphSetup == null) || (renderer == null)) {return;}
			if((!graphSetup.Enabled) || (graphSetup.YAxes.Count == 0)) {return;}

			int yi = graphSetup.ActiveYAxisIndex;
			IPointAnnotation[] inactives;
			IPointAnnotation[] actives = graphSetup.Annotations.Annotate(yi, out inactives);
			Color foreColor = graphPrefSnapshot.Plot.Y[yi].PlotColor;
			foreach(IPointAnnotation service in actives) {
				annotators[service].Renderer.FrameColor = foreColor;
			}
			foreach(IPointAnnotation service in inactives) {
				annotators[service].Renderer.FrameColor = inactiveFrameColor;
			}
		}

		/// <summary>
		///  Synchronize annotations to preference settings for inverser and converter
		/// </summary>
		public void Sync() {
			// The selection is reported as gone because Recall rebuilds every annotator.
			existenceUpdateMethod(false);
			Recall(graphPrefSnapshot);
		}


		/// <summary>
		///  Controls annotator available
		/// </summary>
		/// <param name="value">
		///  <c>true</c> for permit, otherwise <c>false</c>
		/// </param>
		public void SetOperability(bool value) {
			if(value) {
				// Turning operability on shows the dialog only when something is selected.
				ToggleToolDialogVisibility();
			} else {
				HideToolDialog();
			}
		}

		/// <summary>
		///  Make selected annotator format text
		/// </summary>
		public void EditText() {
			if(selectedAnnotators.Count != 1) {return;}
			EnterEditMode((GraphAnnotator)selectedAnnotators[0]);
		}

		/// <summary>
		///  Leaves edit text mode
		/// </summary>
		public void CancelTextEditing() {
			LeaveEditMode(false);
		}

		/// <summary>
		///  Sets foreground color for selected annotator(s)
		/// </summary>
		public void SetForeColor(Color color) {
			if(selectedAnnotators.Count == 0) {return;}
			ApplyForeColorChange(color);
		}

		/// <summary>
		///  Sets background color for selected annotator(s)
		/// </summary>
		public void SetBackColor(Color color) {
			if(selectedAnnotators.Count == 0) {return;}
			ApplyBackColorChange(color);
		}

		/// <summary>
		///  Sets font for selected annotator(s)
		/// </summary>
		public void SetFont(string fontName) {
			if(selectedAnnotators.Count == 0) {return;}
			ApplyFontChange(fontName);
		}

		/// <summary>
		///  Sets text size for selected annotator(s)
		/// </summary>
		public void SetTextSize(RelativeTextSize relativeSize, float fixedPoint) {
			if(selectedAnnotators.Count == 0) {return;}
			ApplyTextSizeChange(relativeSize, fixedPoint);
		}

		/// <summary>
		///  Sets frame visibility for selected annotator(s)
		/// </summary>
		public void SetFrameVisible(bool visible) {
			if(selectedAnnotators.Count == 0) {return;}
			ApplyFrameVisibleChange(visible);
		}



		private GraphAnnotationContextMenu SecuredContextMenu {
			get {
				if(contextMenu != null) {return contextMenu;}
				return contextMenu = AllocateGraphAnnotationContextMenu();
			}
		}
		private ColorContextMenu SecuredColorMenu {
			get {
				if(colorMenu != null) {return colorMenu;}
				return colorMenu = AllocateColorContextMenu();
			}
		}
		private FontContextMenu SecuredFontMenu {
			get {
				if(fontMenu != null) {return fontMenu;}
				return fontMenu = AllocateFontContextMenu();
			}
		}
		private TextSizeContextMenu SecuredTextSizeMenu {
			get {
				if(textSizeMenu != null) {return textSizeMenu;}
				return textSizeMenu = AllocateTextSizeContextMenu();
			}
		}


		private GraphAnnotationContextMenu AllocateGraphAnnotationContextMenu() {
			GraphAnnotationContextMenu menu = new GraphAnnotationContextMenu();
			menu.EditSelected += new EventHandler(this.ContextMenu_EditSelected);
			menu.SizeSelected += new EventHandler(this.ContextMenu_SizeSelected);
			menu.FontSelected += new EventHandler(this.ContextMenu_FontSelected);
			menu.ForeColorSelected += new EventHandler(this.ContextMenu_ForeColorSelected);
			menu.BackColorSelected += new EventHandler(this.ContextMenu_BackColorSelected);
			menu.FrameVisibleSelected += new EventHandler(this.ContextMenu_FrameVisibleSelected);
			menu.DeleteSelected += new EventHandler(this.ContextMenu_DeleteSelected);
			return menu;
		}

		private ColorContextMenu AllocateColorContextMenu() {
			return new ColorContextMenu();
		}

		private FontContextMenu AllocateFontContextMenu() {
			FontContextMenu menu = new FontContextMenu();
			menu.Selected += new EventHandler(this.FontMenu_Selected);
			return menu;
		}

		private TextSizeContextMenu AllocateTextSizeContextMenu() {
			TextSizeContextMenu menu = new TextSizeContextMenu();
			menu.Selected += new EventHandler(this.TextSizeMenu_Selected);
			return menu;
		}


		private void AssignRendererEvents(RenderableMultiAnnotation renderer) {
			renderer.MouseDown += new EventHandler(this.Renderer_MouseDown);
			renderer.MouseUp += new EventHandler(this.Renderer_MouseUp);
			renderer.RightMouseDown += new EventHandler(this.Renderer_MouseDown);
			renderer.RightMouseUp += new EventHandler(this.Renderer_RightMouseUp);
			renderer.OutsideClick += new EventHandler(this.Renderer_OutsideClick);
			renderer.Drag += new MouseMoveOffsetHandler(this.Renderer_Drag);
		}

		private void RemoveRendererEvents(RenderableMultiAnnotation renderer) {
			renderer.MouseDown -= new EventHandler(this.Renderer_MouseDown);
			renderer.MouseUp -= new EventHandler(this.Renderer_MouseUp);
			renderer.RightMouseDown -= new EventHandler(this.Renderer_MouseDown);
			renderer.RightMouseUp -= new EventHandler(this.Renderer_RightMouseUp);
			renderer.OutsideClick -= new EventHandler(this.Renderer_OutsideClick);
			renderer.Drag -= new MouseMoveOffsetHandler(this.Renderer_Drag);
		}



		private void RemoveEntries() {
			foreach(GraphAnnotator annotator in selectedAnnotators) {
				annotators.Remove(annotator);
				graphSetup.Annotations.Remove(annotator.Service);
				renderer.Remove(annotator.Renderer);
			}
			// The selection is cleared after the loop, because clearing it during the foreach
			// would break the enumeration.
			selectedAnnotators.Clear();
			HideToolDialog();
		}

		private void RemoveAllEntries() {
			// The selection is cleared first so no entry still points at an annotator that is
			// being removed.
			selectedAnnotators.Clear();
			annotators.Clear();
			renderer.Clear();
			graphSetup.Annotations.Clear();
			HideToolDialog();
		}


		private void Cleanup() {
			HideToolDialog();
			selectedAnnotators.Clear();
			annotators.Clear();
			if(renderer != null) {
				renderer.Clear();
			}
		}


		private void Recall(GraphPreferenceSnapshot snapshot) {
			// Everything held in memory is dropped first, so recalling twice never duplicates
			// annotations. It is also cleared when the method returns early.
			Cleanup();
			if((graphSetup == null) || (snapshot == null) || (renderer == null)) {return;}

			int yLen = graphSetup.YAxes.Count;
			if((!graphSetup.Enabled) || (yLen == 0)) {return;}

			IGraphAnnotationSetup serviceSuite = graphSetup.Annotations;
			// plotPrefs is indexed by Y axis index, so it must have at least as many entries as
			// graphSetup.YAxes.
			PlotPreferenceSnapshot[] plotPrefs = snapshot.Plot.Y;
			IAxisSetup xAxis = graphSetup.XAxis;
			int activeYIndex = graphSetup.ActiveYAxisIndex;
			ArrayList entryList = new ArrayList();

			for(int yi = 0; yi < yLen; yi++) {
				IPointAnnotation[] inactives;
				IPointAnnotation[] actives = (serviceSuite.Annotate(yi, out inactives));
				IAxisSetup yAxis = graphSetup.YAxes[yi];
				// Only annotations on the active Y axis take that axis's plot colour; the rest use
				// the gray inactive frame colour.
				Color frameColor = (yi == activeYIndex) ? plotPrefs[yi].PlotColor : inactiveFrameColor;
				try {
					// Safety region for VB6 dll
					visible = serviceSuite.Visible;
					for(int i = 0; i < actives.Length; i++) {
						GraphAnnotator annotator = new GraphAnnotator(actives[i], xAxis, yAxis);
						annotators.Add(annotator);
						entryList.Add(annotator.Renderer);
						annotator.Renderer.FrameColor = frameColor;
						annotator.Renderer.Visible = visible;
					}
				} catch(TooManyAnnotationsException e) {
					// Notify over the limit of annotations
					messenger.Notify(e);
					// Hitting the annotation limit stops loading the remaining axes. Annotations
					// already created are still handed to the renderer below.
					break;
				}
			}
			// Assign entries to renderer
			renderer.AddRange((RenderableMultiAnnotation.AnnotationEntry[])entryList.ToArray(typeof(RenderableMultiAnnotation.AnnotationEntry)));
			renderer.UpdateBounds();
		}


		private void ShowToolDialog() {
			toolDialog.Owner = (canvas == null) ? null : canvas.ParentForm;
			if(toolDialog.Owner != null) {
				// Hiding the tool dialog with its owner keeps it from staying on screen when the
				// analysis window is hidden. HideToolDialog removes this handler, so each show
				// adds only one subscription at a time.
				toolDialog.Owner.VisibleChanged += new EventHandler(this.SyncToolDialogVisibility);
			}
			toolDialog.Show();
		}

		private void HideToolDialog() {
			toolDialog.Hide();
			if(toolDialog.Owner != null) {
				// The handler is removed before Owner is cleared, because after that the form it
				// was attached to can no longer be reached.
				toolDialog.Owner.VisibleChanged -= new EventHandler(this.SyncToolDialogVisibility);
			}
			toolDialog.Owner = null;
		}

		private void SyncToolDialogVisibility(object sender, EventArgs args) {
			if(toolDialog.Owner != null) {
				toolDialog.Visible = toolDialog.Owner.Visible;
			}
		}

		// Shows if a multiannotation is selected, otherwise hides
		private void ToggleToolDialogVisibility() {
			if(selectedAnnotators.Count > 0) {
				ShowToolDialog();
			} else {
				HideToolDialog();
			}
		}


		private void ToolDialog_EditText(object sender, EventArgs e) {
			if(selectedAnnotators.Count != 1) {return;}
			HideToolDialog();
			EnterEditMode((GraphAnnotator)selectedAnnotators[0]);
		}

		private void ToolDialog_SetTextSize(object sender, EventArgs e) {
			SecuredTextSizeMenu.Show(canvas.FindForm(), canvas.FindForm().PointToClient(Cursor.Position));
		}

		private void ToolDialog_SetFont(object sender, EventArgs e) {
			SecuredFontMenu.Show(canvas.FindForm(), canvas.FindForm().PointToClient(Cursor.Position));
		}

		private void ToolDialog_SetForeColor(object sender, EventArgs e) {
			// The shared colour menu raises one Selected event for both colour actions, so the
			// handler for this action is attached here and detaches itself once a colour is
			// picked.
			SecuredColorMenu.Selected -= new EventHandler(this.ForeColorMenu_Selected);
			SecuredColorMenu.Selected -= new EventHandler(this.BackColorMenu_Selected);
			SecuredColorMenu.Selected += new EventHandler(this.ForeColorMenu_Selected);
			SecuredColorMenu.Show(canvas.FindForm(), canvas.FindForm().PointToClient(Cursor.Position));
		}

		private void ToolDialog_SetBackColor(object sender, EventArgs e) {
			SecuredColorMenu.Selected -= new EventHandler(this.ForeColorMenu_Selected);
			SecuredColorMenu.Selected -= new EventHandler(this.BackColorMenu_Selected);
			SecuredColorMenu.Selected += new EventHandler(this.BackColorMenu_Selected);
			SecuredColorMenu.Show(canvas.FindForm(), canvas.FindForm().PointToClient(Cursor.Position));
		}

		private void ToolDialog_ToggleFrameVisible(object sender, EventArgs e) {
			if(selectedAnnotators.Count == 0) {return;}
			ApplyFrameVisibleChange(SecuredContextMenu.FrameVisibleOn);
		}

		private void ToolDialog_Delete(object sender, EventArgs e) {
			if(ConfirmRemove()) {
				RemoveEntries();
				refresh();
				existenceUpdateMethod(false);
			}
		}

		private void ToolDialog_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
			Form owner = toolDialog.Owner;
			// Focus goes back to the owner form before the dialog is hidden, so keyboard input
			// returns to the graph window.
			if(owner != null) {owner.Focus();}
			HideToolDialog();
			ClearSelection();
			// The close is cancelled so the dialog is only hidden and can be shown again; it is
			// disposed only in Dispose.
			e.Cancel = true;
		}

		private void ForeColorMenu_Selected(object sender, EventArgs e) {
			// Detaching first means a later back-colour pick does not also change the foreground.
			// If the menu closes without a pick, the next colour action replaces the handler.
			SecuredColorMenu.Selected -= new EventHandler(this.ForeColorMenu_Selected);
			ApplyForeColorChange(SecuredColorMenu.Color);
		}

		private void BackColorMenu_Selected(object sender, EventArgs e) {
			SecuredColorMenu.Selected -= new EventHandler(this.BackColorMenu_Selected);
			ApplyBackColorChange(SecuredColorMenu.Color);
		}

		private void FontMenu_Selected(object sender, EventArgs e) {
			ApplyFontChange(SecuredFontMenu.FontName);
		}

		private void TextSizeMenu_Selected(object sender, EventArgs e) {
			ApplyTextSizeChange(SecuredTextSizeMenu.RelativeSize, SecuredTextSizeMenu.FixedPoint);
		}

		private void ContextMenu_EditSelected(object sender, EventArgs e) {
			if(selectedAnnotators.Count != 1) {return;}
			EnterEditMode((GraphAnnotator)selectedAnnotators[0]);
		}

		private void ContextMenu_SizeSelected(object sender, EventArgs e) {
			ApplyTextSizeChange(SecuredContextMenu.RelativeSize, SecuredContextMenu.FixedPoint);
		}

		private void ContextMenu_FontSelected(object sender, EventArgs e) {
			ApplyFontChange(SecuredContextMenu.FontName);
		}

		private void ContextMenu_ForeColorSelected(object sender, EventArgs e) {
			ApplyForeColorChange(SecuredContextMenu.ForeColor);
		}

		private void ContextMenu_BackColorSelected(object sender, EventArgs e) {
			ApplyBackColorChange(SecuredContextMenu.BackColor);
		}

		private void ContextMenu_FrameVisibleSelected(object sender, EventArgs e) {
			if(selectedAnnotators.Count == 0) {return;}
			ApplyFrameVisibleChange(SecuredContextMenu.FrameVisibleOn);
		}

		private void ContextMenu_DeleteSelected(object sender, EventArgs e) {
			if(ConfirmRemove()) {
				RemoveEntries();
				refresh();
				existenceUpdateMethod(false);
			}
		}



		// Called when left or right button is down on grid annotator, valid for selection
		private void Renderer_MouseDown(object sender, EventArgs e) {
			RenderableMultiAnnotation renderer = (RenderableMultiAnnotation)sender;
			RenderableMultiAnnotation.AnnotationEntry entry = renderer.OperatingEntry;
			if(entry == null) {return;}
			// Shift adds to the selection; a plain click makes this annotation the only selection.
			if(IsShiftKeyPressed()) {
				AddSelection(annotators[entry]);
			} else {
				SetSelection(annotators[entry]);
			}
		}

		// Called when left button up on grid annotator
		private void Renderer_MouseUp(object sender, EventArgs e) {
			ToggleToolDialogVisibility();
		}

		// Called when right button up on grid annotator
		private void Renderer_RightMouseUp(object sender, EventArgs e) {
			ToggleToolDialogVisibility();
			if(selectedAnnotators.Count > 0) {
				if(canvas != null) {
					Form form = canvas.FindForm();
					SecuredContextMenu.Show(form, form.PointToClient(Cursor.Position));
				}
			}
		}

		// Called when left button up on outside grid annotator
		private void Renderer_OutsideClick(object sender, EventArgs e) {
			LeaveEditMode();
			HideToolDialog();
			ClearSelection();
		}

		// Called when mouse moved on grid annotator
		private void Renderer_Drag(float offsetX, float offsetY) {
			HideToolDialog();
			foreach(GraphAnnotator annotator in selectedAnnotators) {
				// The offset is applied only if every selected annotation can move by it; one
				// blocked annotation stops the whole group, so the selection keeps its layout.
				if(!renderer.CanMoveOffset(annotator.Renderer, offsetX, offsetY)) {return;}
			}
			foreach(GraphAnnotator annotator in selectedAnnotators) {
				annotator.MoveOffset(offsetX, offsetY);
				renderer.UpdateBoundsLocationVisibly(annotator.Renderer);
			}
		}



		// Check Shift key status
		private bool IsShiftKeyPressed() {
			// GetKeyboardState fills one byte per virtual key, so the buffer must hold all 256
			// entries; a shorter array lets the call write past its end.
			Byte[] keyState = new Byte[0x100]; // virtual key table
			// A zero return means the call failed and the buffer is unreliable, so the click is
			// treated as a plain click that replaces the selection.
			if(GetKeyboardState(keyState) == 0) {return false;} // if failed to get status, no checked
			// Index 0x10 is the Shift virtual key; the high bit (0x80) of its byte is set while
			// the key is held down.
			return ((keyState[0x10] & 0x80) != 0); // 10000000B <-- masked when shift key pressed
		}

		// Adds entry to selection
		private void AddSelection(GraphAnnotator annotator) {
			annotator.Renderer.Selected = true;
			renderer.UpdateBoundsVisibly(annotator.Renderer);
			if(!selectedAnnotators.Contains(annotator)) {selectedAnnotators.Add(annotator);}
			// The context menu toggle follows the most recently clicked annotation, even when
			// several are selected.
			SecuredContextMenu.FrameVisibleOn = !annotator.Renderer.FrameVisible;
			existenceUpdateMethod(true);
			frameVisibleUpdateMethod(annotator.Renderer.FrameVisible);
		}

		// Sets entry as unique selection
		private void SetSelection(GraphAnnotator annotator) {
			ClearSelection();
			annotator.Renderer.Selected = true;
			renderer.UpdateBoundsVisibly(annotator.Renderer);
			selectedAnnotators.Add(annotator);
			SecuredContextMenu.FrameVisibleOn = !annotator.Renderer.FrameVisible;
			existenceUpdateMethod(true);
			frameVisibleUpdateMethod(annotator.Renderer.FrameVisible);
		}

		// Clears selection
		private void ClearSelection() {
			foreach(GraphAnnotator annotator in selectedAnnotators) {
				annotator.Renderer.Selected = false;
				renderer.UpdateBoundsVisibly(annotator.Renderer);
			}
			selectedAnnotators.Clear();
			existenceUpdateMethod(false);
		}



		// Enters edit mode
		private void EnterEditMode(GraphAnnotator annotator) {
			// Only one annotation can be edited at a time; a second request is ignored until the
			// current edit ends.
			if(editingAnnotator != null) {return;}
			RenderableMultiAnnotation.AnnotationEntry entry = annotator.Renderer;

			textEditBox = new TextBox();
			textEditBox.Text = entry.Text;
			textEditBox.Bounds = Rectangle.Round(renderer.GetBoundsOnDevice(entry));
			textEditBox.Multiline = true;
			textEditBox.BorderStyle = BorderStyle.FixedSingle;
			textEditBox.AcceptsReturn = true;
			textEditBox.AcceptsTab = true;
			textEditBox.ForeColor = entry.ForeColor;
			textEditBox.BackColor = entry.BackColor;
			// The edit box font uses the renderer's scaled size, so the text looks the same size
			// as it does on the graph.
			textEditBox.Font = new Font(entry.FontName, renderer.GetScaledFontSize(entry));
			textEditBox.MaxLength = maxTextLength;
			textEditBox.AutoSize = true;
			textEditBox.ScrollBars = ScrollBars.Both;
			textEditBox.WordWrap = false;
			// Offset to avoid unintended scroll region in edit box
			textEditBox.Size = new Size(textEditBox.Size.Width + SystemInformation.VerticalScrollBarWidth, textEditBox.Size.Height + SystemInformation.HorizontalScrollBarHeight);

			// editingAnnotator is set only after the box is built, so LeaveEditMode has nothing to
			// clean up before then.
			editingAnnotator = annotator;
			canvas.Controls.Add(textEditBox);
			textEditBox.Show();
			textEditBox.Focus();
		}

		// Confirms and leaves edit mode
		private void LeaveEditMode() {LeaveEditMode(true);}

		// Confirms and leaves edit mode
		private void LeaveEditMode(bool update) {
			// Leaving edit mode when nothing is being edited does nothing; an outside click can
			// call this at any time.
			if(editingAnnotator == null) {return;}
			if(update) {
				// A false update discards the typed text and keeps the annotation's old content.
				editingAnnotator.SetText(textEditBox.Text);
				renderer.UpdateBoundsVisibly(editingAnnotator.Renderer);
			}
			canvas.Controls.Remove(textEditBox);
			textEditBox.Dispose();
			textEditBox = null;
			editingAnnotator = null;
		}


		// Changes foreground color
		private void ApplyForeColorChange(Color color) {
			foreach(GraphAnnotator annotator in selectedAnnotators) {
				annotator.SetForeColor(color);
				renderer.RedrawEntry(annotator.Renderer);
			}
		}

		// Changes background color
		private void ApplyBackColorChange(Color color) {
			foreach(GraphAnnotator annotator in selectedAnnotators) {
				annotator.SetBackColor(color);
				renderer.RedrawEntry(annotator.Renderer);
			}
		}

		// Changes font
		private void ApplyFontChange(string fontName) {
			foreach(GraphAnnotator annotator in selectedAnnotators) {
				annotator.SetFontName(fontName);
				// Font and size changes alter the text extent, so the bounds are recomputed.
				// Colour and frame changes keep the extent and only need a redraw.
				renderer.UpdateBoundsVisibly(annotator.Renderer);
			}
		}

		// Changes size
		private void ApplyTextSizeChange(RelativeTextSize relativeSize, float fixedPoint) {
			foreach(GraphAnnotator annotator in selectedAnnotators) {
				annotator.SetFontSize(relativeSize, fixedPoint);
				renderer.UpdateBoundsVisibly(annotator.Renderer);
			}
		}

		// Switch whether a frame screens or not
		private void ApplyFrameVisibleChange(bool visible) {
			foreach(GraphAnnotator annotator in selectedAnnotators) {
				annotator.SetFrameVisible(visible);
				renderer.RedrawEntry(annotator.Renderer);
			}
			// The menu item offers the opposite of the current state, so it shows "on" when the
			// frame is now hidden.
			SecuredContextMenu.FrameVisibleOn = !visible;
			frameVisibleUpdateMethod(visible);
		}


		private bool ConfirmRemove() {
			int count = selectedAnnotators.Count;
			// With nothing selected no box is shown, and the call counts as "not deleted".
			if(count == 0) {return false;}
			// Display message box and yield the result
			return (MessageBox.Show(  (canvas == null) ? null : canvas.ParentForm,
																deleteConfirmationMessageA
															+ ((count == 1) ? deleteSingularConfirmationMessageB
																							: String.Format(deletePluralConfirmationMessageB, count.ToString())),
																deleteConfirmationCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation)
						).Equals(DialogResult.Yes);
		}

		private bool ConfirmRemoveAll() {
			// With no annotations no box is shown and nothing is deleted.
			if(annotators.Count == 0) {return false;}
			// Display message box and yield the result
			return (MessageBox.Show(  deleteAllConfirmationMessage,
																deleteAllConfirmationCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation)
						).Equals(DialogResult.Yes);
		}


		private static void Fallback() {}
		private static void Fallback(bool value) {}
		private static void Fallback(object sender, EventArgs e) {}
	}
}

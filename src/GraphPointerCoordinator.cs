/*
 * Keeps the graph's pointers in step across three places: the analysis-side pointer service
 * (graphSetup.Pointers), a GraphPointingCollection that pairs each service pointer with its
 * on-screen entries, and a RenderableMultiPointer that draws and hit-tests them. Input comes from
 * renderer mouse events, the floating tool dialog (knob, wheel, shape, delete) and two context
 * menus. These handlers update the selected pointer and description lists, then draw through a set
 * of renderer-operation delegates that the constructor binds to the labeled variants. Host
 * callbacks for redraw and selection state default to no-op Fallback methods. SetRenderer must run
 * before SetUp, because SetUp writes renderer.Visible. Preview mode borrows another coordinator's
 * graph setup, detaches the mouse events and colors pointers from preview preferences.
 */
#region

using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;
using Agilent.BELDEREX.GuiModels;
using Agilent.BELDEREX.InterOpModels;
using Agilent.BELDEREX.Nls;

#endregion

namespace Agilent.BELDEREX.Analysis.Operation
{
	public class GraphPointerCoordinator : MultiAutoRefHolder, IDisposable, IMessaging
	{
		#region consts

		private const string deleteConfirmationCaption = "Delete pointer(s)";
		private const string deleteConfirmationMessageA = "Are you sure you want to delete ";
		private const string deleteSingularConfirmationMessageB = "a pointer?";
		/// <summary>
		/// Receives count.ToString(), so the argument is already a string; for a count of 3 the
		/// full message reads "Are you sure you want to delete these 3 pointers?".
		/// </summary>
		private const string deletePluralConfirmationMessageB = "these {0:s} pointers?";
		private const string deleteAllConfirmationCaption = "Delete all pointers";
		private const string deleteAllConfirmationMessage = "Are you sure you want to delete all pointers?";
		
		#endregion

		#region cached

		/// <summary>
		/// Set by SetUp, or copied from another coordinator in preview mode; while null, most
		/// public operations return early.
		/// </summary>
		private IGraphAnalysisSetup graphSetup;
		/// <summary>
		/// Supplies plot colors, indexed by Y axis index, so Plot.Y needs at least as many entries
		/// as graphSetup.YAxes.
		/// </summary>
		private GraphPreferenceSnapshot graphPrefSnapshot;
		/// <summary>
		/// Non-null only in preview mode; SetRenderer re-runs the preview setup whenever this is
		/// set.
		/// </summary>
		private IGraphPreferenceSetup prevGraphPref;

		#endregion

		#region member variables

		/// <summary>
		/// May be null until SetRenderer; each handler and public operation that draws checks it
		/// first.
		/// </summary>
		private RenderableMultiPointer renderer;
		private GraphCanvas canvas;
		/// <summary>
		/// Created once and reused: its Closing event is cancelled, so closing only hides it.
		/// </summary>
		private PointerToolDialog toolDialog;

		/// <summary>
		/// Looked up by service pointer, by pointer entry and by description entry, so any selected
		/// entry resolves to its pointing.
		/// </summary>
		private GraphPointingCollection pointings;
		/// <summary>
		/// Holds RenderablePointerEntry items; the Contains check in Select keeps out duplicates.
		/// </summary>
		private ArrayList selectedPointers;
		/// <summary>
		/// Either empty or the same length as selectedPointers, because each description selection
		/// also selects its pointer, and adding a pointer by itself clears this list.
		/// </summary>
		private ArrayList selectedDescriptions;

		/// <summary>
		/// Both menus are created on first use through the Secured properties, so they may still be
		/// null at disposal.
		/// </summary>
		private GraphPointerContextMenu contextMenu;
		private PointerShapeContextMenu shapeMenu;

		#endregion

		#region delegates

		/// <summary>
		/// Host redraw callback; it is called after changes that the handlers cannot repaint
		/// themselves.
		/// </summary>
		private MethodInvoker refresh;

		/// <summary>
		/// One slot per drawing operation, so that the labeled or the indicated style can be
		/// switched as a whole set.
		/// </summary>
		private RendererOperationMethod add;
		private RendererOperationMethod presetRendering;
		private RendererOperationMethod remove;
		private RendererOperationMethod recall;
		private RendererOperationMethod move;
		private RendererOperationMethod dragDescription;
		private RendererOperationMethod setAllDescriptionVisibility;
		private RendererOperationMethod clearDescriptionSelection;
		private RendererOperationMethod setDescriptionVisibility;

		public delegate void ToggleMethod(bool value);

		/// <summary>
		/// Assigned by the setters below, which replace the handler outright rather than adding
		/// another.
		/// </summary>
		private event ToggleMethod updateSelectedPointerExistence;
		private event ToggleMethod updateSelectedPointerDescriptionVisible;

		private delegate void RendererOperationMethod(GraphPointing pointing, RenderableMultiPointer renderer);

		#endregion

		/// <summary>
		/// Reports pointer-count and value exceptions thrown while adding or recalling pointers;
		/// the setter never leaves it null.
		/// </summary>
		private IMessenger messenger;

		/// <summary>
		/// When false, every mouse handler ignores input and IsAdditionEnabled refuses to add.
		/// Recall overwrites it from the service's visibility.
		/// </summary>
		private bool visible;

		#region disposable

		private bool disposed;

		#endregion

		#region constructor, disposable

		public GraphPointerCoordinator()
		{
			AssignLabeledPointerMethods();
			graphSetup = null;
			graphPrefSnapshot = null;
			prevGraphPref = null;

			renderer = null;
			canvas = null;
			toolDialog = new PointerToolDialog();
			pointings = new GraphPointingCollection();
			selectedPointers = new ArrayList();
			selectedDescriptions = new ArrayList();
			contextMenu = null;
			shapeMenu = null;

			// Registered once for the dialog's lifetime; only Dispose ends them, by disposing the
			// dialog.
			toolDialog.ShapeActionSelected += ToolDialog_SetShape;
			toolDialog.DescriptionVisibleSelected += ToolDialog_ToggleDescriptionVisible;
			toolDialog.DeleteActionSelected += ToolDialog_Delete;
			toolDialog.KnobSteppedLeft += ToolDialog_KnobSteppedLeft;
			toolDialog.KnobSteppedRight += ToolDialog_KnobSteppedRight;
			toolDialog.MouseWheel += ToolDialog_MouseWheel;
			toolDialog.Closing += ToolDialog_Closing;

			refresh = Fallback;
			// The cast picks the bool overload of Fallback from the method group.
			updateSelectedPointerExistence = (ToggleMethod)Fallback;
			updateSelectedPointerDescriptionVisible = (ToggleMethod)Fallback;

			messenger = new DefaultMessenger();
			visible = true;
		}

		/// <summary>
		/// Selection lists are cleared before the pointings are disposed. The canvas is only
		/// released and the renderer only cleared, since they come from outside and this class does
		/// not own them.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(!disposed)
			{
				if(disposing)
				{
					selectedDescriptions.Clear();
					selectedPointers.Clear();
					pointings.Dispose();
					toolDialog.Dispose();
					if(shapeMenu != null)
					{
						shapeMenu.Dispose();
					}
					if(contextMenu != null)
					{
						contextMenu.Dispose();
					}
					canvas = null;
					if(renderer != null)
					{
						renderer.Clear();
					}
					prevGraphPref = null;
					graphPrefSnapshot = null;
					graphSetup = null;
					RenewAutoRefs(null);
				}
				disposed = true;
			}
			base.Dispose(disposing);
		}

		#endregion

		/// <summary>
		/// Dereferences renderer, so SetRenderer must be called first; it also makes the pointers
		/// visible again.
		/// </summary>
		public void SetUp(IGraphAnalysisSetup graphSetup, GraphPreferenceSnapshot graphPrefSnapshot)
		{
			this.graphSetup = graphSetup;
			this.graphPrefSnapshot = graphPrefSnapshot;
			visible = true;
			renderer.Visible = true;
		}

		/// <summary>
		/// Detaches from the old renderer first, so handlers never fire twice or for a renderer
		/// that is no longer in use.
		/// </summary>
		public void SetRenderer(RenderableMultiPointer renderer)
		{
			if(this.renderer != null)
			{
				RemoveRendererEvents(this.renderer);
			}
			this.renderer = renderer;
			if(this.renderer != null)
			{
				this.renderer.Visible = visible;
				AssignRendererEvents(this.renderer);
			}

			// In preview mode, the new renderer is set up for preview at once, which also removes
			// the events that were just attached.
			if(prevGraphPref != null)
			{
				SetUpForPreview();
			}
		}

		public void SetCanvas(GraphCanvas canvas)
		{
			this.canvas = canvas;
		}

		/// <summary>
		/// Passing null restores the no-op, so callers never need a null check.
		/// </summary>
		public void SetSelectedPointerExistenceUpdateMethod(ToggleMethod method)
		{
			updateSelectedPointerExistence = method ?? (ToggleMethod)Fallback;
		}

		public void SetSelectedPointerDescriptionVisibleUpdateMethod(ToggleMethod method)
		{
			updateSelectedPointerDescriptionVisible = method ?? (ToggleMethod)Fallback;
		}

		#region IGraphAutoPreferenceCoordinator

		/// <summary>
		/// Shares org's graph setup and uses the suite's graph preference. The private overload
		/// then rebuilds the pointers in preview colors and leaves the renderer without mouse
		/// events, so the preview only displays.
		/// </summary>
		public void SetUpForPreview(IPreviewPreferenceSuite prevPrefSuite, GraphPointerCoordinator org)
		{
			Throw.ForNullArgs(prevPrefSuite, org);
			AddAutoRef(graphSetup = org.graphSetup);
			AddAutoRef(prevGraphPref = prevPrefSuite.Graph);
			SetUpForPreview();
		}

		public void SetRefreshMethod(MethodInvoker method)
		{
			refresh = method ?? (MethodInvoker)Fallback;
		}

		public void SetMessenger(IMessenger messenger)
		{
			this.messenger = messenger != null ? messenger : new DefaultMessenger();
		}

		#endregion

		#region IGraphPointerCoordinator

		public bool CanAdd()
		{
			return IsAdditionEnabled();
		}

		/// <summary>
		/// The new pointer goes on the active Y axis and takes that plot's color. Either exception
		/// raised inside the try is reported through the messenger instead of being passed on.
		/// </summary>
		public void Add()
		{
			if(!IsAdditionEnabled())
			{
				return;
			}
			int index = graphSetup.ActiveYAxisIndex;
			Color plotColor = graphPrefSnapshot.Plot.Y[index].PlotColor;
			try
			{
				GraphPointing pointing = new GraphPointing(graphSetup.Pointers.Add(index), graphSetup.XAxis, graphSetup.ActiveYAxis);
				pointing.PointerRenderer.Color = plotColor;
				pointing.DescriptionRenderer.ForeColor = plotColor;
				pointing.IndicatorRenderer.Visible = true;
				pointing.LabelRenderer.ForeColor = plotColor;
				pointings.Add(pointing);
				// Drawing through the delegate places the description and label, but nothing is
				// repainted until refresh.
				add(pointing, renderer);
				refresh();
			}
			catch(TooManyPointersException e)
			{
				messenger.Notify(e);
			}
			catch(InvalidValuePointingException e)
			{
				messenger.Notify(e);
			}
		}

		/// <summary>
		/// Returns true only when the user confirms. With no pointer selected, ConfirmRemove
		/// returns false without showing a dialog.
		/// </summary>
		public bool Remove()
		{
			if(graphSetup == null || renderer == null)
			{
				return false;
			}
			if(ConfirmRemove())
			{
				RemovePointers();
				refresh();
				updateSelectedPointerExistence(false);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Returns false without asking when there are no pointings at all.
		/// </summary>
		public bool RemoveAll()
		{
			if(graphSetup == null || renderer == null)
			{
				return false;
			}
			if(ConfirmRemoveAll())
			{
				RemoveAllPointers();
				updateSelectedPointerExistence(false);
				return true;
			}
			return false;
		}

		public bool Visible
		{
			get
			{
				return visible;
			}
			// Silently ignored before setup. The selection is cleared and the dialog hidden, so no
			// hidden pointer stays selected with its tools on screen.
			set
			{
				if(graphSetup == null || renderer == null)
				{
					return;
				}
				ClearSelection();
				graphSetup.Pointers.Visible = value;
				renderer.Visible = value;
				visible = value;
				HideToolDialog();
			}
		}

		/// <summary>
		/// Converts (canvas.Right, canvas.Top) through canvas.PointToScreen and shifts left by the
		/// dialog width, so its right edge lands on that x. For example, p = (1200, 100) with width
		/// 300 gives location (900, 100).
		/// </summary>
		public void InitializeToolDialogPosition()
		{
			if(canvas == null)
			{
				return;
			}
			Point p = canvas.PointToScreen(new Point(canvas.Right, canvas.Top));
			toolDialog.Location = new Point(p.X - toolDialog.Width, p.Y);
		}

		public void ShowAllDescription()
		{
			if(graphSetup == null || renderer == null)
			{
				return;
			}
			SetAllDescriptionVisibility(true);
		}

		public void HideAllDescription()
		{
			if(graphSetup == null || renderer == null)
			{
				return;
			}
			SetAllDescriptionVisibility(false);
		}

		public int SelectedPointersCount
		{
			get
			{
				return selectedPointers.Count;
			}
		}

		/// <summary>
		/// The offset is in data-index units; fractional values move within an interpolated
		/// pointer's index.
		/// </summary>
		public void Move(float offsetIndex)
		{
			if(graphSetup == null || renderer == null)
			{
				return;
			}
			MoveOffset(offsetIndex);
		}

		/// <summary>
		/// The snapshot is stored before any early return, so a later Sync recalls with it even
		/// when the colors cannot be applied now.
		/// </summary>
		public void ApplyPreferences(GraphPreferenceSnapshot graphPrefSnapshot)
		{
			if((this.graphPrefSnapshot = graphPrefSnapshot) == null)	
			{
				return;
			}
			if(graphSetup == null || renderer == null)
			{
				return;
			}
			int yAxesCount = graphSetup.YAxes.Count;
			if(!graphSetup.Enabled || yAxesCount == 0)
			{
				return;
			}
			IGraphPointerSetup pointerSetup = graphSetup.Pointers;
			PlotPreferenceSnapshot[] plotPrefSnapshots = this.graphPrefSnapshot.Plot.Y;
			GraphPointing pointing;
			for(int index = 0; index < yAxesCount; index++)
			{
				IPointer[] otherPointers;
				// Point returns the service pointers on Y axis index. pointings[pointer] expects
				// each of them to have a pointing, built by Add or Recall.
				IPointer[] pointers = pointerSetup.Point(index, out otherPointers);
				Color plotColor = plotPrefSnapshots[index].PlotColor;
				foreach(IPointer pointer in pointers)
				{
					pointing = pointings[pointer];
					pointing.PointerRenderer.Color = plotColor;
					pointing.DescriptionRenderer.ForeColor = plotColor;
					pointing.LabelRenderer.ForeColor = plotColor;
				}
			}
		}

		/// <summary>
		/// Does the same recoloring as ApplyPreferences, but reads the live preview preferences
		/// instead of a snapshot.
		/// </summary>
		public void ApplyPreviewPreferences()
		{
			if(graphSetup == null || prevGraphPref == null || renderer == null)
			{
				return;
			}
			int yAxesCount = graphSetup.YAxes.Count;
			if(!graphSetup.Enabled || yAxesCount == 0)
			{
				return;
			}
			IGraphPointerSetup pointerSetup = graphSetup.Pointers;
			IPlotPreference[] plotPrefs = prevGraphPref.Plot.Y;
			GraphPointing pointing;
			for(int index = 0; index < yAxesCount; index++)
			{
				IPointer[] otherPointers;
				IPointer[] pointers = pointerSetup.Point(index, out otherPointers);
				Color plotColor = plotPrefs[index].PlotColor;
				foreach(IPointer pointer in pointers)
				{
					pointing = pointings[pointer];
					pointing.PointerRenderer.Color = plotColor;
					pointing.DescriptionRenderer.ForeColor = plotColor;
					pointing.LabelRenderer.ForeColor = plotColor;
				}
			}
		}

		/// <summary>
		/// Recomputes each pointing's location from its data and then refreshes its bounds through
		/// the preset delegate.
		/// </summary>
		public void PresetRendering()
		{
			if(graphSetup == null || renderer == null)
			{
				return;
			}
			foreach(GraphPointing pointing in pointings)
			{
				pointing.UpdateLocation();
				presetRendering(pointing, renderer);
			}
		}

		/// <summary>
		/// Reports no selection first, because Recall drops every pointing and with it the
		/// selection.
		/// </summary>
		public void Sync()
		{
			updateSelectedPointerExistence(false);
			Recall(graphPrefSnapshot);
		}

		/// <summary>
		/// Enabling shows the dialog only when something is selected; disabling always hides it.
		/// </summary>
		public void SetOperability(bool value)
		{
			if(value)
			{
				ToggleToolDialogVisibility();
			}
			else
			{
				HideToolDialog();
			}
		}

		public void SetPointerShape(PointerShape shape)
		{
			if(selectedPointers.Count == 0)
			{
				return;
			}
			ApplyPointerShapeChange(shape);
		}

		public void SetDescriptionVisible(bool visible)
		{
			if(selectedPointers.Count == 0)
			{
				return;
			}
			ApplyDescriptionVisibleChange(visible);
		}

		#endregion

		#region event handlers

		#region context menus

		private GraphPointerContextMenu SecuredContextMenu
		{
			get
			{
				return contextMenu ?? (contextMenu = AllocateGraphPointerContextMenu());
			}
		}

		private PointerShapeContextMenu SecuredShapeMenu
		{
			get
			{
				return shapeMenu ?? (shapeMenu = AllocatePointerShapeContextMenu());
			}
		}

		private GraphPointerContextMenu AllocateGraphPointerContextMenu()
		{
			GraphPointerContextMenu menu = new GraphPointerContextMenu();
			menu.ShapeSelected += ContextMenu_ShapeSelected;
			menu.DescriptionVisibleSelected += ContextMenu_DescriptionVisibleSelected;
			menu.DeleteSelected += ContextMenu_DeleteSelected;
			return menu;
		}

		private PointerShapeContextMenu AllocatePointerShapeContextMenu()
		{
			PointerShapeContextMenu menu = new PointerShapeContextMenu();
			menu.Selected += ShapeMenu_Selected;
			return menu;
		}

		#endregion

		#region helper

		/// <summary>
		/// Adding needs setup and renderer, an enabled graph with at least one Y axis, enabled
		/// marker operation, and visible pointers.
		/// </summary>
		private bool IsAdditionEnabled()
		{
			if(graphSetup == null || renderer == null)
			{
				return false;
			}
			if(!graphSetup.Enabled || graphSetup.YAxes.Count == 0)
			{
				return false;
			}
			if(!graphSetup.Operation.Marker.Enabled)
			{
				return false;
			}
			if(!visible)
			{
				return false;
			}
			return true;
		}

		private void AssignRendererEvents(RenderableMultiPointer renderer)
		{
			renderer.MouseDown += Renderer_MouseDown;
			renderer.MouseUp += Renderer_MouseUp;
			// The right button uses the left-button down handler, so right-clicking a pointer
			// selects it before the context menu opens on button up.
			renderer.RightMouseDown += Renderer_MouseDown;
			renderer.RightMouseUp += Renderer_RightMouseUp;
			renderer.OutsideClick += Renderer_OutsideClick;
			renderer.Drag += Renderer_Drag;
			renderer.Grabbing += Renderer_Grabbing;
		}

		private void RemoveRendererEvents(RenderableMultiPointer renderer)
		{
			renderer.MouseDown -= Renderer_MouseDown;
			renderer.MouseUp -= Renderer_MouseUp;
			renderer.RightMouseDown -= Renderer_MouseDown;
			renderer.RightMouseUp -= Renderer_RightMouseUp;
			renderer.OutsideClick -= Renderer_OutsideClick;
			renderer.Drag -= Renderer_Drag;
			renderer.Grabbing -= Renderer_Grabbing;
		}

		/// <summary>
		/// Recall colors from a snapshot of the preview preferences, and ApplyPreviewPreferences
		/// then colors again from the live preference objects.
		/// </summary>
		private void SetUpForPreview()
		{
			if(graphSetup != null && prevGraphPref != null && renderer != null)
			{
				RemoveRendererEvents(renderer);
				Recall(prevGraphPref.Snapshot());
				ApplyPreviewPreferences();
			}
		}

		/// <summary>
		/// The lists are cleared only after the loop, because changing an ArrayList while
		/// enumerating it throws. Each pointing is looked up before it is removed from the
		/// collection.
		/// </summary>
		private void RemovePointers()
		{
			GraphPointing pointing;
			foreach(RenderablePointerEntry entry in selectedPointers)
			{
				pointing = pointings[entry];
				pointings.Remove(pointing);
				graphSetup.Pointers.Remove(pointing.Service);
				remove(pointing, renderer);
			}
			selectedDescriptions.Clear();
			selectedPointers.Clear();
			HideToolDialog();
		}

		/// <summary>
		/// Unlike RemovePointers, this clears the service's pointers in one call instead of one by
		/// one.
		/// </summary>
		private void RemoveAllPointers()
		{
			selectedDescriptions.Clear();
			selectedPointers.Clear();
			pointings.Clear();
			renderer.Clear();
			graphSetup.Pointers.Clear();
			HideToolDialog();
		}

		/// <summary>
		/// Clears only the view side (dialog, selections, pointings, renderer entries) and leaves
		/// the service pointers, so Recall can rebuild from them.
		/// </summary>
		private void Cleanup()
		{
			HideToolDialog();
			selectedDescriptions.Clear();
			selectedPointers.Clear();
			pointings.Clear();
			if(renderer != null)
			{
				renderer.Clear();
			}
		}

		/// <summary>
		/// Rebuilds every pointing from the service, one Y axis at a time, in that axis's plot
		/// color. For example, with 3 pointers on axis 0 and 1 on axis 1 the result is 4 pointings,
		/// the first 3 colored from Y[0]. An exception stops the whole loop, so later axes stay
		/// empty.
		/// </summary>
		private void Recall(GraphPreferenceSnapshot snapshot)
		{
			Cleanup();
			if(graphSetup == null || renderer == null)
			{
				return;
			}
			int yAxesCount = graphSetup.YAxes.Count;
			if(!graphSetup.Enabled || yAxesCount == 0)
			{
				return;
			}
			IGraphPointerSetup pointerSetup = graphSetup.Pointers;
			PlotPreferenceSnapshot[] plotPrefSnapshots = snapshot.Plot.Y;
			IAxisSetup xAxis = graphSetup.XAxis;
			int activeYAxisIndex = graphSetup.ActiveYAxisIndex;

			for(int index = 0; index < yAxesCount; index++)
			{
				IPointer[] otherPointers;
				IPointer[] pointers = pointerSetup.Point(index, out otherPointers);
				IAxisSetup yAxis = graphSetup.YAxes[index];
				Color plotColor = plotPrefSnapshots[index].PlotColor;

				try
				{
					// Set on every pass, though the value comes from the same service property
					// each time.
					visible = pointerSetup.Visible;
					renderer.Visible = visible;
					for(int pointersIndex = 0; pointersIndex < pointers.Length; pointersIndex++)
					{
						GraphPointing pointing = new GraphPointing(pointers[pointersIndex], xAxis, yAxis);
						pointing.PointerRenderer.Color = plotColor;
						pointing.DescriptionRenderer.ForeColor = plotColor;
						pointing.IndicatorRenderer.Visible = true;
						pointing.LabelRenderer.ForeColor = plotColor;
						pointings.Add(pointing);
						recall(pointing, renderer);
					}
				}
				catch(TooManyPointersException e)
				{
					messenger.Notify(e);
					break;
				}
				catch(InvalidValuePointingException e)
				{
					messenger.Notify(e);
					break;
				}
			}
			// Called once at the end instead of once per pointing.
			renderer.UpdateBounds();
		}

		private void MoveOffset(float offsetIndex)
		{
			GraphPointing pointing;
			foreach(RenderablePointerEntry entry in selectedPointers)
			{
				pointing = pointings[entry];
				pointing.MoveIndex(offsetIndex);
				move(pointing, renderer);
			}
			// The move only asks for a redraw; a knob or the wheel brings no mouse event over the
			// canvas that would draw it.
			refresh();
		}

		/// <summary>
		/// The dialog follows its owner form's visibility through VisibleChanged, so it hides with
		/// the form.
		/// </summary>
		private void ShowToolDialog()
		{
			toolDialog.Owner = (canvas == null ? null : canvas.ParentForm);
			if(toolDialog.Owner != null)
			{
				toolDialog.Owner.VisibleChanged += SyncToolDialogVisibility;
			}
			toolDialog.Show();
		}

		/// <summary>
		/// Unsubscribes before clearing Owner, since afterwards the form can no longer be reached.
		/// </summary>
		private void HideToolDialog()
		{
			toolDialog.Hide();
			if(toolDialog.Owner != null)
			{
				toolDialog.Owner.VisibleChanged -= SyncToolDialogVisibility;
			}
			toolDialog.Owner = null;
		}

		private void SyncToolDialogVisibility(object sender, EventArgs args)
		{
			if(toolDialog.Owner != null)
			{
				toolDialog.Visible = toolDialog.Owner.Visible;
			}
		}

		private void ToggleToolDialogVisibility()
		{
			if(selectedPointers.Count > 0)
			{
				ShowToolDialog();
			}
			else
			{
				HideToolDialog();
			}
		}

		#endregion

		#region tool dialog

		/// <summary>
		/// The shape menu opens at the cursor, converted into the canvas form's client coordinates.
		/// </summary>
		private void ToolDialog_SetShape(object sender, EventArgs e)
		{
			SecuredShapeMenu.Show(canvas.FindForm(), canvas.FindForm().PointToClient(Cursor.Position));
		}

		/// <summary>
		/// The menu flag always holds the opposite of the last applied or selected visibility, so
		/// applying it toggles.
		/// </summary>
		private void ToolDialog_ToggleDescriptionVisible(object sender, EventArgs e)
		{
			if(selectedPointers.Count == 0)
			{
				return;
			}
			ApplyDescriptionVisibleChange(SecuredContextMenu.DescriptionVisibleOn);
		}

		private void ToolDialog_Delete(object sender, EventArgs e)
		{
			if(ConfirmRemove())
			{
				RemovePointers();
				refresh();
				updateSelectedPointerExistence(false);
			}
		}

		private void ToolDialog_KnobSteppedLeft(object sender, RotaryKnob.StepEventArgs e)
		{
			if(graphSetup == null || renderer == null)
			{
				return;
			}
			// Each knob step moves one index, or a tenth of one with interpolation; Step 3 with
			// interpolation gives -0.3.
			float offsetIndex = e.Step * (graphSetup.Operation.Marker.Interpolation ? -0.1f : -1.0f);
			MoveOffset(offsetIndex);
		}

		private void ToolDialog_KnobSteppedRight(object sender, RotaryKnob.StepEventArgs e)
		{
			if(graphSetup == null || renderer == null)
			{
				return;
			}
			float offsetIndex = e.Step * (graphSetup.Operation.Marker.Interpolation ? 0.1f : 1.0f);
			MoveOffset(offsetIndex);
		}

		private void ToolDialog_MouseWheel(object sender, MouseEventArgs e)
		{
			if(graphSetup == null || renderer == null)
			{
				return;
			}
			// One wheel notch reports a Delta of 120. A Delta of 240 therefore moves 2 indexes, or
			// 0.2 with interpolation.
			float offsetIndex = e.Delta / 120.0f * (graphSetup.Operation.Marker.Interpolation ? 0.1f : 1.0f);
			MoveOffset(offsetIndex);
		}

		/// <summary>
		/// Cancelling the close keeps the dialog for reuse. Focus goes back to the owner first,
		/// then the dialog is hidden and the selection cleared.
		/// </summary>
		private void ToolDialog_Closing(object sender, CancelEventArgs e)
		{
			Form owner = toolDialog.Owner;
			if(owner != null)
			{
				owner.Focus();
			}

			HideToolDialog();
			ClearSelection();
			e.Cancel = true;
		}

		#endregion

		#region context menus

		private void ShapeMenu_Selected(object sender, EventArgs e)
		{
			ApplyPointerShapeChange(SecuredShapeMenu.Shape);
		}

		private void ContextMenu_ShapeSelected(object sender, EventArgs e)
		{
			ApplyPointerShapeChange(SecuredContextMenu.Shape);
		}

		private void ContextMenu_DescriptionVisibleSelected(object sender, EventArgs e)
		{
			if(selectedPointers.Count == 0)
			{
				return;
			}
			ApplyDescriptionVisibleChange(SecuredContextMenu.DescriptionVisibleOn);
		}

		private void ContextMenu_DeleteSelected(object sender, EventArgs e)
		{
			if(ConfirmRemove())
			{
				RemovePointers();
				refresh();
				updateSelectedPointerExistence(false);
			}
		}

		#endregion

		#region renderer

		private void Renderer_MouseDown(object sender, EventArgs e)
		{
			// The sender check ignores events from any renderer other than the current one.
			if(!sender.Equals(renderer) || !visible)
			{
				return;
			}

			// A pointer hit takes precedence over a description hit; Shift extends the selection
			// instead of replacing it.
			if(renderer.OperatingPointer != null)
			{
				if(IsShiftKeyPressed())
				{
					AddSelection(renderer.OperatingPointer);
				}
				else
				{
					SetSelection(renderer.OperatingPointer);
				}
			}
			else if(renderer.OperatingPointDescription != null) 
			{
				if(IsShiftKeyPressed())
				{
					AddSelection(renderer.OperatingPointDescription);
				}
				else
				{
					SetSelection(renderer.OperatingPointDescription);
				}
			}
		}

		private void Renderer_MouseUp(object sender, EventArgs e)
		{
			if(!visible)
			{
				return;
			}
			// Shows the dialog if the mouse-down selected something and hides it otherwise.
			ToggleToolDialogVisibility();
		}

		private void Renderer_RightMouseUp(object sender, EventArgs e)
		{
			if(!visible)
			{
				return;
			}
			// The dialog is updated first; the menu then opens only when a pointer is selected and
			// there is a canvas to place it on.
			ToggleToolDialogVisibility();
			if(selectedPointers.Count > 0 && canvas != null)
			{
				SecuredContextMenu.Show(canvas.FindForm(), canvas.FindForm().PointToClient(Cursor.Position));
			}
		}

		private void Renderer_OutsideClick(object sender, EventArgs e)
		{
			if(!visible)
			{
				return;
			}
			HideToolDialog();
			ClearSelection();
		}

		/// <summary>
		/// Moves all selected descriptions or none: each is checked with CanMoveOffset before any
		/// moves, so they keep their relative positions. The dialog is hidden during the drag, and
		/// the following mouse-up shows it again.
		/// </summary>
		private void Renderer_Drag(float offsetX, float offsetY)
		{
			if(!visible)
			{
				return;
			}
			HideToolDialog();
			foreach(RenderablePointDescriptionEntry entry in selectedDescriptions)
			{
				if(!renderer.CanMoveOffset(entry, offsetX, offsetY))
				{
					return;
				}
			}
			GraphPointing pointing;
			foreach(RenderablePointDescriptionEntry entry in selectedDescriptions)
			{
				pointing = pointings[entry];
				pointing.MoveDescription(offsetX, offsetY);
				dragDescription(pointing, renderer);
			}
		}

		private void Renderer_Grabbing(PointF point, EventArgs e, ref bool cancel)
		{
			if(!visible)
			{
				return;
			}
			// Grabbing only works with exactly one pointer and no description selected. The point
			// is denormalized into data coordinates on each axis, and the pointer snaps to the
			// nearest data index.
			if(selectedPointers.Count == 1 && selectedDescriptions.Count <= 0)
			{
				RenderablePointerEntry entry = selectedPointers[0] as RenderablePointerEntry;
				if(entry != null)
				{
					GraphPointing pointing = pointings[entry];
					double x = pointing.XAxis.Normalizer.Denormalize(point.X);
					double y = pointing.YAxis.Normalizer.Denormalize(point.Y);
					double index = graphSetup.Pointers.GetNearestIndex(pointing.XAxis, x, pointing.YAxis, y);
					pointing.SetIndex(index);
					renderer.UpdateBounds();
					refresh();
				}
			}
		}

		#endregion

		#endregion

		#region helpers

		public int GetAvailableCount()
		{
			return pointings.Count;
		}

		/// <summary>
		/// Repaints only when the highlighted entry changes by reference, so mouse moves over the
		/// same pointer cause no redraw.
		/// </summary>
		public bool SetHighlight(float x, float y)
		{
			RenderablePointerEntry current = renderer.HighlightedPointer;
			bool ret = renderer.SetHighlight(x, y);
			if(!ReferenceEquals(current, renderer.HighlightedPointer))
			{
				refresh();
			}
			return ret;
		}

		/// <summary>
		/// GetKeyboardState fills one byte per virtual key, with the high bit set while the key is
		/// down. A zero return means failure and counts as not pressed.
		/// </summary>
		private bool IsShiftKeyPressed()
		{
			byte[] keys = new byte[256];
			if(GetKeyboardState(keys) == 0)
			{
				return false;
			}
			return (keys[(int)Keys.ShiftKey] & 0x80) != 0;
		}

		[System.Runtime.InteropServices.DllImport("user32.dll")]
		private static extern int GetKeyboardState(byte[] keys);

		/// <summary>
		/// Indicator visibility follows the description's. The menu flag is set to the opposite so
		/// its next use toggles back.
		/// </summary>
		private void SetAllDescriptionVisibility(bool visible)
		{
			foreach(GraphPointing pointing in pointings)
			{
				pointing.DescriptionVisible = visible;
				pointing.IndicatorRenderer.Visible = visible;
				setAllDescriptionVisibility(pointing, renderer);
			}
			SecuredContextMenu.DescriptionVisibleOn = !visible;
			updateSelectedPointerDescriptionVisible(visible);
		}

		/// <summary>
		/// Shift-clicking a pointer drops any description selection. ClearDescriptionSelection
		/// reports no selection and Select then reports it again, so the host ends up seeing true.
		/// </summary>
		private void AddSelection(RenderablePointerEntry entry)
		{
			ClearDescriptionSelection();
			Select(entry);
		}

		private void AddSelection(RenderablePointDescriptionEntry entry)
		{
			// Unequal counts mean pointers were added without their descriptions, so a paired
			// selection cannot be extended and it starts over.
			if(selectedPointers.Count != selectedDescriptions.Count)
			{
				SetSelection(entry);
				return;
			}
			Select(entry);
			Select(pointings[entry].PointerRenderer);
		}

		private void SetSelection(RenderablePointerEntry entry)
		{
			ClearSelection();
			Select(entry);
		}

		private void SetSelection(RenderablePointDescriptionEntry entry)
		{
			ClearSelection();
			Select(entry);
			Select(pointings[entry].PointerRenderer);
		}

		/// <summary>
		/// The reported description visibility and menu flag follow the pointer selected last.
		/// </summary>
		private void Select(RenderablePointerEntry entry)
		{
			entry.Selected = true;
			renderer.UpdateBoundsVisibly(entry);
			if(!selectedPointers.Contains(entry))
			{
				selectedPointers.Add(entry);
			}
			bool visible = pointings[entry].DescriptionVisible;
			SecuredContextMenu.DescriptionVisibleOn = !visible;
			updateSelectedPointerExistence(true);
			updateSelectedPointerDescriptionVisible(visible);
		}

		private void Select(RenderablePointDescriptionEntry entry)
		{
			entry.Selected = true;
			renderer.UpdateBoundsVisibly(entry);
			if(!selectedDescriptions.Contains(entry))
			{
				selectedDescriptions.Add(entry);
			}
		}

		/// <summary>
		/// Pointer entries stay selected here; only descriptions are deselected and redrawn.
		/// </summary>
		private void ClearDescriptionSelection()
		{
			foreach(RenderablePointDescriptionEntry entry in selectedDescriptions)
			{
				entry.Selected = false;
				clearDescriptionSelection(pointings[entry], renderer);
			}
			selectedDescriptions.Clear();
			updateSelectedPointerExistence(false);
		}

		/// <summary>
		/// Each entry is deselected and redrawn before the lists are emptied.
		/// </summary>
		private void ClearSelection()
		{
			foreach(RenderablePointerEntry entry in selectedPointers)
			{
				entry.Selected = false;
				renderer.UpdateBoundsVisibly(entry);
			}
			selectedPointers.Clear();
			foreach(RenderablePointDescriptionEntry entry in selectedDescriptions)
			{
				entry.Selected = false;
				clearDescriptionSelection(pointings[entry], renderer);
			}
			selectedDescriptions.Clear();
			updateSelectedPointerExistence(false);
		}

		/// <summary>
		/// The shape is applied to each selected pointer, which is redrawn in place; one refresh
		/// follows the loop.
		/// </summary>
		private void ApplyPointerShapeChange(PointerShape shape)
		{
			foreach(RenderablePointerEntry entry in selectedPointers)
			{
				pointings[entry].SetShape(shape);
				renderer.UpdateBoundsVisibly(entry);
			}
			refresh();
		}

		private void ApplyDescriptionVisibleChange(bool visible)
		{
			GraphPointing pointing;
			foreach(RenderablePointerEntry entry in selectedPointers)
			{
				pointing = pointings[entry];
				pointings[entry].DescriptionVisible = visible;
				pointing.IndicatorRenderer.Visible = visible;
				setDescriptionVisibility(pointing, renderer);
			}
			SecuredContextMenu.DescriptionVisibleOn = !visible;
			updateSelectedPointerDescriptionVisible(visible);
			refresh();
		}

		/// <summary>
		/// A count of 1 reads "a pointer?" and a count of 3 reads "these 3 pointers?". The box is
		/// owned by the canvas's form when a canvas is set.
		/// </summary>
		private bool ConfirmRemove()
		{
			int count = selectedPointers.Count;
			if(count == 0)
			{
				return false;
			}

			string msg = deleteConfirmationMessageA +
					(count == 1 ? deleteSingularConfirmationMessageB :
					 	string.Format(deletePluralConfirmationMessageB, count.ToString()));
			DialogResult result = MessageBox.Show(canvas == null ? null : canvas.ParentForm, msg,
					deleteConfirmationCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
			return result.Equals(DialogResult.Yes);
		}

		/// <summary>
		/// Shown without an owner window, unlike ConfirmRemove.
		/// </summary>
		private bool ConfirmRemoveAll()
		{
			if(pointings.Count == 0)
			{
				return false;
			}

			DialogResult result = MessageBox.Show(deleteAllConfirmationMessage,
					deleteAllConfirmationCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
			return result.Equals(DialogResult.Yes);
		}

		/// <summary>
		/// The description is placed relative to the pointer, bounded and redrawn before
		/// AdjustDescription. The label is located and refined only after that, since
		/// RefineLabelDisplay takes the settled description.
		/// </summary>
		private void AddLabeled(GraphPointing pointing, RenderableMultiPointer renderer)
		{
			renderer.Add(pointing.PointerRenderer, pointing.DescriptionRenderer, pointing.LabelRenderer);
			renderer.UpdateBoundsVisibly(pointing.PointerRenderer);
			renderer.OptimizeDescriptionLocation(pointing.PointerRenderer, pointing.DescriptionRenderer);
			renderer.UpdateBounds(pointing.DescriptionRenderer);
			renderer.RedrawEntry(pointing.DescriptionRenderer);
			pointing.AdjustDescription();
			renderer.LocatePointerLabel(pointing.PointerRenderer, pointing.LabelRenderer);
			renderer.RefineLabelDisplay(pointing.DescriptionRenderer, pointing.LabelRenderer);
			renderer.UpdateBoundsVisibly(pointing.LabelRenderer);
		}

		/// <summary>
		/// Connect runs after the description is placed, because the indicator joins the pointer to
		/// the description's final location.
		/// </summary>
		private void AddIndicated(GraphPointing pointing, RenderableMultiPointer renderer)
		{
			renderer.Add(pointing.PointerRenderer, pointing.DescriptionRenderer, pointing.IndicatorRenderer);
			renderer.OptimizeDescriptionLocation(pointing.PointerRenderer, pointing.DescriptionRenderer);
			renderer.Connect(pointing.PointerRenderer, pointing.DescriptionRenderer, pointing.IndicatorRenderer);
			renderer.UpdateBoundsVisibly(pointing.PointerRenderer);
			renderer.UpdateBoundsVisibly(pointing.DescriptionRenderer);
			renderer.UpdateBoundsVisibly(pointing.IndicatorRenderer);
		}

		/// <summary>
		/// Refreshes bounds without adding entries; the label is placed from the current pointer
		/// and description.
		/// </summary>
		private void PresetRenderingLabeled(GraphPointing pointing, RenderableMultiPointer renderer)
		{
			renderer.UpdateBounds(pointing.PointerRenderer);
			renderer.UpdateBounds(pointing.DescriptionRenderer);
			renderer.LocatePointerLabel(pointing.PointerRenderer, pointing.LabelRenderer);
			renderer.RefineLabelDisplay(pointing.DescriptionRenderer, pointing.LabelRenderer);
			renderer.UpdateBounds(pointing.LabelRenderer);
		}

		private void PresetRenderingIndicated(GraphPointing pointing, RenderableMultiPointer renderer)
		{
			renderer.UpdateBounds(pointing.PointerRenderer);
			renderer.UpdateBounds(pointing.DescriptionRenderer);
			renderer.Connect(pointing.PointerRenderer, pointing.DescriptionRenderer, pointing.IndicatorRenderer);
			renderer.UpdateBounds(pointing.IndicatorRenderer);
		}

		/// <summary>
		/// Removes the same three entries that AddLabeled and RecallLabeled added.
		/// </summary>
		private void RemoveLabeledPointers(GraphPointing pointing, RenderableMultiPointer renderer)
		{
			renderer.Remove(pointing.PointerRenderer, pointing.DescriptionRenderer, pointing.LabelRenderer);
		}

		private void RemoveIndicatedPointers(GraphPointing pointing, RenderableMultiPointer renderer)
		{
			renderer.Remove(pointing.PointerRenderer, pointing.DescriptionRenderer, pointing.IndicatorRenderer);
		}

		/// <summary>
		/// The pointer's bounds are computed while Selected is true and the flag is then cleared.
		/// After this, the label is placed as AddLabeled places it.
		/// </summary>
		private void RecallLabeled(GraphPointing pointing, RenderableMultiPointer renderer)
		{
			renderer.Add(pointing.PointerRenderer, pointing.DescriptionRenderer, pointing.LabelRenderer);
			pointing.PointerRenderer.Selected = true;
			renderer.UpdateBounds(pointing.PointerRenderer);
			pointing.PointerRenderer.Selected = false;
			renderer.UpdateBounds(pointing.DescriptionRenderer);
			renderer.LocatePointerLabel(pointing.PointerRenderer, pointing.LabelRenderer);
			renderer.RefineLabelDisplay(pointing.DescriptionRenderer, pointing.LabelRenderer);
			renderer.UpdateBounds(pointing.LabelRenderer);
		}

		/// <summary>
		/// Adds the entries, then connects the indicator to the pointer and the description at
		/// their recalled bounds.
		/// </summary>
		private void RecallIndicated(GraphPointing pointing, RenderableMultiPointer renderer)
		{
			renderer.Add(pointing.PointerRenderer, pointing.DescriptionRenderer, pointing.IndicatorRenderer);
			renderer.UpdateBounds(pointing.PointerRenderer);
			renderer.UpdateBounds(pointing.DescriptionRenderer);
			renderer.Connect(pointing.PointerRenderer, pointing.DescriptionRenderer, pointing.IndicatorRenderer);
			renderer.UpdateBounds(pointing.IndicatorRenderer);
		}

		/// <summary>
		/// After a move, the label is placed again from the pointer's new location.
		/// </summary>
		private void MoveLabeled(GraphPointing pointing, RenderableMultiPointer renderer)
		{
			renderer.UpdateBoundsVisibly(pointing.PointerRenderer);
			renderer.UpdateBoundsVisibly(pointing.DescriptionRenderer);
			renderer.LocatePointerLabel(pointing.PointerRenderer, pointing.LabelRenderer);
			renderer.RefineLabelDisplay(pointing.DescriptionRenderer, pointing.LabelRenderer);
			renderer.UpdateBoundsLocationVisibly(pointing.LabelRenderer);
		}

		/// <summary>
		/// Connect comes first because the pointer end of the indicator has moved.
		/// </summary>
		private void MoveIndicated(GraphPointing pointing, RenderableMultiPointer renderer)
		{
			renderer.Connect(pointing.PointerRenderer, pointing.DescriptionRenderer, pointing.IndicatorRenderer);
			renderer.UpdateBoundsVisibly(pointing.PointerRenderer);
			renderer.UpdateBoundsVisibly(pointing.DescriptionRenderer);
			renderer.UpdateBoundsVisibly(pointing.IndicatorRenderer);
		}

		/// <summary>
		/// Only the description moved, so the label is refined against it and redrawn without being
		/// placed again.
		/// </summary>
		private void DragLabeledDescription(GraphPointing pointing, RenderableMultiPointer renderer)
		{
			renderer.RefineLabelDisplay(pointing.DescriptionRenderer, pointing.LabelRenderer);
			renderer.UpdateBoundsLocationVisibly(pointing.DescriptionRenderer);
			renderer.RedrawEntry(pointing.LabelRenderer);
		}

		/// <summary>
		/// The indicator is reconnected to the dragged description before both are redrawn.
		/// </summary>
		private void DragIndicatedDescription(GraphPointing pointing, RenderableMultiPointer renderer)
		{
			renderer.Connect(pointing.PointerRenderer, pointing.DescriptionRenderer, pointing.IndicatorRenderer);
			renderer.UpdateBoundsLocationVisibly(pointing.DescriptionRenderer);
			renderer.UpdateBoundsVisibly(pointing.IndicatorRenderer);
		}

		private void SetAllLabeledDescriptionVisibility(GraphPointing pointing, RenderableMultiPointer renderer)
		{
			renderer.RefineLabelDisplay(pointing.DescriptionRenderer, pointing.LabelRenderer);
			renderer.UpdateBounds(pointing.DescriptionRenderer);
			renderer.RedrawEntry(pointing.LabelRenderer);
		}

		private void SetAllIndicatedDescriptionVisibility(GraphPointing pointing, RenderableMultiPointer renderer)
		{
			renderer.UpdateBounds(pointing.DescriptionRenderer);
			renderer.Connect(pointing.PointerRenderer, pointing.DescriptionRenderer, pointing.IndicatorRenderer);
			renderer.UpdateBounds(pointing.IndicatorRenderer);
		}

		/// <summary>
		/// The labeled style has nothing tied to description selection except the description
		/// itself.
		/// </summary>
		private void ClearLabeledDescriptionSelection(GraphPointing pointing, RenderableMultiPointer renderer)
		{
			renderer.UpdateBoundsVisibly(pointing.DescriptionRenderer);
		}

		private void ClearIndicatedDescriptionSelection(GraphPointing pointing, RenderableMultiPointer renderer)
		{
			renderer.UpdateBoundsVisibly(pointing.DescriptionRenderer);
			renderer.Connect(pointing.PointerRenderer, pointing.DescriptionRenderer, pointing.IndicatorRenderer);
			renderer.UpdateBoundsVisibly(pointing.IndicatorRenderer);
		}

		private void SetLabeledDescriptionVisibility(GraphPointing pointing, RenderableMultiPointer renderer)
		{
			renderer.RefineLabelDisplay(pointing.DescriptionRenderer, pointing.LabelRenderer);
			renderer.UpdateBoundsVisibly(pointing.DescriptionRenderer);
			renderer.UpdateBoundsLocationVisibly(pointing.LabelRenderer);
		}

		private void SetIndicatedDescriptionVisibility(GraphPointing pointing, RenderableMultiPointer renderer)
		{
			renderer.UpdateBoundsVisibly(pointing.DescriptionRenderer);
			renderer.Connect(pointing.PointerRenderer, pointing.DescriptionRenderer, pointing.IndicatorRenderer);
			renderer.UpdateBoundsVisibly(pointing.IndicatorRenderer);
		}

		/// <summary>
		/// The constructor binds this labeled set; AssignIndicatedPointerMethods swaps every slot
		/// for the indicator style.
		/// </summary>
		private void AssignLabeledPointerMethods()
		{
			add = AddLabeled;
			presetRendering = PresetRenderingLabeled;
			remove = RemoveLabeledPointers;
			recall = RecallLabeled;
			move = MoveLabeled;
			dragDescription = DragLabeledDescription;
			setAllDescriptionVisibility = SetAllLabeledDescriptionVisibility;
			clearDescriptionSelection = ClearLabeledDescriptionSelection;
			setDescriptionVisibility = SetLabeledDescriptionVisibility;
		}

		private void AssignIndicatedPointerMethods()
		{
			add = AddIndicated;
			presetRendering = PresetRenderingIndicated;
			remove = RemoveIndicatedPointers;
			recall = RecallIndicated;
			move = MoveIndicated;
			dragDescription = DragIndicatedDescription;
			setAllDescriptionVisibility = SetAllIndicatedDescriptionVisibility;
			clearDescriptionSelection = ClearIndicatedDescriptionSelection;
			setDescriptionVisibility = SetIndicatedDescriptionVisibility;
		}

		/// <summary>
		/// No-op targets that stand in for unset host callbacks.
		/// </summary>
		private static void Fallback()
		{}

		private static void Fallback(bool value)
		{}

		private static void Fallback(object sender, EventArgs e)
		{}

		#endregion
	}
}

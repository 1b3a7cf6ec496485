/*
 * Coordinates a data display made of a graph pane, a list pane and a scalar pane for one or more
 * analysis suites. A collection maps each suite to its data view set and data reader, and one
 * focused suite supplies the canvas texts, transparency and window title. The public suite
 * operations (overwrite, append, replace, update, remove, clear, focus) follow one pattern: detach
 * the focused suite, build or reuse view sets through the vector and scalar coordinators, register
 * a reader, reattach the suite and raise AnalysisChanged. Reader seek events drive two
 * manual-reset events: readerIdling is reset at seek start and set at seek finish, and
 * autoAnalysisResultReady holds back an auto-analysis completion that arrives during a seek until
 * the seek finishes. A background export thread waits for a seek start, two named mutexes and the
 * idle state, and then runs the configured export and image-save delegates against the last
 * finished suite and graph.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace Agilent.BELDEREX.Analysis.Operation
{
	using Agilent.BELDEREX.DataModels;
	using Agilent.BELDEREX.GuiModels;
	using Agilent.BELDEREX.InterOpModels;
	using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;

	public class AnalysisCoordinator : MultiAutoRefHolder, IMessaging
	{
		#region Constructor and Dispose

		/// <summary>
		/// The UI owns the three panes. The constructor places the canvas into the graph pane and
		/// gives that same canvas and the pane displays to the vector and scalar coordinators.
		/// </summary>
		private DataDisplayUI ui;
		private GraphCanvas canvas;
		private VectorAnalysisCoordinator vector;
		private ScalarAnalysisCoordinator scalar;

		/// <summary>
		/// The focused suite. Every operation calls DetachAnalysisObject and RemoveAutoRef on the
		/// old value before it assigns a new one, and AddAutoRef afterwards, so auto-refs are added
		/// and removed in pairs.
		/// </summary>
		private IAnalysisSuite analysis;
		/// <summary>
		/// Built per focused suite by AttachAnalysisObject and disposed by DetachAnalysisObject. It
		/// is null while no suite is attached.
		/// </summary>
		private SyncEvent autoAnalysisCompleted;
		/// <summary>
		/// Non-null only on instances made by CreatePreviewInstance. On other instances
		/// ProcessPreviewSetup does nothing.
		/// </summary>
		private IPreviewPreferenceSuite previewSuite;
		/// <summary>
		/// Set only while the preview dialog of ProcessPreviewMode is open, and cleared when it
		/// closes.
		/// </summary>
		private RenderingStack previewStack;

		/// <summary>
		/// One entry per suite, pairing the suite with its view set and its current reader. Seek
		/// events from readers that are not in this collection are ignored.
		/// </summary>
		private DataViewItemCollection dataViews;
		private IItemizer itemizer;
		private IMessenger messenger;
		private DisplaySetupCoordinator setupCoord;
		/// <summary>
		/// Set in Reader_Seeking and cleared at the end of Reader_SeekFinished. While it is
		/// non-null, scale, list and setup changes are passed to its InterruptFlush instead of
		/// being run directly.
		/// </summary>
		private DataReader activeReader;
		private ExcelExportManager exportManager;

		private event EventHandler analysisChanged;
		private event EventHandler displaySetupChanged;
		private event EventHandler seeking;
		private event EventHandler seekFinishing;
		private event EventHandler seekFinished;

		/// <summary>
		/// Both delegates are null while runtime auto-scale is off. They are handed to a reader
		/// when it starts seeking and removed from it when it finishes.
		/// </summary>
		private DataReader.TimedGraphDataViewMethod optimizeScale;
		private DataReader.GraphDataViewMethod optimizeScaleFinally;
		/// <summary>
		/// Signaled means no seek is running. The auto-analysis handler and the export thread both
		/// test or wait on it.
		/// </summary>
		private ManualResetEvent readerIdling;
		/// <summary>
		/// Set when an auto-analysis completes during a seek. Reader_SeekFinished then shows the
		/// result and resets this event.
		/// </summary>
		private ManualResetEvent autoAnalysisResultReady;
		private DataReader readerForSeekFinished;
		/// <summary>
		/// Snapshot of the suite and graph of the last finished seek, read by AutoExport. lastGraph
		/// is cleared after each export pass, so a pass without a new finished seek exports
		/// nothing.
		/// </summary>
		private IAnalysisSuite lastSuite;
		private GraphAnalysisCoordinator lastGraph;
		/// <summary>
		/// Counts title-refresh retries. It is reset to 0 at each measurement seek finish and
		/// allows five retries.
		/// </summary>
		private int updateRetryCount;
		private bool autoRecordingEnabled;
		/// <summary>
		/// Holds at most one running AutoExport thread. StartAutoExportThread checks it under
		/// lockObj, and AutoExport sets it back to null when it exits.
		/// </summary>
		private Thread exportThread;
		/// <summary>
		/// Pending image rename actions, one per suite. SaveImageAutomatically and
		/// ChangeImageFileName each store or consume the entry, so whichever of the two runs second
		/// triggers the rename.
		/// </summary>
		private Dictionary<IAnalysisSuite, Action> storedImageFileNameChanger;

		private object lockObj = new object();
		/// <summary>
		/// Auto-reset, and set only by SetAutoExportDelegatesForApplicationTest. Each AutoExport
		/// pass blocks on it first, so one call releases one pass.
		/// </summary>
		private AutoResetEvent exportMethodIsReady = new AutoResetEvent(false);

		/// <summary>
		/// Because each event starts out holding this handler, the delegate stays non-null after
		/// every external handler has been removed again.
		/// </summary>
		private static void Fallback(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Read once at each measurement seek finish into autoRecordingEnabled. A null delegate
		/// counts as false.
		/// </summary>
		public Func<bool> GetAutoRecordingValidity { get; set; }

		/// <summary>
		/// Order matters here: the canvas must be placed in ui.GraphUI before vector.Graph.Canvas
		/// reads it back.
		/// </summary>
		public AnalysisCoordinator()
		{
			ui = new DataDisplayUI();
			ui.GraphVisibleChanged += new EventHandler(ui_GraphVisibleChanged);
			ui.ListSizeChanged += new System.EventHandler(ui_ListSizeChanged);

			canvas = new GraphCanvas();
			canvas.Dock = DockStyle.Fill;
			ui.GraphUI.Canvas = canvas;

			//分析関連要素設定
			vector = new VectorAnalysisCoordinator();
			scalar = new ScalarAnalysisCoordinator();

			vector.Graph.Canvas = ui.GraphUI.Canvas;
			vector.List.Displays = ui.ListUI.Display;
			scalar.Displays = ui.ScalarUI.Display;

			//引き渡されたイベントハンドラ追加
			vector.Graph.ScaleRefreshing += new EventHandler(Graph_ScaleRefreshing);
			vector.Graph.ReadoutChanged += new EventHandler(Graph_ReadoutChanged);

			vector.List.SelectedIndexChanged += new EventHandler(List_SelectedIndexChanged);
			vector.List.PreferenceChanged += new EventHandler(List_PreferenceChanged);

			vector.Graph.SetCoerceScaleMethod(new MethodInvoker(this.CoerceScale));
			vector.Graph.SetRestoreAllDisplaysScaleMethod(new MethodInvoker(this.RestoreAllDisplaysScale));

			analysis = null;
			dataViews = new DataViewItemCollection();
			autoAnalysisCompleted = null;
			previewSuite = null;

			itemizer = null;
			messenger = null;

			setupCoord = null;
			activeReader = null;

			// Fallback handlers so that raising an event never meets a null delegate.
			analysisChanged = Fallback;
			displaySetupChanged = Fallback;
			seeking = Fallback;
			seekFinishing = Fallback;
			seekFinished = Fallback;

			optimizeScale = null;
			optimizeScaleFinally = null;
			// Starts signaled because no seek has run yet, so an auto-analysis completion before
			// the first seek is shown immediately.
			readerIdling = new ManualResetEvent(true);
			autoAnalysisResultReady = new ManualResetEvent(false);

			// The canvas asks the scalar coordinator for parameter notes on demand, so the notes
			// always reflect the current scalar data.
			canvas.GetParameterNotes = new Func<string[,]>(scalar.GetParameterNotes);

			exportManager = new ExcelExportManager();
			storedImageFileNameChanger = new Dictionary<IAnalysisSuite, Action>();
		}

		/// <summary>
		/// Stores the list size under the slot for its current position, but only when the list
		/// shares the window with another pane. With the list at the bottom, it must be visible
		/// together with the graph or the scalar pane; with the list at the right, both graph and
		/// list must be visible.
		/// </summary>
		void ui_ListSizeChanged(object sender, EventArgs e)
		{
			if (vector.List.DisplayPosition == ListDisplayPosition.Bottom)
			{
				if (this.ui.ListPaneVisible && (this.ui.GraphPaneVisible || this.ui.ScalarPaneVisible))
				{
					vector.List.DisplaySizeAtBottom = this.ui.ListSize;
				}
			}
			else if (this.ui.GraphPaneVisible && this.ui.ListPaneVisible)
			{
				vector.List.DisplaySizeAtRight = this.ui.ListSize;
			}
		}

		/// <summary>
		/// for preview form only
		/// </summary>
		public static AnalysisCoordinator CreatePreviewInstance(IPreviewPreferenceSuite previewSuite)
		{
			Throw.ForNull(previewSuite);

			// This factory is the only place that sets previewSuite. The instance also takes an
			// auto-ref on the suite.
			AnalysisCoordinator createdInstance = new AnalysisCoordinator();
			createdInstance.AddAutoRef((createdInstance.previewSuite = previewSuite));

			return createdInstance;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// The export thread is aborted first, before the objects it uses are disposed
				// below.
				if (exportThread != null)
				{
					exportThread.Abort();
					exportThread = null;
				}

				if (setupCoord != null)
				{
					setupCoord.Dispose();
					setupCoord = null;
				}

				activeReader = null;

				itemizer = null;
				messenger = null;

				vector.Dispose();
				scalar.Dispose();

				if (autoAnalysisCompleted != null)
				{
					autoAnalysisCompleted.Asserted -= new System.EventHandler(this.AutoAnalysisCompleted_Asserted);
					autoAnalysisCompleted.Dispose();
					autoAnalysisCompleted = null;
				}

				dataViews.Clear();

				if (analysis != null)
				{
					analysis.DetachDisplay();
					analysis = null;
				}

				previewSuite = null;

				this.readerIdling.Close();
				this.autoAnalysisResultReady.Close();

				// Any rename action still stored is run before the dictionary is cleared, so
				// images saved with a pending rename are handled before disposal.
				foreach (var item in storedImageFileNameChanger)
				{
					if (item.Value != null)
					{
						item.Value();
					}
				}

				storedImageFileNameChanger.Clear();

				canvas.Dispose();
				ui.Dispose();

				exportManager.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion

		/// <summary>
		/// The itemizer and messenger are stored as well as forwarded, because the preview and
		/// setup coordinators created later reuse them.
		/// </summary>
		public void SetItemizer(IItemizer itemizer)
		{
			vector.Graph.SetItemizer(this.itemizer = itemizer);
		}
		public void SetMessenger(IMessenger messenger)
		{
			vector.Graph.SetMessenger(this.messenger = messenger);
		}

		public DataDisplayUI UI
		{
			get { return ui; }
		}
		public VectorAnalysisCoordinator Vector
		{
			get { return vector; }
		}
		public ScalarAnalysisCoordinator Scalar
		{
			get { return scalar; }
		}
		public IAnalysisSuite Analysis
		{
			get { return analysis; }
		}
		public int AnalysesCount
		{
			get { return dataViews.Suites.Length; }
		}

		/// <summary>
		/// Replaces every suite with the given one: all readers are unregistered and all views
		/// cleared before the new view set and reader are built. Returns the new reader, which may
		/// still be unstarted depending on SuppressDuplicateReaderCalls.
		/// </summary>
		public DataReader OverwriteAnalysisSuite(IAnalysisSuite suite)
		{
			Throw.ForNull(suite);

			//Attach/Detach operations are basicaly expected to still leave
			//something displayed on the "Display" object instance.

			DetachAnalysisObject();
			vector.Graph.RemoveAnalysisSuiteAndTestSetup(this.analysis);
			RemoveAutoRef(analysis);

			vector.ClearAnalysisSetup();
			scalar.ClearAnalysisSetup();
			UnregisterAllDataReaders();

			dataViews.Clear();

			AddAutoRef(analysis = suite);
			DataReader dataReader;
			IAnalysisSetup setup = suite.Setup;
			// The AutoRef keeps the setup referenced for the whole block and releases it when the
			// block ends.
			using (new AutoRef(setup))
			{
				IGraphDataView graphView;
				IListDataView listView;
				IScalarDataView scalView;
				vector.OverwriteAnalysisSetup(setup.Vector, out graphView, out listView);
				scalView = scalar.OverwriteAnalysisSetup(setup.Scalar);
				vector.Graph.Canvas.Renders.Texts.TargetTag = setup.DeviceID;
				vector.Graph.Canvas.Renders.Texts.SetupNameText = setup.Vector.Graph.Name;

				DataViewSet viewSet = new DataViewSet(graphView, listView, scalView);
				INamedDataStream ds = setup.Vector.GetStream();

				RegisterDataReader(dataReader = DataReader.Create(ds, viewSet));
				dataViews.Add(suite, viewSet, dataReader);

				// With the default of 0, a sealed stream is recalled here at once and the scalar
				// data shown, while an open stream is left unstarted for the caller. With, for
				// example, the environment value 1, nothing starts here: only the call state is
				// set, OnMeasurement for an open stream and OnResultRecall for a sealed one.
				if (SuppressDuplicateReaderCalls <= 0)
				{
					if (ds.Sealed)
					{
						dataReader.CallState = DataReader.ReaderCallState.OnResultRecall;
						dataReader.Start();
						scalar.DisplayData();
					}
				}
				else if (!ds.Sealed)
				{ 
					dataReader.CallState = DataReader.ReaderCallState.OnMeasurement;
				}
				else
				{
					dataReader.CallState = DataReader.ReaderCallState.OnResultRecall;
				}

				// Starts the export thread only if none is running.
				StartAutoExportThread();

				vector.Graph.Canvas
					.TransparentColor
						= setup.Vector.GraphPreference.TransparentColor;
				ui.Title = setup.Title;
			}
			// The completion monitor is attached only after the new views and reader are in place.
			AttachAnalysisObject(analysis);

			OnAnalysisChanged();

			return dataReader;
		}
		/// <summary>
		/// If the suite already has a reader, its existing view set is reused through
		/// UpdateAnalysisSuite. Otherwise the suite is added beside the others, whose views and
		/// readers are kept.
		/// </summary>
		public DataReader AppendAnalysisSuite(IAnalysisSuite suite)
		{
			Throw.ForNull(suite);

			DataReader dataReader = null;

			// check whether the suite is a part of data view.
			if (dataViews.FindDataReader(suite) != null)
			{
				return UpdateAnalysisSuite(suite);
			}

			DetachAnalysisObject();
			RemoveAutoRef(analysis);

			AddAutoRef(analysis = suite);
			IAnalysisSetup setup = suite.Setup;
			using (new AutoRef(setup))
			{
				IGraphDataView graphView;
				IListDataView listView;
				IScalarDataView scalView;
				vector.AppendAnalysisSetup(setup.Vector, out graphView, out listView);
				scalView = scalar.AppendAnalysisSetup(setup.Scalar);

				vector.Graph.Canvas.Renders.Texts.TargetTag = setup.DeviceID;
				vector.Graph.Canvas.Renders.Texts.SetupNameText = setup.Vector.Graph.Name;

				DataViewSet viewSet = new DataViewSet(graphView, listView, scalView);
				INamedDataStream ds = setup.Vector.GetStream();

				RegisterDataReader(dataReader = DataReader.Create(ds, viewSet));
				dataViews.Add(suite, viewSet, dataReader);

				if (SuppressDuplicateReaderCalls <= 0)
				{
					if (ds.Sealed)
					{
						dataReader.CallState = DataReader.ReaderCallState.OnResultRecall;
						dataReader.Start();
						scalar.DisplayData();
					}
				}
				else if (!ds.Sealed)
				{
					dataReader.CallState = DataReader.ReaderCallState.OnMeasurement;
				}
				else
				{
					dataReader.CallState = DataReader.ReaderCallState.OnResultRecall;
				}

				StartAutoExportThread();

				vector.Graph.Canvas
					.TransparentColor
						= setup.Vector.GraphPreference.TransparentColor;
				ui.Title = setup.Title;
			}
			AttachAnalysisObject(analysis);

			OnAnalysisChanged();

			return dataReader;
		}

		/// <summary>
		/// dropSuite is removed from the graph before anything else. If dropSuite has no view set,
		/// this behaves as AppendAnalysisSuite. If suite is already present, it returns null, and
		/// the graph removal of dropSuite still stands.
		/// </summary>
		public DataReader ReplaceAnalysisSuite(IAnalysisSuite suite, IAnalysisSuite dropSuite)
		{
			Throw.ForNull(suite);

			vector.Graph.RemoveAnalysisSuiteAndTestSetup(dropSuite);

			DataViewSet replacementViewSet = dataViews.FindDataViewSet(dropSuite);
			if (replacementViewSet == null)
			{
				return AppendAnalysisSuite(suite);
			}

			DataReader reader = null;
			// check whether the suite is a part of data view.
			if (dataViews.FindDataReader(suite) != null)
			{
				return null;
			}

			DetachAnalysisObject();
			RemoveAutoRef(analysis);
			AddAutoRef(analysis = suite);

			IAnalysisSetup setup = suite.Setup;
			using (new AutoRef(setup))
			{
				INamedDataStream ds = setup.Vector.GetStream();

				// view sets generation
				IGraphDataView graphView;
				IListDataView listView;
				vector.ReplaceAnalysisSetup(setup.Vector, replacementViewSet, out graphView, out listView);
				IScalarDataView scalView = scalar.ReplaceAnalysisSetup(setup.Scalar, replacementViewSet.Scalar);
				DataViewSet viewSet = new DataViewSet(graphView, listView, scalView);

				// The old reader is aborted and the old set disposed only after the new views have
				// been built from replacementViewSet.
				UnregisterDataReader(dataViews.FindDataReader(dropSuite));
				dataViews.Remove(dropSuite);
				replacementViewSet.Dispose();

				RegisterDataReader(reader = DataReader.Create(ds, viewSet));
				dataViews.Add(suite, viewSet, reader);

				if (SuppressDuplicateReaderCalls <= 0)
				{
					if (ds.Sealed)
					{
						reader.CallState = DataReader.ReaderCallState.OnResultRecall;
						reader.Start();
						scalar.DisplayData();
					}
				}
				else if (!ds.Sealed)
				{
					reader.CallState = DataReader.ReaderCallState.OnMeasurement;
				}
				else
				{
					reader.CallState = DataReader.ReaderCallState.OnResultRecall;
				}

				StartAutoExportThread();

				vector.Graph.Canvas
					.TransparentColor
						= setup.Vector.GraphPreference.TransparentColor;
				ui.Title = setup.Title;
			}
			AttachAnalysisObject(analysis);

			OnAnalysisChanged();
			return reader;
		}

		/// <summary>
		/// Keeps the suite's view set and builds only a new reader for it. RenewReader swaps that
		/// reader into the existing entry.
		/// </summary>
		private DataReader UpdateAnalysisSuite(IAnalysisSuite suite)
		{
			Throw.ForNull(suite);

			DetachAnalysisObject();
			RemoveAutoRef(analysis);
			AddAutoRef(analysis = suite);

			DataReader reader = null;
			IAnalysisSetup setup = suite.Setup;
			using (new AutoRef(setup))
			{
				UnregisterDataReader(dataViews.FindDataReader(suite));      // unregister reader before update view set

				INamedDataStream ds = setup.Vector.GetStream();
				DataViewSet viewSet = dataViews.FindDataViewSet(suite);
				RegisterDataReader(reader = DataReader.Create(ds, viewSet));
				// update the analysis settings to the existing view set.
				vector.UpdateAnalysisSetup(viewSet, setup.Vector);
				scalar.UpdateAnalysisSetup(setup.Scalar);

				dataViews.RenewReader(suite, reader);

				if (SuppressDuplicateReaderCalls <= 0)
				{
					if (ds.Sealed)
					{
						reader.CallState = DataReader.ReaderCallState.OnResultRecall;
						reader.Start();
						scalar.DisplayData();
					}
				}
				else if (!ds.Sealed)
				{
					reader.CallState = DataReader.ReaderCallState.OnMeasurement;
				}
				else
				{
					reader.CallState = DataReader.ReaderCallState.OnResultRecall;
				}

				StartAutoExportThread();

				vector.Graph.Canvas
					.TransparentColor
						= setup.Vector.GraphPreference.TransparentColor;
				ui.Title = setup.Title;
			}
			AttachAnalysisObject(analysis);

			OnAnalysisChanged();
			return reader;
		}

		/// <summary>
		/// Focus is cleared to null rather than moved to another suite, and the title is emptied.
		/// An unknown suite is ignored.
		/// </summary>
		public void RemoveAnalysisSuite(IAnalysisSuite suite)
		{
			// may be called without ongoing appending process.
			DataViewSet set = dataViews.FindDataViewSet(suite);
			if (set == null)
			{
				return;
			}

			DetachAnalysisObject();
			RemoveAutoRef(analysis);
			analysis = null;

			vector.RemoveDataView(set.Graph, set.List);     // clear data views
			scalar.RemoveDataView(set.Scalar, null);  // reduce the number of scalar datas displayed
			UI.Title = string.Empty;  // delete the text displayed

			UnregisterDataReader(dataViews.FindDataReader(suite));
			dataViews.Remove(suite);
			set.Dispose();
			OnAnalysisChanged();
		}
		/// <summary>
		/// Focus moves to nextFocused before the removed suite's views are taken down, so the
		/// vector and scalar coordinators can fall back to its setup. The reader of nextFocused is
		/// not restarted here; only its scalar data is shown if its stream is sealed.
		/// </summary>
		public void RemoveAnalysisSuite(IAnalysisSuite suite, IAnalysisSuite nextFocused)
		{
			if (nextFocused == null)
			{
				RemoveAnalysisSuite(suite);
				return;
			}

			// may be called without ongoing appending process.
			DataViewSet currentSet = dataViews.FindDataViewSet(suite);
			if (currentSet == null)
			{
				return;
			}

			DetachAnalysisObject();
			RemoveAutoRef(analysis);
			AddAutoRef(analysis = nextFocused);

			IAnalysisSetup setup = analysis.Setup;
			using (new AutoRef(setup))
			{
				vector.RemoveDataView(currentSet.Graph, currentSet.List, setup.Vector);

				scalar.RemoveDataView(currentSet.Scalar, setup.Scalar);

				vector.Graph.Canvas
					.Renders.Texts.TargetTag
						= setup.DeviceID;
				vector.Graph.Canvas
					.Renders.Texts.SetupNameText
						= setup.Vector.Graph.Name;

				INamedDataStream ds = setup.Vector.GetStream();

				if (ds.Sealed)
				{
					scalar.DisplayData();
				}
				canvas.TransparentColor
					= setup.Vector.GraphPreference.TransparentColor;

				ui.Title = setup.Title;
			}
			AttachAnalysisObject(analysis);

			// The removed suite's reader is unregistered only after the next suite has been
			// attached.
			UnregisterDataReader(dataViews.FindDataReader(suite));	// dispose
			dataViews.Remove(suite);
			currentSet.Dispose();
			OnAnalysisChanged();
		}

		/// <summary>
		/// Empties everything and leaves no focused suite.
		/// </summary>
		public void ClearAnalysisSuite()
		{
			DetachAnalysisObject();
			RemoveAutoRef(analysis);
			analysis = null;

			vector.ClearAnalysisSetup();
			scalar.ClearAnalysisSetup();
			UI.Title = string.Empty;

			UnregisterAllDataReaders();
			dataViews.Clear();
			OnAnalysisChanged();
		}

		/// <summary>
		/// Rebuilds the focused suite's views in place and gives it a fresh reader. Unlike the
		/// other operations, it starts a sealed stream regardless of SuppressDuplicateReaderCalls,
		/// and it raises no AnalysisChanged. It does nothing if the focused suite has no view set.
		/// </summary>
		public void RefreshAnalysisSuite()
		{
			DataViewSet current = dataViews.FindDataViewSet(analysis);
			if (current == null)
			{ return; }

			IAnalysisSetup setup = analysis.Setup;
			using (new AutoRef(setup))
			{
				vector.RefreshAnalysisSetup(current.Graph, current.List, setup.Vector);
				scalar.RefreshAnalysisSetup(current.Scalar, setup.Scalar);
				UnregisterDataReader(dataViews.FindDataReader(analysis));

				INamedDataStream ds = setup.Vector.GetStream();
				DataReader reader = DataReader.Create(ds, current);
				RegisterDataReader(reader);
				dataViews.RenewReader(analysis, reader);
				if (ds.Sealed)
				{
					reader.CallState = DataReader.ReaderCallState.OnResultRecall;
					reader.Start();
				}
				// Called last, after the new reader has been registered and possibly started.
				vector.List.EndRefreshAnalysisSetup();
			}
		}
		/// <summary>
		/// Switches focus only; readers and view sets stay as they are.
		/// </summary>
		public void FocusAnalysisSuite(IAnalysisSuite suite)
		{
			Throw.ForNull(suite);

			DetachAnalysisObject();
			RemoveAutoRef(analysis);
			AddAutoRef(analysis = suite);

			IAnalysisSetup setup = analysis.Setup;
			using (new AutoRef(setup))
			{
				vector.FocusAnalysisSetup(setup.Vector);
				scalar.FocusAnalysisSetup(setup.Scalar);

				vector.Graph.Canvas
					.Renders.Texts.TargetTag
						= setup.DeviceID;
				vector.Graph.Canvas
					.Renders.Texts.SetupNameText
						= setup.Vector.Graph.Name;

				INamedDataStream ds = setup.Vector.GetStream();

				if (ds.Sealed)
				{
					scalar.DisplayData();
				}
				canvas.TransparentColor
					= setup.Vector.GraphPreference.TransparentColor;

				ui.Title = setup.Title;
			}
			AttachAnalysisObject(analysis);

			OnAnalysisChanged();
		}

		/// <summary>
		/// Enabling either axis fetches the optimize delegates, and disabling both sets them to
		/// null. A running reader is updated at once; otherwise the delegates are handed over at
		/// the next Seeking.
		/// </summary>
		public void SetRuntimeAutoScaleEnablement(bool xAxisEnabled, bool yAxesEnabled)
		{
			if (xAxisEnabled || yAxesEnabled)
			{
				optimizeScale = vector.Graph.GetScaleOptimizeMethod();
				optimizeScaleFinally = vector.Graph.GetFinalScaleOptimizeMethod();
			}
			else
			{
				optimizeScale = null;
				optimizeScaleFinally = null;
			}

			vector.Graph.SetRuntimeAutoScaleEnablement(xAxisEnabled, yAxesEnabled);

			if (activeReader != null)
			{
				activeReader.SetScaleOptimizeMethod(optimizeScale);
				activeReader.SetFinalScaleOptimizeMethod(optimizeScaleFinally);
			}
		}

		/// <summary>
		/// The x flag alone decides when it is true. Example: x=false with {false, true} enables
		/// scaling, and x=false with an empty array disables it. yAxesEnabled is read only when x
		/// is false.
		/// </summary>
		public void SetRuntimeAutoScaleEnablement(bool xAxisEnabled, bool[] yAxesEnabled)
		{
			bool yEnabled = xAxisEnabled;
			if (!yEnabled)
			{
				for (int i = 0; i < yAxesEnabled.Length; i++)
				{ if (yAxesEnabled[i])
					{ yEnabled = true;
						break; } }
			}

			if (yEnabled)
			{
				optimizeScale = vector.Graph.GetScaleOptimizeMethod();
				optimizeScaleFinally = vector.Graph.GetFinalScaleOptimizeMethod();
			}
			else
			{
				optimizeScale = null;
				optimizeScaleFinally = null;
			}

			vector.Graph.SetRuntimeAutoScaleEnablement(xAxisEnabled, yAxesEnabled);

			if (activeReader != null)
			{
				activeReader.SetScaleOptimizeMethod(optimizeScale);
				activeReader.SetFinalScaleOptimizeMethod(optimizeScaleFinally);
			}
		}

		/// <summary>
		/// The SyncEvent wraps the suite's completion event together with its syncer, and its
		/// Asserted event is routed to AutoAnalysisCompleted_Asserted. A null suite attaches
		/// nothing.
		/// </summary>
		private void AttachAnalysisObject(IAnalysisSuite suite)
		{
			if (suite != null)
			{
				// monitor analysis robustly
				autoAnalysisCompleted = new SyncEvent(
					suite.AutoAnalysisCompleted,
					suite.AutoAnalysisCompletedSyncer);
				autoAnalysisCompleted.Asserted += new EventHandler(AutoAnalysisCompleted_Asserted);

				suite.AttachDisplay();
			}
		}
		/// <summary>
		/// Acts on the current analysis field, so it must run before that field is reassigned, as
		/// every caller does.
		/// </summary>
		private void DetachAnalysisObject()
		{
			if (analysis != null)
			{
				analysis.DetachDisplay();
			}
			if (autoAnalysisCompleted != null)
			{
				autoAnalysisCompleted.Asserted -= new EventHandler(AutoAnalysisCompleted_Asserted);
				autoAnalysisCompleted.Dispose();
				autoAnalysisCompleted = null;
			}
		}

		private void RegisterDataReader(DataReader reader)
		{
			reader.SeekStart += new EventHandler(Reader_SeekStart);
			reader.Seeking += new EventHandler(Reader_Seeking);
			reader.SeekFinishing += new EventHandler(Reader_SeekFinishing);
			reader.SeekFinished += new EventHandler(Reader_SeekFinished);
		}
		/// <summary>
		/// Unsubscribes the same four handlers that RegisterDataReader adds, aborts the reader and
		/// drops its view-set reference.
		/// </summary>
		private void UnregisterDataReader(DataReader reader)
		{
			reader.SeekStart -= new EventHandler(Reader_SeekStart);
			reader.Seeking -= new EventHandler(Reader_Seeking);
			reader.SeekFinishing -= new EventHandler(Reader_SeekFinishing);
			reader.SeekFinished -= new EventHandler(Reader_SeekFinished);

			reader.Abort();
			//Consolidate reader references and let them released.
			reader.ViewSet = null;
		}
		/// <summary>
		/// Only unregisters the readers; callers clear dataViews afterwards.
		/// </summary>
		private void UnregisterAllDataReaders()
		{
			foreach (DataReader reader in dataViews.Readers)
			{
				UnregisterDataReader(reader);
			}
		}

		/// <summary>
		/// Gets value indicating whether analysis data measurement is completed or not.
		/// </summary>
		public bool IsSealed()
		{
			return
				analysis == null
				||
				analysis.Setup.Vector.GetStream()
					.Sealed;
		}

		/// <summary>
		/// Copies the display customized settings.
		/// </summary>
		public void Imitate(AnalysisCoordinator org)
		{
			Throw.ForNull(org);

			// canvas operate is cloned here.
			canvas.Imitate(org.canvas); 

			// operate in the most top world.
			ui.Imitate(org.ui);
		}

		/// <summary>
		/// Builds a temporary coordinator with this instance's itemizer, messenger and appearance.
		/// Its canvas is set up from a snapshot of the graph preferences and given a rendering
		/// stack that cannot be operated. The dialog is shown modally, and the coordinator is
		/// disposed when it closes. Does nothing when no suite is focused.
		/// </summary>
		public void ProcessPreviewMode(IPreviewPreferenceSuite previewSuite, DataDisplayPreviewForm previewForm)
		{
			Throw.ForNullArgs(previewSuite, previewForm);

			if (analysis != null)
			{
				IVectorAnalysisSetup vector = analysis.Setup.Vector;
				IGraphAnalysisSetup graph = vector.Graph;

				GraphPreferenceSnapshot refPref = vector.GraphPreference.Snapshot();
				AnalysisCoordinator previewCoordinator = CreatePreviewInstance(previewSuite);
				previewCoordinator.SetItemizer(itemizer);
				previewCoordinator.SetMessenger(messenger);
				previewCoordinator.Imitate(this);

				// copy by the preview setup contents
				previewCoordinator.canvas.SetUp(graph, refPref);
				previewCoordinator.vector.Graph.SetUpForPreview(previewSuite, this.vector.Graph);

				// re-apply the preference appearance.
				previewCoordinator.vector.Graph.ApplyPreviewPreferences();
				previewCoordinator.canvas.Renders.Texts.CopyVar2Texts(this.vector.Graph.Canvas.Renders.Texts);

				previewStack = new NonOperatableRenderingStack();
				previewCoordinator.Vector.Graph.SetRenderingStack(previewStack);

				DataViewSet current = dataViews.FindDataViewSet(analysis);
				if (current != null)
				{
					GraphPlot plot = current.Graph as GraphPlot;
					previewStack.UpdateVar2Texts(
						plot.Renders,
						graph.XAxis,
						previewSuite.Graph,
						graph.ActiveYAxisIndex,
						this.vector.Graph.GetSetupInfo(analysis));
				}

				if (!graph.Enabled)
				{ previewForm.DisableSetup(); }

				previewForm.Coordinator = previewCoordinator;
				previewForm.ShowDialog();
				previewForm.Coordinator = null;

				previewStack = null;

				previewCoordinator.Dispose();
			}
		}

		/// <summary>
		/// The setup handler is subscribed only around SetUp, so only changes raised while SetUp
		/// runs reach this instance.
		/// </summary>
		public void ProcessPreviewSetup()
		{
			if (previewSuite != null)
			{
				PreviewSetupCoordinator previewCoordinator = new PreviewSetupCoordinator();
				//速度比較のため、レンダーなどのグラフコントロールはコピーしない。
				previewCoordinator.SetItemizer(itemizer);
				previewCoordinator.SetMessenger(messenger);

				previewCoordinator.SetupChanged +=
					new EventHandler(PreviewSetup_SetupChanged);

				previewCoordinator.SetUp(previewSuite.GraphPreview, previewSuite.Graph);

				previewCoordinator.SetupChanged -=
					new EventHandler(PreviewSetup_SetupChanged);

				previewCoordinator.Dispose();
			}
		}
		private void PreviewSetup_SetupChanged(object sender, EventArgs e)
		{
			vector.Graph.ApplyPreviewPreferences();
			vector.Graph.UpdateVar2TextNoParam(previewSuite.Graph);
		}

		/// <summary>
		/// Given to the graph as its coerce method. Every suite other than the focused one is
		/// coerced to the focused suite's X and Y axes, and its scaling buffer is synced only when
		/// coercion reports a change. Example: with A focused, B and C take A's axes. The focused
		/// suite must be non-null whenever other suites exist.
		/// </summary>
		private void CoerceScale()
		{
			IAnalysisSuite[] suites = dataViews.Suites;

			bool result;

			foreach (IAnalysisSuite suite in suites)
			{
				if (!suite.Equals( this.analysis ))
				{
					result = suite.Setup.Vector.Graph.CoerceScaleByData(
							analysis.Setup.Vector.Graph.XAxis, analysis.Setup.Vector.Graph.YAxes.ToArray());

					if (result)
					{
						suite.Setup.Vector.Graph.SyncScalingBuffer( analysis.Setup.Vector.Graph );
					}
				}
			}
		}

		/// <summary>
		/// Unlike CoerceScale, this also restores the focused suite's axes.
		/// </summary>
		private void RestoreAllDisplaysScale()
		{
			IAnalysisSuite[] suites = dataViews.Suites;

			foreach (IAnalysisSuite suite in suites)
			{
				suite.Setup.Vector.Graph.RestoreAxesSet();
			}
		}

		public void ProcessDisplaySetup()
		{
			if (analysis != null)
			{
				DisplaySetupCoordinator setupCoordinator = new DisplaySetupCoordinator();
				setupCoordinator.SetItemizer(itemizer);
				setupCoordinator.SetupChanged +=
					new EventHandler(DisplaySetup_SetupChanged);

				setupCoordinator.SetUp(analysis.Setup);

				setupCoordinator.SetupChanged -=
					new EventHandler(DisplaySetup_SetupChanged);
				setupCoordinator.Dispose();
			}
		}
		/// <summary>
		/// While a seek runs, the apply step is handed to the active reader's InterruptFlush
		/// instead of being called directly.
		/// </summary>
		private void DisplaySetup_SetupChanged(object sender, EventArgs e)
		{
			if (activeReader != null)
			{
				activeReader.InterruptFlush(new FlushMethod(ApplyDisplaySetup));
			}
			else
			{
				ApplyDisplaySetup();
			}
		}
		/// <summary>
		/// DisplaySetupChanged is raised only if a suite is still focused when the apply step runs.
		/// </summary>
		private void ApplyDisplaySetup()
		{
			if (analysis != null)
			{
				vector.ApplyDisplaySetup();
				scalar.ApplyDisplaySetup();

				OnDisplaySetupChanged();
			}
		}

		#region Event Handlers

		//Connect visibility flag values to ui coordinator.
		private void ui_GraphVisibleChanged(object sender, EventArgs e)
		{
			vector.Graph.SetOperability(ui.GraphPaneVisible);
		}

		private void Graph_ScaleRefreshing(object sender, EventArgs e)
		{
			if (activeReader != null)
			{
				activeReader.InterruptFlush(new
					FlushMethod(vector.Graph.RefreshScalingVisibly));
			}
			else
			{
				vector.Graph.RefreshScalingVisibly();
			}
		}

		/// <summary>
		/// The scalar data is refreshed only when the plot is not tracing.
		/// </summary>
		private void Graph_ReadoutChanged(object sender, EventArgs e)
		{
			DataViewSet current = dataViews.FindDataViewSet(analysis);
			if (current != null)
			{
				GraphPlot plot = current.Graph as GraphPlot;
				if (plot != null)
				{
					if (!plot.Tracing)
					{
						RefreshScalarData();
					}
				}
			}
		}

		/// <summary>
		/// Same rule as the graph readout: no scalar refresh while the list view is tracing.
		/// </summary>
		private void List_SelectedIndexChanged(object sender, EventArgs e)
		{
			DataViewSet current = dataViews.FindDataViewSet(analysis);
			if (current != null)
			{
				ChainedListDataView view = current.List as ChainedListDataView;
				if (view != null)
				{
					if (!view.Tracing)
					{
						RefreshScalarData();
					}
				}
			}
		}
		private void List_PreferenceChanged(object sender, EventArgs e)
		{
			if (activeReader != null)
			{
				activeReader.InterruptFlush(new FlushMethod(vector.List.ApplyPreferences));
			}
			else
			{
				vector.List.ApplyPreferences();
			}
			//FPR106612(list layout removal)
			//QAR99609 List displayed when the graph is invisible.
			ui.RefreshListLayout(vector.List.DisplayPosition,
								 vector.List.DisplaySizeAtBottom,
								 vector.List.DisplaySizeAtRight);
		}

		private void RefreshScalarData()
		{
			scalar.DisplayData();
		}

		/// <summary>
		/// Ignores readers that are not in the collection. Both events are reset before
		/// seekStartedEvent releases the export thread, so that thread then waits on readerIdling
		/// until this seek finishes.
		/// </summary>
		private void Reader_SeekStart(object sender, EventArgs e)
		{
			DataReader reader = sender as DataReader;
			if (dataViews.Contains(reader))
			{
				readerIdling.Reset();
				autoAnalysisResultReady.Reset();

				// Static and auto-reset, so it is shared by every instance in the process, and one
				// Set releases one waiter.
				seekStartedEvent.Set();

				try
				{
					IAnalysisSuite focusSuite = dataViews.FindAnalysisSuite(reader);
					if (focusSuite != null)
					{
						focusSuite.Operating = true;
					}
				}
				catch { }

				vector.Graph.ClearVar2Text();
			}
		}

		/// <summary>
		/// The reader becomes the active reader and receives the current optimize delegates, which
		/// may be null.
		/// </summary>
		private void Reader_Seeking(object sender, EventArgs e)
		{
			DataReader reader = sender as DataReader;
			if (dataViews.Contains(reader))
			{
				activeReader = reader;

				reader.SetScaleOptimizeMethod(optimizeScale);
				reader.SetFinalScaleOptimizeMethod(optimizeScaleFinally);

				OnSeeking();

			}
		}

		private void Reader_SeekFinishing(object sender, EventArgs e)
		{
			if (dataViews.Contains(sender as DataReader))
			{
				OnSeekFinishing();
			}
		}

		/// <summary>
		/// -1 marks the value as not yet read. On first access the environment variable is parsed
		/// once and cached; if it is unset or not a number, TryParse leaves 0. Parsed values are
		/// clamped to 0..1000, so "2500" gives 1000 and "-5" gives 0.
		/// </summary>
		int _sleepOnSeekFinishedInMilliSeconds = -1;
		public int SleepOnSeekFinishedInMilliSeconds
		{
			get
			{
				if (_sleepOnSeekFinishedInMilliSeconds < 0)
				{
					_sleepOnSeekFinishedInMilliSeconds = 0;
					string value = System.Environment.GetEnvironmentVariable("EE_DATADISPLAY_SLEEP_ON_SEEK_FINISHED_MS");
					if (int.TryParse(value, out _sleepOnSeekFinishedInMilliSeconds))
					{
						if (_sleepOnSeekFinishedInMilliSeconds < 0)
							_sleepOnSeekFinishedInMilliSeconds = 0;
						if (_sleepOnSeekFinishedInMilliSeconds > 1000)
							_sleepOnSeekFinishedInMilliSeconds = 1000;
					}
				}
				return _sleepOnSeekFinishedInMilliSeconds;
			}
		}

		/// <summary>
		/// Read once and cached with the same -1 marker. Negative values become 0 and there is no
		/// upper bound, so "3" gives 3. Any value above 0 makes the suite operations set call
		/// states instead of starting readers.
		/// </summary>
		int _suppressDuplicateReaderCalls = -1;
		public int SuppressDuplicateReaderCalls
		{
			get
			{
				if (_suppressDuplicateReaderCalls < 0)
				{
					_suppressDuplicateReaderCalls = 0;
					string value = System.Environment.GetEnvironmentVariable("EE_DATADISPLAY_SUPPRESS_DUPLICATE_READER_CALLS");
					if (int.TryParse(value, out _suppressDuplicateReaderCalls))
					{
						if (_suppressDuplicateReaderCalls < 0)
							_suppressDuplicateReaderCalls = 0;
					}
				}
				return _suppressDuplicateReaderCalls; 
			}
		}

		/// <summary>
		/// Clears the reader's optimize delegates, copies the graph marker to the list and records
		/// lastSuite and lastGraph for export. A pending auto-analysis result is shown, and for
		/// measurement readers the title is refreshed, before a redraw. The finally block then
		/// releases Operating, clears activeReader, sleeps, sets readerIdling, resets the pending
		/// result and raises SeekFinished.
		/// </summary>
		private void Reader_SeekFinished(object sender, EventArgs e)
		{
			readerForSeekFinished = sender as DataReader;
			IAnalysisSuite focusSuite = null;

			if (dataViews.Contains(readerForSeekFinished))
			{
				try
				{
					// set scale optimize method disabled.
					readerForSeekFinished.SetScaleOptimizeMethod(null);
					readerForSeekFinished.SetFinalScaleOptimizeMethod(null);

					vector.List.ImportMarkerIndex(vector.Graph.Marker);

					focusSuite = dataViews.FindAnalysisSuite(readerForSeekFinished);
					lastSuite = focusSuite;
					lastGraph = vector.Graph;

					// display the analysis just finished.
					if (autoAnalysisResultReady.WaitOne(TimeSpan.Zero, false))
					{
						DisplayAutoAnalysisResult(false);
					}
					if (focusSuite != null)
					{
						if (readerForSeekFinished.CallState == DataReader.ReaderCallState.OnMeasurement)
						{
							updateRetryCount = 0;

							autoRecordingEnabled =
								GetAutoRecordingValidity != null && GetAutoRecordingValidity();

							// Declared as null first so the lambda can refer to itself from the
							// retry thread.
							Action<IAnalysisSuite, DataDisplayUI, VectorAnalysisCoordinator> UpdateTitle = null;
							UpdateTitle = (destSuite, destUI, destVector) =>
							{
								string lastTitle;

								try
								{
									lastTitle = destSuite.Setup.Title;
									lock (destUI.Title)
									{
										// If the title differs, it is updated, but only while this
										// suite is still focused. If it matches, a retry is
										// scheduled: the counter runs 0..4, so at most five
										// threads, each sleeping one second before comparing
										// again.
										if (destUI.Title != lastTitle)
										{
											if (analysis == destSuite)
											{
												destUI.Title = lastTitle;
											}
										}
										else
										{
											// retry several count, while there are no other reading cases.
											if (updateRetryCount++ < 0x05)
											{
												ThreadStart retryProc
													= () =>
													{
														if (destSuite != null && destUI != null)
														{
															// To catch up the latest title, wait until destination
															// object state becomes static.
															Thread.Sleep(1000);
															// The retry runs on a worker thread, so the title
															// update is marshalled back to the UI thread while
															// the window lives (Mono answers InvokeRequired also
															// for a destroyed handle, where Invoke throws).
															if (ui.InvokeRequired && ui.IsHandleCreated)
															{
																// The display may have closed while this thread slept;
																// then no title is left to update.
																try
																{
																	ui.Invoke(new MethodInvoker(
																		delegate()
																		{ UpdateTitle(destSuite, destUI, destVector); }));
																}
																catch (InvalidOperationException) { }
															}
															else
															{
																UpdateTitle(destSuite, destUI, destVector);
															}
														}
													};
												Thread retryThread = new Thread(retryProc);
												retryThread.Start();
											}
										}
									}
								}
								catch
								{ }
							};


							// The title update is marshalled onto the UI thread when called from
							// the reader's thread.
							if (ui.InvokeRequired)
							{
								ui.Invoke(
									new MethodInvoker(
										delegate() { UpdateTitle(focusSuite, ui, vector); }));
							}
							else
							{
								UpdateTitle(focusSuite, ui, vector);
							}
						}
					}

					vector.Graph.Redraw();
				}
				catch (System.Runtime.Remoting.RemotingException)
				{
					// A remoting failure clears focusSuite, so the finally block skips the result
					// display and the Operating reset.
					focusSuite = null;
				}
				catch { }
				finally
				{
					if (autoAnalysisResultReady.WaitOne(TimeSpan.Zero, false))
					{
						if (focusSuite != null)
						{
							DisplayAutoAnalysisResult(true);    // assert idling here, for enough waiting time for redraw.
						}
					}

					if (focusSuite != null)
					{
						focusSuite.Operating = false;
					}

					activeReader = null;
					Thread.Sleep(SleepOnSeekFinishedInMilliSeconds);   // Give redrawing time to come to comletion!
					// Setting readerIdling lets the export thread, blocked in its readerIdling
					// wait, proceed.
					readerIdling.Set();
					autoAnalysisResultReady.Reset();
					OnSeekFinished();
				}
			}
		}
		
		/// <summary>
		/// Waits for the delegates to be ready. If none is set, it clears exportThread and exits,
		/// so the next suite operation can start a new thread. Otherwise one pass waits for a seek
		/// start, both mutexes and idleness, then exports lastSuite and lastGraph.
		/// </summary>
		private void AutoExport()
		{
			this.exportMethodIsReady.WaitOne();

			if (this.AutoExportToExcelOnApplicationTest == null && this.AutoSaveImageOnApplicationTest == null &&
				this.AutoExportToExcel == null && this.AutoSaveImage == null && this.AutoSaveTestRecordParameters == null)
			{
				exportThread = null;
				return;
			}

			bool exportMutexTaken = false;
			bool testMutexTaken = false;
			try
			{
				seekStartedEvent.WaitOne();
				// Both mutexes are named, so passes are serialized across processes that use the
				// same names, not only across instances.
				exportMutexTaken = autoExportFinished.WaitOne();
				testMutexTaken = applicationTestFinished.WaitOne();
				readerIdling.WaitOne();

				if (this.lastGraph != null)
				{
					if (this.AutoSaveTestRecordParameters != null)
					{
						// Test record parameters are saved first. The last argument is true while
						// the export manager reports no error.
						this.AutoSaveTestRecordParameters(this.lastSuite, this.lastGraph, !this.exportManager.HasErrorOccurred);
					}
					// Application-test Excel export takes precedence; the classic export runs only
					// when no application-test delegate is set.
					if (this.AutoExportToExcelOnApplicationTest != null)
					{
						this.lastGraph.SetRecordingSetupToExportManager(this.exportManager);
						ExcelExportManager.ExcelExportParameters p =
							this.lastGraph.GetExcelExportParameter(this.lastSuite);
						AutoExportToExcelOnApplicationTest(this.exportManager, p, this.lastSuite, this.lastGraph);
					}
					else if (this.AutoExportToExcel != null)
					{
						this.lastGraph.SetRecordingSetupToExportManager(this.exportManager);
						ExcelExportManager.ExcelExportParameters p =
							this.lastGraph.GetExcelExportParameter(this.lastSuite);
						AutoExportToExcel(this.exportManager, p, this.lastSuite, this.lastGraph);
					}
					if (this.AutoSaveImage != null)
					{
						SaveImageAutomatically(lastGraph, lastSuite, !this.exportManager.HasErrorOccurred);
						// The classic image rename is paired through storedImageFileNameChanger.
						ChangeImageFileName(this.lastSuite);
					}
					// Always attempted; the method itself returns early when its delegate is null.
					SaveImageAutomaticallyOnApplicationTest(this.lastGraph, this.lastSuite, !this.exportManager.HasErrorOccurred);
				}
			}
			finally
			{
				this.lastGraph = null;
				exportThread = null;
				if (testMutexTaken)
				{
					applicationTestFinished.ReleaseMutex();
				}
				if (exportMutexTaken)
				{
					autoExportFinished.ReleaseMutex();
				}
				// readerIdling is left as it is. Reader_SeekStart resets it before it releases the
				// next AutoExport pass, so that pass still waits for a fresh idle state.
			}
		}

		/// <summary>
		/// Static and named members, so they are shared by every coordinator.
		/// </summary>
		private static AutoResetEvent seekStartedEvent = new AutoResetEvent(false);
		private static Mutex applicationTestFinished = new Mutex(false, "applicationTestFinished");
		private static Mutex autoExportFinished = new Mutex(false, "autoExportFinished");

		public delegate void AutoExcelExportMethod(ExcelExportManager manager, ExcelExportManager.ExcelExportParameters parameters, IAnalysisSuite suite, GraphAnalysisCoordinator graph);
		/// <summary>
		/// fileNameGetter is returned by the save delegate and run later to finish the file naming;
		/// it may be null.
		/// </summary>
		public delegate void AutoSaveImageMethod(GraphAnalysisCoordinator graph, IAnalysisSuite suite, out Action fileNameGetter, bool delayedExcelExport);
		public delegate void AutoSaveTestRecordParametersMethod(IAnalysisSuite suite, GraphAnalysisCoordinator graph, bool delayedExcelExport);
		public AutoExcelExportMethod AutoExportToExcel { get; set; }
		public AutoSaveImageMethod AutoSaveImage { get; set; }
		public AutoExcelExportMethod AutoExportToExcelOnApplicationTest { get; set; }
		public AutoSaveImageMethod AutoSaveImageOnApplicationTest { get; set; }
		public AutoSaveTestRecordParametersMethod AutoSaveTestRecordParameters { get; set; }
		public Func<int> TestCountGetter { get; set; }

		/// <summary>
		/// Unlike the application-test setter, this does not set exportMethodIsReady.
		/// </summary>
		public void SetAutoExportDelegatesForClassicTest(AutoExcelExportMethod excelExportMethod, AutoSaveImageMethod imageExportMethod, AutoSaveTestRecordParametersMethod parametersSaveMethod)
		{
			this.AutoExportToExcel = excelExportMethod;
			this.AutoSaveImage = imageExportMethod;
			this.AutoSaveTestRecordParameters = parametersSaveMethod;
		}
		public void SetAutoExportDelegatesForApplicationTest(AutoExcelExportMethod excelExportMethod, AutoSaveImageMethod imageExportMethod, AutoSaveTestRecordParametersMethod parametersSaveMethod)
		{
			this.AutoExportToExcelOnApplicationTest = excelExportMethod;
			this.AutoSaveImageOnApplicationTest = imageExportMethod;
			this.AutoSaveTestRecordParameters = parametersSaveMethod;
			// Releases one waiting AutoExport pass.
			exportMethodIsReady.Set();
		}
		private void StartAutoExportThread()
		{
			lock (lockObj)
			{
				if (exportThread == null)
				{
					exportThread = new Thread(new ThreadStart(AutoExport));
					exportThread.Start();
				}
			}
		}
		private void ExportToExcelAutomatically(
			ExcelExportManager manager,
			ExcelExportManager.ExcelExportParameters parameters,
			IAnalysisSuite suite, 
			GraphAnalysisCoordinator graph)
		{
			if (this.AutoExportToExcel != null)
			{ AutoExportToExcel(manager, parameters, suite, graph); }
		}
		/// <summary>
		/// The first call for a suite stores its getter; a later ChangeImageFileName runs it and
		/// removes it. If ChangeImageFileName came first, it stored a null marker; this call then
		/// removes the marker and runs the getter immediately. If a getter is already stored, it is
		/// dropped without running and the new one runs.
		/// </summary>
		private void SaveImageAutomatically(GraphAnalysisCoordinator graph, IAnalysisSuite suite, bool delayedExcelExport)
		{
			if (this.AutoSaveImage != null)
			{
				Action fileNameGetter;
				AutoSaveImage(graph, suite, out fileNameGetter, delayedExcelExport);
				if (!storedImageFileNameChanger.ContainsKey(suite))
				{
					storedImageFileNameChanger.Add(suite, fileNameGetter);
				}
				else
				{
					storedImageFileNameChanger.Remove(suite);
					if (fileNameGetter != null)
					{
						fileNameGetter();
					}
				}
			}
		}
		/// <summary>
		/// No pairing here: the getter runs right after the save.
		/// </summary>
		private void SaveImageAutomaticallyOnApplicationTest(GraphAnalysisCoordinator graph, IAnalysisSuite suite, bool delayedExcelExport)
		{
			if (this.AutoSaveImageOnApplicationTest != null)
			{
				Action fileNameGetter;
				AutoSaveImageOnApplicationTest(graph, suite, out fileNameGetter, delayedExcelExport);
				if (fileNameGetter != null)
				{
					fileNameGetter();
				}
			}
		}
		/// <summary>
		/// A stored getter is run and removed. A key holding null is left unchanged. A missing key
		/// gets a null marker, so the next save runs its getter at once.
		/// </summary>
		private void ChangeImageFileName(IAnalysisSuite suite)
		{
			if (suite == null)
			{ 
				return; 
			}

			lock (suite)
			{
				if (storedImageFileNameChanger.ContainsKey(suite))
				{
					if (storedImageFileNameChanger[suite] != null)
					{
						storedImageFileNameChanger[suite]();
						storedImageFileNameChanger.Remove(suite);
					}
				}
				else
				{
					storedImageFileNameChanger.Add(suite, null);
				}
			}
		}

		/// <summary>
		/// When no seek is running, the result is shown and the image saved at once. Otherwise the
		/// result is flagged for Reader_SeekFinished to show.
		/// </summary>
		private void AutoAnalysisCompleted_Asserted(object sender, EventArgs e)
		{
			// display or store the result as applicative one.
			if (readerIdling.WaitOne(TimeSpan.Zero, false))
			{
				DisplayAutoAnalysisResult(true);  // assert idling on this time.
				SaveImageAutomatically(vector.Graph, analysis, !this.exportManager.HasErrorOccurred);
			}
			else
			{
				autoAnalysisResultReady.Set();
			}
		}

		#endregion Event Handlers

		/// <summary>
		/// Requires a focused suite. Operating is set to true, and the view update is marshalled to
		/// the UI thread when needed. Any failure is reported through AssertDisplayException as an
		/// InvalidOperationException carrying the exception text. With assert_idling false,
		/// Operating stays true for the caller to clear.
		/// </summary>
		private void DisplayAutoAnalysisResult(bool assert_idling)
		{
			analysis.Operating = true;
			try
			{
				if (ui.InvokeRequired)
				{
					ui.Invoke(new MethodInvoker(ApplyAutoAnalysis));
				}
				else
				{
					ApplyAutoAnalysis();
				}
			}
			catch (Exception exception)
			{
				analysis.AssertDisplayException(new InvalidOperationException(exception.ToString()));
			}
			finally
			{
				if (assert_idling)
				{
					analysis.Operating = false;
				}
			}
		}
		//For auto analysis view update.
		private void ApplyAutoAnalysis()
		{
			// Order: the graph applies the analysis, the scalar coordinator collects and then
			// displays, and the redraw comes last.
			vector.Graph.ApplyAutoAnalysis();
			scalar.CollectData();
			scalar.DisplayData();
			//得られた測定とシミュレートが見えなくなってしまう
			Vector.Graph.SetAnalysisValuesDefaultLocation();
			Vector.Graph.AutoMove();
			Vector.Graph.Redraw();
		}

		/// <summary>
		/// The custom accessors act on the private fields that start out holding Fallback, so the
		/// On methods can invoke them without a null check.
		/// </summary>
		public event EventHandler AnalysisChanged
		{
			add { analysisChanged += value; }
			remove { analysisChanged -= value; }
		}
		private void OnAnalysisChanged()
		{
			this.analysisChanged(this, EventArgs.Empty);
		}

		public event EventHandler DisplaySetupChanged
		{
			add { displaySetupChanged += value; }
			remove { displaySetupChanged -= value; }
		}
		private void OnDisplaySetupChanged()
		{
			this.displaySetupChanged(this, EventArgs.Empty);
		}

		public event EventHandler Seeking
		{
			add { seeking += value; }
			remove { seeking -= value; }
		}
		private void OnSeeking()
		{
			this.seeking(this, EventArgs.Empty);
		}

		public event EventHandler SeekFinishing
		{
			add { seekFinishing += value; }
			remove { seekFinishing -= value; }
		}
		private void OnSeekFinishing()
		{
			this.seekFinishing(this, EventArgs.Empty);
		}

		public event EventHandler SeekFinished
		{
			add { seekFinished += value; }
			remove { seekFinished -= value; }
		}
		private void OnSeekFinished()
		{
			this.seekFinished(this, EventArgs.Empty);
		}

		public void SetSetupInfo(IAnalysisSuite suite, ref SetupInfo info)
		{
			this.vector.Graph.DisplaySetupInfo(suite, info);
		}

		public void ReverseVerticalAxisRange()
		{
			this.vector.Graph.ReverseVerticalAxisRange();
		}
		public void SwitchVerticalAxisScale()
		{
			this.vector.Graph.SwitchVerticalAxisScale();
		}
		public void ReverseHorizontalAxisRange()
		{
			this.vector.Graph.ReverseHorizontalAxisRange();
		}
		public void SwitchHorizontalAxisScale()
		{
			this.vector.Graph.SwitchHorizontalAxisScale();
		}

		/// <summary>
		/// Switch horizontal axis scale to positive and negative or vice versa,
		/// flipping the sign of every axis range and those of every further referring values.
		/// </summary>
		public void SwitchHorizontalAxisPolarity(AxisPolarity polarity)
		{
			this.vector.Graph.SwitchHorizontalAxisPolarity(polarity);
		}

		/// <summary>
		/// Switch vertical axis scale to positive and negative or vice versa,
		/// flipping the sign of every axis range and those of every further referring values.
		/// </summary>
		public void SwitchVerticalAxisPolarity(AxisPolarity polarity)
		{
			this.vector.Graph.SwitchVerticalAxisPolarity(polarity);
		}

		/// <summary>
		/// Infer the supposed horizontal axis polarity by the setting of the current range.
		/// </summary>
		public AxisPolarity GetHorizontalPolarityByRange()
		{
			// Reads the polarity from the range of the graph's current analysis setup.
			return this.vector.Graph.AnalysisSetup.GetHorizontalPolarityByRange();
		}

		/// <summary>
		/// Infer the supposed vertical axis polarity by the setting of the current range.
		/// </summary>
		public AxisPolarity GetVerticalPolarityByRange()
		{
			return this.vector.Graph.AnalysisSetup.GetVerticalPolarityByRange();
		}
	}
}

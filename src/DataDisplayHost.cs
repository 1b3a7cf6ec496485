using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

using Agilent.BELDEREX.Analysis.Methods;
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;
using Agilent.BELDEREX.DataModels;
using Agilent.BELDEREX.GuiModels;
using Agilent.BELDEREX.GuiModels.Applications;
using Agilent.BELDEREX.Instruments;
using Agilent.BELDEREX.Test.Methods;

namespace Agilent.BELDEREX.Analysis.Operation
{
	/// <summary>
	/// The host window of the data displays, as the measuring application around them: a main form
	/// with a child panel that the display pool lays its windows out on, a menu for the pool's own
	/// commands, and the measurement of data files into the pool's base display, one after the
	/// other.
	/// </summary>
	public class DataDisplayHost : Form
	{
		/// <summary>
		/// How many rows the instrument delivers at a time, and how long it takes for them.
		/// </summary>
		private const int rowsPerStep = 5;
		private static readonly TimeSpan stepInterval = TimeSpan.FromMilliseconds(40);

		private readonly IAnalysisPreferenceSuite preferences;
		private readonly IMessenger messenger;
		private readonly Panel anchor;
		private readonly AnalysisSuiteControl suiteControl;
		private readonly DataDisplayAllocationCoordinator allocation;
		private DataDisplayPool pool;
		private DataDisplay display;
		private Thread measuring;
		private readonly List<Measurement> measurements = new List<Measurement>();
		private readonly ExportOptions exportOptions = new ExportOptions();

		public DataDisplayHost(IAnalysisPreferenceSuite preferences, IMessenger messenger)
		{
			this.preferences = preferences;
			this.messenger = messenger;
			this.suiteControl = new AnalysisSuiteControl();
			this.Text = "Data Display";
			// The data displays are laid out (placed, tiled, stacked) on the host's panel, so the
			// host takes the screen's working area, as the measuring application's main window.
			this.StartPosition = FormStartPosition.Manual;
			this.Bounds = Screen.PrimaryScreen.WorkingArea;
			this.anchor = new Panel();
			this.anchor.Dock = DockStyle.Fill;
			this.Controls.Add(this.anchor);
			// The user's choice between one display for every result and a display for each.
			DataDisplayAllocationUI allocationUI = new DataDisplayAllocationUI();
			allocationUI.Dock = DockStyle.Top;
			this.Controls.Add(allocationUI);
			this.allocation = new DataDisplayAllocationCoordinator(this.suiteControl, allocationUI);
			this.Menu = new MainMenu(new MenuItem[] {
				new MenuItem("&File", new MenuItem[] {
					new MenuItem("&Open...", delegate { OpenFiles(); }),
					new MenuItem("E&xit", delegate { Close(); }) }),
				new MenuItem("&Window", new MenuItem[] {
					new MenuItem("&Window Manager...", delegate { Pool.ConfigureWindow(); }),
					new MenuItem("&Close Data Displays...", delegate { CloseDisplays(); }),
					new MenuItem("&Show/Hide Data Displays", delegate { Pool.ToggleBaseDisplaysVisibility(); }) }),
				new MenuItem("&Setup", new MenuItem[] {
					new MenuItem("&Default Display Preferences...", delegate { Pool.ConfigureDisplay(); }),
					new MenuItem("&Export Options...", delegate { EditExportOptions(); }) }) });
		}

		/// <summary>
		/// The pool of data displays, made on first use: it needs the host's child panel to have
		/// been laid out on the screen.
		/// </summary>
		public DataDisplayPool Pool
		{
			get
			{
				if (this.pool == null)
				{
					this.pool = new DataDisplayPool(this.preferences, this.anchor, false);
					this.pool.SetMessenger(this.messenger);
					this.pool.UpdateRequested += new AnalysisSuiteEventHandler(Pool_UpdateRequested);
					this.pool.RemoveRequested += new AnalysisSuiteEventHandler(Pool_RemoveRequested);
				}
				return this.pool;
			}
		}

		/// <summary>
		/// How the measurements are handed to displays: with DynamicAllocation each one gets a
		/// display of its own, else they share the pool's base display.
		/// </summary>
		public AnalysisSuiteControl SuiteControl
		{
			get { return this.suiteControl; }
		}

		/// <summary>The display the last measurement went to; null before the first one.</summary>
		public DataDisplay Display
		{
			get { return this.display; }
		}

		/// <summary>True while data files are being measured.</summary>
		public bool Measuring
		{
			get { return this.measuring != null && this.measuring.IsAlive; }
		}

		/// <summary>
		/// What the exports to the spreadsheet write, and what the automatic export after each
		/// measurement saves.
		/// </summary>
		public ExportOptions Export
		{
			get { return this.exportOptions; }
		}

		/// <summary>The results measured so far, oldest first.</summary>
		public Measurement[] Measurements
		{
			get { lock (this.measurements) return this.measurements.ToArray(); }
		}

		/// <summary>
		/// The display the measurements go to: a base display of the pool, or a new display for
		/// each measurement when the suite control allocates displays dynamically.
		/// </summary>
		private DataDisplay GetDisplay()
		{
			if (this.display == null || this.suiteControl.DynamicAllocation)
			{
				this.display = this.suiteControl.DynamicAllocation ? Pool.GetDisplay() : Pool.GetBaseDisplay();
				this.display.OwnerForm = this;
				this.display.Unvisualized += new EventHandler(Display_Unvisualized);
				GraphAnalysisCoordinator graph = this.display.Coordinator.Vector.Graph;
				graph.SetRecordingSetupToExportManager = SetUpExportManager;
				graph.Export = AddMeasurementSetup;
			}
			return this.display;
		}

		/// <summary>
		/// Measures the data files one after the other on a worker thread; a file that cannot be
		/// read is reported and skipped.
		/// </summary>
		public void Measure(string[] files)
		{
			if (files == null || files.Length == 0) return;
			if (this.measuring != null && this.measuring.IsAlive)
			{
				this.messenger.Notify(new InvalidOperationException("A measurement is running; open the files when it has ended."));
				return;
			}
			if (files.Length > 1 && !this.suiteControl.DynamicAllocation)
			{
				// Several results are shown as layers of one display.
				GetDisplay().DisplayMode = DataDisplayMode.Append;
			}
			this.measuring = new Thread(delegate() { MeasureAll(files); });
			this.measuring.IsBackground = true;
			this.measuring.Name = "Measurement";
			this.measuring.Start();
		}

		/// <summary>
		/// The test of one data file: its instrument, its stream, and the test setup and suite
		/// the display shows.
		/// </summary>
		public class Measurement
		{
			public CsvInstrument Instrument;
			public NamedDataStream Stream;
			public AnalysisSuite Suite;
			public PrimitiveTestSetup TestSetup;
		}

		/// <summary>
		/// Creates the measured result of <paramref name="instrument"/>: a stream of its columns, the
		/// default analysis setup over it (the first column on X, the next ones up to eight on
		/// Y1..Y8, every column listed), the suite and its test setup. <paramref name="number"/> counts
		/// the measurements from 1; the exports number their sheets and files by it. The test
		/// analyses the result by <paramref name="autoAnalysis"/>, or by a new one (all off).
		/// </summary>
		public static Measurement CreateMeasurement(CsvInstrument instrument, IAnalysisPreferenceSuite preferences, int number = 1, IAutoAnalysisSetup autoAnalysis = null)
		{
			Measurement m = new Measurement();
			m.Instrument = instrument;
			m.Stream = new NamedDataStream(instrument.Name, instrument.Descriptors);
			GraphAnalysisSetup graph = GraphAnalysisSetup.CreateDefault(instrument.Name, m.Stream);
			graph.SetRecord(new string[] { instrument.Name }, number, DateTime.Now);
			VectorAnalysisSetup vector = new VectorAnalysisSetup(m.Stream, graph, new ListAnalysisSetup(m.Stream.Descriptors), preferences.GraphPreference);
			AnalysisSetup setup = new AnalysisSetup(instrument.Name, instrument.Name, string.Empty, vector, new ScalarAnalysisSetup(graph));
			m.Suite = new AnalysisSuite(setup, Guid.NewGuid());
			m.TestSetup = new PrimitiveTestSetup(instrument.Name, autoAnalysis ?? new AutoAnalysisSetup(instrument.CurveCount > 1), m.Suite);
			return m;
		}

		/// <summary>
		/// Shows the measured result in the display and starts reading it while it is measured. A
		/// test measured before keeps its auto-analysis setup, as a test program keeps it from
		/// one run of the test to the next.
		/// </summary>
		public Measurement Show(CsvInstrument instrument)
		{
			int number;
			Measurement last;
			lock (this.measurements)
			{
				number = this.measurements.Count + 1;
				last = this.measurements.FindLast(delegate(Measurement x) { return x.Instrument.Name == instrument.Name; });
			}
			Measurement m = CreateMeasurement(instrument, this.preferences, number, (last != null) ? last.TestSetup.AutoAnalysis : null);
			DataDisplay target = GetDisplay();
			target.Coordinator.Vector.Graph.AddAnalysisSuiteAndTestSetup(m.Suite, m.TestSetup);
			SetupInfo info = instrument.GetSetupInfo();
			target.Coordinator.SetSetupInfo(m.Suite, ref info);
			target.Update(new IAnalysisSuite[] { m.Suite });
			// The newest result is the focused layer: its test setup is the one the auto-analysis
			// window edits.
			target.Coordinator.Vector.Graph.SetCurrentSetup(m.Suite);
			target.Start();
			// Set once the reading has started, so that the export waits for this measurement's end.
			SetAutoExport(target.Coordinator);
			lock (this.measurements) this.measurements.Add(m);
			return m;
		}

		private void MeasureAll(string[] files)
		{
			foreach (string file in files)
			{
				CsvInstrument instrument;
				try
				{
					instrument = new CsvInstrument(file);
				}
				catch (Exception exception)
				{
					if (!(exception is IOException || exception is FormatException || exception is UnauthorizedAccessException || exception is ArgumentException)) throw;
					Invoke(new MethodInvoker(delegate { this.messenger.Notify(exception); }));
					continue;
				}
				if (IsDisposed) return;
				Measurement m = (Measurement)Invoke(new Func<Measurement>(delegate { return ShowOrNotify(instrument); }));
				if (m == null) return;
				instrument.Measure(m.Stream, rowsPerStep, stepInterval).Join();
				// The auto-analysis of the test runs once the display has read the whole result.
				while (this.display != null && this.display.Busy) Thread.Sleep(20);
				m.TestSetup.ApplyAutoAnalysis(true);
			}
		}

		/// <summary>
		/// Shows the measured result as Show does; when the pool can make no more displays, the
		/// user is told and null returned.
		/// </summary>
		private Measurement ShowOrNotify(CsvInstrument instrument)
		{
			try
			{
				return Show(instrument);
			}
			catch (TooManyDataDisplayException exception)
			{
				this.messenger.Notify(exception);
				return null;
			}
			catch (TooManyBaseDataDisplayException exception)
			{
				this.messenger.Notify(exception);
				return null;
			}
		}

		/// <summary>
		/// The options of the exports: which sheets the export from the display's menu writes
		/// (Manual), which ones the export after each measurement writes (Auto) and where it saves
		/// the workbook and the graph's image. The name parts make the sheet names, as the
		/// spreadsheet export forms them, and the names of the saved files: a prefix, then the
		/// device ID, the setup name, the measurement number and the date and time of the record.
		/// </summary>
		public class ExportOptions
		{
			public ExportOptions()
			{
				this.ManualListSheet = true;
				this.ManualGraphSheet = true;
				this.ManualSetupSheet = true;
				this.SaveFolder = FileOp.Hints.UserDataDirectory.FullPath;
				this.SaveFormat = ".xlsx";
				this.ImageFolder = FileOp.Hints.UserDataDirectory.FullPath;
				this.ImageFormat = ".png";
			}

			[Category("Manual Export"), Description("The export writes the list sheet.")]
			public bool ManualListSheet { get; set; }

			[Category("Manual Export"), Description("The export adds a chart of the list (needs the list sheet).")]
			public bool ManualGraphSheet { get; set; }

			[Category("Manual Export"), Description("The export writes the measurement setup sheet.")]
			public bool ManualSetupSheet { get; set; }

			[Category("Automatic Export"), Description("Each measurement writes its list sheet.")]
			public bool AutoListSheet { get; set; }

			[Category("Automatic Export"), Description("Each measurement adds a chart of its list (needs the list sheet).")]
			public bool AutoGraphSheet { get; set; }

			[Category("Automatic Export"), Description("Each measurement writes its setup sheet.")]
			public bool AutoSetupSheet { get; set; }

			[Category("Automatic Export"), Description("The measurements write their sheets into the same workbook until it is saved.")]
			public bool SameBook { get; set; }

			[Category("Automatic Export"), Description("The workbook is saved after each measurement, and closed.")]
			public bool SaveWorkbook { get; set; }

			[Category("Automatic Export"), Description("The folder the workbooks are saved in.")]
			public string SaveFolder { get; set; }

			[Category("Automatic Export"), Description("The file format of the saved workbooks: .xlsx or .xls.")]
			public string SaveFormat { get; set; }

			[Category("Automatic Image Save"), Description("The graph's image is saved after each measurement.")]
			public bool SaveImage { get; set; }

			[Category("Automatic Image Save"), Description("The folder the images are saved in.")]
			public string ImageFolder { get; set; }

			[Category("Automatic Image Save"), Description("The image format: .bmp, .emf, .gif or .png.")]
			public string ImageFormat { get; set; }

			[Category("Names"), Description("Names hold the device ID.")]
			public bool NameDeviceId { get; set; }

			[Category("Names"), Description("Names hold the setup name.")]
			public bool NameSetupName { get; set; }

			[Category("Names"), Description("Names hold the date of the record.")]
			public bool NameDate { get; set; }

			[Category("Names"), Description("Names hold the time of the record.")]
			public bool NameTime { get; set; }

			/// <summary>
			/// The name of a saved file: <paramref name="prefix"/>, the name parts chosen, the
			/// measurement number in parentheses, and <paramref name="extension"/>; characters a file
			/// name cannot hold are dropped.
			/// </summary>
			public string GetFileName(string prefix, string deviceId, string setupName, int number, DateTime recordTime, string extension)
			{
				string name = prefix;
				if (this.NameDeviceId && !string.IsNullOrEmpty(deviceId)) name += "_" + deviceId;
				if (this.NameSetupName && !string.IsNullOrEmpty(setupName)) name += "_" + setupName;
				name += "(" + number + ")";
				if (recordTime == default(DateTime)) recordTime = DateTime.Now;
				if (this.NameDate) name += "_" + recordTime.ToString("yyyyMMdd");
				if (this.NameTime) name += "_" + recordTime.ToString("HHmmss");
				foreach (char c in Path.GetInvalidFileNameChars())
				{
					name = name.Replace(c.ToString(), string.Empty);
				}
				return name + extension;
			}
		}

		/// <summary>
		/// Sets the export of the next measurement going: the export to the spreadsheet and the
		/// image save that run after it when the options ask for them. The coordinator's export
		/// thread waits until this has been done for the test.
		/// </summary>
		private void SetAutoExport(AnalysisCoordinator coordinator)
		{
			ExportOptions options = this.exportOptions;
			coordinator.SetAutoExportDelegatesForClassicTest(
				options.AutoListSheet || options.AutoSetupSheet ? new AnalysisCoordinator.AutoExcelExportMethod(ExportAutomatically) : null,
				options.SaveImage ? new AnalysisCoordinator.AutoSaveImageMethod(SaveImageAutomatically) : null,
				null);
			coordinator.SetAutoExportDelegatesForApplicationTest(null, null, null);
		}

		/// <summary>
		/// The sheets the exports write and how the spreadsheet export names them.
		/// </summary>
		private void SetUpExportManager(ExportManager manager)
		{
			ExportOptions options = this.exportOptions;
			manager.ManualListExportEnabled = options.ManualListSheet;
			manager.ManualGraphExportEnabled = options.ManualGraphSheet;
			manager.ManualCustomizedListExportEnabled = options.ManualSetupSheet;
			manager.AutoListExportEnabled = options.AutoListSheet;
			manager.AutoGraphExportEnabled = options.AutoGraphSheet;
			manager.AutoCustomizedListExportEnabled = options.AutoSetupSheet;
			manager.SameBookEnabled = options.SameBook;
			manager.FileNameDeviceId = options.NameDeviceId;
			manager.FileNameSetupName = options.NameSetupName;
			manager.FileNameDate = options.NameDate;
			manager.FileNameTime = options.NameTime;
		}

		/// <summary>
		/// The setup sheet of an export: the measurement's test, its columns, its curves and the
		/// secondary sweep, one tab-separated line each.
		/// </summary>
		private ExcelExportManager.ExcelExportParameters AddMeasurementSetup(IAnalysisSuite suite, ExcelExportManager.ExcelExportParameters parameters)
		{
			Measurement m = Array.Find(Measurements, delegate(Measurement item) { return item.Suite.Equals(suite); });
			if (m == null) return parameters;
			List<string> lines = new List<string>();
			lines.Add("Test\t" + m.TestSetup.Profile.Name);
			string columns = "Columns";
			for (int i = 0; i < m.Instrument.Descriptors.Count; i++)
			{
				IDescriptor column = (IDescriptor)m.Instrument.Descriptors[i];
				string unit = column.Unit.ToString();
				columns += "\t" + column.Name + (unit.Length == 0 ? string.Empty : " [" + unit + "]");
			}
			lines.Add(columns);
			lines.Add("Curves\t" + m.Instrument.CurveCount);
			SetupInfo info = m.Instrument.GetSetupInfo();
			if (info.Var2Values != null)
			{
				lines.Add(info.Var2Name + "\t" + string.Join("\t", Array.ConvertAll(info.Var2Values, delegate(double v) { return v.ToString("R", System.Globalization.CultureInfo.InvariantCulture); })));
			}
			parameters.TsvTexts = lines.ToArray();
			return parameters;
		}

		/// <summary>
		/// The export after a measurement, on the coordinator's export thread: the workbook is saved
		/// under the name parts when the options ask for it.
		/// </summary>
		private void ExportAutomatically(ExcelExportManager manager, ExcelExportManager.ExcelExportParameters parameters, IAnalysisSuite suite, GraphAnalysisCoordinator graph)
		{
			ExportOptions options = this.exportOptions;
			manager.SaveAsEnabled = options.SaveWorkbook;
			manager.SaveFormat = options.SaveFormat;
			manager.SaveFullPath = Path.Combine(options.SaveFolder,
				options.GetFileName("Book", parameters.DeviceTag, parameters.SetupName, parameters.Count, parameters.RecordTime, options.SaveFormat));
			manager.ExportToExcelPerMeasuring(parameters);
		}

		/// <summary>
		/// The image save after a measurement, on the coordinator's export thread: the graph is
		/// drawn into the file on the display's own thread. The file keeps its name.
		/// </summary>
		private void SaveImageAutomatically(GraphAnalysisCoordinator graph, IAnalysisSuite suite, out Action fileNameGetter, bool delayedExcelExport)
		{
			fileNameGetter = null;
			ExportOptions options = this.exportOptions;
			IAnalysisSetup setup = suite.Setup;
			string file = Path.Combine(options.ImageFolder,
				options.GetFileName("Graph", setup.DeviceID, setup.Name, setup.Vector.Graph.IterationCount, setup.Vector.Graph.RecordTime, options.ImageFormat));
			try
			{
				graph.Canvas.Invoke(new MethodInvoker(delegate { graph.Canvas.SaveImagefile(file); }));
			}
			catch (Exception exception)
			{
				if (!(exception is IOException || exception is UnauthorizedAccessException || exception is ExternalException
					|| exception is ArgumentException || exception is InvalidOperationException)) throw;
				BeginInvoke(new MethodInvoker(delegate { this.messenger.Notify(exception); }));
			}
		}

		/// <summary>
		/// Lets the user choose which of the shown data displays to close, and closes them as the
		/// user's close would.
		/// </summary>
		private void CloseDisplays()
		{
			List<DataDisplay> shown = new List<DataDisplay>();
			foreach (DataDisplay candidate in Pool.BaseDisplays)
			{
				if (candidate.Visible) shown.Add(candidate);
			}
			foreach (DataDisplay candidate in Pool.Displays)
			{
				if (candidate.Visible) shown.Add(candidate);
			}
			ClosingDisplaySelector selector = new ClosingDisplaySelector(shown.ToArray());
			selector.Invoke();
			foreach (DataDisplay closing in selector.ClosingDisplays)
			{
				closing.Form.Close();
			}
		}

		/// <summary>
		/// Lets the user change the export options.
		/// </summary>
		private void EditExportOptions()
		{
			using (Form dialog = new Form())
			{
				PropertyGrid grid = new PropertyGrid();
				grid.Dock = DockStyle.Fill;
				grid.SelectedObject = this.exportOptions;
				Button close = new Button();
				close.Text = "Close";
				close.Dock = DockStyle.Bottom;
				close.DialogResult = DialogResult.OK;
				dialog.Text = "Export Options";
				dialog.ClientSize = new Size(420, 520);
				dialog.Controls.Add(grid);
				dialog.Controls.Add(close);
				dialog.AcceptButton = close;
				dialog.ShowDialog(this);
			}
		}

		private void OpenFiles()
		{
			using (OpenFileDialog dialog = new OpenFileDialog())
			{
				dialog.Filter = "Data files (*.csv)|*.csv|All files (*.*)|*.*";
				dialog.Multiselect = true;
				if (dialog.ShowDialog(this) == DialogResult.OK)
				{
					Measure(dialog.FileNames);
				}
			}
		}

		/// <summary>
		/// The user asks to store the edited result: its annotations and pointers become the
		/// stored ones.
		/// </summary>
		private void Pool_UpdateRequested(object sender, AnalysisSuiteEventArgs e)
		{
			e.Suite.Setup.Vector.Graph.Annotations.Preserve();
			e.Suite.Setup.Vector.Graph.Pointers.Preserve();
		}

		/// <summary>
		/// The user asks to remove a result from the display: a result that is still being
		/// measured stays.
		/// </summary>
		private void Pool_RemoveRequested(object sender, AnalysisSuiteEventArgs e)
		{
			e.Cancel = e.Suite.Setup.Vector.GetStream().Sealed == false;
		}

		/// <summary>
		/// Closing the last data display window ends the program (the pool has already taken the
		/// closed one away).
		/// </summary>
		private void Display_Unvisualized(object sender, EventArgs e)
		{
			if (sender == this.display)
			{
				this.display = null;
			}
			foreach (DataDisplay shown in Pool.Displays)
			{
				if (shown.Visible) return;
			}
			foreach (DataDisplay shown in Pool.BaseDisplays)
			{
				if (shown.Visible) return;
			}
			BeginInvoke(new MethodInvoker(Close));
		}

		/// <summary>
		/// The shown data display windows keep their layout in the preferences as the program
		/// ends: Mono does not close the windows a closing form owns, so their own closing, which
		/// keeps it, does not run.
		/// </summary>
		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			base.OnFormClosing(e);
			if (e.Cancel || this.pool == null) return;
			List<DataDisplay> shown = new List<DataDisplay>(this.pool.BaseDisplays);
			shown.AddRange(this.pool.Displays);
			foreach (DataDisplay d in shown)
			{
				if (d.Coordinator != null) d.Coordinator.Vector.Graph.SaveToolStripInfo(d.Form);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.pool != null)
			{
				this.pool.Dispose();
				this.pool = null;
			}
			if (disposing)
			{
				this.allocation.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;
using Xunit;

namespace Agilent.BELDEREX.Analysis.Operation.Tests
{
	/// <summary>
	/// The jobs of the windows and tabs (W1-W10), run from the program's start.
	/// </summary>
	public class WindowJobTests
	{
		const string A = "X[V],Y[A]\n0,1\n1,2\n2,3\n";
		const string B = "X[V],Y[A]\n0,5\n1,4\n2,1\n";
		const string C = "X[V],Y[A]\n0,0\n1,9\n2,7\n";
		const string D = "X[V],Y[A]\n0,2\n1,2\n2,40\n";

		/// <summary>
		/// W1: one tab per result, newest first; past the limit the oldest unpinned result goes;
		/// clicking a tab shows its result, except while data is read; long titles are cut.
		/// </summary>
		[Fact]
		public void EachResultHasATabAndTheOldestGoesPastTheLimit()
		{
			using (new MaxLayers(2))
			using (ProgramFixture program = ProgramFixture.Start(A, B, C))
			{
				TabControl tabs = Tabs(program);
				Assert.True(tabs.Visible);
				Assert.Equal(new[] { "result3", "result2" }, tabs.TabPages.Cast<TabPage>().Select(p => p.Text));
				Assert.Equal("result3 - Data Display", program.Form.Text);

				tabs.SelectedIndex = 1;
				ProgramFixture.Pump(50);
				Assert.Equal("result2", program.Display.AnalysisSuite.Setup.Title);
				Assert.Equal("result2 - Data Display", program.Form.Text);

				program.Form.TabOperatable = false;
				tabs.SelectedIndex = 0;
				ProgramFixture.Pump(50);
				Assert.Equal(1, tabs.SelectedIndex);
				Assert.Equal("result2", program.Display.AnalysisSuite.Setup.Title);

				// A title too long for its tab is cut and ends in dots.
				using (Graphics graphics = tabs.CreateGraphics())
				using (StringFormat format = new StringFormat())
				{
					string title = " " + string.Concat(Enumerable.Repeat("long title ", 10));
					string shown = (string)typeof(DataDisplayTabbedForm).GetMethod("GetAdjustedAbbreviation", BindingFlags.NonPublic | BindingFlags.Instance)
						.Invoke(program.Form, new object[] { graphics, tabs.Font, format, title });
					Assert.StartsWith(" long title", shown);
					Assert.EndsWith("...", shown);
					Assert.InRange(graphics.MeasureString(shown, tabs.Font).Width, 20, tabs.ItemSize.Width);
				}
			}
		}

		/// <summary>
		/// W2: a double-click on a tab pins it (the title's pin button shows it); a pinned result
		/// is not ejected, and one tab always stays unpinned.
		/// </summary>
		[Fact]
		public void APinnedResultStays()
		{
			using (new MaxLayers(2))
			using (ProgramFixture program = ProgramFixture.Start(A, B))
			{
				TabControl tabs = Tabs(program);
				tabs.SelectedIndex = 1;
				ProgramFixture.Pump(50);
				Raise(tabs, "OnDoubleClick");
				Assert.True(program.Form.Coordinator.UI.TitleUI.PinButtonPushed);

				tabs.SelectedIndex = 0;
				ProgramFixture.Pump(50);
				Raise(tabs, "OnDoubleClick");
				Assert.False(program.Form.Coordinator.UI.TitleUI.PinButtonPushed);

				program.Measure(Write(program, "result3", C));
				Assert.Equal(new[] { "result3", "result1" }, tabs.TabPages.Cast<TabPage>().Select(p => p.Text));
			}
		}

		/// <summary>
		/// W3: in Overwrite mode a new result replaces the shown one, in Append mode it is added;
		/// only one display appends at a time.
		/// </summary>
		[Fact]
		public void OverwriteReplacesAppendAddsAndOnlyOneDisplayAppends()
		{
			using (ProgramFixture program = ProgramFixture.Start(A))
			{
				program.Measure(Write(program, "result2", B));
				Assert.False(program.Form.Contains(program.Host.Measurements[0].Suite));
				Assert.False(Tabs(program).Visible);

				program.Choose("View", "Display Mode", "Append");
				program.Measure(Write(program, "result3", C));
				Assert.Equal(DataDisplayMode.Append, program.Display.DisplayMode);
				Assert.Equal(2, Tabs(program).TabCount);

				DataDisplay first = program.Display;
				Allocation(program).Multiple = true;
				program.Measure(Write(program, "result4", D));
				Assert.NotSame(first, program.Display);
				program.Choose("View", "Display Mode", "Append");
				Assert.Equal(DataDisplayMode.Append, program.Display.DisplayMode);
				Assert.Equal(DataDisplayMode.Overwrite, first.DisplayMode);
			}
		}

		/// <summary>
		/// W4: the result window's Window menu tiles the displays side by side on the host's
		/// panel, stacks them 20 pixels apart, and overlays them in one place, see-through but the
		/// rearmost.
		/// </summary>
		[Fact]
		public void TileStackAndOverlayArrangeTheDisplays()
		{
			using (ProgramFixture program = ProgramFixture.Start(A))
			{
				DataDisplay[] displays = MeasureEachInADisplay(program, B, C);

				program.Choose("Window", "Tile");
				Rectangle[] tiles = displays.Select(d => d.Form.Bounds).ToArray();
				Rectangle area = program.Host.Controls.OfType<Panel>().Single().RectangleToScreen(new Rectangle(Point.Empty, program.Host.Controls.OfType<Panel>().Single().ClientSize));
				Assert.All(tiles, t => Assert.True(area.Contains(t), t + " in " + area));
				Assert.False(tiles[0].IntersectsWith(tiles[1]) || tiles[1].IntersectsWith(tiles[2]) || tiles[0].IntersectsWith(tiles[2]));

				program.Choose("Window", "Stack");
				Point[] corners = displays.Select(d => d.Form.Location).OrderBy(p => p.X).ToArray();
				Assert.Equal(new Size(20, 20), new Size(corners[1].X - corners[0].X, corners[1].Y - corners[0].Y));
				Assert.Equal(new Size(20, 20), new Size(corners[2].X - corners[1].X, corners[2].Y - corners[1].Y));

				program.Choose("Window", "Overlay");
				Assert.Single(displays.Select(d => d.Form.Bounds).Distinct());
				Assert.Equal(2, displays.Count(d => d.Transparent));
			}
		}

		/// <summary>
		/// W5: the host's window manager minimizes the chosen display, tiles the others and
		/// coerces their scales to the first one's.
		/// </summary>
		[Fact]
		public void TheWindowManagerMinimizesArrangesAndCoercesScales()
		{
			using (ProgramFixture program = ProgramFixture.Start(A))
			{
				DataDisplay[] displays = MeasureEachInADisplay(program, B, D);
				DataDisplay minimized = null;
				Rectangle before = Rectangle.Empty;
				WhenShown<WindowManagerDialog>(dialog =>
				{
					ListView order = ProgramFixture.Field<ListView>(dialog, "orderListView");
					minimized = ProgramFixture.Field<WindowManagerProxy>(dialog, "proxy").Displays.Cast<DataDisplay>().ElementAt(2);
					before = minimized.Form.Bounds;
					order.Items[2].Selected = true;
					ProgramFixture.Field<Button>(dialog, "minimizeButton").PerformClick();
					ProgramFixture.Field<RadioButton>(dialog, "tilingRadioButton").PerformClick();
					ProgramFixture.Field<CheckBox>(dialog, "coerceCheckBox").Checked = true;
					ProgramFixture.Field<Button>(dialog, "okButton").PerformClick();
				});
				ChooseInHost(program, "Window", "Window Manager");

				// Iconifying is the window manager's part (X without one leaves the window as it is).
				Assert.Equal(before, minimized.Form.Bounds);
				DataDisplay[] arranged = displays.Where(d => d != minimized).ToArray();
				Assert.False(arranged[0].Form.Bounds.IntersectsWith(arranged[1].Form.Bounds));
				Assert.Equal(YRange(arranged[0]), YRange(arranged[1]));
			}
		}

		/// <summary>
		/// W6: File > Close takes the shown result away, and the one that stays is shown with its
		/// name (the last one leaves the window open and empty), Close All takes every result after
		/// asking, and the host's choice of displays closes the checked ones.
		/// </summary>
		[Fact]
		public void CloseCloseAllAndTheChosenDisplays()
		{
			using (ProgramFixture program = ProgramFixture.Start(A, B))
			{
				// The older of two layers, selected and clicked into, is closed: the other one stays shown.
				Tabs(program).SelectedIndex = 1;
				ProgramFixture.Pump(50);
				program.Form.Coordinator.UI.GraphCanvas.Select();
				program.Choose("File", "Close");
				AssertShown(program, "result2");
				Assert.Equal("result2", program.Graph.Canvas.Renders.Texts.SetupNameText);

				// The current one of two is closed: the next result's body is shown under its tab.
				program.Measure(Write(program, "result3", C));
				program.Choose("File", "Close");
				program.Measure(Write(program, "result4", D));
				AssertShown(program, "result4");

				WhenShown<Form>(box => box.DialogResult = DialogResult.OK, "MessageBoxForm");
				program.Choose("Window", "Close All");
				Assert.Null(program.Display.AnalysisSuite);
				Assert.True(program.Form.Visible);
				Assert.Equal("Data Display", program.Form.Text);

				DataDisplay[] displays = MeasureEachInADisplay(program, A, B);
				WhenShown<ClosingDisplaySelectorUI>(dialog =>
				{
					ListView rows = ProgramFixture.Field<ListView>(dialog, "listView_SelectClosingDisplays");
					rows.Items.Cast<ListViewItem>().Single(r => r.Tag == displays[1]).Checked = true;
					ProgramFixture.Field<Button>(dialog, "button_Close").PerformClick();
				});
				ChooseInHost(program, "Window", "Close Data Displays");
				Assert.False(displays[1].Visible);
				Assert.DoesNotContain(displays[1], program.Host.Pool.Displays);
				Assert.True(displays[0].Visible && displays[2].Visible);
			}
		}

		/// <summary>
		/// W7: Update Test Result hands the shown result to the host, which keeps its annotations;
		/// Remove Test Result takes it away unless the host vetoes (a result still measured).
		/// </summary>
		[Fact]
		public void UpdateAndRemoveGoThroughTheHost()
		{
			using (ProgramFixture program = ProgramFixture.Start(A, B, C))
			{
				List<IAnalysisSuite> updated = new List<IAnalysisSuite>();
				program.Host.Pool.UpdateRequested += (sender, e) => updated.Add(e.Suite);
				program.Choose("File", "Update Test Result");
				Assert.Equal(new[] { program.Measurement.Suite }, updated);

				program.Choose("File", "Remove Test Result");
				Assert.False(program.Form.Contains(program.Measurement.Suite));
				Assert.Equal(new[] { "result2", "result1" }, Tabs(program).TabPages.Cast<TabPage>().Select(p => p.Text));
				AssertShown(program, "result2");

				string file = Write(program, "live", A);
				DataDisplayHost.Measurement live = program.Host.Show(new Instruments.CsvInstrument(file));
				program.Choose("File", "Remove Test Result");
				Assert.True(program.Form.Contains(live.Suite));
				program.Display.Abort();
			}
		}

		/// <summary>
		/// W8: the pool makes regular and base displays up to its limit; past it, the host tells
		/// the user and measures no further.
		/// </summary>
		[Fact]
		public void ThePoolMakesDisplaysUpToItsLimit()
		{
			using (ProgramFixture program = ProgramFixture.Start(A))
			{
				DataDisplayPool pool = program.Host.Pool;
				while (pool.Displays.Length < DataDisplayPool.MaxCount) pool.GetDisplay();
				while (pool.BaseDisplays.Length < DataDisplayPool.MaxCount) pool.GetBaseDisplay();
				Assert.Throws<TooManyBaseDataDisplayException>(() => pool.GetBaseDisplay());

				Allocation(program).Multiple = true;
				program.Host.Measure(new[] { Write(program, "result2", B) });
				Assert.True(ProgramFixture.WaitUntil(() => !program.Host.Measuring, 10000));
				Assert.IsType<TooManyDataDisplayException>(program.Messenger.Notified.Single());
				Assert.Contains("16", program.Messenger.Notified.Single().Message);
				Assert.Single(program.Host.Measurements);
			}
		}

		/// <summary>
		/// W9: the display is owned by the host window while "always on top" holds, and goes its
		/// own way when the preference is turned off.
		/// </summary>
		[Fact]
		public void TheDisplayStaysAboveItsOwnerWhileAlwaysOnTop()
		{
			using (ProgramFixture program = ProgramFixture.Start(A))
			{
				Assert.Same(program.Host, program.Form.Owner);
				Assert.Same(program.Host, program.Display.OwnerForm);

				program.Measurement.Suite.Setup.Vector.GraphPreference.AllwaysOnTop = false;
				program.Graph.ApplyPreferences();
				Assert.Null(program.Form.Owner);
				Assert.False(program.Display.AlwaysTopFlag);

				program.Measurement.Suite.Setup.Vector.GraphPreference.AllwaysOnTop = true;
				program.Graph.ApplyPreferences();
				Assert.Same(program.Host, program.Form.Owner);
			}
		}

		/// <summary>
		/// W10: Help > Contents starts the help program on the main topic.
		/// </summary>
		[Fact]
		public void HelpShowsTheMainTopic()
		{
			using (ProgramFixture program = ProgramFixture.Start(A))
			{
				string log = System.IO.Path.Combine(program.Folder, "help.log");
				Environment.SetEnvironmentVariable("DATADISPLAY_HELP_LOG", log);
				try
				{
					program.Choose("Help", "Contents");
					// The help program creates its log before it writes the line: the line is awaited.
					Assert.True(ProgramFixture.WaitUntil(() => System.IO.File.Exists(log) && System.IO.File.ReadAllText(log).EndsWith("\n"), 10000));
					Assert.EndsWith(" main", System.IO.File.ReadAllText(log).Trim());
				}
				finally
				{
					Environment.SetEnvironmentVariable("DATADISPLAY_HELP_LOG", null);
				}
			}
		}

		/// <summary>
		/// O1: the calling program's Update shows several results at once as layers of a
		/// display, the first one in front, read from their sealed streams.
		/// </summary>
		[Fact]
		public void UpdateShowsResultsAsLayersTheFirstInFront()
		{
			using (ProgramFixture program = ProgramFixture.Start(A, C))
			{
				DataDisplay display = program.Host.Pool.GetDisplay();
				display.DisplayMode = DataDisplayMode.Append;
				display.Update(program.Host.Measurements.Select(m => (IAnalysisSuite)m.Suite).ToArray());
				ProgramFixture.Pump(50);

				Assert.True(display.Form.Visible);
				Assert.Same(program.Host.Measurements[0].Suite, display.AnalysisSuite);
				Assert.Equal(new[] { "result1", "result2" }, ProgramFixture.Field<TabControl>(display.Form, "tabControl").TabPages.Cast<TabPage>().Select(p => p.Text));
				Assert.Equal(6, ListRows(display));
			}
		}

		/// <summary>
		/// O2: while the instrument measures, the display shows the rows read so far and its tabs
		/// are locked; Abort stops the reading, Start reads the whole result again; a recalled
		/// result that the display was told not to read at once is read by Replay.
		/// </summary>
		[Fact]
		public void LiveDataStartAbortAndReplay()
		{
			using (ProgramFixture program = ProgramFixture.Start(A))
			{
				int rowsAtAbort = 0;
				bool lockedWhileReading = false, busyAfterAbort = true;
				WhileReading(program, () =>
				{
					lockedWhileReading = !program.Form.TabOperatable;
					program.Display.Abort();
					busyAfterAbort = program.Display.Busy;
					rowsAtAbort = ListRows(program.Display);
				});
				Assert.True(lockedWhileReading);
				Assert.False(busyAfterAbort);
				Assert.InRange(rowsAtAbort, 1, 399);
				Assert.True(program.Form.TabOperatable);

				Assert.True(ProgramFixture.WaitUntil(() => program.Measurement.Stream.Sealed, 20000));
				ProgramFixture.Pump(200);
				Assert.Equal(rowsAtAbort, ListRows(program.Display));
				program.Display.Start();
				Assert.True(ProgramFixture.WaitUntil(() => !program.Display.Busy, 10000));
				Assert.Equal(400, ListRows(program.Display));

				DataDisplay recall = program.Host.Pool.GetDisplay();
				typeof(AnalysisCoordinator).GetField("_suppressDuplicateReaderCalls", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(recall.Coordinator, 1);
				recall.Update(new IAnalysisSuite[] { program.Host.Measurements[0].Suite });
				Assert.Equal(0, ListRows(recall));
				recall.Replay();
				Assert.Equal(3, ListRows(recall));
				Assert.True(ProgramFixture.WaitUntil(() => !program.Host.Measuring, 10000));
			}
		}

		/// <summary>
		/// O3: a preview display of the pool renders its results below every screen, out of
		/// sight; closed, it leaves the pool.
		/// </summary>
		[Fact]
		public void APreviewIsRenderedOutOfSight()
		{
			using (ProgramFixture program = ProgramFixture.Start(A))
			{
				DataDisplayPool pool = program.Host.Pool;
				DataDisplay preview = pool.CreatePreviewDisplay();
				pool.AddPreviewDisplay();
				preview.UpdatePreview(new IAnalysisSuite[] { program.Measurement.Suite });

				Assert.True(preview.Form.Visible);
				Assert.True(preview.Form.Top >= Screen.AllScreens.Sum(screen => screen.Bounds.Height));
				Assert.Same(program.Measurement.Suite, preview.AnalysisSuite);
				Assert.Equal(3, ListRows(preview));

				preview.Form.Close();
				ProgramFixture.Pump(50);
				Assert.DoesNotContain(preview, pool.Displays);
				Assert.True(program.Form.Visible);
			}
		}

		/// <summary>
		/// O5: the window and title strip name the result, and the secondary sweep of the setup
		/// info labels its curves; a title changed while measuring is shown once the reading ends.
		/// </summary>
		[Fact]
		public void SetupInfoAndTitleAreShown()
		{
			using (ProgramFixture program = ProgramFixture.Start(ProgramFixture.LineAndSquare))
			{
				Assert.Equal("result1 - Data Display", program.Form.Text);
				Assert.Equal("result1", program.Form.Coordinator.UI.TitleUI.Text);
				TextRenderSet texts = program.Graph.Canvas.Renders.Texts;
				Assert.Equal("result1", texts.SetupNameText);
				Assert.Equal(2, ProgramFixture.Field<System.Collections.IList>(texts, "var2Texts").Count);

				WhileReading(program, () => ((Methods.AnalysisSetup)program.Measurement.Suite.Setup).Title = "renamed");
				Assert.True(ProgramFixture.WaitUntil(() => program.Form.Coordinator.UI.TitleUI.Text == "renamed", 10000));
				Assert.True(ProgramFixture.WaitUntil(() => !program.Host.Measuring, 10000));
			}
		}

		/// <summary>
		/// The program's end: the user's close of the result window (even while it reads) hides
		/// it, the pool disposes it, the host closes, and the auto-export and title threads end
		/// quietly.
		/// </summary>
		[Fact]
		public void ClosingTheResultWindowEndsTheProgram()
		{
			using (ProgramFixture program = ProgramFixture.Start(A))
			{
				System.Threading.Thread export = null;
				Form form = program.Form;
				WhileReading(program, () =>
				{
					export = ProgramFixture.Field<System.Threading.Thread>(program.Display.Coordinator, "exportThread");
					form.Close();
				});
				Assert.True(ProgramFixture.WaitUntil(() => program.Host.IsDisposed, 10000));
				Assert.True(form.IsDisposed);
				Assert.True(export == null || export.Join(5000));

				// The title refresh, retried a second after the reading, finds no window; the
				// measurement ends without one.
				List<object> unhandled = new List<object>();
				UnhandledExceptionEventHandler record = (sender, e) => unhandled.Add(e.ExceptionObject);
				AppDomain.CurrentDomain.UnhandledException += record;
				ProgramFixture.Pump(1500);
				Assert.True(ProgramFixture.WaitUntil(() => !program.Host.Measuring, 10000));
				ProgramFixture.Pump(500);
				AppDomain.CurrentDomain.UnhandledException -= record;
				Assert.Empty(unhandled);
			}
		}

		/// <summary>
		/// The program's end: closing the host window disposes the pool's displays (a waiting
		/// export thread ends with them: ExportJobTests.ClosingTheProgramEndsTheWaitingExportThread).
		/// </summary>
		[Fact]
		public void ClosingTheHostEndsTheDisplays()
		{
			using (ProgramFixture program = ProgramFixture.Start(A))
			{
				Form form = program.Form;

				program.Host.Close();
				ProgramFixture.Pump(50);
				Assert.True(form.IsDisposed);
			}
		}

		#region helpers

		/// <summary>
		/// Measures 400 rows and runs the action on the window thread while the display reads
		/// them. The rows are delivered here, as the instrument delivers them, a few at a time until
		/// the list shows some, so that the action comes while the rest is still awaited; a busy
		/// window thread could otherwise take the action only once the reading had ended.
		/// </summary>
		private static void WhileReading(ProgramFixture program, Action act)
		{
			string rows = "X[V],Y[A]\n" + string.Concat(Enumerable.Range(0, 400).Select(i => i + "," + (i % 7) + "\n"));
			Instruments.CsvInstrument instrument = new Instruments.CsvInstrument(Write(program, "live", rows));
			DataDisplayHost.Measurement measurement = program.Host.Show(instrument);
			DataModels.IQualifiedDouble[][] curve = instrument.GetCurve(0);
			int delivered = 0;
			for (; delivered < 200 && ListRows(program.Display) <= 20; delivered += 5)
			{
				measurement.Stream.Append(curve.Skip(delivered).Take(5).ToArray(), false);
				ProgramFixture.Pump(40);
			}
			act();
			measurement.Stream.Append(curve.Skip(delivered).ToArray(), true);
			measurement.Stream.Seal();
		}

		private static int ListRows(DataDisplay display)
		{
			return ProgramFixture.Field<ListView>(display.Coordinator.UI.ListUI.Display, "listView").Items.Count;
		}

		/// <summary>Sets the layer limit for a test and restores it after.</summary>
		private sealed class MaxLayers : IDisposable
		{
			private static readonly FieldInfo field = typeof(DataDisplay).GetField("_maxLayers", BindingFlags.NonPublic | BindingFlags.Static);
			private readonly object saved;

			public MaxLayers(int value)
			{
				this.saved = field.GetValue(null);
				field.SetValue(null, value);
			}

			public void Dispose()
			{
				field.SetValue(null, this.saved);
			}
		}

		/// <summary>The display shows the result: its body (title, graph and list) is on the screen.</summary>
		private static void AssertShown(ProgramFixture program, string title)
		{
			Assert.Equal(title, program.Display.AnalysisSuite.Setup.Title);
			Assert.True(program.Form.Coordinator.UI.Visible, "the body of " + title + " is shown");
		}

		private static TabControl Tabs(ProgramFixture program)
		{
			return ProgramFixture.Field<TabControl>(program.Form, "tabControl");
		}

		private static DataDisplayAllocationUI Allocation(ProgramFixture program)
		{
			return program.Host.Controls.OfType<DataDisplayAllocationUI>().Single();
		}

		private static string Write(ProgramFixture program, string name, string contents)
		{
			string file = System.IO.Path.Combine(program.Folder, name + ".csv");
			System.IO.File.WriteAllText(file, contents);
			return file;
		}

		/// <summary>
		/// Measures each of the contents into a display of its own; returns the program's first
		/// display and the new ones.
		/// </summary>
		private static DataDisplay[] MeasureEachInADisplay(ProgramFixture program, params string[] contents)
		{
			List<DataDisplay> displays = new List<DataDisplay> { program.Display };
			Allocation(program).Multiple = true;
			for (int i = 0; i < contents.Length; i++)
			{
				program.Measure(Write(program, "each" + i, contents[i]));
				displays.Add(program.Display);
			}
			return displays.ToArray();
		}

		private static double[] YRange(DataDisplay display)
		{
			IAxisSetup axis = display.AnalysisSuite.Setup.Vector.Graph.YAxes[0];
			return new[] { axis.Range.MinValue.Value, axis.Range.MaxValue.Value };
		}

		private static void Raise(Control control, string method)
		{
			typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { EventArgs.Empty });
			ProgramFixture.Pump(50);
		}

		/// <summary>Chooses an item of the host window's menu.</summary>
		private static void ChooseInHost(ProgramFixture program, params string[] path)
		{
			Menu menu = program.Host.Menu;
			MenuItem item = null;
			foreach (string text in path)
			{
				item = menu.MenuItems.Cast<MenuItem>().Single(m => m.Text.Replace("&", string.Empty).StartsWith(text));
				menu = item;
			}
			item.PerformClick();
			ProgramFixture.Pump(50);
		}

		/// <summary>
		/// Acts on the next shown modal window of the type (and type name), as the user would.
		/// </summary>
		private static void WhenShown<T>(Action<T> act, string typeName = null) where T : Form
		{
			Timer timer = new Timer();
			timer.Interval = 50;
			timer.Tick += delegate
			{
				T dialog = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible && f.Modal && (typeName == null || f.GetType().Name == typeName));
				if (dialog != null)
				{
					timer.Stop();
					timer.Dispose();
					act(dialog);
				}
			};
			timer.Start();
		}

		#endregion
	}
}

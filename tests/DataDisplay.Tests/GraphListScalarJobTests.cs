/*
 * The tests start the program on a data file through ProgramFixture and drive its result window
 * with menus, key presses and mouse events. They then check the outcome by reading the setup's
 * axis ranges, private fields, the list view, the clipboard and the scalar displays. Mouse
 * positions are given in plot units and turned into canvas pixels through the graph's private
 * transform, so a drag or hover lands where the plot shows a value. Toggling menus are opened
 * before an item is chosen, and a timer answers modal windows while the menu choice blocks. G7 and
 * the second G13 feed rows to a measurement stream themselves, then seal it and wait until the
 * display is no longer busy before asserting.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

using Agilent.BELDEREX.Analysis.Methods;
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;
using Agilent.BELDEREX.DataModels;
using Xunit;

namespace Agilent.BELDEREX.Analysis.Operation.Tests
{
	/// <summary>
	/// The jobs of the graph (G1-G13), the list (L1-L4) and the scalar pane (S1-S3), each from
	/// the program's start on a measured data file, through the menus, keys and mouse of the
	/// result window.
	/// </summary>
	public class GraphListScalarJobTests
	{
		/// <summary>The example data file: Id-Vg curves at three drain voltages.</summary>
		private static readonly string IdVg = File.ReadAllText(Path.Combine(FindRoot(), "examples", "idvg.csv"));

		/// <summary>
		/// Walks up from the test assembly's base directory, one parent at a time, until it reaches
		/// a folder that holds "examples"; the static IdVg reads its CSV once for every test.
		/// </summary>
		private static string FindRoot()
		{
			string dir = AppDomain.CurrentDomain.BaseDirectory;
			while (!Directory.Exists(Path.Combine(dir, "examples"))) dir = Path.GetDirectoryName(dir);
			return dir;
		}

		/// <summary>
		/// The tests keep the axis objects taken from here and read them again after each action,
		/// expecting them to show the new ranges.
		/// </summary>
		private static IGraphAnalysisSetup Setup(ProgramFixture program)
		{
			return program.Measurement.Suite.Setup.Vector.Graph;
		}

		/// <summary>
		/// A reversed axis gives Min greater than Max (G8 checks this), so a span computed from
		/// these helpers can come out negative.
		/// </summary>
		private static double Min(IAxisSetup axis) { return axis.Range.MinValue.Value; }
		private static double Max(IAxisSetup axis) { return axis.Range.MaxValue.Value; }

		/// <summary>Sends a mouse event to the graph canvas at a point of the plot (0..1 on each axis).</summary>
		private static void Mouse(ProgramFixture program, string what, MouseButtons button, PointF plot)
		{
			GraphCanvas canvas = program.Display.Coordinator.UI.GraphCanvas;
			// stack is a private field of the graph; its graphTransform maps plot units to canvas
			// pixels, so (0.5, 0.5) becomes the pixel at the middle of the plot.
			object stack = ProgramFixture.Field<object>(program.Graph, "stack");
			PointF p = ProgramFixture.Field<Transform>(stack, "graphTransform").TransformPoint(plot);
			// A move carries a click count of 0 and a down or up a count of 1; the coordinates are
			// rounded to whole pixels.
			MouseEventArgs e = new MouseEventArgs(button, what == "Move" ? 0 : 1, (int)Math.Round(p.X), (int)Math.Round(p.Y), 0);
			// Calls Control's protected OnMouseDown, OnMouseMove or OnMouseUp by reflection, so
			// the canvas handlers run as they would for a real event, without a message arriving.
			typeof(Control).GetMethod("OnMouse" + what, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(canvas, new object[] { e });
			// Pumping lets the work the event queued run before the caller asserts.
			ProgramFixture.Pump(30);
		}

		private static void Drag(ProgramFixture program, PointF from, PointF to)
		{
			Mouse(program, "Down", MouseButtons.Left, from);
			// Passing through the midpoint makes the canvas see movement with the button held; a
			// drag from (0.25, 0.75) to (0.75, 0.25) passes through (0.5, 0.5).
			Mouse(program, "Move", MouseButtons.Left, new PointF((from.X + to.X) / 2, (from.Y + to.Y) / 2));
			Mouse(program, "Move", MouseButtons.Left, to);
			Mouse(program, "Up", MouseButtons.Left, to);
		}

		/// <summary>
		/// Chooses the menu item after its menu has opened, as a click does: opening the menu
		/// sets the check marks the toggling items read.
		/// </summary>
		private static void ChooseOpened(ProgramFixture program, params string[] path)
		{
			// Only the top-level menu, named by the first path element, gets its popup; the item
			// itself is then chosen through the whole path.
			typeof(MenuItem).GetMethod("OnPopup", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(program.MenuItem(path[0]), new object[] { EventArgs.Empty });
			program.Choose(path);
		}

		/// <summary>Chooses the menu item while a modal window it opens is answered by <paramref name="answer"/>.</summary>
		private static void ChooseAnswering<T>(ProgramFixture program, Func<T, bool> match, Action<T> answer, params string[] path) where T : Form
		{
			// A Windows Forms timer ticks on the window's thread even while Choose blocks in the
			// modal window's loop, so every 50 ms it can look for a visible form of type T that
			// matches.
			Timer timer = new Timer();
			timer.Interval = 50;
			timer.Tick += delegate
			{
				T form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible && match(f));
				if (form == null) return;
				// The timer stops before answering, so the form is answered only once.
				timer.Stop();
				answer(form);
			};
			timer.Start();
			try
			{
				program.Choose(path);
			}
			finally
			{
				// Disposed in finally, so the timer does not keep polling after a choice that
				// throws.
				timer.Dispose();
			}
		}

		private static T Control<T>(Control parent, string name) where T : Control
		{
			// Find searches every descendant of parent; Single throws unless exactly one control
			// has that name.
			return (T)parent.Controls.Find(name, true).Single();
		}

		[Fact]
		public void G1_ZoomInAndOutHalveAndDoubleTheRangesAndEnableUndo()
		{
			using (ProgramFixture program = ProgramFixture.Start(IdVg))
			{
				IAxisSetup x = Setup(program).XAxis;
				double span = Max(x) - Min(x);

				program.Choose("Graph", "Zoom In");
				// Zoom In must halve the X span (checked to 9 decimal places) and set the form's
				// private undo flag.
				Assert.Equal(span / 2, Max(x) - Min(x), 9);
				Assert.True(ProgramFixture.Field<bool>(program.Form, "undoScalingValid"));

				// Shift+Z zooms back out, doubling the halved span to the fitted one.
				program.Press(Keys.Shift | Keys.Z);
				Assert.Equal(span, Max(x) - Min(x), 9);
			}
		}

		[Fact]
		public void G2_DraggingOnThePlotZoomsToTheRectangle()
		{
			using (ProgramFixture program = ProgramFixture.Start(ProgramFixture.LineAndSquare))
			{
				IAxisSetup x = Setup(program).XAxis;
				double min = Min(x), max = Max(x);

				// The rectangle runs from a quarter to three quarters of each axis, so an X range
				// of 0..10 becomes 2.5..7.5, checked to 2 decimal places.
				Drag(program, new PointF(0.25f, 0.75f), new PointF(0.75f, 0.25f));

				Assert.Equal(min + (max - min) / 4, Min(x), 2);
				Assert.Equal(max - (max - min) / 4, Max(x), 2);
			}
		}

		[Fact]
		public void G3_WithoutZoomAllYAxesTheRectangleZoomsOnlyTheActiveYAxis()
		{
			using (ProgramFixture program = ProgramFixture.Start(IdVg))
			{
				IAxisSetup y1 = Setup(program).YAxes[0], y2 = Setup(program).YAxes[1];
				double y2Max = Max(y2), y1Max = Max(y1);

				// Choosing the item after its popup turns ZoomAllYAxes off, as the next line
				// asserts.
				ChooseOpened(program, "Graph", "Zoom All Y Axes");
				Assert.False(program.Measurement.Suite.Setup.Vector.GraphPreference.ZoomAllYAxes);
				Drag(program, new PointF(0.25f, 0.75f), new PointF(0.75f, 0.25f));

				// Only the active Y1 axis shrinks; the Y2 maximum must stay exactly as it was.
				Assert.True(Max(y1) < y1Max);
				Assert.Equal(y2Max, Max(y2));
			}
		}

		[Fact]
		public void G4_UndoAndRedoScalingStepBackAndForth()
		{
			using (ProgramFixture program = ProgramFixture.Start(IdVg))
			{
				IAxisSetup x = Setup(program).XAxis;
				double fitted = Max(x);
				program.Choose("Graph", "Zoom In");
				double zoomed = Max(x);

				program.Choose("Graph", "Undo Scaling");
				// Undo must restore the exact fitted maximum and make redo available; Redo then
				// returns to the zoomed value.
				Assert.Equal(fitted, Max(x));
				Assert.True(ProgramFixture.Field<bool>(program.Form, "redoScalingValid"));

				program.Choose("Graph", "Redo Scaling");
				Assert.Equal(zoomed, Max(x));
			}
		}

		[Fact]
		public void G5_AutoScaleFitsTheAxesToTheDataAgain()
		{
			using (ProgramFixture program = ProgramFixture.Start(IdVg))
			{
				IAxisSetup y = Setup(program).YAxes[0];
				double fitted = Max(y);
				program.Choose("Graph", "Zoom Out");
				Assert.NotEqual(fitted, Max(y));

				// The S key auto-scales, and Y1 must go back to the maximum fitted when the data
				// was loaded.
				program.Press(Keys.S);

				Assert.Equal(fitted, Max(y));
			}
		}

		[Fact]
		public void G6_CancelScaleTakesTheSetupsRangesAndDropsTheScalings()
		{
			using (ProgramFixture program = ProgramFixture.Start(IdVg))
			{
				program.Choose("Graph", "Zoom In");

				// Ctrl+Z cancels the scaling rather than undoing a step: the axes take the setup's
				// own ranges (the assertions expect X min 0 and Y1 max 1) and no scaling is left
				// to undo.
				program.Press(Keys.Control | Keys.Z);

				Assert.Equal(0, Min(Setup(program).XAxis));
				Assert.Equal(1, Max(Setup(program).YAxes[0]));
				Assert.False(Setup(program).CanUndoScaling);
			}
		}

		[Fact]
		public void G7_RunTimeAutoScaleFollowsTheDataUntilItIsTurnedOffForAnAxis()
		{
			// A long measurement of a line whose X and Y grow with each row. Its rows are delivered
			// here, as the instrument delivers them, so that once Y has grown its run-time
			// auto-scale is turned off from the menu while the data still arrives.
			using (ProgramFixture program = ProgramFixture.Start())
			{
				string file = Path.Combine(program.Folder, "line.csv");
				// 400 rows with X = i and Y = 2i, under a header that gives each column's unit.
				File.WriteAllText(file, "X[V],Y[A]\n" + string.Join("\n", Enumerable.Range(0, 400).Select(i => i + "," + (2 * i))) + "\n");
				Instruments.CsvInstrument instrument = new Instruments.CsvInstrument(file);
				DataDisplayHost.Measurement measurement = program.Host.Show(instrument);
				IGraphAnalysisSetup setup = measurement.Suite.Setup.Vector.Graph;
				IQualifiedDouble[][] rows = instrument.GetCurve(0);
				int delivered = 0;
				// Rows go in five at a time, with a 40 ms pump after each batch, until Y1's fitted
				// maximum reaches 100 or 200 rows have gone; since Y = 2i, 100 is reached near row
				// 50.
				for (; delivered < 200 && Max(setup.YAxes[0]) < 100; delivered += 5)
				{
					measurement.Stream.Append(rows.Skip(delivered).Take(5).ToArray(), false);
					ProgramFixture.Pump(40);
				}

				MenuItem graph = program.Form.Menu.MenuItems.Cast<MenuItem>().Single(m => m.Text == "&Graph");
				// Raising the Graph menu's popup sets the check marks of the run-time items before
				// Y1 Axis is clicked; the ampersands are stripped because the texts carry
				// mnemonics.
				typeof(MenuItem).GetMethod("OnPopup", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(graph, new object[] { EventArgs.Empty });
				MenuItem runTime = graph.MenuItems.Cast<MenuItem>().Single(m => m.Text.Replace("&", "") == "Run-Time Auto Scale");
				runTime.MenuItems.Cast<MenuItem>().Single(m => m.Text.Replace("&", "") == "Y1 Axis").PerformClick();
				double yWhenTurnedOff = Max(setup.YAxes[0]);
				// The bounds leave room for the fitted end to run past the last Y delivered.
				Assert.InRange(yWhenTurnedOff, 100, 700);

				// The rest of the rows go in as one batch; the stream is then sealed and the test
				// waits up to 10 s for the display to finish.
				measurement.Stream.Append(rows.Skip(delivered).ToArray(), true);
				measurement.Stream.Seal();
				Assert.True(ProgramFixture.WaitUntil(() => !program.Display.Busy, 10000));
				// Y1 must stay where it was when turned off, while X still follows the data to its
				// last value of 399, with some margin above.
				Assert.Equal(yWhenTurnedOff, Max(setup.YAxes[0]));
				Assert.InRange(Max(setup.XAxis), 399, 420);
			}
		}

		[Fact]
		public void G8_AxisSettingsReverseSwitchToLogAndFlipTheSign()
		{
			using (ProgramFixture program = ProgramFixture.Start(IdVg))
			{
				IGraphAnalysisSetup setup = Setup(program);

				program.Choose("Graph", "Axis Settings", "Reverse X Axis");
				// A reversed X axis has its minimum above its maximum.
				Assert.True(Min(setup.XAxis) > Max(setup.XAxis));

				program.Choose("Graph", "Axis Settings", "Log Scale Y Axis");
				Assert.True(setup.YAxes[0].ScaleType.IsLog());
				// A log Y axis must have a positive lower end.
				Assert.True(Min(setup.YAxes[0]) > 0);

				program.Choose("Graph", "Axis Settings", "Negative Y Axis");
				Assert.Equal(AxisPolarity.Negative, setup.GetVerticalPolarityByRange());
			}
		}

		[Fact]
		public void G9_TheYKeyAndAClickOnTheLeftAxisChooseTheActiveYAxis()
		{
			using (ProgramFixture program = ProgramFixture.Start(IdVg))
			{
				// The Y key makes the second Y axis (index 1) active.
				program.Press(Keys.Y);
				Assert.Equal(1, Setup(program).ActiveYAxisIndex);

				// x = -0.1 lies left of the plot, on the left axis, and a press there makes Y1
				// (index 0) active again.
				Mouse(program, "Down", MouseButtons.Left, new PointF(-0.1f, 0.5f));

				Assert.Equal(0, Setup(program).ActiveYAxisIndex);
			}
		}

		[Fact]
		public void G10_LegendLineInfoAndTheVar2LabelsAreShownAndChosenFromTheViewMenu()
		{
			using (ProgramFixture program = ProgramFixture.Start(IdVg))
			{
				TextRenderSet texts = program.Display.Coordinator.UI.GraphCanvas.Renders.Texts;
				// One label per VAR2 value in the file, in the file's order.
				Assert.Equal(new[] { "Vd = 100mV", "Vd = 500mV", "Vd = 1V" }, texts.Var2Texts.Select(t => t.Text));

				// W shows the legend and K hides the line info.
				program.Press(Keys.W);
				Assert.True(program.Graph.Legend.Visible);
				program.Press(Keys.K);
				Assert.False(program.Graph.LineInfoVisible);

				program.Choose("View", "VAR2 Labels", "Beside Plot, Merged");
				Assert.True(program.Graph.Var2LabelsStatus.CanMerge);
				program.Choose("View", "VAR2 Labels", "Hide");
				// Hiding the labels empties the canvas's VAR2 texts.
				Assert.Empty(texts.Var2Texts);
			}
		}

		[Fact]
		public void G11_AVar2LabelIsDraggedToAnotherPlace()
		{
			using (ProgramFixture program = ProgramFixture.Start(IdVg))
			{
				RenderableText label = program.Display.Coordinator.UI.GraphCanvas.Renders.Texts.Var2Texts[0];
				// The label's bounds are in plot units, since their centre is passed straight to
				// Drag.
				RectangleF bounds = label.Bounds;
				PointF centre = new PointF(bounds.X + bounds.Width / 2, bounds.Y + bounds.Height / 2);

				Drag(program, centre, new PointF(0.3f, 0.7f));

				// The new centre is worked out from the label's new position and its old size, and
				// must match the drop point to 1 decimal place.
				Assert.Equal(0.3f, label.Bounds.X + bounds.Width / 2, 1);
				Assert.Equal(0.7f, label.Bounds.Y + bounds.Height / 2, 1);
			}
		}

		[Fact]
		public void G12_HoveringOverAPointOfTheCurveHighlightsTheMarker()
		{
			using (ProgramFixture program = ProgramFixture.Start(IdVg))
			{
				// M shows the marker before the hover.
				program.Press(Keys.M);
				IAxisSetup x = Setup(program).XAxis, y = Setup(program).YAxes[0];
				// The last point of the first curve: 2 V, 29.1 uA.
				PointF point = new PointF((float)x.Normalizer.Normalize(2.0), (float)y.Normalizer.Normalize(29.1e-6));

				// The X and Y normalizers turn data values into the plot units that Mouse expects.
				Mouse(program, "Move", MouseButtons.None, point);
				Assert.True(program.Graph.Marker.Highlight);
				// (0.2, 0.9) is away from the curve, so the highlight must clear.
				Mouse(program, "Move", MouseButtons.None, new PointF(0.2f, 0.9f));
				Assert.False(program.Graph.Marker.Highlight);
			}
		}

		[Fact]
		public void G13_TheFittedAxisEndsAreTheValuesTheScaleShows()
		{
			using (ProgramFixture program = ProgramFixture.Start(IdVg))
			{
				IAxisSetup y = Setup(program).YAxes[0];
				// The fitted Y1 ends are -10u and 210u, checked to 15 decimal places.
				Assert.Equal(-10e-6, Min(y), 15);
				Assert.Equal(210e-6, Max(y), 15);

				object plane = ProgramFixture.Field<object>(program.Graph, "plane");
				object left = ProgramFixture.Field<object>(plane, "leftAxisText");
				// The tick texts are read from the private entries of the left axis text; both
				// fitted ends must appear among them.
				string[] ticks = ProgramFixture.Field<RenderableMultiText.TextEntry[]>(left, "entries").Select(e => e.Text).ToArray();
				Assert.Contains("210u", ticks);
				Assert.Contains("-10u", ticks);
			}
		}

		[Fact]
		public void G13_WhileTheDataArrivesTheGraphIsDrawnOnTheWindowsThread()
		{
			// libgdiplus draws the graph's lines and texts on one thread at a time only, and the
			// window draws on its own: the reading leaves all drawing to the window's thread.
			using (ProgramFixture program = ProgramFixture.Start())
			{
				string file = Path.Combine(program.Folder, "line.csv");
				// 200 rows with Y = X.
				File.WriteAllText(file, "X[V],Y[A]\n" + string.Join("\n", Enumerable.Range(0, 200).Select(i => i + "," + i)) + "\n");
				Instruments.CsvInstrument instrument = new Instruments.CsvInstrument(file);
				DataDisplayHost.Measurement measurement = program.Host.Show(instrument);
				GraphCanvas canvas = program.Display.Coordinator.UI.GraphCanvas;
				// The graph's only data view; Single throws if there is not exactly one.
				GraphPlot plot = ProgramFixture.Field<System.Collections.IEnumerable>(program.Graph, "dataViews").Cast<GraphPlot>().Single();
				DrawingThreads drawing = new DrawingThreads(canvas);
				Func<string[,]> notes = canvas.GetParameterNotes;
				// Wraps GetParameterNotes so that each call also notes its thread before the
				// original delegate runs.
				canvas.GetParameterNotes = delegate { drawing.Note(); return notes(); };
				// The plot then draws through DrawingThreads, so every CreateGraphics call also
				// notes its thread.
				plot.GraphicsProvider = drawing;

				measurement.Stream.Append(instrument.GetCurve(0), true);
				// Waits until the plot has cached all 200 points before sealing the stream.
				Assert.True(ProgramFixture.WaitUntil(() => ProgramFixture.Field<System.Collections.ArrayList>(plot, "cachedData").Count == 200, 10000));
				measurement.Stream.Seal();
				Assert.True(ProgramFixture.WaitUntil(() => !program.Display.Busy, 10000));

				Assert.NotEmpty(drawing.Threads);
				// Every thread noted must be the test's own thread, the one the fixture pumps the
				// window's messages on.
				Assert.All(drawing.Threads, thread => Assert.Equal(System.Threading.Thread.CurrentThread.ManagedThreadId, thread));
			}
		}

		/// <summary>The canvas as a plot's graphics provider, noting the thread of each drawing.</summary>
		private sealed class DrawingThreads : IGraphicsProvider, System.ComponentModel.ISynchronizeInvoke
		{
			private readonly GraphCanvas canvas;
			/// <summary>
			/// A concurrent bag, because a note may be added from any thread that draws.
			/// </summary>
			public readonly System.Collections.Concurrent.ConcurrentBag<int> Threads = new System.Collections.Concurrent.ConcurrentBag<int>();

			public DrawingThreads(GraphCanvas canvas)
			{
				this.canvas = canvas;
			}

			public void Note()
			{
				this.Threads.Add(System.Threading.Thread.CurrentThread.ManagedThreadId);
			}

			public Graphics CreateGraphics()
			{
				this.Note();
				return this.canvas.CreateGraphics();
			}

			/// <summary>
			/// The ISynchronizeInvoke members pass through to the canvas, so a plot that marshals
			/// through its provider runs on the canvas's thread.
			/// </summary>
			public bool InvokeRequired { get { return this.canvas.InvokeRequired; } }
			public IAsyncResult BeginInvoke(Delegate method, object[] args) { return this.canvas.BeginInvoke(method, args); }
			public object EndInvoke(IAsyncResult result) { return this.canvas.EndInvoke(result); }
			public object Invoke(Delegate method, object[] args) { return this.canvas.Invoke(method, args); }
		}

		[Fact]
		public void L1_TheListShowsEveryRowWithItsIndexAndValues()
		{
			using (ProgramFixture program = ProgramFixture.Start(IdVg))
			{
				// The list display's private ListView.
				ListView list = ProgramFixture.Field<ListView>(program.Form.Coordinator.UI.ListUI.Display, "listView");
				Assert.Equal(63, list.Items.Count);
				// The seventh item shows index 7, then its three values.
				Assert.Equal(new[] { "7", "600m", "1.1u", "100m" }, list.Items[6].SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text));
			}
		}

		[Fact]
		public void L2_CopyListPutsTheRowsOnTheClipboardTabSeparated()
		{
			using (ProgramFixture program = ProgramFixture.Start(ProgramFixture.LineAndSquare))
			{
				program.Choose("Edit", "Copy List");

				// Splits on CRLF or LF and drops empty lines, leaving a header and ten rows.
				string[] lines = Clipboard.GetText().Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);
				Assert.Equal(11, lines.Length);
				Assert.Equal("Index\tX (V)\tY (A)\tStep (V)", lines[0]);
				Assert.Equal("3\t2\t5\t1", lines[3]);
			}
		}

		[Fact]
		public void L3_ThePreferenceDialogReformatsAndMovesTheList()
		{
			using (ProgramFixture program = ProgramFixture.Start(ProgramFixture.LineAndSquare))
			{
				// Any dialog of this type matches; the answer picks the scientific format and the
				// right position, then clicks OK.
				ChooseAnswering<ListPreferenceEditDialog>(program, dialog => true, dialog =>
				{
					Control<RadioButton>(dialog, "scientificRadioButton").Checked = true;
					Control<RadioButton>(dialog, "rightRadioButton").Checked = true;
					Control<Button>(dialog, "okButton").PerformClick();
				}, "Setup", "List Preference", "Edit...");

				ListView list = ProgramFixture.Field<ListView>(program.Form.Coordinator.UI.ListUI.Display, "listView");
				// The third row's Y of 5 is now shown as 5E0.
				Assert.Equal("5E0", list.Items[2].SubItems[2].Text);
				Assert.Equal(ListDisplayPosition.RightTopAlignment, program.Preferences.ListDisplayPosition);
			}
		}

		[Fact]
		public void L4_SaveAsDefaultMakesTheAppliedListPreferenceTheDefault()
		{
			using (ProgramFixture program = ProgramFixture.Start(ProgramFixture.LineAndSquare))
			{
				// Only the applied position is changed, and the test checks that the default still
				// differs before saving.
				program.Preferences.ListDisplayPosition = ListDisplayPosition.RightTopAlignment;
				Assert.NotEqual(ListDisplayPosition.RightTopAlignment, program.Preferences.ListPreference.DisplayPosition);

				// The confirmation box is found by its type name and accepted with its
				// AcceptButton.
				ChooseAnswering<Form>(program, box => box.GetType().Name == "MessageBoxForm", box => box.AcceptButton.PerformClick(),
					"Setup", "List Preference", "Save as Default");

				Assert.Equal(ListDisplayPosition.RightTopAlignment, program.Preferences.ListPreference.DisplayPosition);
			}
		}

		/// <summary>Shows the marker's X and Y values in the scalar pane, as the display setup does.</summary>
		private static SingleAnalysisScalarDisplay ShowMarkerScalars(ProgramFixture program)
		{
			IScalarAnalysisSetup scalar = program.Measurement.Suite.Setup.Scalar;
			IDatumDescriptorSet offered = scalar.GetDataSetDescriptors();
			// The first two descriptors the setup offers are the marker's X and Y, as S1's names
			// show.
			scalar.SetValues(new[] { offered[0], offered[1] });
			// The chosen values appear only after the display setup is applied and the window has
			// been pumped.
			program.Display.Coordinator.Scalar.ApplyDisplaySetup();
			ProgramFixture.Pump(50);
			return ProgramFixture.Field<SingleAnalysisScalarDisplay>(program.Display.Coordinator.Scalar, "displays");
		}

		[Fact]
		public void S1_TheScalarPaneFollowsTheMarker()
		{
			using (ProgramFixture program = ProgramFixture.Start(ProgramFixture.LineAndSquare))
			{
				SingleAnalysisScalarDisplay display = ShowMarkerScalars(program);

				program.Press(Keys.M);
				// Each F moves the marker one point: one press gives 1V and 3A (S2), two give 2V
				// and 5A, the values of the row with index 3 in L2's copy.
				program.Press(Keys.F);
				program.Press(Keys.F);
				ProgramFixture.Pump(50);

				string[,] values = display.GetEntryValues();
				// Column 0 of each entry holds the name and column 1 the value.
				Assert.Equal("Marker X", values[0, 0]);
				Assert.Equal("2V", values[0, 1]);
				Assert.Equal("5A", values[1, 1]);
			}
		}

		[Fact]
		public void S2_CopyParametersPutsTheScalarsOnTheClipboard()
		{
			using (ProgramFixture program = ProgramFixture.Start(ProgramFixture.LineAndSquare))
			{
				ShowMarkerScalars(program);
				program.Press(Keys.M);
				program.Press(Keys.F);

				program.Choose("Edit", "Copy Parameters");

				// A tab separates name and value; the text is trimmed and CRLF becomes LF before
				// comparing.
				Assert.Equal("Marker X\t1V\nMarker Y\t3A", Clipboard.GetText().Trim().Replace("\r\n", "\n"));
			}
		}

		[Fact]
		public void S3_TheParameterNotesAreDrawnBesideTheGraph()
		{
			using (ProgramFixture program = ProgramFixture.Start(ProgramFixture.LineAndSquare))
			{
				ShowMarkerScalars(program);
				program.Press(Keys.M);
				// Setting ParametersVisible has an effect only once the graph's preferences are
				// applied again.
				program.Measurement.Suite.Setup.Vector.GraphPreference.ParametersVisible = true;
				program.Graph.ApplyPreferences();
				ProgramFixture.Pump(100);

				GraphCanvas canvas = program.Display.Coordinator.UI.GraphCanvas;
				// The canvas keeps 150 pixels on its right for the notes.
				Assert.Equal(150, canvas.RightOffset);
				string[,] notes = ProgramFixture.Field<string[,]>(canvas, "parameterNotes");
				Assert.Equal("Marker Y", notes[1, 0]);
				// The marker has not been moved by F here, so Marker Y reads 1A.
				Assert.Equal("1A", notes[1, 1]);
			}
		}
	}
}

/*
 * Drives the whole program through ProgramFixture, feeding it the keys, mouse events, menu
 * choices, dialog input and front-panel knob turns a user would give, then checks the graph's
 * marker, cursor and lines, their rendered readouts, the list and the auto-analysis setup. Each
 * test starts the program on the two-curve data and disposes it at the end; A8 instead builds the
 * embedded editor in its own form. Private handlers are called by reflection, and each helper
 * pumps messages afterwards so queued work has run before anything is asserted. A dialog is
 * answered through WhenShown, which must be armed before the command that opens the dialog.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Agilent.BELDEREX.Analysis.Methods;
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;
using Agilent.BELDEREX.GuiModels;
using Xunit;

namespace Agilent.BELDEREX.Analysis.Operation.Tests
{
	/// <summary>
	/// The analysis jobs (marker, cursor, Go To, lines, gradient, auto-analysis and its editor, list
	/// and marker in step) from the program's start, driven by keys, mouse, menus and dialogs.
	/// </summary>
	public class AnalysisJobTests
	{
		/// <summary>X = 0..4 on two curves: Y = 2x + 1, and Y = x².</summary>
		private const string Data = ProgramFixture.LineAndSquare;

		[Fact]
		public void A1_TheMarkerShowsItsReadoutAndStepsByATenthWhenInterpolating()
		{
			using (ProgramFixture program = ProgramFixture.Start(Data))
			{
				// The readout is held from the start and checked after each step; with Y = 2x + 1
				// its "3A" matches index 1.
				RenderableText readout = Canvas(program).Renders.Texts.Marker;
				program.Press(Keys.M);
				program.Press(Keys.F);
				Assert.True(readout.Visible);
				Assert.Contains("3A", readout.Text);

				program.Press(Keys.I);
				program.Press(Keys.F);
				// Interpolation makes F step by a tenth: index 1.1 gives Y = 2 × 1.1 + 1 = 3.2,
				// the "3.2A" below.
				Assert.Equal(1.1, program.Graph.Marker.AbsoluteIndex, 6);
				Assert.Contains("3.2A", readout.Text);

				program.Press(Keys.M);
				Assert.False(program.Graph.Marker.Enabled);
				Assert.False(readout.Visible);
			}
		}

		/// <summary>
		/// Absolute indices run 0 to 4 on the first curve and 5 to 9 on the second, so 4 is the
		/// first curve's end and 5 the second curve's start.
		/// </summary>
		[Fact]
		public void A2_TheMarkerMovesByKeysWheelMiddleClickAndAClickOnACurve()
		{
			using (ProgramFixture program = ProgramFixture.Start(Data))
			{
				GraphMarker marker = program.Graph.Marker;
				GraphCanvas canvas = Canvas(program);
				program.Press(Keys.M);
				program.Press(Keys.Shift | Keys.F);
				Assert.Equal(4, marker.AbsoluteIndex);
				program.Press(Keys.B);
				program.Press(Keys.P);
				Assert.Equal(8, marker.AbsoluteIndex);
				program.Press(Keys.X);
				Assert.Equal(9, marker.AbsoluteIndex);
				program.Press(Keys.N);
				Assert.Equal(5, marker.AbsoluteIndex);
				program.Press(Keys.Shift | Keys.P);
				Assert.Equal(0, marker.AbsoluteIndex);

				Point inside = Pixel(canvas.Renders.Marker.Markers[0]);
				// A delta of 240 is two wheel notches of 120, taking the marker from 0 to 2.
				Mouse(canvas, "OnMouseWheel", MouseButtons.None, inside, 240);
				Assert.Equal(2, marker.AbsoluteIndex);
				// The knob steps the marker of the active window (there is no window manager to activate it here).
				typeof(Form).GetMethod("OnActivated", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(program.Form, new object[] { EventArgs.Empty });
				// The knob's handlers run on this thread, but their effect is waited for by
				// pumping messages.
				FrontPanelKnob.Turn(-1);
				ProgramFixture.Pump(20);
				Assert.Equal(1, marker.AbsoluteIndex);
				FrontPanelKnob.Turn(1);
				ProgramFixture.Pump(20);
				Mouse(canvas, "OnMouseDown", MouseButtons.Middle, inside);
				Mouse(canvas, "OnMouseUp", MouseButtons.Middle, inside);
				// 7 is the same X as index 2, shifted onto the second curve by the first curve's
				// five points.
				Assert.Equal(7, marker.AbsoluteIndex);

				program.Press(Keys.Shift | Keys.P);
				program.Press(Keys.F);
				// The pixel is taken before X moves the marker away, so the click must bring it
				// back through the curve under the mouse; index 3 reads Y = 2 × 3 + 1 = 7.
				Point onCurve = Pixel(canvas.Renders.Marker.Markers[0]);
				program.Press(Keys.X);
				Mouse(canvas, "OnMouseMove", MouseButtons.None, onCurve);
				Mouse(canvas, "OnMouseDown", MouseButtons.Left, onCurve);
				Mouse(canvas, "OnMouseUp", MouseButtons.Left, onCurve);
				Assert.Equal(3, marker.AbsoluteIndex);
				Assert.Contains("7A", canvas.Renders.Texts.Marker.Text);
			}
		}

		[Fact]
		public void A3_TheCursorMovesByArrowsKeepingTheFocusGoesToTheMarkerAndIsDragged()
		{
			using (ProgramFixture program = ProgramFixture.Start(Data))
			{
				GraphCanvas canvas = Canvas(program);
				IAnalysisCursor cursor = Operation(program).PureCursor;
				program.Press(Keys.M);
				program.Press(Keys.F);
				program.Press(Keys.C);
				Assert.Contains("CURSOR", canvas.Renders.Texts.Cursor.Text);
				// T brings the cursor to the marker at index 1, that is X = 1 and Y = 3.
				program.Press(Keys.T);
				Assert.Equal(1, cursor.GetXValue().Value, 9);
				Assert.Equal(3, cursor.GetYValue(0).Value, 9);

				double x0, y0, x, y;
				cursor.GetNormalPoint(out x0, out y0);
				canvas.Focus();
				ProgramFixture.Pump(20);
				for (int i = 0; i < 3; i++)
				{
					// As the message loop hands a key to the focused canvas.
					Message key = Message.Create(canvas.Handle, 0x100, (IntPtr)Keys.Right, IntPtr.Zero);
					canvas.PreProcessMessage(ref key);
					ProgramFixture.Pump(20);
				}
				cursor.GetNormalPoint(out x, out y);
				Assert.True(canvas.Focused);
				// Each Right press moves the normalised X by 0.001, so three give 0.003 while Y
				// stays put.
				Assert.Equal(x0 + 0.003, x, 6);
				Assert.Equal(y0, y, 6);

				string readout = canvas.Renders.Texts.Cursor.Text;
				Point from = Pixel(canvas.Renders.Cursor.Cursor);
				Point to = new Point(from.X + 40, from.Y - 30);
				Mouse(canvas, "OnMouseMove", MouseButtons.None, from);
				Mouse(canvas, "OnMouseDown", MouseButtons.Left, from);
				Mouse(canvas, "OnMouseMove", MouseButtons.Left, to);
				Mouse(canvas, "OnMouseUp", MouseButtons.Left, to);
				Point now = Pixel(canvas.Renders.Cursor.Cursor);
				// One pixel either way allows for Point.Round in Pixel.
				Assert.InRange(now.X, to.X - 1, to.X + 1);
				Assert.InRange(now.Y, to.Y - 1, to.Y + 1);
				Assert.NotEqual(readout, canvas.Renders.Texts.Cursor.Text);
			}
		}

		[Fact]
		public void A4_TheGoToDialogMovesTheMarkerToADataValueAndTheCursorToAPoint()
		{
			using (ProgramFixture program = ProgramFixture.Start(Data))
			{
				program.Press(Keys.M);
				program.Press(Keys.C);
				// Armed before J because the modal dialog blocks Press until it closes.
				WhenShown<GraphSearchDialog>(dialog =>
				{
					Type(ProgramFixture.Field<TextBoxField>(dialog, "dataField"), "3");
					Type(ProgramFixture.Field<TextBoxField>(dialog, "xField"), "2.5");
					Type(ProgramFixture.Field<TextBoxField>(dialog, "yField"), "6");
					ProgramFixture.Field<Button>(dialog, "okButton").PerformClick();
				});
				program.Press(Keys.J);

				// The data field value 3 is taken as an index; the cursor fields are plain
				// coordinates.
				Assert.Equal(3, program.Graph.Marker.AbsoluteIndex);
				IAnalysisCursor cursor = Operation(program).PureCursor;
				Assert.Equal(2.5, cursor.GetXValue().Value, 9);
				Assert.Equal(6, cursor.GetYValue(0).Value, 9);
			}
		}

		[Fact]
		public void A5_LinesAreToggledTypedSwitchedFixedAndDraggedWithTheirReadouts()
		{
			using (ProgramFixture program = ProgramFixture.Start(Data))
			{
				GraphCanvas canvas = Canvas(program);
				TextRenderSet texts = canvas.Renders.Texts;
				IAnalysisLine[] lines = Operation(program).Lines;
				program.Press(Keys.D1);
				Assert.True(lines[0].Enabled);
				Assert.Equal(LineType.Normal, lines[0].Type);
				// A new line spans the data: from (0, 0) to (4, 16) on Y1, from 1 to 2 on Y2.
				Assert.Equal("4", texts.LeftGrad.Text);
				Assert.Equal("0.25", texts.RightGrad.Text);

				program.Press(Keys.L);
				Assert.Equal(LineType.Gradient, lines[0].Type);
				program.Press(Keys.D2);
				Assert.Same(program.Graph.Line2, program.Graph.WorkingLine);
				program.Press(Keys.V);
				Assert.Same(program.Graph.Line1, program.Graph.WorkingLine);
				program.Choose("Graph", "Lines", "Line Type", "Normal");
				Assert.Equal(LineType.Normal, lines[0].Type);

				RenderableCursor point = canvas.Renders.Line1.Cursor1.Cursor;
				string gradient = texts.LeftGrad.Text;
				// The local Choose opens the Lines menu first so the Fix item's check mark is
				// current before it is toggled.
				Choose(program, "Graph", "Lines", "Fix Line 1");
				Assert.True(lines[0].Fix);
				Drag(canvas, Pixel(point), new Size(0, -40));
				// A fixed line ignores the drag, so its gradient text is unchanged.
				Assert.Equal(gradient, texts.LeftGrad.Text);

				Choose(program, "Graph", "Lines", "Fix Line 1");
				Assert.False(lines[0].Fix);
				Drag(canvas, Pixel(point), new Size(0, -40));
				Assert.NotEqual(gradient, texts.LeftGrad.Text);
			}
		}

		[Fact]
		public void A6_TheGradientOfAFunctionLineIsAdjustedByTheWheelAndTyped()
		{
			using (ProgramFixture program = ProgramFixture.Start(Data))
			{
				GraphCanvas canvas = Canvas(program);
				IAnalysisLine line = Operation(program).Lines[0];
				program.Press(Keys.D1);
				program.Choose("Graph", "Lines", "Line Type", "Function");
				Assert.Equal(LineType.Func, line.Type);
				program.Press(Keys.G);
				Assert.True(program.Dispatcher.IsAdjustGradientMode());

				double before = line.GetGradient();
				Point inside = new Point(canvas.Width / 2, canvas.Height / 2);
				// One notch of 120 in adjust-gradient mode changes the gradient; a middle press
				// then leaves the mode.
				Mouse(canvas, "OnMouseWheel", MouseButtons.None, inside, 120);
				Assert.NotEqual(before, line.GetGradient());
				Mouse(canvas, "OnMouseDown", MouseButtons.Middle, inside);
				Assert.False(program.Dispatcher.IsAdjustGradientMode());

				WhenShown<GradientValueDialog>(dialog =>
				{
					Type(ProgramFixture.Field<TextBoxField>(dialog, "gradientField"), "0.5");
					ProgramFixture.Field<Button>(dialog, "okButton").PerformClick();
				});
				program.Choose("Graph", "Lines", "Set Gradient...");
				// The dialog was armed first because the menu command blocks while it is shown.
				Assert.Equal(0.5, line.GetGradient(), 9);
				Assert.Equal("0.5", canvas.Renders.Texts.LeftGrad.Text);
			}
		}

		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void A7_TheAutoAnalysisWindowAppliesTheMarkerByDataAndALineByXY(bool imageSaved)
		{
			using (ProgramFixture program = ProgramFixture.Start(Data))
			{
				if (imageSaved)
				{
					// The file measured again with its image saved: that export pass ends before the window applies.
					program.Host.Export.SaveImage = true;
					program.Host.Export.ImageFolder = program.Folder;
					program.Measure(System.IO.Path.Combine(program.Folder, "result1.csv"));
					Assert.True(ProgramFixture.WaitUntil(() => ProgramFixture.Field<System.Threading.Thread>(program.Display.Coordinator, "exportThread") == null && System.IO.Directory.GetFiles(program.Folder, "*.png").Length > 0, 10000), "the image is saved");
				}
				program.Choose("Graph", "Auto Analysis Setup...");
				AnalysisSetupForm form = Application.OpenForms.OfType<AnalysisSetupForm>().Single();
				Assert.Same(program.Measurement.TestSetup.AutoAnalysis, ProgramFixture.Field<AutoAnalysisSetupEditor>(form, "autoAnalysisEditor").Target);
				AutoAnalysisSetupUI ui = ProgramFixture.Field<AutoAnalysisSetupUI>(form, "autoAnalysisSetupUI");

				AutoAnalysisMarkerPane markerPane = ProgramFixture.Field<AutoAnalysisMarkerPane>(ui, "markerPane");
				Click(ProgramFixture.Field<CheckBox>(markerPane, "enableCheckBox"));
				AutoAnalysisPointByDataUI condition = ProgramFixture.Field<AutoAnalysisPointByDataUI>(markerPane, "dataUI");
				TextBoxField datum = ProgramFixture.Field<TextBoxField>(condition, "datumField");
				Type(datum, "X");
				Type(ProgramFixture.Field<TextBoxField>(condition, "valueField"), "3");
				// The condition row lies inside the window's setup panel.
				Rectangle row = ui.RectangleToClient(datum.RectangleToScreen(datum.ClientRectangle));
				// Converting through screen coordinates compares the field's bounds in the panel's
				// own client space.
				Assert.True(ui.ClientRectangle.Contains(row), row + " lies in " + ui.ClientRectangle);

				AutoAnalysisLinePane linePane = ProgramFixture.Field<AutoAnalysisLinePane>(ui, "line1Pane");
				Click(ProgramFixture.Field<CheckBox>(linePane, "enableCheckBox"));
				TypePoint(ProgramFixture.Field<AutoAnalysisPointByXYUI>(linePane, "point1XYUI"), "1", "2");
				// From (1, 2) to (3, 10) the gradient is (10 − 2) / (3 − 1) = 4, the "4" read back
				// below.
				TypePoint(ProgramFixture.Field<AutoAnalysisPointByXYUI>(linePane, "point2XYUI"), "3", "10");

				ProgramFixture.Field<Button>(form, "applyButton").PerformClick();
				// Apply analyses on a worker thread; the display shows the result when the suite signals it.
				Assert.True(ProgramFixture.WaitUntil(() => program.Graph.Marker.Enabled && program.Graph.Line1.Enabled, 10000), "the result is shown");
				// The marker condition X = 3 lands on index 3, where Y = 7.
				Assert.Equal(3, program.Graph.Marker.AbsoluteIndex);
				Assert.Contains("7A", Canvas(program).Renders.Texts.Marker.Text);
				Assert.Equal("4", Canvas(program).Renders.Texts.LeftGrad.Text);
				form.Close();
			}
		}

		/// <summary>The README's example of embedding the auto-analysis editor, run as written there.</summary>
		[Fact]
		public void A8_TheEmbeddedEditorEditsTheProgramsAutoAnalysisSetup()
		{
			AutoAnalysisSetup setup = new AutoAnalysisSetup(true);
			IObjectGuiMediator editor = new AutoAnalysisSetupEditorProvider().Create(setup);
			Form form = new Form();
			form.Text = "Auto Analysis";
			form.ClientSize = editor.Gui.Size;
			editor.Gui.Dock = DockStyle.Fill;
			form.Controls.Add(editor.Gui);
			// FormClosed disposes the editor, so closing the form in finally also releases it.
			form.FormClosed += delegate { editor.Dispose(); };
			form.Show();
			try
			{
				ProgramFixture.Pump(50);
				AutoAnalysisLinePane line2 = ProgramFixture.Field<AutoAnalysisLinePane>(editor.Gui, "line2Pane");
				Click(line2.Controls.Find("enableCheckBox", true).OfType<CheckBox>().Single());
				Assert.True(setup.Line2.Enabled);

				IObjectGuiMediator pluginEditor = new DataAnalysisPluginEditorProvider().Create(new AutoAnalysisPlugin(setup));
				// The plugin editor is checked to edit the same setup object, not a copy.
				Assert.Same(setup, pluginEditor.Target);
				pluginEditor.Dispose();
			}
			finally
			{
				form.Close();
				// The pump lets the close messages, and with them FormClosed, run before the test
				// ends.
				ProgramFixture.Pump(50);
			}
		}

		[Fact]
		public void A9_TheAutoAnalysisOfTheTestIsShownWhenTheMeasurementEnds()
		{
			using (ProgramFixture program = ProgramFixture.Start(Data))
			{
				// The test's auto-analysis is set in its window after the reading; the file is then measured again.
				program.Choose("Graph", "Auto Analysis Setup...");
				AnalysisSetupForm form = Application.OpenForms.OfType<AnalysisSetupForm>().Single();
				AutoAnalysisSetupUI ui = ProgramFixture.Field<AutoAnalysisSetupUI>(form, "autoAnalysisSetupUI");
				AutoAnalysisMarkerPane markerPane = ProgramFixture.Field<AutoAnalysisMarkerPane>(ui, "markerPane");
				Click(ProgramFixture.Field<CheckBox>(markerPane, "enableCheckBox"));
				AutoAnalysisPointByDataUI condition = ProgramFixture.Field<AutoAnalysisPointByDataUI>(markerPane, "dataUI");
				Type(ProgramFixture.Field<TextBoxField>(condition, "datumField"), "Y");
				Type(ProgramFixture.Field<TextBoxField>(condition, "valueField"), "5");
				// Closing without applying leaves the marker off until the new measurement ends.
				ProgramFixture.Field<Button>(form, "closeButton").PerformClick();
				Assert.False(program.Graph.Marker.Enabled);

				program.Measure(System.IO.Path.Combine(program.Folder, "result1.csv"));
				// Two measurements: the one read at start and the one just measured.
				Assert.Equal(2, program.Host.Measurements.Length);
				Assert.True(ProgramFixture.WaitUntil(() => program.Graph.Marker.Enabled, 5000), "the marker is shown");
				// Y = 5 is met first at index 2, since 2 × 2 + 1 = 5.
				Assert.Equal(2, program.Graph.Marker.AbsoluteIndex);
				Assert.Contains("5A", Canvas(program).Renders.Texts.Marker.Text);
			}
		}

		[Fact]
		public void A10_TheListRowFollowsTheMarkerIntoViewAndTheMarkerFollowsTheRow()
		{
			using (ProgramFixture program = ProgramFixture.Start(Data))
			{
				ListView list = ProgramFixture.Field<ListView>(program.Form.Coordinator.UI.ListUI.Display, "listView");
				program.Press(Keys.M);
				program.Press(Keys.P);
				program.Press(Keys.Shift | Keys.F);
				// P moves to the second curve and Shift+F to its end, so the marker and the list
				// row are both 9.
				Assert.Equal(new[] { 9 }, list.SelectedIndices.Cast<int>());
				Assert.True(list.ClientRectangle.Contains(list.Items[9].Bounds), "the marker's row is scrolled into view");

				list.Items[2].Selected = true;
				ProgramFixture.Pump(50);
				// Selecting row 2 moves the marker there; Y = 2 × 2 + 1 = 5.
				Assert.Equal(2, program.Graph.Marker.AbsoluteIndex);
				Assert.Contains("5A", Canvas(program).Renders.Texts.Marker.Text);
			}
		}

		private static GraphCanvas Canvas(ProgramFixture program)
		{
			return program.Form.Coordinator.UI.GraphCanvas;
		}

		private static IGraphOperationSetup Operation(ProgramFixture program)
		{
			return program.Measurement.Suite.Setup.Vector.Graph.Operation;
		}

		/// <summary>Chooses a menu item as a user would, after its menu has opened (which sets the check marks).</summary>
		private static void Choose(ProgramFixture program, params string[] path)
		{
			typeof(MenuItem).GetMethod("OnPopup", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(program.MenuItem(path[0]), new object[] { EventArgs.Empty });
			program.Choose(path);
		}

		/// <summary>Where a rendered object is on the canvas, in pixels.</summary>
		private static Point Pixel(RenderableObject render)
		{
			// The private location is in graph space; applying the private transform gives canvas
			// pixels, rounded to the nearest one.
			PointF point = ProgramFixture.Field<PointF>(render, "location");
			ProgramFixture.Field<Transform>(render, "transform").ApplyToPoints(ref point);
			return Point.Round(point);
		}

		/// <summary>Raises a mouse event on the control, as the mouse would.</summary>
		private static void Mouse(Control control, string handler, MouseButtons button, Point at, int delta = 0)
		{
			// Only a press reports one click; moves, releases and wheel turns report none, and
			// delta matters only for the wheel.
			MouseEventArgs e = new MouseEventArgs(button, handler == "OnMouseDown" ? 1 : 0, at.X, at.Y, delta);
			typeof(Control).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { e });
			// Pumping lets any work the handler queued run before the caller asserts.
			ProgramFixture.Pump(20);
		}

		private static void Drag(Control control, Point from, Size by)
		{
			Point to = from + by;
			// A move without buttons comes first so the control has seen the mouse over the point
			// before the press.
			Mouse(control, "OnMouseMove", MouseButtons.None, from);
			Mouse(control, "OnMouseDown", MouseButtons.Left, from);
			Mouse(control, "OnMouseMove", MouseButtons.Left, to);
			Mouse(control, "OnMouseUp", MouseButtons.Left, to);
		}

		private static void Click(Control control)
		{
			// OnClick is what toggles a check box's state, as a real click would.
			typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { EventArgs.Empty });
			ProgramFixture.Pump(20);
		}

		/// <summary>Types the text into the field and presses Enter.</summary>
		private static void Type(TextBoxField field, string text)
		{
			field.Text = text;
			// The array is kept so the Message passed by reference can be handed to the reflected
			// call.
			object[] args = { new Message(), Keys.Enter };
			typeof(TextBoxField).GetMethod("ProcessCmdKey", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(field, args);
		}

		private static void TypePoint(AutoAnalysisPointByXYUI point, string x, string y)
		{
			Type(ProgramFixture.Field<TextBoxField>(point, "xPointField"), x);
			Type(ProgramFixture.Field<TextBoxField>(point, "yPointField"), y);
		}

		/// <summary>Acts on the dialog of type T once it is shown: a modal dialog blocks the command that opens it.</summary>
		private static void WhenShown<T>(Action<T> act) where T : Form
		{
			// A Windows Forms timer ticks on the UI thread, and the modal dialog's own message
			// loop keeps it ticking while the opening command is blocked.
			Timer timer = new Timer();
			timer.Interval = 20;
			timer.Tick += delegate
			{
				// Only a visible form counts, so a dialog that exists but is not yet shown is
				// skipped until a later tick.
				T form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
				if (form != null)
				{
					// Disposing before acting stops further ticks, so the action runs once even if
					// it closes the dialog slowly.
					timer.Dispose();
					act(form);
				}
			};
			timer.Start();
		}
	}
}

using System;
using System.Collections;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;
using Agilent.BELDEREX.DataModels;
using Agilent.BELDEREX.GuiModels;
using Xunit;

namespace Agilent.BELDEREX.Analysis.Operation.Tests
{
	/// <summary>
	/// The jobs of annotations (N1-N4), pointers (P1-P4) and the front-panel knob (O4), from the
	/// program's start. The mouse acts on the graph canvas as Windows Forms hands it on; Shift and
	/// the clicks that must reach a window through the X server go through XTest.
	/// </summary>
	public class AnnotationPointerJobTests
	{
		/// <summary>N1: Edit > Annotation > Add opens a new text for editing; a click outside keeps the typed text.</summary>
		[Fact]
		public void AddedAnnotationIsEditedInPlace()
		{
			using (ProgramFixture program = ProgramFixture.Start(ProgramFixture.LineAndSquare))
			{
				program.Choose("Edit", "Annotation", "Add");
				TextBox box = ProgramFixture.Field<TextBox>(program.Graph.Annotations, "textEditBox");
				Assert.Same(Canvas(program), box.Parent);
				Assert.True(box.Visible);

				box.Text = "Vth here";
				Click(program, EmptyPlotPoint(program), MouseButtons.Left);

				Assert.Null(ProgramFixture.Field<TextBox>(program.Graph.Annotations, "textEditBox"));
				Assert.Equal("Vth here", Annotations(program).Single().Text);
				Assert.Equal("Vth here", AnnotationEntries(program).Single().Text);
			}
		}

		/// <summary>
		/// N2: a right click on an annotation opens its context menu; size, font, colours and frame
		/// come from it and from the tool dialog.
		/// </summary>
		[Fact]
		public void AnnotationIsFormattedFromContextMenuAndToolDialog()
		{
			using (ProgramFixture program = ProgramFixture.Start(ProgramFixture.LineAndSquare))
			{
				IPointAnnotation note = AddAnnotation(program, "note");
				Click(program, AnnotationPoint(program, 0), MouseButtons.Left);
				GraphAnnotationContextMenu menu = ProgramFixture.Field<GraphAnnotationContextMenu>(program.Graph.Annotations, "contextMenu");
				Assert.True(RightClickOpens(menu, program, AnnotationPoint(program, 0)));

				float size = AnnotationEntries(program).Single().FontSize;
				Item(menu, "Size", "Largest").PerformClick();
				Assert.Equal(RelativeTextSize.Largest, note.Font.RelativeSize);
				Assert.True(AnnotationEntries(program).Single().FontSize > size);

				MenuItem font = Item(menu, "Font").MenuItems.Cast<MenuItem>().First(m => m.Text != note.Font.FontName);
				font.PerformClick();
				Assert.Equal(font.Text, note.Font.FontName);

				ColorMenuItem color = Item(menu, "Text Color").MenuItems.OfType<ColorMenuItem>().First(m => m.Color != note.ForeColor && m.Color.A == 255);
				color.PerformClick();
				Assert.Equal(color.Color, note.ForeColor);

				Item(menu, "Hide Frame").PerformClick();
				Assert.False(note.Framing);
				ToolButton(program.Graph.Annotations, "frameVisibleButton").PerformClick();
				Assert.True(note.Framing);
			}
		}

		/// <summary>
		/// N3: a click selects an annotation, Shift adds the next one, and a Shift drag moves both;
		/// a selection is drawn around each.
		/// </summary>
		[Fact]
		public void ShiftAddsAnnotationsToTheSelectionAndDragMovesThem()
		{
			using (ProgramFixture program = ProgramFixture.Start(ProgramFixture.LineAndSquare))
			{
				IPointAnnotation first = AddAnnotation(program, "first");
				DragCanvas(program, AnnotationPoint(program, 0), new Size(120, 60));
				IPointAnnotation second = AddAnnotation(program, "second");
				RectangleF frame = AnnotationEntryBounds(program, 1);
				int[] beside = BandPixels(program, frame);

				Click(program, AnnotationPoint(program, 1), MouseButtons.Left);
				WithShift(() => Click(program, AnnotationPoint(program, 0), MouseButtons.Left));
				Assert.Equal(2, ProgramFixture.Field<ArrayList>(program.Graph.Annotations, "selectedAnnotators").Count);
				Assert.NotEqual(beside, BandPixels(program, frame));

				double x1 = first.RealX, x2 = second.RealX;
				WithShift(() => DragCanvas(program, AnnotationPoint(program, 1), new Size(40, 0)));
				Assert.True(first.RealX > x1);
				Assert.Equal(first.RealX - x1, second.RealX - x2, 6);
			}
		}

		/// <summary>N4: Delete asks and removes the selected annotation, Delete All asks and removes the rest; Show Annotations hides and shows them.</summary>
		[Fact]
		public void AnnotationsAreDeletedAndHidden()
		{
			using (ProgramFixture program = ProgramFixture.Start(ProgramFixture.LineAndSquare))
			{
				AddAnnotation(program, "one");
				AddAnnotation(program, "two");
				AddAnnotation(program, "three");

				program.Choose("Edit", "Annotation", "Show Annotations");
				Assert.False(program.Measurement.Suite.Setup.Vector.Graph.Annotations.Visible);
				Assert.All(AnnotationEntries(program), e => Assert.False(e.Visible));
				program.Choose("Edit", "Annotation", "Show Annotations");
				Assert.All(AnnotationEntries(program), e => Assert.True(e.Visible));

				// The three lie one over the other, the last added on top.
				Click(program, AnnotationPoint(program, 2), MouseButtons.Left);
				AnswerMessageBox(DialogResult.Yes, () => program.Choose("Edit", "Annotation", "Delete"));
				Assert.Equal(new[] { "one", "two" }, Annotations(program).Select(a => a.Text).OrderBy(t => t).ToArray());

				AnswerMessageBox(DialogResult.No, () => program.Choose("Edit", "Annotation", "Delete All"));
				Assert.Equal(2, Annotations(program).Length);
				AnswerMessageBox(DialogResult.Yes, () => program.Choose("Edit", "Annotation", "Delete All"));
				Assert.Empty(Annotations(program));
				Assert.Empty(AnnotationEntries(program));
			}
		}

		/// <summary>P1: Edit > Pointer > Add puts a pointer on the marker's data point; without the marker there is nothing to add.</summary>
		[Fact]
		public void PointerIsAddedAtTheMarker()
		{
			using (ProgramFixture program = ProgramFixture.Start(ProgramFixture.LineAndSquare))
			{
				Assert.False(program.Dispatcher.CanPointerAdd());
				program.Press(Keys.M);
				program.Press(Keys.F);
				program.Press(Keys.F);
				Assert.True(program.Dispatcher.CanPointerAdd());

				program.Choose("Edit", "Pointer", "Add");
				IPointer pointer = Pointers(program).Single();
				Assert.Equal(program.Graph.Marker.AbsoluteIndex, pointer.Index);
				IQualifiedDouble x, y;
				pointer.GetData(out x, out y);
				Assert.Equal(2.0, x.Value);
				Assert.Equal(5.0, y.Value);
				Assert.Equal("P1", pointer.Label);
			}
		}

		/// <summary>
		/// P2: the pointer's context menu sets its shape and hides its description; the tool dialog,
		/// opened again after the selection was cleared, shows it again when its button is clicked.
		/// </summary>
		[Fact]
		public void PointerShapeAndDescriptionComeFromContextMenuAndToolDialog()
		{
			using (ProgramFixture program = ProgramFixture.Start(ProgramFixture.LineAndSquare))
			{
				IPointer pointer = AddPointer(program, 2);
				Click(program, PointerPoint(program), MouseButtons.Left);
				GraphPointerContextMenu menu = ProgramFixture.Field<GraphPointerContextMenu>(program.Graph.Pointers, "contextMenu");
				Assert.True(RightClickOpens(menu, program, PointerPoint(program)));

				PointerShapeMenuItem shape = Item(menu, "Shape").MenuItems.OfType<PointerShapeMenuItem>().First(m => !m.Shape.Equals(pointer.Shape));
				shape.PerformClick();
				Assert.Equal(shape.Shape, pointer.Shape);
				Item(menu, "Hide Description").PerformClick();
				Assert.False(pointer.Description.Visible);

				Click(program, EmptyPlotPoint(program), MouseButtons.Left);
				Form dialog = ProgramFixture.Field<Form>(program.Graph.Pointers, "toolDialog");
				Assert.False(dialog.Visible);
				Click(program, PointerPoint(program), MouseButtons.Left);
				Assert.True(dialog.Visible);
				Assert.Equal(Canvas(program).PointToScreen(new Point(0, Canvas(program).Top)).Y, dialog.Top);
				ClickScreen(ToolButton(program.Graph.Pointers, "descriptionVisibleButton"));
				Assert.True(pointer.Description.Visible);
			}
		}

		/// <summary>
		/// P3: a click selects a pointer, Shift adds another; dragging slides a pointer along its
		/// curve, and the wheel and the knob step the selected pointers and draw them.
		/// </summary>
		[Fact]
		public void SelectedPointersMoveByMouseWheelAndKnob()
		{
			using (ProgramFixture program = ProgramFixture.Start(ProgramFixture.LineAndSquare))
			{
				IPointer p1 = AddPointer(program, 0);
				Click(program, PointerPoint(program, p1), MouseButtons.Left);
				DragCanvas(program, PointerPoint(program, p1), DeviceOffset(program, p1, 2));
				Assert.Equal(2.0, p1.Index);

				IPointer p2 = AddPointer(program, 4);
				Click(program, PointerPoint(program, p2), MouseButtons.Left);
				WithShift(() => Click(program, PointerPoint(program, p1), MouseButtons.Left));
				Assert.Equal(2, program.Graph.Pointers.SelectedPointersCount);

				Wheel(program, -120);
				Assert.Equal(new[] { 1.0, 3.0 }, new[] { p1.Index, p2.Index });
				Assert.False(ProgramFixture.Field<bool>(ProgramFixture.Field<RenderingStack>(program.Graph, "stack"), "drawRequest"));
				// With the tool dialog open, the result window is made active (as a click does; no
				// window manager activates it here): one detent is one step.
				Assert.True(ProgramFixture.Field<PointerToolDialog>(program.Graph.Pointers, "toolDialog").Visible);
				typeof(Form).GetMethod("OnActivated", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(program.Form, new object[] { EventArgs.Empty });
				FrontPanelKnob.Turn(1);
				ProgramFixture.WaitUntil(() => p1.Index == 2.0, 2000);
				ProgramFixture.Pump(200);
				Assert.Equal(new[] { 2.0, 4.0 }, new[] { p1.Index, p2.Index });
				Assert.Equal(4, program.Graph.Marker.AbsoluteIndex);
			}
		}

		/// <summary>P4: Delete asks and removes the selected pointer, Delete All the rest; Show Pointers hides and shows them, and no pointer is added while hidden.</summary>
		[Fact]
		public void PointersAreDeletedAndHidden()
		{
			using (ProgramFixture program = ProgramFixture.Start(ProgramFixture.LineAndSquare))
			{
				AddPointer(program, 1);
				IPointer last = AddPointer(program, 3);

				program.Choose("Edit", "Pointer", "Show Pointers");
				Assert.False(program.Measurement.Suite.Setup.Vector.Graph.Pointers.Visible);
				Assert.False(program.Graph.Pointers.CanAdd());
				program.Choose("Edit", "Pointer", "Show Pointers");
				Assert.True(program.Graph.Pointers.CanAdd());

				Click(program, PointerPoint(program, last), MouseButtons.Left);
				AnswerMessageBox(DialogResult.Yes, () => program.Choose("Edit", "Pointer", "Delete"));
				Assert.Equal(1.0, Pointers(program).Single().Index);
				AnswerMessageBox(DialogResult.Yes, () => program.Choose("Edit", "Pointer", "Delete All"));
				Assert.Empty(Pointers(program));
			}
		}

		/// <summary>
		/// O4: while the window is active, a knob turn steps the marker and a press skips it to the
		/// next curve; in gradient mode a turn changes the working line's gradient and a press
		/// leaves the mode.
		/// </summary>
		[Fact]
		public void KnobStepsTheMarkerOrTheGradient()
		{
			using (ProgramFixture program = ProgramFixture.Start(ProgramFixture.LineAndSquare))
			{
				program.Press(Keys.M);
				// No window manager activates the window here; it is activated as the system would.
				typeof(Form).GetMethod("OnActivated", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(program.Form, new object[] { EventArgs.Empty });
				FrontPanelKnob.Turn(3);
				Assert.True(ProgramFixture.WaitUntil(() => program.Graph.Marker.AbsoluteIndex == 3, 2000));
				FrontPanelKnob.Turn(-1);
				Assert.True(ProgramFixture.WaitUntil(() => program.Graph.Marker.AbsoluteIndex == 2, 2000));
				FrontPanelKnob.Press();
				Assert.True(ProgramFixture.WaitUntil(() => program.Graph.Marker.AbsoluteIndex >= 5, 2000));

				program.Press(Keys.D1);
				program.Choose("Graph", "Lines", "Line Type", "Function");
				program.Press(Keys.G);
				Assert.True(program.Dispatcher.IsAdjustGradientMode());
				IAnalysisLine line = program.Measurement.Suite.Setup.Vector.Graph.Operation.Lines[0];
				double gradient = line.GetGradient();
				FrontPanelKnob.Turn(2);
				Assert.True(ProgramFixture.WaitUntil(() => line.GetGradient() != gradient, 2000));
				FrontPanelKnob.Press();
				Assert.True(ProgramFixture.WaitUntil(() => !program.Dispatcher.IsAdjustGradientMode(), 2000));
			}
		}

		#region the program's parts

		private static GraphCanvas Canvas(ProgramFixture program)
		{
			return program.Form.Coordinator.UI.GraphCanvas;
		}

		private static IPointAnnotation[] Annotations(ProgramFixture program)
		{
			IPointAnnotation[] others;
			IPointAnnotation[] actives = program.Measurement.Suite.Setup.Vector.Graph.Annotations.Annotate(0, out others);
			return actives.Concat(others).ToArray();
		}

		private static IPointer[] Pointers(ProgramFixture program)
		{
			IPointer[] others;
			IPointer[] actives = program.Measurement.Suite.Setup.Vector.Graph.Pointers.Point(0, out others);
			return actives.Concat(others).ToArray();
		}

		/// <summary>The annotations as drawn, in the order they were added.</summary>
		private static RenderableMultiAnnotation.AnnotationEntry[] AnnotationEntries(ProgramFixture program)
		{
			GraphAnnotatorCollection annotators = ProgramFixture.Field<GraphAnnotatorCollection>(program.Graph.Annotations, "annotators");
			return Annotations(program).Select(a => annotators[a].Renderer).ToArray();
		}

		private static IPointAnnotation AddAnnotation(ProgramFixture program, string text)
		{
			program.Choose("Edit", "Annotation", "Add");
			ProgramFixture.Field<TextBox>(program.Graph.Annotations, "textEditBox").Text = text;
			Click(program, EmptyPlotPoint(program), MouseButtons.Left);
			return Annotations(program).Single(a => a.Text == text);
		}

		/// <summary>Turns the marker on at the given point of the first curve and adds a pointer there.</summary>
		private static IPointer AddPointer(ProgramFixture program, int index)
		{
			if (!program.Graph.Marker.Enabled)
			{
				program.Press(Keys.M);
			}
			while (program.Graph.Marker.AbsoluteIndex < index)
			{
				program.Press(Keys.F);
			}
			while (program.Graph.Marker.AbsoluteIndex > index)
			{
				program.Press(Keys.B);
			}
			program.Choose("Edit", "Pointer", "Add");
			return Pointers(program).Last();
		}

		private static RectangleF AnnotationEntryBounds(ProgramFixture program, int index)
		{
			return Canvas(program).Renders.Annotations.GetBoundsOnDevice(AnnotationEntries(program)[index]);
		}

		private static Point AnnotationPoint(ProgramFixture program, int index)
		{
			RectangleF bounds = AnnotationEntryBounds(program, index);
			return Point.Round(new PointF(bounds.X + bounds.Width / 2, bounds.Y + bounds.Height / 2));
		}

		private static Point PointerPoint(ProgramFixture program)
		{
			return PointerPoint(program, Pointers(program).Single());
		}

		/// <summary>The pointer's mark on the canvas.</summary>
		private static Point PointerPoint(ProgramFixture program, IPointer pointer)
		{
			IQualifiedDouble x, y;
			pointer.GetData(out x, out y);
			return ToDevice(program, x.Value, y.Value);
		}

		/// <summary>The canvas offset from the pointer's data point to the one steps further on its curve.</summary>
		private static Size DeviceOffset(ProgramFixture program, IPointer pointer, int steps)
		{
			IQualifiedDouble x, y;
			pointer.GetData(out x, out y);
			Point from = ToDevice(program, x.Value, y.Value);
			Point to = ToDevice(program, x.Value + steps, 2 * (x.Value + steps) + 1);
			return new Size(to.X - from.X, to.Y - from.Y);
		}

		private static Point ToDevice(ProgramFixture program, double x, double y)
		{
			IGraphAnalysisSetup setup = program.Measurement.Suite.Setup.Vector.Graph;
			PointF normalized = new PointF((float)setup.XAxis.Normalizer.Normalize(x), (float)setup.YAxes[0].Normalizer.Normalize(y));
			Transform transform = ProgramFixture.Field<Transform>(ProgramFixture.Field<RenderingStack>(program.Graph, "stack"), "graphTransform");
			return Point.Round(transform.TransformPoint(normalized));
		}

		/// <summary>A point of the plot below both curves, right of the middle.</summary>
		private static Point EmptyPlotPoint(ProgramFixture program)
		{
			return ToDevice(program, 3.5, 1);
		}

		/// <summary>The drawn pixels of the row just below a frame, where a selection is drawn.</summary>
		private static int[] BandPixels(ProgramFixture program, RectangleF frame)
		{
			Bitmap drawn = ProgramFixture.Field<Bitmap>(ProgramFixture.Field<RenderingStack>(program.Graph, "stack"), "backBuffer");
			return Enumerable.Range((int)frame.Left, (int)frame.Width).Select(x => drawn.GetPixel(x, (int)frame.Bottom + 4).ToArgb()).ToArray();
		}

		private static Button ToolButton(object coordinator, string name)
		{
			return ProgramFixture.Field<Button>(ProgramFixture.Field<Form>(coordinator, "toolDialog"), name);
		}

		private static MenuItem Item(Menu menu, params string[] path)
		{
			foreach (string text in path)
			{
				menu = menu.MenuItems.Cast<MenuItem>().Single(m => m.Text.Replace("&", string.Empty) == text);
			}
			return (MenuItem)menu;
		}

		#endregion

		#region the user's hands

		private static void Mouse(ProgramFixture program, string handler, MouseButtons button, Point at, int delta = 0)
		{
			typeof(Control).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance)
				.Invoke(Canvas(program), new object[] { new MouseEventArgs(button, delta == 0 ? 1 : 0, at.X, at.Y, delta) });
			ProgramFixture.Pump(20);
		}

		private static void Click(ProgramFixture program, Point at, MouseButtons button)
		{
			Mouse(program, "OnMouseDown", button, at);
			Mouse(program, "OnMouseUp", button, at);
		}

		private static void DragCanvas(ProgramFixture program, Point from, Size by)
		{
			Mouse(program, "OnMouseDown", MouseButtons.Left, from);
			for (int step = 1; step <= 4; step++)
			{
				Mouse(program, "OnMouseMove", MouseButtons.Left, new Point(from.X + by.Width * step / 4, from.Y + by.Height * step / 4));
			}
			Mouse(program, "OnMouseUp", MouseButtons.Left, from + by);
		}

		private static void Wheel(ProgramFixture program, int delta)
		{
			Mouse(program, "OnMouseWheel", MouseButtons.None, Point.Empty, delta);
		}

		/// <summary>
		/// Right-clicks at a point with the X pointer there, where the program opens the context
		/// menu; the open menu is closed by a click far from it. True if the menu opened.
		/// </summary>
		private static bool RightClickOpens(ContextMenu menu, ProgramFixture program, Point at)
		{
			bool opened = false;
			EventHandler popup = delegate { opened = true; };
			menu.Popup += popup;
			Point screen = Canvas(program).PointToScreen(at);
			using (XTest x = new XTest())
			{
				x.Move(screen.X, screen.Y);
			}
			using (ManualResetEvent returned = new ManualResetEvent(false))
			{
				// Clicks beside the menu until the right click has returned: on a busy machine
				// the menu may come up only after the first of these clicks.
				Thread closer = new Thread(delegate()
				{
					while (!returned.WaitOne(500))
					{
						using (XTest x = new XTest())
						{
							x.Move(1275, 1019);
							x.Button(true);
							x.Button(false);
						}
					}
				});
				closer.Start();
				Click(program, at, MouseButtons.Right);
				returned.Set();
				closer.Join();
			}
			menu.Popup -= popup;
			return opened;
		}

		/// <summary>A real click on a control through the X server, as a user's.</summary>
		private static void ClickScreen(Control control)
		{
			Point center = control.PointToScreen(new Point(control.Width / 2, control.Height / 2));
			using (XTest x = new XTest())
			{
				x.Move(center.X, center.Y);
				x.Button(true);
				x.Button(false);
			}
			ProgramFixture.Pump(300);
		}

		private static void WithShift(Action action)
		{
			using (XTest x = new XTest())
			{
				x.Key(ShiftLeft, true);
				try
				{
					action();
				}
				finally
				{
					x.Key(ShiftLeft, false);
				}
			}
		}

		/// <summary>Runs the action and answers the message box it shows.</summary>
		private static void AnswerMessageBox(DialogResult answer, Action action)
		{
			bool answered = false;
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
			timer.Tick += delegate
			{
				Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm");
				if (box != null)
				{
					timer.Stop();
					answered = true;
					box.DialogResult = answer;
				}
			};
			timer.Start();
			try
			{
				action();
			}
			finally
			{
				timer.Dispose();
			}
			Assert.True(answered, "a message box asks");
		}

		private const uint ShiftLeft = 50;

		/// <summary>The X server's test extension: keys and the pointer as a user moves them.</summary>
		private sealed class XTest : IDisposable
		{
			[DllImport("libX11.so.6")]
			private static extern IntPtr XOpenDisplay(IntPtr name);
			[DllImport("libX11.so.6")]
			private static extern int XSync(IntPtr display, bool discard);
			[DllImport("libX11.so.6")]
			private static extern int XCloseDisplay(IntPtr display);
			[DllImport("libXtst.so.6")]
			private static extern int XTestFakeKeyEvent(IntPtr display, uint keycode, bool isPress, ulong delay);
			[DllImport("libXtst.so.6")]
			private static extern int XTestFakeMotionEvent(IntPtr display, int screen, int x, int y, ulong delay);
			[DllImport("libXtst.so.6")]
			private static extern int XTestFakeButtonEvent(IntPtr display, uint button, bool isPress, ulong delay);

			private readonly IntPtr display = XOpenDisplay(IntPtr.Zero);

			public void Key(uint keycode, bool press)
			{
				XTestFakeKeyEvent(this.display, keycode, press, 0);
				XSync(this.display, false);
			}

			public void Move(int x, int y)
			{
				XTestFakeMotionEvent(this.display, -1, x, y, 0);
				XSync(this.display, false);
			}

			public void Button(bool press)
			{
				XTestFakeButtonEvent(this.display, 1, press, 0);
				XSync(this.display, false);
			}

			public void Dispose()
			{
				XCloseDisplay(this.display);
			}
		}

		#endregion
	}
}

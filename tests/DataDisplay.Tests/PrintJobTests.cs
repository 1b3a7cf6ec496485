using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;

using Agilent.BELDEREX.Analysis.Methods;
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;
using Agilent.BELDEREX.GuiModels;
using Xunit;

namespace Agilent.BELDEREX.Analysis.Operation.Tests
{
	/// <summary>
	/// Print and preview (jobs R1-R6) from the program's start: the commands of the result window
	/// open their dialogs, which the tests answer as a user would; pages go to the PDF printer.
	/// </summary>
	public class PrintJobTests
	{
		/// <summary>R1: the page setup stores the chosen orientation, and OK keeps the margins as they were.</summary>
		[Fact]
		public void PageSetupStoresOrientationAndKeepsMargins()
		{
			using (ProgramFixture program = ProgramFixture.Start(ProgramFixture.LineAndSquare))
			{
				PageSettings page = Document(program).DefaultPageSettings;
				Margins margins = (Margins)page.Margins.Clone();
				Assert.True(page.Landscape);

				using (DialogScript script = new DialogScript()
					.Then(IsStandardDialog, delegate(Form dialog) { Find<RadioButton>(dialog, "Portrait").PerformClick(); Accept(dialog); }))
				{
					program.Choose("File", "Page Setup");
					script.AssertDone();
				}

				Assert.False(page.Landscape);
				// The dialog shows whole millimetres, so a margin may come back rounded by them.
				Assert.InRange(page.Margins.Left, margins.Left - 4, margins.Left + 4);
				Assert.InRange(page.Margins.Right, margins.Right - 4, margins.Right + 4);
				Assert.InRange(page.Margins.Top, margins.Top - 4, margins.Top + 4);
				Assert.InRange(page.Margins.Bottom, margins.Bottom - 4, margins.Bottom + 4);
			}
		}

		/// <summary>
		/// R2: the current display's graph only, at 50 percent, is printed on one page by the
		/// graph canvas scaled to the percentage.
		/// </summary>
		[Fact]
		public void PrintOfTheGraphAtAPercentageComesOutAsOnePage()
		{
			using (ProgramFixture program = ProgramFixture.Start(ProgramFixture.LineAndSquare))
			{
				List<float> scales = RecordPageScales(Document(program));
				PdfOutput output = new PdfOutput();

				using (DialogScript script = new DialogScript()
					.Then(delegate(DataDisplayPrintDialog dialog)
					{
						Click(dialog, "rangeGraphRadioButton");
						Click(dialog, "adjustRadioButton");
						((TextFieldCoordinator)ProgramFixture.Field<TextBoxNumericField>(dialog, "scalingValueField").Coordinator).Commit("50", false);
						Click(dialog, "nextButton");
					})
					.Then(IsStandardDialog, Accept))
				{
					program.Choose("File", "Print...");
					script.AssertDone();
				}

				Assert.Equal(new float[] { 0.5f }, scales);
				Assert.Equal(1, output.WaitForPages(1));
			}
		}

		/// <summary>
		/// R3: with the target "All", every open display is printed, one page each, showing that
		/// display though another covers it.
		/// </summary>
		[Fact]
		public void PrintOfAllDisplaysGivesOnePageEach()
		{
			using (ProgramFixture program = ProgramFixture.Start(ProgramFixture.LineAndSquare))
			{
				// A display for each measurement, as the host allocates them when asked to.
				DataDisplay first = program.Display;
				ProgramFixture.Field<AnalysisSuiteControl>(program.Host, "suiteControl").DynamicAllocation = true;
				string second = Path.Combine(program.Folder, "second.csv");
				File.WriteAllText(second, "X[V],Y[A]\n0,5\n1,4\n2,1\n");
				program.Measure(second);
				Assert.NotSame(first, program.Display);
				Assert.Equal(first.Form.Bounds, program.Display.Form.Bounds);

				int pages = 0;
				Document(program).Printed += delegate { pages++; };
				PdfOutput output = new PdfOutput();

				using (DialogScript script = new DialogScript()
					.Then(delegate(DataDisplayPrintDialog dialog) { Click(dialog, "targetAllRadioButton"); Click(dialog, "nextButton"); })
					.Then(IsStandardDialog, Accept))
				{
					program.Choose("File", "Print...");
					script.AssertDone();
				}

				Assert.Equal(2, pages);
				Assert.Equal(2, output.WaitForPages(2));
				Bitmap covered = ProgramFixture.Field<Bitmap>(first.Form, "printImage");
				Bitmap covering = ProgramFixture.Field<Bitmap>(program.Display.Form, "printImage");
				Assert.NotEqual(Pixels(covered), Pixels(covering));
			}
		}

		/// <summary>
		/// R4: the preview shows the page in a window of A-series proportions (landscape by
		/// default); a print after it reaches the printer, and a preview after that shows the page.
		/// </summary>
		[Fact]
		public void PrintPreviewRendersThePageInItsWindow()
		{
			using (ProgramFixture program = ProgramFixture.Start(ProgramFixture.LineAndSquare))
			{
				Assert.Equal(new Size(680, 480), PreviewShowingThePage(program));

				PdfOutput output = new PdfOutput();
				using (DialogScript script = new DialogScript()
					.Then(delegate(DataDisplayPrintDialog dialog) { Click(dialog, "nextButton"); })
					.Then(IsStandardDialog, Accept))
				{
					program.Choose("File", "Print...");
					script.AssertDone();
				}
				Assert.Equal(1, output.WaitForPages(1));

				PreviewShowingThePage(program);
			}
		}

		/// <summary>
		/// R5: the preview window is a copy of the display with its own coordinator, drawn with the
		/// preview preferences (the preview title) and offering File, Edit, View and Help; its
		/// settings dialog opens by itself and File > Exit closes it.
		/// </summary>
		[Fact]
		public void PreviewWindowShowsACopyWithThePreviewPreferences()
		{
			using (ProgramFixture program = ProgramFixture.Start(ProgramFixture.LineAndSquare))
			{
				program.Preferences.GraphPreview.Title = "Report";
				AnalysisCoordinator previewCoordinator = null;
				string previewTitle = null;
				string[] menus = null;
				bool settingsOpened = false;

				using (DialogScript script = new DialogScript()
					.Then(delegate(PreviewSetupDialog settings) { settingsOpened = true; Click(settings, "cancelButton"); })
					.Then(delegate(DataDisplayPreviewForm preview)
					{
						previewCoordinator = preview.Coordinator;
						previewTitle = TitleText(preview.Coordinator);
						menus = preview.Menu.MenuItems.Cast<MenuItem>().Select(m => m.Text.Replace("&", string.Empty)).ToArray();
						preview.Menu.MenuItems[0].MenuItems.Cast<MenuItem>().Last().PerformClick();
					}))
				{
					program.Choose("View", "Preview");
					script.AssertDone();
				}

				Assert.True(settingsOpened);
				Assert.NotNull(previewCoordinator);
				Assert.NotSame(program.Form.Coordinator, previewCoordinator);
				Assert.Equal("Report", previewTitle);
				Assert.Null(TitleText(program.Form.Coordinator));
				Assert.Equal(new string[] { "File", "Edit", "View", "Help" }, menus);
				Assert.DoesNotContain(Application.OpenForms.OfType<DataDisplayPreviewForm>(), f => f.Visible);
			}
		}

		/// <summary>
		/// R6: the title and the Y1 dash style set in the preview settings dialog, and the Y1
		/// thickness set in its colour and thickness dialog, are stored in the preview preferences
		/// when applied, and the preview shows the title.
		/// </summary>
		[Fact]
		public void PreviewSettingsAreAppliedToThePreview()
		{
			using (ProgramFixture program = ProgramFixture.Start(ProgramFixture.LineAndSquare))
			{
				DashStyle dash = program.Preferences.GraphPreview.YPlotDashStyles[0];
				float thickness = program.Preferences.Graph.Plot.Y[0].Thickness;
				string previewTitle = null;

				using (DialogScript script = new DialogScript()
					.Then(delegate(PreviewSetupDialog settings)
					{
						((TextFieldCoordinator)ProgramFixture.Field<TextBoxStringField>(settings, "titleField").Coordinator).Commit("Summary", false);
						ComboBoxField style = ProgramFixture.Field<ComboBoxField>(settings, "y1StyleField");
						style.SelectedIndex = (style.SelectedIndex + 1) % style.Items.Length;
						Click(settings, "colorButton");
						Click(settings, "applyButton");
					})
					.Then(delegate(PreviewGraphPreferenceEditDialog colors)
					{
						ComboBoxField thick = ProgramFixture.Field<ComboBoxField>(colors.PreferenceEditUI, "y1ThickField");
						thick.SelectedIndex = thick.Items.Length - 1;
						Click(colors, "okButton");
					})
					.Then(delegate(DataDisplayPreviewForm preview)
					{
						previewTitle = TitleText(preview.Coordinator);
						Click(Application.OpenForms.OfType<PreviewSetupDialog>().Single(), "okButton");
					})
					.Then(delegate(DataDisplayPreviewForm preview) { preview.Close(); }))
				{
					program.Choose("View", "Preview");
					script.AssertDone();
				}

				Assert.Equal("Summary", previewTitle);
				Assert.Equal("Summary", program.Preferences.GraphPreview.Title);
				Assert.NotEqual(dash, program.Preferences.GraphPreview.YPlotDashStyles[0]);
				Assert.NotEqual(thickness, program.Preferences.Graph.Plot.Y[0].Thickness);
			}
		}

		/// <summary>
		/// The Whole range prints the window as it is on the screen: a dialog just closed over it
		/// is not in the picture.
		/// </summary>
		[Fact]
		public void PrintImageLeavesOutADialogJustClosedOverTheWindow()
		{
			using (ProgramFixture program = ProgramFixture.Start(ProgramFixture.LineAndSquare))
			{
				using (Form cover = new Form())
				{
					cover.FormBorderStyle = FormBorderStyle.None;
					cover.BackColor = Color.Magenta;
					cover.StartPosition = FormStartPosition.Manual;
					cover.Bounds = program.Form.RectangleToScreen(program.Form.ClientRectangle);
					cover.Show();
					ProgramFixture.Pump(300);
					cover.Close();
				}
				program.Form.PreparePrintImage();

				Bitmap image = ProgramFixture.Field<Bitmap>(program.Form, "printImage");
				Assert.Equal(0, Pixels(image).Count(c => c == Color.Magenta.ToArgb()));
			}
		}

		/// <summary>
		/// The colour and thickness dialog of the preview settings is taller than the dialog it
		/// derives from, so that its OK and Cancel buttons lie inside it.
		/// </summary>
		[Fact]
		public void ColorAndThicknessDialogShowsItsButtons()
		{
			using (PreviewGraphPreferenceEditDialog dialog = new PreviewGraphPreferenceEditDialog())
			{
				dialog.Show();
				ProgramFixture.Pump(100);
				foreach (string name in new string[] { "okButton", "cancelButton" })
				{
					Assert.InRange(ProgramFixture.Field<Button>(dialog, name).Bottom, 0, dialog.ClientSize.Height);
				}
			}
		}

		/// <summary>
		/// Without a printer, page setup, print preview and print tell the user so and open no
		/// dialog. The commands run on a thread whose printing system (CUPS) is a server that
		/// does not exist, so no printer is found; the machine's printers stay as they are.
		/// </summary>
		[Fact]
		public void WithoutAPrinterTheUserIsTold()
		{
			using (ProgramFixture program = ProgramFixture.Start(ProgramFixture.LineAndSquare))
			{
				UICommandDispatcher dispatcher = program.Dispatcher;
				string server = Environment.GetEnvironmentVariable("CUPS_SERVER");
				Environment.SetEnvironmentVariable("CUPS_SERVER", Path.Combine(program.Folder, "no-cups.sock"));
				try
				{
					Thread thread = new Thread(delegate()
					{
						dispatcher.PageSetup();
						dispatcher.PrintPreview();
						dispatcher.Print();
					});
					thread.Start();
					Assert.True(thread.Join(30000));
				}
				finally
				{
					Environment.SetEnvironmentVariable("CUPS_SERVER", server);
				}

				Assert.Equal(3, program.Messenger.Notified.Count);
				Assert.All(program.Messenger.Notified, e => Assert.IsType<NoPrintersInstalledException>(e));
				Assert.Contains("printer", program.Messenger.Notified[0].Message);
			}
		}

		#region helpers

		private static DataDisplayPrintDocument Document(ProgramFixture program)
		{
			return ProgramFixture.Field<DataDisplayPrintDocument>(program.Form.Printing, "document");
		}

		/// <summary>
		/// Runs File > Print Preview and sees one page drawn and shown in its window (white on the
		/// window's grey); gives the window's size.
		/// </summary>
		private static Size PreviewShowingThePage(ProgramFixture program)
		{
			int pages = 0;
			PrintPageEventHandler count = delegate { pages++; };
			Document(program).Printed += count;
			Size size = Size.Empty;
			int white = 0;
			using (DialogScript script = new DialogScript()
				.Then(delegate(DataDisplayPrintDialog dialog) { Click(dialog, "nextButton"); })
				.Then(delegate(PrintPreviewDialog preview)
				{
					ProgramFixture.WaitUntil(() => pages > 0, 10000);
					ProgramFixture.Pump(200);
					size = preview.Size;
					using (Bitmap shown = Capture(preview.PrintPreviewControl))
					{
						white = Pixels(shown).Count(c => c == Color.White.ToArgb());
					}
					preview.Close();
				}))
			{
				program.Choose("File", "Print Preview");
				script.AssertDone();
			}
			Document(program).Printed -= count;
			Assert.Equal(1, pages);
			Assert.True(white > 1000, white + " white pixels of a page are shown");
			return size;
		}

		/// <summary>The control as it is on the screen.</summary>
		private static Bitmap Capture(Control control)
		{
			Bitmap image = new Bitmap(control.Width, control.Height);
			using (Graphics graphics = Graphics.FromImage(image))
			{
				graphics.CopyFromScreen(control.PointToScreen(Point.Empty), Point.Empty, control.Size);
			}
			return image;
		}

		/// <summary>Every fourth pixel of every fourth row, as ARGB.</summary>
		private static IEnumerable<int> Pixels(Bitmap image)
		{
			for (int x = 0; x < image.Width; x += 4)
			{
				for (int y = 0; y < image.Height; y += 4)
				{
					yield return image.GetPixel(x, y).ToArgb();
				}
			}
		}

		/// <summary>The horizontal scale each printed page is drawn with, once the page is drawn.</summary>
		private static List<float> RecordPageScales(DataDisplayPrintDocument document)
		{
			List<float> scales = new List<float>();
			document.Printed += delegate(object sender, PrintPageEventArgs e) { scales.Add(e.Graphics.Transform.Elements[0]); };
			return scales;
		}

		/// <summary>The shown text of the graph title of the coordinator's graph; null when it is hidden.</summary>
		private static string TitleText(AnalysisCoordinator coordinator)
		{
			RenderableText title = coordinator.Vector.Graph.Canvas.Renders.Texts.GraphTitle;
			return title.Visible ? title.Text : null;
		}

		/// <summary>The page setup and print dialogs of the framework.</summary>
		private static bool IsStandardDialog(Form form)
		{
			return form.GetType().DeclaringType == typeof(CommonDialog);
		}

		private static void Accept(Form dialog)
		{
			((Button)dialog.AcceptButton).PerformClick();
		}

		private static void Click(Form dialog, string button)
		{
			object control = ProgramFixture.Field<object>(dialog, button);
			if (control is RadioButton) ((RadioButton)control).PerformClick();
			else ((IButtonControl)control).PerformClick();
		}

		private static T Find<T>(Control parent, string text) where T : Control
		{
			foreach (Control child in parent.Controls)
			{
				T found = (child is T && child.Text.Replace("&", string.Empty) == text) ? (T)child : Find<T>(child, text);
				if (found != null) return found;
			}
			return null;
		}

		/// <summary>
		/// Answers the modal dialogs a command opens, in order: each step waits for a shown form of
		/// its kind and acts on it once the message that showed the form has been handled. A step
		/// that finds no form within a minute closes the open dialogs, so that the command returns
		/// and the test fails instead of hanging.
		/// </summary>
		private sealed class DialogScript : IDisposable
		{
			private readonly Queue<KeyValuePair<Func<Form, bool>, Action<Form>>> steps = new Queue<KeyValuePair<Func<Form, bool>, Action<Form>>>();
			private readonly HashSet<Form> answered = new HashSet<Form>();
			private readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
			private readonly Stopwatch watch = Stopwatch.StartNew();
			private Exception failure;

			public DialogScript()
			{
				this.timer.Interval = 200;
				this.timer.Tick += this.Timer_Tick;
				this.timer.Start();
			}

			public DialogScript Then<T>(Action<T> action) where T : Form
			{
				return Then(delegate(Form form) { return form is T; }, delegate(Form form) { action((T)form); });
			}

			public DialogScript Then(Func<Form, bool> match, Action<Form> action)
			{
				this.steps.Enqueue(new KeyValuePair<Func<Form, bool>, Action<Form>>(match, action));
				return this;
			}

			public void AssertDone()
			{
				if (this.failure != null) throw new InvalidOperationException("A dialog step failed", this.failure);
				Assert.True(this.steps.Count == 0, this.steps.Count + " dialog step(s) found no dialog");
			}

			private void Timer_Tick(object sender, EventArgs e)
			{
				if (this.steps.Count == 0) return;
				KeyValuePair<Func<Form, bool>, Action<Form>> step = this.steps.Peek();
				Form form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && f.IsHandleCreated && step.Key(f)
					&& (!this.answered.Contains(f) || f is DataDisplayPreviewForm));
				if (form == null)
				{
					if (this.watch.ElapsedMilliseconds > 60000)
					{
						this.timer.Stop();
						foreach (Form open in Application.OpenForms.Cast<Form>().Where(f => f.Modal).Reverse().ToArray()) open.Close();
					}
					return;
				}
				this.steps.Dequeue();
				this.answered.Add(form);
				this.watch.Restart();
				form.BeginInvoke((MethodInvoker)delegate
				{
					try { step.Value(form); }
					catch (Exception exception) { this.failure = this.failure ?? exception; form.Close(); }
				});
			}

			public void Dispose()
			{
				this.timer.Stop();
				this.timer.Dispose();
			}
		}

		/// <summary>
		/// The PDF files the PDF printer writes to ~/PDF: those that were not there when this
		/// object was made.
		/// </summary>
		private sealed class PdfOutput
		{
			private static readonly Regex PageObject = new Regex(@"/Type\s*/Page(?![s\w])");
			private readonly string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "PDF");
			private readonly HashSet<string> before;

			public PdfOutput()
			{
				this.before = new HashSet<string>(Files());
			}

			/// <summary>
			/// Waits (up to 30 s) for a complete new PDF with the given number of pages, or for any
			/// complete new one; the number of pages of the file found, 0 when none came.
			/// </summary>
			public int WaitForPages(int expected)
			{
				int found = 0;
				ProgramFixture.WaitUntil(delegate
				{
					foreach (string file in Files().Where(f => !this.before.Contains(f)))
					{
						string text = ReadComplete(file);
						if (text == null) continue;
						found = PageObject.Matches(text).Count;
						if (found == expected) return true;
					}
					return false;
				}, 30000);
				return found;
			}

			private IEnumerable<string> Files()
			{
				return Directory.Exists(this.folder) ? Directory.GetFiles(this.folder, "*.pdf") : new string[0];
			}

			/// <summary>The file's text once the printer has finished writing it; null before.</summary>
			private static string ReadComplete(string file)
			{
				try
				{
					string text = File.ReadAllText(file, System.Text.Encoding.GetEncoding(28591));
					return text.TrimEnd().EndsWith("%%EOF") ? text : null;
				}
				catch (IOException)
				{
					return null;
				}
			}
		}

		#endregion
	}
}

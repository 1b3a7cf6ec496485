using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

using Agilent.BELDEREX.Analysis.Methods;
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;
using Xunit;

using Spreadsheet = Stubs.Spreadsheet;

namespace Agilent.BELDEREX.Analysis.Operation.Tests
{
	/// <summary>
	/// The export jobs (E1-E6) from the program's start: image files, the clipboard, the
	/// spreadsheet exports, the overlay image and the graph preference file, each read back.
	/// </summary>
	public class ExportJobTests
	{
		/// <summary>A falling line, so that its curve lies where the fixture's rising ones do not.</summary>
		private const string Falling = "X[V],Y[A]\n0,20\n1,15\n2,10\n3,5\n4,0\n";

		private static readonly Color Y1Color = Color.FromArgb(0x00, 0x00, 0xB4);

		/// <summary>
		/// E1: Save Image from the menu and from the graph's context menu. The save dialog is
		/// answered as a user would (type, name, Save); the second one gets a bare name and so
		/// shows that the folder and the file type chosen the first time are remembered.
		/// </summary>
		[Fact]
		public void SaveImageWritesTheGraphAndRemembersFolderAndType()
		{
			using (ProgramFixture program = ProgramFixture.Start(ProgramFixture.LineAndSquare))
			{
				string folder = Path.Combine(program.Folder, "images");
				Directory.CreateDirectory(folder);
				AnswerFileDialog(Path.Combine(folder, "first"), 4);
				program.Choose("File", "Save Image...");
				AnswerFileDialog("second", 0);
				ContextMenuItem(program.Graph, "Save &Image...").PerformClick();
				ProgramFixture.Pump(50);

				GraphCanvas canvas = program.Graph.Canvas;
				foreach (string name in new[] { "first.png", "second.png" })
				{
					using (Bitmap image = new Bitmap(Path.Combine(folder, name)))
					{
						Assert.Equal(ImageFormat.Png.Guid, image.RawFormat.Guid);
						Assert.Equal(canvas.Size, image.Size);
						Assert.True(Count(image, Y1Color) > 50, "the Y1 curves are drawn in " + name);
					}
				}
			}
		}

		/// <summary>
		/// The image file's format follows its extension, whatever its letter case; an extension
		/// that is no image type writes nothing.
		/// </summary>
		[Fact]
		public void ImageFormatFollowsTheExtension()
		{
			using (ProgramFixture program = ProgramFixture.Start(ProgramFixture.LineAndSquare))
			{
				GraphCanvas canvas = program.Graph.Canvas;
				var formats = new Dictionary<string, ImageFormat> { { "a.bmp", ImageFormat.Bmp }, { "b.GIF", ImageFormat.Gif }, { "c.Png", ImageFormat.Png } };
				foreach (var format in formats)
				{
					string file = Path.Combine(program.Folder, format.Key);
					canvas.SaveImagefile(file);
					using (Bitmap image = new Bitmap(file))
					{
						Assert.Equal(format.Value.Guid, image.RawFormat.Guid);
						Assert.Equal(canvas.Size, image.Size);
					}
				}
				canvas.SaveImagefile(Path.Combine(program.Folder, "d.txt"));
				Assert.False(File.Exists(Path.Combine(program.Folder, "d.txt")));
			}
		}

		[DllImport("libwinapi.so")]
		private static extern bool OpenClipboard(IntPtr owner);

		[DllImport("libwinapi.so")]
		private static extern IntPtr GetClipboardData(uint format);

		[DllImport("libwinapi.so")]
		private static extern bool CloseClipboard();

		/// <summary>
		/// E2: Edit > Copy Graph puts a metafile (CF_ENHMETAFILE, 14) and the graph's bitmap
		/// (CF_BITMAP, 2) on the clipboard of the Windows API stand-in.
		/// </summary>
		[Fact]
		public void CopyGraphPutsMetafileAndBitmapOnTheClipboard()
		{
			using (ProgramFixture program = ProgramFixture.Start(ProgramFixture.LineAndSquare))
			{
				program.Choose("Edit", "Copy Graph");
				IntPtr metafile, bitmap;
				Assert.True(OpenClipboard(IntPtr.Zero));
				try
				{
					metafile = GetClipboardData(14);
					bitmap = GetClipboardData(2);
				}
				finally
				{
					CloseClipboard();
				}
				Assert.NotEqual(IntPtr.Zero, metafile);
				using (Bitmap image = Image.FromHbitmap(bitmap))
				{
					Assert.Equal(program.Graph.Canvas.Size, image.Size);
					Assert.True(Count(image, Y1Color) > 50, "the Y1 curves are drawn");
				}
			}
		}

		/// <summary>
		/// E3: Export to Excel from the File menu and from the graph's context menu: each leaves a
		/// workbook open in the spreadsheet application with the list sheet, the chart of it and
		/// the setup sheet; the user saves it there.
		/// </summary>
		[Fact]
		public void ExportToExcelWritesListChartAndSetupSheets()
		{
			using (ProgramFixture program = ProgramFixture.Start(ProgramFixture.LineAndSquare))
			{
				int running = Spreadsheet.Application.Running.Length;
				program.Choose("File", "Export to Excel");
				ContextMenuItem(program.Graph, "Export to &Excel").PerformClick();
				ProgramFixture.Pump(50);

				Spreadsheet.Application[] started = Spreadsheet.Application.Running.Skip(running).ToArray();
				Assert.Equal(2, started.Length);
				foreach (Spreadsheet.Application excel in started)
				{
					Assert.True(excel.Visible);
					string text = SaveWorkbook(excel.Workbooks[1], Path.Combine(program.Folder, "book.xlsx"));
					Assert.Contains("[Sheet List(1)]\nSetup Name:\tresult1\n", text);
					Assert.Contains("X\tY\tStep\n0\t1\t1\n1\t3\t1\n", text);
					Assert.Contains("4\t16\t2\n", text);
					Assert.Contains("[Chart Graph(1)]\ntype\t75\n", text);
					Assert.Contains("source\tList(1)!A4:B9\n", text);
					Assert.Contains("[Sheet Setup(1)]\nTest\tresult1\nColumns\tX [V]\tY [A]\tStep [V]\nCurves\t2\nStep\t1\t2\n", text);
				}
			}
		}

		/// <summary>
		/// A result of one column (no Y axis: the list's values are exported) exported before its
		/// first rows arrive gives a list sheet with its header only.
		/// </summary>
		[Fact]
		public void ExportingAListBeforeItsFirstRowsWritesItsHeader()
		{
			using (ProgramFixture program = ProgramFixture.Start())
			{
				string file = Path.Combine(program.Folder, "single.csv");
				File.WriteAllText(file, "X[V]\n0\n1\n");
				DataDisplayHost.Measurement live = program.Host.Show(new Instruments.CsvInstrument(file));
				int running = Spreadsheet.Application.Running.Length;
				program.Choose("File", "Export to Excel");
				live.Stream.Seal();

				string text = SaveWorkbook(Spreadsheet.Application.Running.Skip(running).Single().Workbooks[1], Path.Combine(program.Folder, "book.xlsx"));
				Assert.Contains("[Sheet List(1)]\nSetup Name:\tsingle\n", text);
				Assert.Contains("\nX\n[Sheet Setup(1)]\n", text);
			}
		}

		/// <summary>
		/// E4: with the options set in the calling program, each measurement exports its sheets to a
		/// workbook saved under the chosen name parts and format, and saves the graph's image.
		/// </summary>
		[Fact]
		public void EachMeasurementExportsAndSavesItsWorkbookAndImage()
		{
			using (ProgramFixture program = ProgramFixture.Start(ProgramFixture.LineAndSquare))
			{
				DataDisplayHost.ExportOptions options = program.Host.Export;
				options.AutoListSheet = options.AutoGraphSheet = options.AutoSetupSheet = true;
				options.SaveWorkbook = options.SaveImage = options.NameSetupName = true;
				options.SaveFolder = options.ImageFolder = program.Folder;
				options.SaveFormat = ".xls";
				string data = Path.Combine(program.Folder, "falling.csv");
				File.WriteAllText(data, Falling);
				program.Measure(data);

				string book = Path.Combine(program.Folder, "Book_falling(2).xls");
				string image = Path.Combine(program.Folder, "Graph_falling(2).png");
				Assert.True(ProgramFixture.WaitUntil(() => ProgramFixture.Field<Thread>(program.Display.Coordinator, "exportThread") == null && File.Exists(book) && File.Exists(image), 10000), "the workbook and the image are saved");
				string text = File.ReadAllText(book).Replace("\r\n", "\n");
				Assert.Contains("[Sheet List_falling(2)]\nSetup Name:\tfalling\n", text);
				Assert.Contains("X\tY\n0\t20\n1\t15\n2\t10\n3\t5\n4\t0\n", text);
				Assert.Contains("[Chart Graph_falling(2)]\n", text);
				Assert.Contains("[Sheet Setup_falling(2)]\nTest\tfalling\n", text);
				Assert.Contains("source\tList_falling(2)!A4:B9\n", text);
				using (Bitmap saved = new Bitmap(image))
				{
					Assert.Equal(program.Graph.Canvas.Size, saved.Size);
					Assert.True(Count(saved, Y1Color) > 20, "the falling curve is drawn");
				}
			}
		}

		/// <summary>
		/// A workbook that cannot be saved (its folder is gone) stays open, and the export reports
		/// the error.
		/// </summary>
		[Fact]
		public void AWorkbookThatCannotBeSavedStaysOpenAndTheErrorIsReported()
		{
			using (ProgramFixture program = ProgramFixture.Start(ProgramFixture.LineAndSquare))
			{
				program.Host.Export.AutoListSheet = program.Host.Export.SaveWorkbook = true;
				program.Host.Export.SaveFolder = Path.Combine(program.Folder, "gone");
				int running = Spreadsheet.Application.Running.Length;
				string data = Path.Combine(program.Folder, "falling.csv");
				File.WriteAllText(data, Falling);
				program.Measure(data);
				Assert.True(ProgramFixture.WaitUntil(() => ProgramFixture.Field<Thread>(program.Display.Coordinator, "exportThread") == null && Spreadsheet.Application.Running.Length > running, 10000), "the workbook stays open");
				Assert.Equal(1, Spreadsheet.Application.Running.Skip(running).Single().Workbooks.Count);
				Assert.True(ProgramFixture.Field<ExcelExportManager>(program.Display.Coordinator, "exportManager").HasErrorOccurred, "the error is reported");
			}
		}

		/// <summary>
		/// With "same book" and no save, the measurements add their sheets to one workbook,
		/// numbered by measurement.
		/// </summary>
		[Fact]
		public void SameBookCollectsTheSheetsNumberedByMeasurement()
		{
			using (ProgramFixture program = ProgramFixture.Start(ProgramFixture.LineAndSquare))
			{
				program.Host.Export.AutoListSheet = program.Host.Export.SameBook = true;
				int running = Spreadsheet.Application.Running.Length;
				string data = Path.Combine(program.Folder, "falling.csv");
				File.WriteAllText(data, Falling);
				program.Measure(data);
				Assert.True(ProgramFixture.WaitUntil(() => Spreadsheet.Application.Running.Length > running, 10000), "the export starts the application");
				ProgramFixture.Pump(500);
				program.Measure(data);
				Spreadsheet.Application excel = Spreadsheet.Application.Running.Skip(running).Single();
				Assert.True(ProgramFixture.WaitUntil(() => SaveWorkbook(excel.Workbooks[1], Path.Combine(program.Folder, "same.xlsx")).Contains("[Sheet List(3)]"), 10000), "the third measurement's sheet");
				Assert.Equal(1, excel.Workbooks.Count);
				Assert.Contains("[Sheet List(2)]", SaveWorkbook(excel.Workbooks[1], Path.Combine(program.Folder, "same.xlsx")));
			}
		}

		/// <summary>
		/// A result shown again (not measured) starts an export thread that waits for the calling
		/// program's export setting, which does not come; it ends with the windows, so that the
		/// process can end.
		/// </summary>
		[Fact]
		public void ClosingTheProgramEndsTheWaitingExportThread()
		{
			ProgramFixture program = ProgramFixture.Start(ProgramFixture.LineAndSquare);
			Thread export;
			try
			{
				program.Display.Update(new IAnalysisSuite[] { program.Measurement.Suite });
				ProgramFixture.Pump(200);
				export = ProgramFixture.Field<Thread>(program.Display.Coordinator, "exportThread");
				Assert.True(export != null && export.IsAlive, "an export thread waits");
			}
			finally
			{
				program.Dispose();
			}
			Assert.True(export.Join(5000), "the export thread ends");
		}

		/// <summary>
		/// E5: two displays overlaid (Window > Overlay); the overlay tool's "Save Image As..."
		/// writes one image holding the curves of both.
		/// </summary>
		[Fact]
		public void OverlayImageCombinesTheDisplays()
		{
			using (ProgramFixture program = ProgramFixture.Start(ProgramFixture.LineAndSquare))
			{
				DataDisplay first = program.Display;
				ProgramFixture.Field<AnalysisSuiteControl>(program.Host, "suiteControl").DynamicAllocation = true;
				string data = Path.Combine(program.Folder, "falling.csv");
				File.WriteAllText(data, Falling);
				program.Measure(data);
				DataDisplay second = program.Display;
				Assert.NotSame(first, second);
				program.Choose("Window", "Overlay");
				// A see-through display drawn again keeps its curves.
				RenderingStack stack = ProgramFixture.Field<RenderingStack>(new[] { first, second }.Single(d => d.Transparent).Coordinator.Vector.Graph, "stack");
				stack.UpdateCanvas();
				Assert.True(Count(ProgramFixture.Field<Bitmap>(stack, "backBuffer"), Y1Color) > 20, "the redrawn display keeps its curves");

				DataDisplayCoordinator layouter = ProgramFixture.Field<DataDisplayCoordinator>(program.Host.Pool, "displayCoord");
				Form tool = ProgramFixture.Field<Form>(layouter, "overlayTool");
				string file = Path.Combine(program.Folder, "overlay.png");
				AnswerFileDialog(file, 4);
				Descendants(tool).OfType<Button>().Single(b => b.Text.StartsWith("Save Image")).PerformClick();
				ProgramFixture.Pump(50);

				using (Bitmap overlay = new Bitmap(file))
				using (Bitmap a = first.Coordinator.Vector.Graph.Canvas.GetCapturedImage())
				using (Bitmap b = second.Coordinator.Vector.Graph.Canvas.GetCapturedImage())
				{
					Assert.Equal(b.Size, overlay.Size);
					Assert.True(CountOnlyIn(overlay, a, b) > 20, "the first display's curves are in the image");
					Assert.True(CountOnlyIn(overlay, b, a) > 20, "the second display's curve is in the image");
				}
			}
		}

		/// <summary>
		/// E6: the graph preference exported to an XML file, changed there, and imported again
		/// restyles the graph; a file that is no graph preference leaves it as it was.
		/// </summary>
		[Fact]
		public void GraphPreferenceRoundTripsThroughXml()
		{
			using (ProgramFixture program = ProgramFixture.Start(ProgramFixture.LineAndSquare))
			{
				string file = Path.Combine(program.Folder, "preference.xml");
				AnswerFileDialog(file, 0);
				program.Choose("Setup", "Graph Preference", "Export...");
				string xml = File.ReadAllText(file);
				Assert.Contains("Background=\"White\"", xml);

				File.WriteAllText(file, xml.Replace("Background=\"White\"", "Background=\"#FFFFFFC0\""));
				AnswerFileDialog(file, 0);
				program.Choose("Setup", "Graph Preference", "Import...");
				Assert.Equal(Color.FromArgb(0xFF, 0xFF, 0xC0).ToArgb(), program.Measurement.Suite.Setup.Vector.GraphPreference.Snapshot().BackgroundColor.ToArgb());
				using (Bitmap image = program.Graph.Canvas.GetCapturedImage())
				{
					Assert.Equal(Color.FromArgb(0xFF, 0xFF, 0xC0).ToArgb(), image.GetPixel(2, 2).ToArgb());
				}

				// A file that is not XML changes nothing, and the program runs on.
				File.WriteAllText(file, "<GraphPreference><Colors Background=\"x");
				AnswerFileDialog(file, 0);
				program.Choose("Setup", "Graph Preference", "Import...");
				Assert.Equal(Color.FromArgb(0xFF, 0xFF, 0xC0).ToArgb(), program.Measurement.Suite.Setup.Vector.GraphPreference.Snapshot().BackgroundColor.ToArgb());
			}
		}

		/// <summary>
		/// Answers the next file dialog as a user would: picks the file type at
		/// <paramref name="filterIndex"/> (from 1; 0 keeps the one shown), types the name and presses
		/// Save or Open.
		/// </summary>
		private static void AnswerFileDialog(string fileName, int filterIndex)
		{
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
			timer.Interval = 50;
			int shown = 0;
			timer.Tick += delegate
			{
				foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
				{
					List<Control> controls = Descendants(form);
					Button button = controls.OfType<Button>().FirstOrDefault(b => b.Text == "Save" || b.Text == "Open");
					ComboBox[] boxes = controls.OfType<ComboBox>().Where(c => c.GetType() == typeof(ComboBox)).ToArray();
					if (button == null || boxes.Length != 2 || !form.Visible) continue;
					// Mono's dialog deadlocks when it closes while its thread still makes the
					// thumbnails of the folder's images, so it is answered half a second after it shows.
					if (++shown < 10) return;
					timer.Stop();
					timer.Dispose();
					if (filterIndex > 0) boxes.Single(c => c.DropDownStyle == ComboBoxStyle.DropDownList).SelectedIndex = filterIndex - 1;
					boxes.Single(c => c.DropDownStyle != ComboBoxStyle.DropDownList).Text = fileName;
					button.PerformClick();
					return;
				}
			};
			timer.Start();
		}

		private static List<Control> Descendants(Control parent)
		{
			List<Control> found = new List<Control>();
			foreach (Control child in parent.Controls)
			{
				found.Add(child);
				found.AddRange(Descendants(child));
			}
			return found;
		}

		/// <summary>The item of the graph's context menu with the given text.</summary>
		private static MenuItem ContextMenuItem(GraphAnalysisCoordinator graph, string text)
		{
			object coordinator = ProgramFixture.Field<object>(graph, "contextMenu");
			ContextMenu menu = (ContextMenu)coordinator.GetType().GetProperty("SecuredContextMenu", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(coordinator, null);
			return menu.MenuItems.Cast<MenuItem>().Single(m => m.Text == text);
		}

		/// <summary>Saves the workbook as its user would, and returns what the file holds.</summary>
		private static string SaveWorkbook(Spreadsheet.Workbook book, string file)
		{
			book.SaveAs(file);
			return File.ReadAllText(file).Replace("\r\n", "\n");
		}

		private static int Count(Bitmap image, Color color)
		{
			int count = 0;
			for (int x = 0; x < image.Width; x++)
			{
				for (int y = 0; y < image.Height; y++)
				{
					if (image.GetPixel(x, y).ToArgb() == color.ToArgb()) count++;
				}
			}
			return count;
		}

		/// <summary>
		/// The pixels of the Y1 colour in <paramref name="image"/> where <paramref name="layer"/>
		/// has them and <paramref name="other"/> has not.
		/// </summary>
		private static int CountOnlyIn(Bitmap image, Bitmap layer, Bitmap other)
		{
			int count = 0;
			int y1 = Y1Color.ToArgb();
			for (int x = 0; x < image.Width; x++)
			{
				for (int y = 0; y < image.Height; y++)
				{
					if (image.GetPixel(x, y).ToArgb() == y1 && layer.GetPixel(x, y).ToArgb() == y1 && other.GetPixel(x, y).ToArgb() != y1) count++;
				}
			}
			return count;
		}
	}
}

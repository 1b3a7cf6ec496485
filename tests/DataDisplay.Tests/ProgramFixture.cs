using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

using Agilent.BELDEREX.Analysis.Methods;

// The tests drive windows of one program: Mono's drawing (libgdiplus, pango) must not run on two
// test threads at once.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Agilent.BELDEREX.Analysis.Operation.Tests
{
	/// <summary>
	/// The program as its start joins it: the preference suite (in a folder of the test's own),
	/// the host window with its pool, and the data files measured into the pool's display. The
	/// test thread is the UI thread; waits pump its messages.
	/// </summary>
	internal sealed class ProgramFixture : IDisposable
	{
		/// <summary>Two curves of y = 2x + 1 and y = x², with a secondary sweep column.</summary>
		public const string LineAndSquare =
			"X[V],Y[A],Step[V]\n0,1,1\n1,3,1\n2,5,1\n3,7,1\n4,9,1\n\n0,0,2\n1,1,2\n2,4,2\n3,9,2\n4,16,2\n";

		public readonly string Folder;
		public readonly AnalysisPreferenceSuite Preferences;
		public readonly RecordingMessenger Messenger = new RecordingMessenger();
		public readonly DataDisplayHost Host;

		private ProgramFixture()
		{
			this.Folder = Path.Combine(Path.GetTempPath(), "DataDisplayTests-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(this.Folder);
			// Mono's file dialog opens in the desktop folder when the folder it remembers is gone
			// (each test deletes its own), and stops at a message box when there is no such folder.
			Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory));
			this.Preferences = AnalysisPreferenceSuite.Load(Path.Combine(this.Folder, Program.PreferenceFileName));
			this.Host = new DataDisplayHost(this.Preferences, this.Messenger);
			this.Host.Show();
			Pump(50);
		}

		/// <summary>
		/// Starts the program and measures one data file of each of the given contents (none: the
		/// program waits for data files).
		/// </summary>
		public static ProgramFixture Start(params string[] contents)
		{
			ProgramFixture fixture = new ProgramFixture();
			string[] files = new string[contents.Length];
			for (int i = 0; i < contents.Length; i++)
			{
				files[i] = Path.Combine(fixture.Folder, "result" + (i + 1) + ".csv");
				File.WriteAllText(files[i], contents[i]);
			}
			if (files.Length > 0) fixture.Measure(files);
			return fixture;
		}

		/// <summary>Measures the files as the host does on its start, and waits until the display has shown them.</summary>
		public void Measure(params string[] files)
		{
			this.Host.Measure(files);
			Assert(WaitUntil(() => !this.Host.Measuring && this.Display != null && !this.Display.Busy, 30000), "the measurement ends");
			Pump(100);
		}

		public DataDisplay Display
		{
			get { return this.Host.Display; }
		}

		public DataDisplayTabbedForm Form
		{
			get { return (DataDisplayTabbedForm)this.Display.Form; }
		}

		public UICommandDispatcher Dispatcher
		{
			get { return this.Form.Dispatcher; }
		}

		public GraphAnalysisCoordinator Graph
		{
			get { return this.Display.Coordinator.Vector.Graph; }
		}

		public DataDisplayHost.Measurement Measurement
		{
			get { return this.Host.Measurements.Last(); }
		}

		/// <summary>The menu item of the result window at the given path, such as "Graph", "Zoom In".</summary>
		public MenuItem MenuItem(params string[] path)
		{
			Menu menu = this.Form.Menu;
			MenuItem item = null;
			foreach (string text in path)
			{
				item = menu.MenuItems.Cast<MenuItem>().FirstOrDefault(m => m.Text.Replace("&", string.Empty).StartsWith(text));
				Assert(item != null, "a menu item " + string.Join(" > ", path));
				item.PerformSelect();
				menu = item;
			}
			return item;
		}

		/// <summary>Chooses the menu item at the given path, as a user would.</summary>
		public void Choose(params string[] path)
		{
			MenuItem(path).PerformClick();
			Pump(50);
		}

		/// <summary>Presses a key (with its modifiers) in the result window.</summary>
		public void Press(Keys key)
		{
			typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(this.Form, new object[] { new KeyEventArgs(key) });
			Pump(50);
		}

		/// <summary>Lets the UI thread handle its messages for the given time.</summary>
		public static void Pump(int milliseconds)
		{
			Stopwatch watch = Stopwatch.StartNew();
			do
			{
				Application.DoEvents();
				Thread.Sleep(5);
			}
			while (watch.ElapsedMilliseconds < milliseconds);
		}

		/// <summary>Pumps messages until the condition holds; false if it does not within the time.</summary>
		public static bool WaitUntil(Func<bool> condition, int milliseconds)
		{
			Stopwatch watch = Stopwatch.StartNew();
			while (!condition())
			{
				if (watch.ElapsedMilliseconds > milliseconds) return false;
				Application.DoEvents();
				Thread.Sleep(5);
			}
			return true;
		}

		/// <summary>The value of a non-public field, for what the program keeps to itself.</summary>
		public static T Field<T>(object target, string name)
		{
			for (Type type = target.GetType(); type != null; type = type.BaseType)
			{
				FieldInfo field = type.GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
				if (field != null) return (T)field.GetValue(target);
			}
			throw new MissingFieldException(target.GetType().Name, name);
		}

		private static void Assert(bool condition, string what)
		{
			if (!condition) throw new InvalidOperationException("Expected: " + what);
		}

		public void Dispose()
		{
			this.Host.Close();
			this.Host.Dispose();
			Pump(50);
			try { Directory.Delete(this.Folder, true); } catch (IOException) { }
		}
	}
}

using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

using Agilent.BELDEREX.Analysis.Methods;
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;
using Agilent.BELDEREX.GuiModels;
using Agilent.BELDEREX.GuiModels.Applications;
using Agilent.BELDEREX.Scripting.Operation;
using Xunit;

namespace Agilent.BELDEREX.Analysis.Operation.Tests
{
	/// <summary>
	/// The jobs of preferences and setup (C1-C8) from the program's start. The modal dialogs are
	/// driven from a timer while the command that shows them waits (DialogScript): it works the
	/// dialog's own controls and presses its buttons, and answers the confirmation and message
	/// boxes.
	/// </summary>
	public class PreferenceJobTests
	{
		/// <summary>
		/// C1: the graph preference dialog has every tab, shows an edit on the graph at once, refuses
		/// a value out of range with a message, and OK keeps the edit on the graph.
		/// </summary>
		[Fact]
		public void GraphPreferenceDialogPreviewsKeepsOnOkAndRefusesABadValue()
		{
			using (ProgramFixture program = ProgramFixture.Start(ProgramFixture.LineAndSquare))
			using (DialogScript script = new DialogScript())
			{
				IGraphPreferenceSetup shown = program.Measurement.Suite.Setup.Vector.GraphPreference;
				string[] tabs = null;
				bool previewed = false;
				string refusedShows = null;
				script.Then<PreferenceEditDialog>(dialog =>
				{
					tabs = ProgramFixture.Field<TabControl>(dialog.PreferenceEditUI, "tabControl1").TabPages.Cast<TabPage>().Select(p => p.Text).ToArray();
					ProgramFixture.Field<CheckBox>(dialog.PreferenceEditUI, "gridCheckBox").Checked = false;
					previewed = !shown.GridVisible && !GridDrawn(program);
					TextBoxNumericField decades = ProgramFixture.Field<TextBoxNumericField>(dialog.PreferenceEditUI, "decadeCountToSuppressTickField");
					((TextFieldCoordinator)decades.Coordinator).Commit("99", false);
					refusedShows = decades.Text;
					ProgramFixture.Field<Button>(dialog, "okButton").PerformClick();
				});
				program.Choose("Setup", "Graph Preference", "Edit...");
				script.AssertDone();

				Assert.Equal(new[] { "Color and Style", "Graph Trace Color", "Format", "Text Size", "Options" }, tabs);
				Assert.True(previewed);
				Assert.IsType<LogDecadeCountOutOfRangeException>(program.Messenger.Notified.Single());
				Assert.Equal("3", refusedShows);
				Assert.False(shown.GridVisible);
				Assert.False(GridDrawn(program));
			}
		}

		/// <summary>
		/// C2: save as default stores the result's look in the preference file the start loads;
		/// reset to factory default gives the factory look and leaves the stored one; reset to
		/// default brings the stored one back. Each is confirmed first.
		/// </summary>
		[Fact]
		public void SaveAsDefaultIsKeptInTheFileAndTheResetsReplaceTheShownLook()
		{
			using (ProgramFixture program = ProgramFixture.Start(ProgramFixture.LineAndSquare))
			using (DialogScript script = new DialogScript())
			{
				IGraphPreferenceSetup shown = program.Measurement.Suite.Setup.Vector.GraphPreference;
				shown.GridVisible = false;
				script.Answer("OK").Answer("OK").Answer("OK");

				program.Choose("Setup", "Graph Preference", "Save as Default");
				Assert.False(AnalysisPreferenceSuite.Load(program.Preferences.FilePath).GraphPreference.GridVisible);

				program.Choose("Setup", "Graph Preference", "Reset to Factory Default");
				Assert.True(shown.GridVisible && GridDrawn(program));
				Assert.False(AnalysisPreferenceSuite.Load(program.Preferences.FilePath).GraphPreference.GridVisible);

				program.Choose("Setup", "Graph Preference", "Reset to Default");
				Assert.False(shown.GridVisible || GridDrawn(program));
				script.AssertDone();
			}
		}

		/// <summary>
		/// C3: the host's default display preferences dialog shows its OK button, and OK replaces
		/// the suite's default graph preference, which the file keeps.
		/// </summary>
		[Fact]
		public void DefaultDisplayPreferencesDialogReplacesTheStoredDefault()
		{
			using (ProgramFixture program = ProgramFixture.Start(ProgramFixture.LineAndSquare))
			using (DialogScript script = new DialogScript())
			{
				bool okShown = false;
				script.Then<DefaultPreferenceEditDialog>(dialog =>
				{
					Button ok = ProgramFixture.Field<Button>(dialog, "okButton");
					okShown = dialog.ClientRectangle.Contains(ok.Bounds);
					ProgramFixture.Field<CheckBox>(dialog.PreferenceEditUI, "gridCheckBox").Checked = false;
					ok.PerformClick();
				});
				ChooseInHost(program, "Setup", "Default Display Preferences...");
				script.AssertDone();

				Assert.True(okShown);
				Assert.False(program.Preferences.GraphPreference.GridVisible);
				Assert.False(AnalysisPreferenceSuite.Load(program.Preferences.FilePath).GraphPreference.GridVisible);
			}
		}

		/// <summary>
		/// C4: the display setup adds and sorts Y axes, adds a list column and a parameter, and Apply
		/// rebuilds the panes from them; an empty axis range is refused with a message and changes
		/// nothing.
		/// </summary>
		[Fact]
		public void DisplaySetupRebuildsThePanesAndRefusesAnEmptyAxisRange()
		{
			using (ProgramFixture program = ProgramFixture.Start(ProgramFixture.LineAndSquare))
			using (DialogScript script = new DialogScript())
			{
				List<string> told = new List<string>();
				script.Then<DisplaySetupDialog>(dialog =>
				{
					Control graph = (Control)dialog.GraphPane;
					Click(Find<Button>(graph, "Add"));
					XYGraphParamEditor added = dialog.GraphPane.YAxis_Editors[2];
					Click(added.Control.Controls.OfType<Label>().First());
					Click(Find<Button>(graph, "Up"));
					Click(Find<Button>((Control)dialog.ListPane, "Add"));
					Click(Find<Button>((Control)dialog.ScalarPane, "Add"));
					((TextFieldCoordinator)Limits(dialog)[1].Coordinator).Commit("7", false);
					ProgramFixture.Field<Button>(dialog, "applyButton").PerformClick();

					// Apply has shown the applied setup in new rows.
					((TextFieldCoordinator)Limits(dialog)[0].Coordinator).Commit("7", false);
					ProgramFixture.Field<Button>(dialog, "applyButton").PerformClick();
					ProgramFixture.Field<Button>(dialog, "cancelButton").PerformClick();
				}).Answer("OK", told);
				program.Dispatcher.DisplaySetup();
				script.AssertDone();

				IGraphAnalysisSetup shown = program.Measurement.Suite.Setup.Vector.Graph;
				Assert.Equal(new[] { "Y", "X", "Step" }, shown.YAxes.ToArray().Select(a => a.Descriptor.Name).ToArray());
				Assert.Equal(7, shown.YAxes[0].Range.MaxValue.Value);
				Assert.NotEqual(7, shown.YAxes[0].Range.MinValue.Value);
				Assert.Contains("Y axis", told.Single());
				Assert.Equal(4, ProgramFixture.Field<ListView>(program.Form.Coordinator.UI.ListUI.Display, "listView").Columns.Count - 1);
				Assert.True(program.Form.Coordinator.UI.ScalarPaneVisible);
			}
		}

		/// <summary>
		/// C5: F2-F4 show and hide the panes; the list goes to the right by its preference, and the
		/// size the user gives it there is kept in the preferences.
		/// </summary>
		[Fact]
		public void PaneKeysAndListPositionLayOutThePanesAndTheListSizeIsKept()
		{
			using (ProgramFixture program = ProgramFixture.Start(ProgramFixture.LineAndSquare))
			using (DialogScript script = new DialogScript())
			{
				DataDisplayUI body = program.Form.Coordinator.UI;
				program.Press(Keys.F3);
				Assert.False(body.ListPaneVisible);
				program.Press(Keys.F3);
				program.Press(Keys.F2);
				Assert.True(body.ListPaneVisible && !body.GraphPaneVisible);
				program.Press(Keys.F2);

				script.Then<ListPreferenceEditDialog>(dialog =>
				{
					Descendants(dialog).OfType<RadioButton>().Single(r => r.Name == "rightRadioButton").Checked = true;
					ProgramFixture.Field<Button>(dialog, "okButton").PerformClick();
				});
				program.Choose("Setup", "List Preference", "Edit...");
				script.AssertDone();
				ProgramFixture.Pump(100);
				Assert.True(ScreenBounds(body.ListUI).Left >= ScreenBounds(body.GraphUI).Right);

				Panel list = ProgramFixture.Field<Panel>(body, "vectorPanel");
				list.Width += 40;
				ProgramFixture.Pump(50);
				Assert.Equal(ListDisplayPosition.RightTopAlignment, program.Preferences.ListDisplayPosition);
				Assert.Equal(list.Width, program.Preferences.ListDisplaySizeAtRight.Width);
			}
		}

		/// <summary>
		/// C6: the window's size and tool strip layout are kept in the preferences as the program
		/// ends, and the next start shows the window at that size.
		/// </summary>
		[Fact]
		public void TheWindowLayoutIsKeptAtTheEndAndRestoredAtTheNextStart()
		{
			string file;
			Size kept = new Size(700, 560);
			using (ProgramFixture program = ProgramFixture.Start(ProgramFixture.LineAndSquare))
			{
				program.Form.Size = kept;
				program.Host.Close();
				file = program.Preferences.FilePath;
				IDisplayPreferenceSetup stored = AnalysisPreferenceSuite.Load(file).DisplayPreference;
				Assert.Equal(kept, Size.Round(stored.Size));
				Assert.Equal(4, stored.ToolStripRows.Count);

				using (DataDisplayHost next = new DataDisplayHost(AnalysisPreferenceSuite.Load(file), new RecordingMessenger()))
				{
					next.Show();
					next.Measure(new[] { Path.Combine(program.Folder, "result1.csv") });
					Assert.True(ProgramFixture.WaitUntil(() => next.Display != null && next.Display.Form.Visible, 30000));
					Assert.Equal(kept, next.Display.Form.Size);
					ProgramFixture.WaitUntil(() => !next.Measuring && !next.Display.Busy, 30000);
				}
			}
		}

		/// <summary>
		/// C7: the README's operation control pane for the program's plug-in switches its Nop and
		/// reports the change of the statement.
		/// </summary>
		[Fact]
		public void ReadmeOperationControlPaneSwitchesThePluginsNop()
		{
			using (ProgramFixture program = ProgramFixture.Start(ProgramFixture.LineAndSquare))
			{
				OperationControlPlugin plugin;
				Form form = ShowReadmeExample(program.Host, out plugin);
				int reported = 0;
				((IStatementChangeReporter)form.Tag).StatementChanged += delegate { reported++; };
				CheckBox enable = Descendants(form).OfType<CheckBox>().Single(c => c.Text == "Enable Data Display");

				Assert.True(enable.Checked && Shown(enable, form));
				enable.Checked = false;
				Assert.True(plugin.Nop);
				Assert.Equal(1, reported);
				form.Close();
			}
		}

		/// <summary>
		/// C8: the README's allocation check box makes the host give the next measurement a data
		/// display of its own.
		/// </summary>
		[Fact]
		public void ReadmeAllocationCheckBoxGivesTheNextMeasurementADisplayOfItsOwn()
		{
			using (ProgramFixture program = ProgramFixture.Start(ProgramFixture.LineAndSquare))
			{
				OperationControlPlugin plugin;
				Form form = ShowReadmeExample(program.Host, out plugin);
				DataDisplay first = program.Display;
				CheckBox allocate = Descendants(form).OfType<CheckBox>().Single(c => c.Text == "Allocate Data Display for each test");
				Assert.True(!allocate.Checked && Shown(allocate, form));
				allocate.Checked = true;

				Assert.True(program.Host.SuiteControl.DynamicAllocation);
				program.Measure(Path.Combine(program.Folder, "result1.csv"));
				Assert.NotSame(first, program.Display);
				Assert.Contains(program.Display, program.Host.Pool.Displays);
				form.Close();
			}
		}

		/// <summary>
		/// The code of the README section "Embedding the operation control pane and the allocation
		/// check box", as written there; the form keeps the pane in its Tag for the tests.
		/// </summary>
		private static Form ShowReadmeExample(DataDisplayHost host, out OperationControlPlugin shownPlugin)
		{
			OperationControlPlugin plugin = new OperationControlPlugin();
			IObjectGuiMediator pane = new OperationControlEditorProvider().Create(plugin);
			DataDisplayAllocationUI allocation = new DataDisplayAllocationUI();
			DataDisplayAllocationCoordinator allocating = new DataDisplayAllocationCoordinator(host.SuiteControl, allocation);

			Form form = new Form();
			allocation.Dock = DockStyle.Top;
			pane.Gui.Dock = DockStyle.Fill;
			form.Controls.AddRange(new Control[] { pane.Gui, allocation });
			form.FormClosed += delegate { allocating.Dispose(); pane.Dispose(); };
			form.Show(host);

			form.Tag = pane;
			shownPlugin = plugin;
			ProgramFixture.Pump(50);
			return form;
		}

		/// <summary>Whether the graph's plane draws its grid, as the last applied preferences say.</summary>
		private static bool GridDrawn(ProgramFixture program)
		{
			GraphPlane plane = ProgramFixture.Field<GraphPlane>(program.Graph, "plane");
			return ProgramFixture.Field<GraphPreferenceSnapshot>(plane, "preferenceSnapshot").GridVisible;
		}

		/// <summary>The minimum and maximum fields of the first Y axis of the display setup.</summary>
		private static TextBoxNumericField[] Limits(DisplaySetupDialog dialog)
		{
			return Descendants(dialog.GraphPane.YAxis_Editors[0].Control).OfType<TextBoxNumericField>().ToArray();
		}

		/// <summary>Whether the control is visible in the client area of the form.</summary>
		private static bool Shown(Control control, Form form)
		{
			return control.Visible && ScreenBounds(form).Contains(ScreenBounds(control));
		}

		private static Rectangle ScreenBounds(Control control)
		{
			return control.RectangleToScreen(control.ClientRectangle);
		}

		private static void ChooseInHost(ProgramFixture program, params string[] path)
		{
			Menu menu = program.Host.Menu;
			MenuItem item = null;
			foreach (string text in path)
			{
				item = menu.MenuItems.Cast<MenuItem>().Single(m => m.Text.Replace("&", string.Empty) == text);
				menu = item;
			}
			item.PerformClick();
			ProgramFixture.Pump(50);
		}

		private static IEnumerable<Control> Descendants(Control root)
		{
			foreach (Control child in root.Controls)
			{
				yield return child;
				foreach (Control grandchild in Descendants(child))
				{
					yield return grandchild;
				}
			}
		}

		private static T Find<T>(Control root, string text) where T : Control
		{
			return Descendants(root).OfType<T>().Single(c => c.Text == text);
		}

		/// <summary>A click as the user's: through the control's own click handling.</summary>
		private static void Click(Control control)
		{
			typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { EventArgs.Empty });
		}

		/// <summary>
		/// Works the modal dialogs a command shows while it waits: a timer on the UI thread starts each
		/// step, in order, once a form it is for is open. A failure in a step closes that form and is
		/// thrown by AssertDone.
		/// </summary>
		private sealed class DialogScript : IDisposable
		{
			private readonly Timer timer = new Timer();
			private readonly Queue<KeyValuePair<Func<Form, bool>, Action<Form>>> steps = new Queue<KeyValuePair<Func<Form, bool>, Action<Form>>>();
			private Exception failure;

			public DialogScript()
			{
				this.timer.Interval = 50;
				this.timer.Tick += this.Timer_Tick;
				this.timer.Start();
			}

			/// <summary>Works the next dialog of type T.</summary>
			public DialogScript Then<T>(Action<T> work) where T : Form
			{
				this.steps.Enqueue(new KeyValuePair<Func<Form, bool>, Action<Form>>(f => f is T, f => work((T)f)));
				return this;
			}

			/// <summary>Presses the button of the next message box, keeping its text in told.</summary>
			public DialogScript Answer(string button, List<string> told = null)
			{
				this.steps.Enqueue(new KeyValuePair<Func<Form, bool>, Action<Form>>(
					f => f.GetType().Name == "MessageBoxForm",
					f =>
					{
						if (told != null) told.Add(ProgramFixture.Field<string>(f, "msgbox_text"));
						f.Controls.OfType<Button>().Single(b => b.Text == button).PerformClick();
					}));
				return this;
			}

			public void AssertDone()
			{
				if (this.failure != null) throw new Xunit.Sdk.XunitException("A dialog step failed: " + this.failure);
				Assert.True(this.steps.Count == 0, this.steps.Count + " dialog steps did not run");
			}

			private void Timer_Tick(object sender, EventArgs e)
			{
				if (this.steps.Count == 0) return;
				KeyValuePair<Func<Form, bool>, Action<Form>> step = this.steps.Peek();
				Form form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && step.Key(f));
				if (form == null) return;
				// Taken off first, and run after the tick: the step may open the next dialog, whose
				// step then runs on a later tick while it waits.
				this.steps.Dequeue();
				form.BeginInvoke(new MethodInvoker(delegate
				{
					try
					{
						step.Value(form);
					}
					catch (Exception exception)
					{
						this.failure = this.failure ?? exception;
						form.Close();
					}
				}));
			}

			public void Dispose()
			{
				this.timer.Dispose();
			}
		}
	}
}

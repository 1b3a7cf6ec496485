/*
 * Checks the display's windows and main menu by building them. Controls and dialogs are shown so
 * their resources load, two dialogs also have their layout walked, and message texts are fetched
 * from named resource sets. The menu tests open a DataDisplay, reach an item through FindMenuItem
 * by its texts, click it and read the effect from the display or its body's control tree.
 */
using System;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using Xunit;

namespace Agilent.BELDEREX.Analysis.Operation.Tests
{
	public class DataDisplayFormTests
	{
		/// <summary>
		/// Every class that reads the module's resources is built from them: the images, the two
		/// dialogs laid out by their resources (each control inside its parent), and the texts of
		/// the messages.
		/// </summary>
		[Fact]
		public void FormsAndMessagesFindTheirResources()
		{
			// Disposing the form at the end of the using also disposes the three controls added to
			// it.
			using (Form form = new Form())
			{
				form.Controls.Add(new GraphCanvas());
				form.Controls.Add(new GraphOutputUI());
				form.Controls.Add(new ListOutputUI());
				form.Show();
			}
			foreach (Form dialog in new Form[] { new AnnotationToolDialog(), new PointerToolDialog() })
			{
				using (dialog)
				{
					dialog.Show();
				}
			}
			// Only these two dialogs have their layout checked as well as being shown.
			foreach (Form dialog in new Form[] { new WindowManagerDialog(), new ClosingDisplaySelectorUI() })
			{
				using (dialog)
				{
					dialog.Show();
					AssertInsideParents(dialog);
				}
			}

			string[][] messages = {
				new string[] { "DataDisplay", "InstructionForHandlingDataDisplayTimeout", "ConfirmationForHandlingDataDisplayTimeout" },
				new string[] { "DataDisplayCoordinator", "EditedDataDisplayClosingConfirmation.NlsMessage", "EditedDataDisplayClosingInstruction.NlsMessage" },
				new string[] { "GraphAnalysisCoordinator", "ConfirmationForResetDataDisplayPreferenceToFactoryDefault.NlsMessage", "ConfirmationForResetPreferenceToDefault.NlsMessage", "ConfirmationForSaveAsDefault.NlsMessage" },
			};
			foreach (string[] set in messages)
			{
				// The first entry names the resource set, looked up under DataDisplay's namespace
				// and in its assembly; the rest are keys that must have non-empty text.
				ResourceManager resources = new ResourceManager(typeof(DataDisplay).Namespace + "." + set[0], typeof(DataDisplay).Assembly);
				for (int i = 1; i < set.Length; i++)
				{
					Assert.False(string.IsNullOrEmpty(resources.GetString(set[i])), set[0] + ": " + set[i]);
				}
			}
		}

		[Fact]
		public void MenuItemInvokesItsDispatcherCommand()
		{
			using (DataDisplay display = new DataDisplay())
			{
				FindMenuItem(display.Form, "View", "Display Mode", "Append").PerformClick();
				Assert.Equal(DataDisplayMode.Append, display.DisplayMode);

				FindMenuItem(display.Form, "View", "Display Mode", "Overwrite").PerformClick();
				Assert.Equal(DataDisplayMode.Overwrite, display.DisplayMode);
			}
		}

		[Fact]
		public void PaneToggleHidesAndShowsThePane()
		{
			using (DataDisplay display = new DataDisplay())
			{
				DataDisplayUI body = display.Coordinator.UI;
				MenuItem listItem = FindMenuItem(display.Form, "View", "List");
				Assert.True(IsShown(body.ListUI, body));

				listItem.PerformClick();
				// One click on the List item hides the list, while the graph stays.
				Assert.False(IsShown(body.ListUI, body));
				Assert.True(IsShown(body.GraphUI, body));

				listItem.PerformClick();
				Assert.True(IsShown(body.ListUI, body));
			}
		}

		private static MenuItem FindMenuItem(Form form, params string[] path)
		{
			Menu menu = form.Menu;
			MenuItem found = null;
			foreach (string text in path)
			{
				found = null;
				foreach (MenuItem item in menu.MenuItems)
				{
					// Ampersands are mnemonic markers, so "&View" matches "View".
					if (item.Text.Replace("&", "") == text)
					{
						found = item;
						break;
					}
				}
				// Fails, naming the first text of the path that has no item.
				Assert.True(found != null, "menu item " + text);
				// A MenuItem is itself a Menu, so the item found becomes the menu searched for the
				// next text.
				menu = found;
			}
			return found;
		}

		private static bool IsShown(Control pane, Control root)
		{
			// A pane counts as shown while its Parent chain reaches root; Visible is not
			// consulted.
			for (Control c = pane; c != null; c = c.Parent)
			{
				if (c == root)
				{
					return true;
				}
			}
			return false;
		}

		private static void AssertInsideParents(Control parent)
		{
			// The area starts at the origin because each child's Bounds are in the parent's client
			// coordinates.
			Rectangle area = new Rectangle(Point.Empty, parent.ClientSize);
			foreach (Control child in parent.Controls)
			{
				Assert.True(child.Width > 0 && child.Height > 0, child.Name + " has no size");
				// Contains needs the whole child rectangle inside, not just an overlap.
				Assert.True(area.Contains(child.Bounds), child.Name + " " + child.Bounds + " lies outside " + parent.Name + " " + area);
				AssertInsideParents(child);
			}
		}
	}
}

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
				ResourceManager resources = new ResourceManager(typeof(DataDisplay).Namespace + "." + set[0], typeof(DataDisplay).Assembly);
				for (int i = 1; i < set.Length; i++)
				{
					Assert.False(string.IsNullOrEmpty(resources.GetString(set[i])), set[0] + ": " + set[i]);
				}
			}
		}

		[Fact]
		public void PaneToggleHidesAndShowsThePane()
		{
			using (DataDisplay display = new DataDisplay())
			{
				DataDisplayUI body = display.Coordinator.UI;
				MenuItem listItem = ProgramFixture.MenuItem(display.Form.Menu, "View", "List");
				Assert.True(body.Contains(body.ListUI));

				listItem.PerformClick();
				Assert.False(body.Contains(body.ListUI));
				Assert.True(body.Contains(body.GraphUI));

				listItem.PerformClick();
				Assert.True(body.Contains(body.ListUI));
			}
		}

		private static void AssertInsideParents(Control parent)
		{
			Rectangle area = new Rectangle(Point.Empty, parent.ClientSize);
			foreach (Control child in parent.Controls)
			{
				Assert.True(child.Width > 0 && child.Height > 0, child.Name + " has no size");
				Assert.True(area.Contains(child.Bounds), child.Name + " " + child.Bounds + " lies outside " + parent.Name + " " + area);
				AssertInsideParents(child);
			}
		}
	}
}

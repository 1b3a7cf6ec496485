using System.Windows.Forms;

namespace Agilent.BELDEREX.GuiModels
{
	/// <summary>
	/// The base form of the program's dialogs: a dialog belongs to the window that opened it, so it
	/// is not shown in the task bar and opens over the middle of its owner.
	/// </summary>
	public class AutoForm : Form
	{
		public AutoForm()
		{
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
		}
	}
}

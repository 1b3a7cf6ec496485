using System;
using System.Windows.Forms;

namespace Agilent.BELDEREX.GuiModels
{
	/// <summary>
	/// The base form of the program's dialogs: a dialog belongs to the window that opened it, so it
	/// is not shown in the task bar and opens over the middle of its owner.
	/// </summary>
	public class AutoForm : Form
	{
		private static readonly bool runningOnMono = (Type.GetType("Mono.Runtime") != null);

		/// <summary>
		/// Set while the form's window is parked where Mono put it when the Owner was set to null.
		/// </summary>
		private bool windowParked;
		private bool beingDisposed;

		public AutoForm()
		{
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
		}

		/// <summary>
		/// Mono takes a form from its owner by taking its parent away, and on X11 that moves the
		/// form's window under a hidden window of its own: a form whose Owner was set to null would
		/// never be seen again, whatever owner it is shown with later. Such a form gets a new
		/// window on the desktop: at once while it is shown, else when it is shown next.
		/// </summary>
		protected override void OnParentChanged(EventArgs e)
		{
			base.OnParentChanged(e);
			if (runningOnMono && this.Parent == null && this.TopLevel && this.IsHandleCreated
				&& !this.RecreatingHandle && !this.beingDisposed && !this.IsDisposed)
			{
				if (this.Visible)
				{
					this.RecreateHandle();
				}
				else
				{
					this.windowParked = true;
				}
			}
		}

		protected override void SetVisibleCore(bool value)
		{
			if (value && this.windowParked)
			{
				this.windowParked = false;
				if (this.IsHandleCreated)
				{
					this.RecreateHandle();
				}
			}
			base.SetVisibleCore(value);
		}

		protected override void Dispose(bool disposing)
		{
			// Form.Dispose takes the owner away first; that needs no new window.
			this.beingDisposed = true;
			base.Dispose(disposing);
		}
	}
}

using System;
using System.Windows.Forms;

namespace Agilent.BELDEREX.GuiModels
{
	/// <summary>
	/// Shows the message of an exception in a message box. With an owner the box belongs to the
	/// owner's form and is shown on the owner's thread, so that a worker thread may notify too.
	/// </summary>
	public class DefaultMessenger : IMessenger
	{
		private readonly Control owner;
		private readonly bool waiting;

		/// <summary>A messenger without owner: the box is shown on the calling thread.</summary>
		public DefaultMessenger()
			: this(null, true)
		{
		}

		/// <param name="owner">The control whose form owns the box; null: none.</param>
		/// <param name="waiting">
		/// Whether a notification from another thread than the owner's waits until the user has
		/// closed the box; otherwise it is queued to the owner's thread and returns at once.
		/// </param>
		public DefaultMessenger(Control owner, bool waiting)
		{
			this.owner = owner;
			this.waiting = waiting;
		}

		public void Notify(Exception exception)
		{
			if (exception == null)
			{
				throw new ArgumentNullException("exception");
			}
			if (this.owner != null && !this.owner.IsDisposed && this.owner.IsHandleCreated && this.owner.InvokeRequired)
			{
				Action<Exception> show = this.Show;
				if (this.waiting)
				{
					this.owner.Invoke(show, exception);
				}
				else
				{
					this.owner.BeginInvoke(show, exception);
				}
				return;
			}
			this.Show(exception);
		}

		private void Show(Exception exception)
		{
			Form form = (this.owner != null && !this.owner.IsDisposed) ? this.owner.FindForm() : null;
			string caption = form != null ? form.Text : string.Empty;
			if (form != null && form.Visible)
			{
				MessageBox.Show(form, exception.Message, caption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
			else
			{
				MessageBox.Show(exception.Message, caption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
		}
	}
}

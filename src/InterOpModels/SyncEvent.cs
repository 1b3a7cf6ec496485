using System;
using System.Threading;

namespace Agilent.BELDEREX.InterOpModels
{
	/// <summary>
	/// Turns a signal that another party sets (for example a suite when its auto-analysis has
	/// completed) into the <see cref="Asserted"/> event. Each time the signal is set, Asserted is
	/// raised on a worker thread, and then the syncer is set, so that the signalling party can wait
	/// until the listeners have handled it.
	/// </summary>
	public class SyncEvent : IDisposable
	{
		private readonly EventWaitHandle syncer;
		private RegisteredWaitHandle registration;

		public event EventHandler Asserted;

		public SyncEvent(WaitHandle signal, EventWaitHandle syncer)
		{
			this.syncer = syncer;
			this.registration = ThreadPool.RegisterWaitForSingleObject(signal, this.Signalled, null, Timeout.Infinite, false);
		}

		private void Signalled(object state, bool timedOut)
		{
			try
			{
				EventHandler handler = this.Asserted;
				if (handler != null)
				{
					handler(this, EventArgs.Empty);
				}
			}
			finally
			{
				if (this.syncer != null)
				{
					this.syncer.Set();
				}
			}
		}

		/// <summary>Stops listening to the signal.</summary>
		public void Dispose()
		{
			RegisteredWaitHandle r = this.registration;
			this.registration = null;
			if (r != null)
			{
				r.Unregister(null);
			}
		}
	}
}

using System;

namespace Agilent.BELDEREX.GuiModels.Composition
{
	/// <summary>
	/// The base of the proxies that a parameter editor binds to. Disposing one tells the editors
	/// bound to it (<see cref="Disposed"/>) to let it go.
	/// </summary>
	public abstract class ParamProxy : IDisposable
	{
		private bool disposed;

		protected ParamProxy()
		{
		}

		/// <summary>Raised once, when the proxy is disposed.</summary>
		public event EventHandler Disposed;

		public void Dispose()
		{
			if (this.disposed)
			{
				return;
			}
			this.disposed = true;
			this.Dispose(true);
			EventHandler handler = this.Disposed;
			this.Disposed = null;
			if (handler != null)
			{
				handler(this, EventArgs.Empty);
			}
		}

		/// <summary>Releases what the proxy holds; the base holds nothing.</summary>
		protected virtual void Dispose(bool disposing)
		{
		}
	}
}

using System;

namespace Agilent.BELDEREX.InterOpModels
{
	/// <summary>
	/// Base class of objects that keep one referable object referenced while they use it. The held
	/// object is released once: when it is renewed away or when the holder is disposed.
	/// </summary>
	public abstract class SingleAutoRefHolder : IDisposable
	{
		private IAutoReferable target;
		private bool disposed;

		protected SingleAutoRefHolder()
		{
		}

		protected SingleAutoRefHolder(IAutoReferable target)
		{
			this.RenewAutoRef(target);
		}

		/// <summary>Releases the held object and holds <paramref name="target"/> instead (null: nothing).</summary>
		public void RenewAutoRef(IAutoReferable target)
		{
			if (target != null)
			{
				target.AddRef();
			}
			IAutoReferable old = this.target;
			this.target = target;
			if (old != null)
			{
				old.Release();
			}
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (this.disposed) return;
			this.disposed = true;
			this.RenewAutoRef(null);
		}
	}
}

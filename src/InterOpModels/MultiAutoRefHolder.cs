using System;
using System.Collections.Generic;

namespace Agilent.BELDEREX.InterOpModels
{
	/// <summary>
	/// Base class of objects that keep several referable objects referenced while they use them.
	/// Every object added is released once: when it is removed, renewed away or when the holder is
	/// disposed. The same object may be held more than once; each hold is released by itself.
	/// </summary>
	public abstract class MultiAutoRefHolder : IDisposable
	{
		private readonly List<IAutoReferable> refs = new List<IAutoReferable>();
		private bool disposed;

		protected MultiAutoRefHolder()
		{
		}

		/// <summary>Holds the given objects from the start.</summary>
		protected MultiAutoRefHolder(params IAutoReferable[] targets)
		{
			this.RenewAutoRefs(targets);
		}

		/// <summary>Holds one more reference to <paramref name="target"/>; null is ignored.</summary>
		public void AddAutoRef(IAutoReferable target)
		{
			if (target == null) return;
			lock (this.refs)
			{
				target.AddRef();
				this.refs.Add(target);
			}
		}

		/// <summary>Releases one hold of <paramref name="target"/>, if it is held; null is ignored.</summary>
		public void RemoveAutoRef(IAutoReferable target)
		{
			if (target == null) return;
			lock (this.refs)
			{
				if (this.refs.Remove(target))
				{
					target.Release();
				}
			}
		}

		/// <summary>
		/// Releases everything held and holds the given objects instead (null or none: nothing).
		/// Every object given must be referable; null items are ignored.
		/// </summary>
		public void RenewAutoRefs(params object[] targets)
		{
			lock (this.refs)
			{
				IAutoReferable[] old = this.refs.ToArray();
				this.refs.Clear();
				if (targets != null)
				{
					foreach (object target in targets)
					{
						this.AddAutoRef((IAutoReferable)target);
					}
				}
				foreach (IAutoReferable target in old)
				{
					target.Release();
				}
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
			this.RenewAutoRefs();
		}
	}
}

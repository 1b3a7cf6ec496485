using System;

namespace Agilent.BELDEREX.InterOpModels
{
	/// <summary>
	/// Keeps one object referenced for the life of a <c>using</c> block: AddRef on construction,
	/// Release on Dispose. A null target is allowed and ignored.
	/// </summary>
	public class AutoRef : IDisposable
	{
		private IAutoReferable target;

		public AutoRef(IAutoReferable target)
		{
			this.target = target;
			if (target != null)
			{
				target.AddRef();
			}
		}

		public void Dispose()
		{
			// Released once only, however often Dispose is called.
			IAutoReferable released = this.target;
			this.target = null;
			if (released != null)
			{
				released.Release();
			}
		}
	}
}

using System;

namespace Agilent.BELDEREX.InterOpModels
{
	/// <summary>
	/// Keeps a set of objects referenced for the life of a <c>using</c> block.
	/// </summary>
	public class AutoRefBox : IDisposable
	{
		private AutoRef[] refs;

		public AutoRefBox(params IAutoReferable[] targets)
		{
			this.refs = new AutoRef[targets == null ? 0 : targets.Length];
			for (int i = 0; i < this.refs.Length; i++)
			{
				this.refs[i] = new AutoRef(targets[i]);
			}
		}

		public void Dispose()
		{
			foreach (AutoRef r in this.refs)
			{
				r.Dispose();
			}
		}
	}
}

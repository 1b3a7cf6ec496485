using System.Threading;

namespace Agilent.BELDEREX.InterOpModels
{
	/// <summary>
	/// Base class of the program's referable objects: counts the users that keep it.
	/// </summary>
	public abstract class AutoReferable : IAutoReferable
	{
		private int referenceCount;

		/// <summary>The number of users that keep this object now.</summary>
		public int ReferenceCount
		{
			get { return this.referenceCount; }
		}

		public void AddRef()
		{
			Interlocked.Increment(ref this.referenceCount);
		}

		public void Release()
		{
			Interlocked.Decrement(ref this.referenceCount);
		}
	}
}

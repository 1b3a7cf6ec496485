namespace Agilent.BELDEREX.InterOpModels
{
	/// <summary>
	/// An object whose users announce how long they keep it: every AddRef is matched by one Release.
	/// Suites, setups, axes and the other objects the display holds implement it, so that the
	/// holders below can keep them referenced while a display uses them.
	/// </summary>
	public interface IAutoReferable
	{
		/// <summary>Announces one more user of this object.</summary>
		void AddRef();
		/// <summary>Announces that one user no longer uses this object.</summary>
		void Release();
	}
}

namespace Agilent.BELDEREX.GuiModels
{
	/// <summary>What the owner of a proxy does to it.</summary>
	public interface IStringProxyManip
	{
		/// <summary>Tells the proxy that the value changed behind it: it raises ValueChanged.</summary>
		void AssertValueChange();
	}
}

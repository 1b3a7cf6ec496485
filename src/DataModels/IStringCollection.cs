namespace Agilent.BELDEREX.DataModels
{
	/// <summary>An indexed collection of strings.</summary>
	public interface IStringCollection
	{
		int Count { get; }
		string this[int index] { get; set; }
	}
}

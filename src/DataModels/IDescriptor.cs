namespace Agilent.BELDEREX.DataModels
{
	/// <summary>Names a quantity: its name and its unit.</summary>
	public interface IDescriptor
	{
		string Name { get; }
		PhysicalUnit Unit { get; }
	}
}

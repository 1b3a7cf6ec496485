namespace Agilent.BELDEREX.DataModels
{
	/// <summary>An ordered set of datum descriptors, such as the columns of a data stream.</summary>
	public interface IDatumDescriptorSet : IDescriptorSet
	{
		new IDatumDescriptor this[int index] { get; }
	}
}

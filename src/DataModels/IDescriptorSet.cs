namespace Agilent.BELDEREX.DataModels
{
	/// <summary>An ordered set of descriptors, looked up by name.</summary>
	public interface IDescriptorSet
	{
		int Count { get; }
		IDescriptor this[int index] { get; }
		/// <summary>The position of the descriptor with the name of <paramref name="descriptor"/>, or -1.</summary>
		int IndexOf(IDescriptor descriptor);
		bool Contains(IDescriptor descriptor);
	}
}

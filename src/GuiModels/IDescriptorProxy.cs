using Agilent.BELDEREX.DataModels;

namespace Agilent.BELDEREX.GuiModels
{
	/// <summary>A value chosen out of a set of descriptors, shown by the descriptor's name.</summary>
	public interface IDescriptorProxy : IStringProxy
	{
		IDescriptor Value { get; }
	}
}

using Agilent.BELDEREX.InterOpModels;

namespace Agilent.BELDEREX.Analysis.Methods.ServiceInterface
{
	/// <summary>The Y axes of a graph.</summary>
	public interface IAxisSetupCollection : IAutoReferable
	{
		int Count { get; }
		IAxisSetup this[int index] { get; }
		IAxisSetup[] ToArray();
	}
}

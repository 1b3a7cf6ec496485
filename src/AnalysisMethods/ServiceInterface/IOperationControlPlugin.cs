using Agilent.BELDEREX.InterOpModels;

namespace Agilent.BELDEREX.Analysis.Methods.ServiceInterface
{
	/// <summary>The operation of a test sequence that switches the data display on or off.</summary>
	public interface IOperationControlPlugin : IAutoReferable
	{
		/// <summary>True: the operation does nothing, and the data display stays off.</summary>
		bool Nop { get; set; }
	}
}

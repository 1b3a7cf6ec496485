using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;
using Agilent.BELDEREX.InterOpModels;

namespace Agilent.BELDEREX.Analysis.Methods
{
	/// <summary>The operation of a test sequence that switches the data display on; Nop leaves the display off.</summary>
	public class OperationControlPlugin : AutoReferable, IOperationControlPlugin
	{
		private volatile bool nop;

		public bool Nop
		{
			get { return this.nop; }
			set { this.nop = value; }
		}
	}
}

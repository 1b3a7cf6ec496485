/*
 * Declares a parameterless callback for flushing pending output.
 */
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;

namespace Agilent.BELDEREX.Analysis.Operation
{
	public delegate void FlushMethod();
}

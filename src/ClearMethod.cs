/*
 * Declares a callback that clears the contents of a DelegatingListDisplay.
 */
using System.Windows.Forms;

namespace Agilent.BELDEREX.Analysis.Operation
{
	public delegate void ClearMethod(DelegatingListDisplay display);
}

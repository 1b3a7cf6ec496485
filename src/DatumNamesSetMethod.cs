/*
 * Declares a callback that hands an array of datum names to a DelegatingScalarDisplay.
 */
using System.Windows.Forms;

namespace Agilent.BELDEREX.Analysis.Operation
{
	public delegate void DatumNamesSetMethod(DelegatingScalarDisplay display,
										 string[] names);
}

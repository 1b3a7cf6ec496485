/*
 * Chooses whether new data replaces the displayed data or is added after it.
 */
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;

namespace Agilent.BELDEREX.Analysis.Operation
{
    public enum DataDisplayMode
    {
		Overwrite,
        Append
    }
}

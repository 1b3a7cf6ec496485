/*
 * Two print scaling choices, AdjustTo and FitToPage, numbered 0 and 1.
 */
namespace Agilent.BELDEREX.Analysis.Operation
{
    public enum PrintScaling
    {
        AdjustTo,
        FitToPage
    }
}

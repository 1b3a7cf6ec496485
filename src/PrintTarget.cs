/*
 * Print target choice, with CurrentOnly as 0 and All as 1.
 */
namespace Agilent.BELDEREX.Analysis.Operation {
    public enum PrintTarget {
        CurrentOnly,
        All
    }
}

/*
 * Axis group values with explicit integers: primary 1, secondary 2.
 */
namespace Agilent.BELDEREX.Analysis.Operation {
    public enum XlAxisGroup {
        xlPrimary = 1,
        xlSecondary = 2
    }
}

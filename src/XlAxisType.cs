/*
 * Axis type values, explicitly numbered 1 to 3.
 */
namespace Agilent.BELDEREX.Analysis.Operation {
    public enum XlAxisType {
        xlCategory = 1,
        xlValue = 2,
        xlSeriesAxis = 3
    }
}

/*
 * Linear or logarithmic axis scale, each with an explicit negative value.
 */
namespace Agilent.BELDEREX.Analysis.Operation {
    public enum XlScaleType {
        xlScaleLinear = -4132,
        xlScaleLogarithmic = -4133
    }
}

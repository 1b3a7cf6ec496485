/*
 * Two chart element positions, both with explicit negative integer values.
 */
namespace Agilent.BELDEREX.Analysis.Operation {
    public enum XlChartElementPosition {
        xlChartElementPositionAutomatic = -4105,
        xlChartElementPositionCustom = -4114
    }
}

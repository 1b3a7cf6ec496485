/*
 * Scatter chart types with explicit values; the line variants are 74 and 75.
 */
namespace Agilent.BELDEREX.Analysis.Operation {
    public enum XlChartType {
        xlXYScatter = -4169,
        // combinations
        xlXYScatterLines = 74,
        xlXYScatterLinesNoMarkers = 75
    }
}

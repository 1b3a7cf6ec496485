/*
 * Legend positions with explicit values; only Corner is positive, and the default value 0 names no
 * member.
 */
namespace Agilent.BELDEREX.Analysis.Operation {
    public enum XlLegendPosition {
        xlLegendPositionBottom = -4107,
        xlLegendPositionCorner = 2,
        xlLegendPositionCustom = -4161,
        
        xlLegendPositionLeft = -4131,
        xlLegendPositionRight = -4152,
        xlLegendPositionTop = -4160
    }
}

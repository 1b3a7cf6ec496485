namespace Agilent.BELDEREX.Analysis.Operation {
    /// <summary>
    /// NextToAxis is 4; the other placements are negative spreadsheet constants.
    /// </summary>
    public enum XlTickLabelPosition {
        xlTickLabelPositionNextToAxis = 4,
        xlTickLabelPositionHigh = -4127,
        xlTickLabelPositionLow = -4134,
        xlTickLabelPositionNone = -4142
    }
}

namespace Agilent.BELDEREX.Analysis.Operation {
    /// <summary>
    /// Horizontal alignments of cell contents passed to the spreadsheet.
    /// </summary>
    public enum XlHAlign {
        xlHAlignCenter = -4108
    }
}

namespace Agilent.BELDEREX.Analysis.Operation {
    /// <summary>
    /// Workbook save formats passed to the spreadsheet; only these are defined.
    /// </summary>
    public enum XlFileFormat {
        xlWorkbookNormal = -4143,
        xlWorkbookDefault = 51,
        xlOpenXMLWorkbook = 51
    }
}

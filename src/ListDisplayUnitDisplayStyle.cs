namespace Agilent.BELDEREX.Analysis.Operation
{
    /// <summary>
    /// Defines unit display style in the lists.
    /// </summary>
    public enum ListDisplayUnitDisplayStyle
    {
        /// <summary>
        /// Unit string displayed in each cell of the table.
        /// </summary>
        OnCell,
        
        /// <summary>
        /// Unit string displayed in header row.
        /// </summary>
        OnHeader,

        /// <summary>
        /// No unit string displayed.
        /// </summary>
        No,

        // Other names the callers use for the styles above.
        Physical = OnCell,
        Value = OnCell,
        Unit = OnHeader,
    }
}

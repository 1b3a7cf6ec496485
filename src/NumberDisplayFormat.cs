namespace Agilent.BELDEREX.Analysis.Operation
{
    /// <summary>
    /// Defines number display style in the lists.
    /// </summary>
    public enum NumberDisplayFormat
    {
        /// <summary>
        /// Numbers shown in engineering format.
        /// </summary>
        EngineeringFormat,
        /// <summary>
        /// Numbers shown in scientific notation.
        /// </summary>
        ScientificNotation,
    }
}

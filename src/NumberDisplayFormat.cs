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

        // Other names the callers use for the same two formats.
        Engineering = EngineeringFormat,
        EngineeringSignificantDigit = EngineeringFormat,
        Fixed = EngineeringFormat,
        Normal = EngineeringFormat,
        SiUnit = EngineeringFormat,
        CurrentUnit = EngineeringFormat,
        FloatingPoint = EngineeringFormat,
        Scientific = ScientificNotation,
        Exponential = ScientificNotation,
    }
}

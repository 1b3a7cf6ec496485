using System;
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;
using Agilent.BELDEREX.DataModels;
using Agilent.BELDEREX.Nls;

namespace Agilent.BELDEREX.Analysis.Operation
{
    /// <summary>
    /// Utility functions
    /// </summary>
    public class Utility
    {
        /// <summary>
        /// number of digits used for auto-calculation
        /// </summary>
        private const int fallbackSignificantDigits = 10;

        /// <summary>
        /// Convert value into string with unit prefix.
        /// </summary>
        /// <param name="value">Value to convert.</param>
        /// <returns>String representation of the value with 3-digit precision.</returns>
        public static string GetValueString(IQualifiedDouble value)
        {
            //No unit specified
            return GetValueString(value, PhysicalUnit.None);
        }

        /// <summary>
        /// Convert value into string with unit prefix.
        /// </summary>
        /// <param name="value">Value to convert.</param>
        /// <param name="unit">Unit of the value.</param>
        /// <returns>String representation of the value with 3-digit precision.</returns>
        public static string GetValueString(IQualifiedDouble value, PhysicalUnit unit)
        {
            // A null value yields an empty string rather than throwing, so callers can bind
            // missing cells directly.
            if (value == null)
            {
                return String.Empty;
            }

            string result;

            //Exclude unit if dimension is empty
            if (unit == null || unit.ToString().Equals(String.Empty))
            {
                // With no unit, the value's own ToString is used and no unit prefix is applied.
                result = value.ToString();
            }
            else
            {
                // With a unit, the prefix converter scales the value, and the unit symbol is
                // appended after the prefix.
                result = UnitPrefixConverter.ConvertToString(value);

                //No unit for INVALID
                if (value.Validity.Valid)
                {
                    // An invalid value gets no unit, so invalid readings never show a unit next to
                    // them.
                    result += unit.ToString();
                }
            }

            return result;
        }

        /// <summary>
        /// Convert value into string.
        /// </summary>
        /// <param name="value">Value to convert.</param>
        /// <param name="unit">Unit of the value.</param>
        /// <param name="unitSuffix">
        /// Add unit suffix or not. If true, unit is added. If false, unit is not added.
        /// </param>
        /// <param name="numberFormat">Number format.</param>
        /// <returns>String representation of the value with sufficient precision.</returns>
        public static string GetValueString(IQualifiedDouble value, PhysicalUnit unit,
            bool unitSuffix, NumberDisplayFormat numberFormat)
        {
            if (value != null)
            {
                PhysicalUnit unitToAdd;
                // The unit is swapped for PhysicalUnit.None rather than null, so both formatters
                // can call ToString on it unconditionally.
                unitToAdd = unitSuffix ? unit : PhysicalUnit.None;

                // Every format other than Engineering falls through to scientific notation.
                if (!numberFormat.Equals(NumberDisplayFormat.Engineering))
                {
                    // Digits are adjusted first, so a value carrying int.MaxValue significant
                    // digits is printed with at most the fallback count.
                    return ToScientificFormat(AdjustSignificantDigits(value), unitToAdd);

                }
                else
                {
                    return ToEngineeringFormat(AdjustSignificantDigits(value), unitToAdd);
                }
            }
            else
            {
                return String.Empty;
            }
        }

        /// <summary>
        /// Convert double value into string with decimal notation.
        /// Usually used for converting the value of Marker/DrawableCell/Label).
        /// </summary>
        /// <param name="value">Value to convert.</param>
        /// <param name="digits">Significant digits.</param>
        /// <param name="unit">Unit of the value.</param>
        /// <returns>String expression.</returns>
        public static string GetFixedValueString(double value, int digits, PhysicalUnit unit)
        {
            // The raw double is wrapped so it goes through the same path as a qualified value.
            return GetFixedValueString(new QualifiedDouble(value), digits, unit);
        }

        /// <summary>
        /// Convert value into string with decimal notation.
        /// Usually used for converting the value of DrawableCell/Label.
        /// </summary>
        /// <param name="value">Value to convert (Typed to IQualfieidDouble).</param>
        /// <param name="digits">Significant digits.</param>
        /// <param name="unit">Unit of the value.</param>
        /// <returns>String expression.</returns>
        public static string GetFixedValueString(IQualifiedDouble value, int digits, PhysicalUnit unit)
        {
            //Null value, return empty string
            if (value == null)
            {
                return string.Empty;
            }

            //Fix significantDigits to the specified value
            QualifiedDouble fixedValue = new QualifiedDouble(value.Value, digits, 0, new ValidValidityQualifier());

            // The rebuilt value is always marked valid, so GetValueString appends the unit
            // whenever a non-empty unit is given.
            return GetValueString(fixedValue, unit);
        }

        /// <summary>
        /// Convert value into string with unit prefix. (e.g. 123.45k)
        /// </summary>
        /// <param name="value">Value to convert.</param>
        /// <param name="unit">Unit of the value.</param>
        /// <returns>Engineering notation string representation of the value.</returns>
        private static string ToEngineeringFormat(IQualifiedDouble value, PhysicalUnit unit)
        {
            // No separator is placed between the prefixed number and the unit, for example
            // "123.45k" plus "V" gives "123.45kV".
            return UnitPrefixConverter.ConvertToEngineeringString(value) + unit.ToString();
        }

        /// <summary>
        /// Convert value into string with scientific notation. (e.g. 1.2345E-3)
        /// </summary>
        /// <param name="value">Value to convert.</param>
        /// <param name="unit">Unit of the value.</param>
        /// <returns>Scientific notation string representation of the value.</returns>
        private static string ToScientificFormat(IQualifiedDouble value, PhysicalUnit unit)
        {
            // Unlike the engineering form, a space separates number and unit, so with
            // PhysicalUnit.None the result may end in a trailing space.
            return DecimalConverter.ConvertToScientificString(value.Value, value.SignificantDigits, value.Resolution) + " " + unit.ToString();
        }

        /// <summary>
        /// Adjust the number of significant digits of value.
        /// Vector Analysis Solution may get the value with fractional part of 16 digits.
        /// This function shortens the number of digits by the fallback calculation if needed.
        /// </summary>
        /// <param name="x">Value to adjust.</param>
        /// <returns>Resolution adjusted value.</returns>
        private static IQualifiedDouble AdjustSignificantDigits(IQualifiedDouble x)
        {
            // int.MaxValue is treated as "digits not limited"; any other count, however large, is
            // kept as is.
            if (x.SignificantDigits != int.MaxValue)
            {
                return x;
            }

            // For example, a value with int.MaxValue digits comes back as a copy limited to 10
            // significant digits.
            return CreateQualifiedDouble(x, fallbackSignificantDigits);
        }

        /// <summary>
        /// Create QualifiedDouble with a new significantDigits.
        /// </summary>
        /// <param name="x">Original value.</param>
        /// <param name="significantDigits">digits to set.</param>
        /// <returns>New value.</returns>
        private static QualifiedDouble CreateQualifiedDouble(IQualifiedDouble x, int significantDigits)
        {
            // The input is copied rather than changed, so the caller's value keeps its own digit
            // count.
            QualifiedDouble d = new QualifiedDouble(x) { SignificantDigits = significantDigits };
            return d;
        }
    }
}

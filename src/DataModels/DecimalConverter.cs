using System;
using System.Globalization;

namespace Agilent.BELDEREX.DataModels
{
	/// <summary>Rounding to significant digits and scientific notation.</summary>
	public static class DecimalConverter
	{
		/// <summary>The digits a double holds reliably; more are not shown.</summary>
		public const int MaxDigits = 15;

		/// <summary>The decimal exponent of <paramref name="value"/>: 3 for 1234, -3 for 0.0012.</summary>
		public static int ExponentOf(double value)
		{
			if (value == 0 || double.IsNaN(value) || double.IsInfinity(value)) return 0;
			// A small guard keeps exact powers of ten (0.001) from falling one decade low.
			return (int)Math.Floor(Math.Log10(Math.Abs(value)) + 1e-12);
		}

		/// <summary>The number of decimals a value of the given resolution needs: 2 for 0.01 or 0.05, 0 for 1 or 10.</summary>
		public static int DecimalsOf(double resolution)
		{
			if (!(resolution > 0) || double.IsInfinity(resolution)) return 0;
			return Math.Max(0, -ExponentOf(resolution));
		}

		/// <summary>Rounds <paramref name="value"/> to <paramref name="significantDigits"/> significant digits.</summary>
		public static double Round(double value, int significantDigits)
		{
			if (value == 0 || double.IsNaN(value) || double.IsInfinity(value) || significantDigits >= MaxDigits) return value;
			int shift = Math.Max(1, significantDigits) - 1 - ExponentOf(value);
			// Multiplying and dividing by an exact power of ten keeps the result as close as a
			// double can be to the decimal value.
			if (shift >= 0)
			{
				double scale = Math.Pow(10, shift);
				return Math.Round(value * scale, MidpointRounding.AwayFromZero) / scale;
			}
			else
			{
				double scale = Math.Pow(10, -shift);
				return Math.Round(value / scale, MidpointRounding.AwayFromZero) * scale;
			}
		}

		/// <summary>
		/// <paramref name="value"/> in scientific notation, such as 1.2345E-3: with
		/// <paramref name="significantDigits"/> digits if they are limited, else as many as
		/// <paramref name="resolution"/> calls for, else up to <see cref="MaxDigits"/>. Trailing
		/// zeros of the mantissa are dropped.
		/// </summary>
		public static string ConvertToScientificString(double value, int significantDigits, double resolution)
		{
			if (double.IsNaN(value) || double.IsInfinity(value))
			{
				return value.ToString(CultureInfo.InvariantCulture);
			}
			int digits = significantDigits;
			if (digits <= 0 || digits >= MaxDigits)
			{
				digits = resolution > 0 && value != 0
					? Math.Max(1, ExponentOf(value) - ExponentOf(resolution) + 1)
					: MaxDigits;
			}
			digits = Math.Min(digits, MaxDigits);
			double rounded = Round(value, digits);
			int exponent = ExponentOf(rounded);
			double mantissa = rounded / Math.Pow(10, exponent);
			string text = mantissa.ToString("F" + (digits - 1), CultureInfo.InvariantCulture);
			if (text.Contains("."))
			{
				text = text.TrimEnd('0').TrimEnd('.');
			}
			return text + "E" + exponent.ToString(CultureInfo.InvariantCulture);
		}
	}
}

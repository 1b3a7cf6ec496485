using System;
using System.Globalization;

namespace Agilent.BELDEREX.DataModels
{
	/// <summary>
	/// Engineering notation: a number between 1 and 1000 followed by a unit prefix, such as 1.5m
	/// or 123.45k.
	/// </summary>
	public static class UnitPrefixConverter
	{
		private const string prefixes = "yzafpnum kMGTPEZY";
		private const int unitIndex = 8;

		/// <summary>
		/// <paramref name="value"/> with a unit prefix, its decimals given by its resolution if it
		/// has one (trailing zeros kept, so that values of one resolution line up), else by its
		/// significant digits.
		/// </summary>
		public static string ConvertToString(IQualifiedDouble value)
		{
			if (value.Resolution > 0 && !double.IsNaN(value.Value) && !double.IsInfinity(value.Value))
			{
				int exponent = PrefixExponentOf(value.Value != 0 ? value.Value : value.Resolution);
				double scale = Math.Pow(10, exponent);
				int decimals = DecimalConverter.DecimalsOf(value.Resolution / scale);
				double mantissa = Math.Round(value.Value / value.Resolution) * value.Resolution / scale;
				return mantissa.ToString("F" + decimals, CultureInfo.InvariantCulture) + PrefixOf(exponent);
			}
			return ConvertToEngineeringString(value);
		}

		/// <summary>
		/// <paramref name="value"/> with a unit prefix and its significant digits (up to
		/// <see cref="DecimalConverter.MaxDigits"/>); trailing zeros are dropped.
		/// </summary>
		public static string ConvertToEngineeringString(IQualifiedDouble value)
		{
			double x = value.Value;
			if (double.IsNaN(x) || double.IsInfinity(x))
			{
				return x.ToString(CultureInfo.InvariantCulture);
			}
			int digits = value.SignificantDigits > 0 && value.SignificantDigits < DecimalConverter.MaxDigits
				? value.SignificantDigits : DecimalConverter.MaxDigits;
			double rounded = DecimalConverter.Round(x, digits);
			int exponent = PrefixExponentOf(rounded);
			double mantissa = rounded / Math.Pow(10, exponent);
			int decimals = Math.Max(0, digits - 1 - DecimalConverter.ExponentOf(mantissa));
			string text = mantissa.ToString("F" + Math.Min(decimals, DecimalConverter.MaxDigits), CultureInfo.InvariantCulture);
			if (text.Contains("."))
			{
				text = text.TrimEnd('0').TrimEnd('.');
			}
			return text + PrefixOf(exponent);
		}

		/// <summary>The power of ten, a multiple of 3 within the prefixes, that brings <paramref name="value"/> between 1 and 1000.</summary>
		private static int PrefixExponentOf(double value)
		{
			int exponent = (int)Math.Floor(DecimalConverter.ExponentOf(value) / 3.0) * 3;
			return Math.Max(-3 * unitIndex, Math.Min(3 * unitIndex, exponent));
		}

		private static string PrefixOf(int exponent)
		{
			char prefix = prefixes[unitIndex + exponent / 3];
			return prefix == ' ' ? string.Empty : prefix.ToString();
		}
	}
}

/*
 * Holds a double together with its significant digits, resolution and validity, and formats the
 * value as invariant-culture text. The constructor replaces a null validity with a valid
 * qualifier, and Validity has no setter, so it never returns null. Value, Resolution and
 * SignificantDigits stay writable after construction.
 */
using System;
using System.Globalization;

namespace Agilent.BELDEREX.DataModels
{
	/// <summary>Base class of the qualified values.</summary>
	[Serializable]
	public abstract class QualifiedDoubleBase : IQualifiedDouble
	{
		private double value;
		private double resolution;
		private int significantDigits;
		private IValidityQualifier validity;

		protected QualifiedDoubleBase(double value, int significantDigits, double resolution, IValidityQualifier validity)
		{
			this.value = value;
			this.significantDigits = significantDigits;
			this.resolution = resolution;
			// A null qualifier here would otherwise surface from Validity.
			this.validity = validity ?? new ValidValidityQualifier();
		}

		public double Value
		{
			get { return this.value; }
			set { this.value = value; }
		}

		public double Resolution
		{
			get { return this.resolution; }
			set { this.resolution = value; }
		}

		public int SignificantDigits
		{
			get { return this.significantDigits; }
			set { this.significantDigits = value; }
		}

		public IValidityQualifier Validity
		{
			get { return this.validity; }
		}

		/// <summary>
		/// The value in plain decimal text: rounded to its resolution if it has one, else to its
		/// significant digits if they are limited.
		/// </summary>
		public override string ToString()
		{
			// NaN and infinities skip every rounding rule.
			if (double.IsNaN(this.value) || double.IsInfinity(this.value))
			{
				return this.value.ToString(CultureInfo.InvariantCulture);
			}
			// A positive resolution wins over the significant digits; zero or a negative value
			// means none.
			if (this.resolution > 0)
			{
				int decimals = DecimalConverter.DecimalsOf(this.resolution);
				return this.value.ToString("F" + decimals, CultureInfo.InvariantCulture);
			}
			// Unlimited digits, such as int.MaxValue, and any count at or above MaxDigits fall
			// through to the MaxDigits general format.
			if (this.significantDigits > 0 && this.significantDigits < DecimalConverter.MaxDigits)
			{
				return DecimalConverter.Round(this.value, this.significantDigits).ToString("G" + this.significantDigits, CultureInfo.InvariantCulture);
			}
			return this.value.ToString("G" + DecimalConverter.MaxDigits, CultureInfo.InvariantCulture);
		}
	}
}

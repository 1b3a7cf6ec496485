using System;
using System.Globalization;
using Agilent.BELDEREX.DataModels;

namespace Agilent.BELDEREX.GuiModels
{
	/// <summary>
	/// A numeric value, shown with a unit prefix and its unit ("1.5mA"), and parsed from the same
	/// form: a number ("0.0015", "1.5e-3") that may end with a unit prefix (y z a f p n u m k M G
	/// T P E Z Y) and with the unit. Checking the range of the value belongs to the owner's set
	/// method, which throws.
	/// </summary>
	public class NumericProxy : ProxyBase, INumericProxy
	{
		public delegate void SetValueMethod(IQualifiedDouble value);
		public delegate IQualifiedDouble GetValueMethod();
		/// <summary>The values to choose from.</summary>
		public delegate IQualifiedDouble[] EnumeratingMethod();
		/// <summary>The symbol of the value's unit.</summary>
		public delegate string GettingUnitMethod();

		private const string prefixes = "yzafpnum kMGTPEZY";
		private const int unitIndex = 8;

		private readonly SetValueMethod setValue;
		private readonly GetValueMethod getValue;
		private readonly EnumeratingMethod enumerate;
		private readonly GettingUnitMethod gettingUnit;

		/// <param name="setScript">Takes the texts that are not numbers; null: they are refused.</param>
		/// <param name="enumerate">The candidates; null: any value.</param>
		/// <param name="gettingUnit">The unit; null: none.</param>
		public NumericProxy(SetValueMethod setValue, GetValueMethod getValue,
			SetScriptMethod setScript, GetScriptMethod getScript,
			EnumeratingMethod enumerate, GettingUnitMethod gettingUnit)
			: base(setScript, getScript)
		{
			if (setValue == null) throw new ArgumentNullException("setValue");
			if (getValue == null) throw new ArgumentNullException("getValue");
			this.setValue = setValue;
			this.getValue = getValue;
			this.enumerate = enumerate;
			this.gettingUnit = gettingUnit;
		}

		public IQualifiedDouble Value
		{
			get { return this.getValue(); }
		}

		public string Unit
		{
			get
			{
				string unit = this.gettingUnit != null ? this.gettingUnit() : null;
				return unit ?? string.Empty;
			}
		}

		public override string[] EnumerateTexts()
		{
			IQualifiedDouble[] values = this.enumerate != null ? this.enumerate() : null;
			if (values == null)
			{
				return null;
			}
			string[] texts = new string[values.Length];
			for (int i = 0; i < values.Length; i++)
			{
				texts[i] = this.Format(values[i]);
			}
			return texts;
		}

		/// <summary>
		/// Reads <paramref name="text"/> as a number with an optional unit prefix and an optional
		/// <paramref name="unit"/> after it, e.g. "10m", "1.5uA", "2 k", "1e-3".
		/// </summary>
		public static bool TryParse(string text, string unit, out double value)
		{
			value = 0;
			if (text == null)
			{
				return false;
			}
			string s = text.Trim();
			if (!string.IsNullOrEmpty(unit) && s.Length > unit.Length && s.EndsWith(unit, StringComparison.Ordinal))
			{
				s = s.Substring(0, s.Length - unit.Length).TrimEnd();
			}
			if (s.Length == 0)
			{
				return false;
			}
			if (Parse(s, out value))
			{
				return true;
			}
			char last = s[s.Length - 1];
			if (last == '\u00b5' || last == '\u03bc')
			{
				last = 'u';
			}
			int index = last != ' ' ? prefixes.IndexOf(last) : -1;
			double mantissa;
			if (index < 0 || !Parse(s.Substring(0, s.Length - 1).TrimEnd(), out mantissa))
			{
				return false;
			}
			value = mantissa * Math.Pow(10, 3 * (index - unitIndex));
			return true;
		}

		protected override string ValueText
		{
			get { return this.Format(this.getValue()); }
		}

		protected override bool IsValueText(string text)
		{
			double value;
			return TryParse(text, this.Unit, out value);
		}

		protected override void SetValueText(string text)
		{
			double value;
			if (!TryParse(text, this.Unit, out value))
			{
				throw new FormatException(string.Format("\"{0}\" is not a number.", text.Trim()));
			}
			this.setValue(new QualifiedDouble(value));
		}

		/// <summary>The text of <paramref name="value"/>: empty when there is no valid value.</summary>
		private string Format(IQualifiedDouble value)
		{
			if (value == null || (value.Validity != null && !value.Validity.Valid) || double.IsNaN(value.Value))
			{
				return string.Empty;
			}
			return UnitPrefixConverter.ConvertToString(value) + this.Unit;
		}

		private static bool Parse(string s, out double value)
		{
			return double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out value)
				&& !double.IsNaN(value) && !double.IsInfinity(value);
		}
	}
}

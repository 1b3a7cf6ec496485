using System;
using System.Globalization;

namespace Agilent.BELDEREX.Analysis.Methods
{
	/// <summary>
	/// Reads the values the user types in an auto-analysis setup: numbers with an optional unit
	/// prefix and unit (10m, 1.5uA, 2e-3, -1 k), joined by + - * / and parentheses.
	/// </summary>
	public static class AutoAnalysisExpression
	{
		private const string prefixes = "yzafpnum kMGTPEZY";
		private const int unitIndex = 8;

		/// <summary>
		/// The value of <paramref name="text"/>; false if it is empty or not an expression.
		/// <paramref name="unit"/> (may be null) is the unit the numbers may carry.
		/// </summary>
		public static bool TryEvaluate(string text, string unit, out double value)
		{
			value = double.NaN;
			if (string.IsNullOrEmpty(text) || text.Trim().Length == 0)
			{
				return false;
			}
			Parser parser = new Parser(text, unit);
			double result;
			if (!parser.TryExpression(out result) || !parser.AtEnd || double.IsNaN(result) || double.IsInfinity(result))
			{
				return false;
			}
			value = result;
			return true;
		}

		/// <summary>A recursive-descent reader of one expression.</summary>
		private class Parser
		{
			private readonly string text;
			private readonly string unit;
			private int position;

			internal Parser(string text, string unit)
			{
				this.text = text;
				this.unit = unit ?? string.Empty;
			}

			internal bool AtEnd
			{
				get
				{
					this.SkipSpaces();
					return this.position >= this.text.Length;
				}
			}

			internal bool TryExpression(out double value)
			{
				if (!this.TryTerm(out value))
				{
					return false;
				}
				while (true)
				{
					char op = this.Peek();
					if (op != '+' && op != '-')
					{
						return true;
					}
					this.position++;
					double right;
					if (!this.TryTerm(out right))
					{
						return false;
					}
					value = op == '+' ? value + right : value - right;
				}
			}

			private bool TryTerm(out double value)
			{
				if (!this.TryFactor(out value))
				{
					return false;
				}
				while (true)
				{
					char op = this.Peek();
					if (op != '*' && op != '/')
					{
						return true;
					}
					this.position++;
					double right;
					if (!this.TryFactor(out right))
					{
						return false;
					}
					value = op == '*' ? value * right : value / right;
				}
			}

			private bool TryFactor(out double value)
			{
				value = double.NaN;
				char c = this.Peek();
				if (c == '+' || c == '-')
				{
					this.position++;
					if (!this.TryFactor(out value))
					{
						return false;
					}
					value = c == '-' ? -value : value;
					return true;
				}
				if (c == '(')
				{
					this.position++;
					if (!this.TryExpression(out value) || this.Peek() != ')')
					{
						return false;
					}
					this.position++;
					return true;
				}
				return this.TryNumber(out value);
			}

			/// <summary>A number, then an optional unit prefix, then an optional unit.</summary>
			private bool TryNumber(out double value)
			{
				value = double.NaN;
				this.SkipSpaces();
				int start = this.position;
				this.SkipDigits();
				if (this.position < this.text.Length && this.text[this.position] == '.')
				{
					this.position++;
					this.SkipDigits();
				}
				if (this.position == start || (this.position == start + 1 && this.text[start] == '.'))
				{
					return false;
				}
				// An exponent only if digits follow: a lone E is the exa prefix.
				if (this.position < this.text.Length && (this.text[this.position] == 'e' || this.text[this.position] == 'E'))
				{
					int mark = this.position++;
					if (this.position < this.text.Length && (this.text[this.position] == '+' || this.text[this.position] == '-'))
					{
						this.position++;
					}
					int digits = this.position;
					this.SkipDigits();
					if (this.position == digits)
					{
						this.position = mark;
					}
				}
				if (!double.TryParse(this.text.Substring(start, this.position - start), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
				{
					return false;
				}
				this.SkipSpaces();
				if (this.TryUnit())
				{
					return true;
				}
				if (this.position < this.text.Length)
				{
					char prefix = this.text[this.position];
					if (prefix == '\u00b5' || prefix == '\u03bc')
					{
						prefix = 'u';
					}
					int index = prefix != ' ' ? prefixes.IndexOf(prefix) : -1;
					if (index >= 0)
					{
						this.position++;
						// Dividing by an exact power of ten keeps 1u at the double nearest 1e-6.
						int exponent = 3 * (index - unitIndex);
						value = exponent < 0 ? value / Math.Pow(10, -exponent) : value * Math.Pow(10, exponent);
						this.TryUnit();
					}
				}
				return true;
			}

			/// <summary>Skips the unit if it comes next as a word of its own.</summary>
			private bool TryUnit()
			{
				if (this.unit.Length == 0 || string.CompareOrdinal(this.text, this.position, this.unit, 0, this.unit.Length) != 0)
				{
					return false;
				}
				int end = this.position + this.unit.Length;
				if (end < this.text.Length && char.IsLetter(this.text[end]))
				{
					return false;
				}
				this.position = end;
				return true;
			}

			private void SkipDigits()
			{
				while (this.position < this.text.Length && char.IsDigit(this.text[this.position]))
				{
					this.position++;
				}
			}

			private void SkipSpaces()
			{
				while (this.position < this.text.Length && char.IsWhiteSpace(this.text[this.position]))
				{
					this.position++;
				}
			}

			/// <summary>The next character that is not a space; '\0' at the end.</summary>
			private char Peek()
			{
				this.SkipSpaces();
				return this.position < this.text.Length ? this.text[this.position] : '\0';
			}
		}
	}
}

// Stand-in for the spreadsheet application: a rectangle of cells of one worksheet.
using System;
using System.Globalization;
using System.Text;

namespace Stubs.Spreadsheet
{
	/// <summary>
	/// A rectangle of cells of one sheet, from (Top, Left) to (Bottom, Right), numbered from 1.
	/// Its value goes to the sheet's cells; its formatting (fill, alignment, column width, row
	/// height) is kept by this range object as set, and nothing reads it back.
	/// </summary>
	public class Range
	{
		private readonly Worksheet sheet;
		private readonly Interior interior = new Interior();

		internal Range(Worksheet sheet, int top, int left, int bottom, int right)
		{
			if (top < 1 || left < 1 || bottom > Worksheet.MaxRows || right > Worksheet.MaxColumns || top > bottom || left > right)
			{
				throw new ArgumentOutOfRangeException("top", "The range is outside the sheet.");
			}
			this.sheet = sheet;
			this.Top = top;
			this.Left = left;
			this.Bottom = bottom;
			this.Right = right;
		}

		/// <summary>
		/// The value of the first cell; setting it sets every cell of the range (null or an
		/// empty string empties them). Values are kept as given: text stays text.
		/// </summary>
		public object Value
		{
			get { return this.sheet.GetValue(this.Top, this.Left); }
			set
			{
				for (int row = this.Top; row <= this.Bottom; row++)
				{
					for (int column = this.Left; column <= this.Right; column++)
					{
						this.sheet.SetValue(row, column, value);
					}
				}
			}
		}

		public Interior Interior
		{
			get { return this.interior; }
		}

		public object HorizontalAlignment { get; set; }

		public object ColumnWidth { get; set; }

		public object RowHeight { get; set; }

		internal Worksheet Sheet
		{
			get { return this.sheet; }
		}

		internal int Top { get; private set; }

		internal int Left { get; private set; }

		internal int Bottom { get; private set; }

		internal int Right { get; private set; }

		/// <summary>
		/// The address in A1 style: "B4", or "A4:B25" for more than one cell.
		/// </summary>
		internal string Address
		{
			get
			{
				string first = ColumnLetters(this.Left) + this.Top.ToString(CultureInfo.InvariantCulture);
				if (this.Top == this.Bottom && this.Left == this.Right)
				{
					return first;
				}
				return first + ":" + ColumnLetters(this.Right) + this.Bottom.ToString(CultureInfo.InvariantCulture);
			}
		}

		/// <summary>
		/// The smallest range holding this one and <paramref name="other"/>.
		/// </summary>
		internal Range Join(Range other)
		{
			return new Range(this.sheet,
				Math.Min(this.Top, other.Top), Math.Min(this.Left, other.Left),
				Math.Max(this.Bottom, other.Bottom), Math.Max(this.Right, other.Right));
		}

		/// <summary>
		/// Reads an address "B4", "$B$4" or "A1:C3" of <paramref name="sheet"/>.
		/// </summary>
		internal static Range Parse(Worksheet sheet, string address)
		{
			string[] corners = address.Replace("$", string.Empty).Split(':');
			if (corners.Length > 2)
			{
				throw new ArgumentException("Invalid address: " + address);
			}
			Range range = null;
			foreach (string corner in corners)
			{
				int letters = 0;
				while (letters < corner.Length && letters < 3 && IsAsciiLetter(corner[letters]))
				{
					letters++;
				}
				int row;
				if (letters == 0 || !int.TryParse(corner.Substring(letters), NumberStyles.None, CultureInfo.InvariantCulture, out row))
				{
					throw new ArgumentException("Invalid address: " + address);
				}
				int column = 0;
				foreach (char letter in corner.Substring(0, letters).ToUpperInvariant())
				{
					column = column * 26 + (letter - 'A' + 1);
				}
				Range cell = new Range(sheet, row, column, row, column);
				range = range == null ? cell : range.Join(cell);
			}
			return range;
		}

		private static bool IsAsciiLetter(char c)
		{
			return (c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z');
		}

		/// <summary>
		/// 1 is "A", 26 "Z", 27 "AA".
		/// </summary>
		private static string ColumnLetters(int column)
		{
			StringBuilder letters = new StringBuilder();
			for (; column > 0; column = (column - 1) / 26)
			{
				letters.Insert(0, (char)('A' + (column - 1) % 26));
			}
			return letters.ToString();
		}
	}
}

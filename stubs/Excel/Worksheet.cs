// Stand-in for the spreadsheet application: a worksheet, whose cell values are held in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Stubs.Spreadsheet
{
	/// <summary>
	/// A worksheet of 1048576 rows and 16384 columns, numbered from 1. It holds the values of the
	/// cells that have one.
	/// </summary>
	public class Worksheet
	{
		public const int MaxRows = 1048576;
		public const int MaxColumns = 16384;

		private readonly Workbook book;
		private readonly SortedDictionary<int, SortedDictionary<int, object>> values = new SortedDictionary<int, SortedDictionary<int, object>>();
		private string name;

		internal Worksheet(Workbook book, string name)
		{
			this.book = book;
			this.name = name;
			this.Visible = true;
		}

		/// <summary>
		/// Setting a name that the workbook cannot take throws ArgumentException.
		/// </summary>
		public string Name
		{
			get { return this.name; }
			set
			{
				this.book.CheckSheetName(value, this);
				this.name = value;
			}
		}

		public bool Visible { get; set; }

		public Cells Cells
		{
			get { return new Cells(this); }
		}

		public Columns Columns
		{
			get { return new Columns(this); }
		}

		public Rows Rows
		{
			get { return new Rows(this); }
		}

		/// <summary>
		/// The range between two corners, each a range of this sheet or an address such as "B4" or
		/// "A1:C3"; the second is optional, so that a late-bound Missing value reads as null.
		/// </summary>
		[IndexerName("Range")]
		public Range this[object cell1, object cell2 = null]
		{
			get
			{
				Range first = ToRange(cell1);
				if (cell2 == null)
				{
					return first;
				}
				return first.Join(ToRange(cell2));
			}
		}

		internal Workbook Book
		{
			get { return this.book; }
		}

		public void Activate()
		{
			this.book.ActiveSheet = this;
		}

		/// <summary>
		/// Removes the sheet from its workbook; refused for the last visible sheet.
		/// </summary>
		public void Delete()
		{
			this.book.CheckRemovable(this);
			this.book.Worksheets.Items.Remove(this);
		}

		internal object GetValue(int row, int column)
		{
			SortedDictionary<int, object> cells;
			object value;
			if (this.values.TryGetValue(row, out cells) && cells.TryGetValue(column, out value))
			{
				return value;
			}
			return null;
		}

		/// <summary>
		/// Null or an empty string empties the cell.
		/// </summary>
		internal void SetValue(int row, int column, object value)
		{
			SortedDictionary<int, object> cells;
			if (value == null || value is DBNull || (value is string && ((string)value).Length == 0))
			{
				if (this.values.TryGetValue(row, out cells))
				{
					cells.Remove(column);
					if (cells.Count == 0)
					{
						this.values.Remove(row);
					}
				}
				return;
			}
			if (!this.values.TryGetValue(row, out cells))
			{
				cells = new SortedDictionary<int, object>();
				this.values.Add(row, cells);
			}
			cells[column] = value;
		}

		/// <summary>
		/// Writes "[Sheet name]" and then rows 1 to the last row holding a value, one line each: the
		/// values of columns 1 to the row's last used column, tab-separated, empty cells empty.
		/// </summary>
		internal void Write(TextWriter writer)
		{
			writer.WriteLine("[Sheet " + this.name + "]");
			int row = 0;
			foreach (KeyValuePair<int, SortedDictionary<int, object>> line in this.values)
			{
				for (row++; row < line.Key; row++)
				{
					writer.WriteLine();
				}
				string[] fields = new string[line.Value.Keys.Max()];
				for (int i = 0; i < fields.Length; i++)
				{
					fields[i] = string.Empty;
				}
				foreach (KeyValuePair<int, object> cell in line.Value)
				{
					fields[cell.Key - 1] = Workbook.FormatValue(cell.Value);
				}
				writer.WriteLine(string.Join("\t", fields));
			}
		}

		private Range ToRange(object cell)
		{
			Range range = cell as Range;
			if (range != null)
			{
				if (range.Sheet != this)
				{
					throw new ArgumentException("The range is on another sheet.");
				}
				return range;
			}
			string address = cell as string;
			if (address == null)
			{
				throw new ArgumentException("A range or an address is needed.");
			}
			return Range.Parse(this, address);
		}
	}
}

// Stand-in for the spreadsheet application: the worksheets of a workbook.
using System;
using System.Collections.Generic;

namespace Stubs.Spreadsheet
{
	/// <summary>
	/// The worksheets of a workbook in order, numbered from 1. Add appends a new, empty sheet named
	/// "SheetN" (the first number no sheet has) and makes it the active sheet.
	/// </summary>
	public class Worksheets
	{
		private readonly Workbook book;
		private readonly List<Worksheet> sheets = new List<Worksheet>();

		internal Worksheets(Workbook book)
		{
			this.book = book;
		}

		public int Count
		{
			get { return this.sheets.Count; }
		}

		/// <summary>
		/// The sheet at a position from 1.
		/// </summary>
		public Worksheet this[object index]
		{
			get
			{
				int position = Convert.ToInt32(index);
				if (position < 1 || position > this.sheets.Count)
				{
					throw new ArgumentOutOfRangeException("index");
				}
				return this.sheets[position - 1];
			}
		}

		internal List<Worksheet> Items
		{
			get { return this.sheets; }
		}

		public Worksheet Add()
		{
			Worksheet sheet = new Worksheet(this.book, this.book.NewSheetName("Sheet"));
			this.sheets.Add(sheet);
			this.book.ActiveSheet = sheet;
			return sheet;
		}
	}
}

// Stand-in for the spreadsheet application: the cells of a worksheet.
using System;

namespace Stubs.Spreadsheet
{
	/// <summary>
	/// All cells of a sheet; Item(row, column) is one cell, numbered from 1.
	/// </summary>
	public class Cells
	{
		private readonly Worksheet sheet;

		internal Cells(Worksheet sheet)
		{
			this.sheet = sheet;
		}

		public Range this[object row, object column]
		{
			get
			{
				int r = Convert.ToInt32(row);
				int c = Convert.ToInt32(column);
				return new Range(this.sheet, r, c, r, c);
			}
		}
	}
}

// Stand-in for the spreadsheet application: the rows of a worksheet.
using System;

namespace Stubs.Spreadsheet
{
	/// <summary>
	/// All rows of a sheet; Item(row) is one whole row, numbered from 1.
	/// </summary>
	public class Rows
	{
		private readonly Worksheet sheet;

		internal Rows(Worksheet sheet)
		{
			this.sheet = sheet;
		}

		public Range this[object row]
		{
			get
			{
				int r = Convert.ToInt32(row);
				return new Range(this.sheet, r, 1, r, Worksheet.MaxColumns);
			}
		}
	}
}

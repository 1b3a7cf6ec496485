// Stand-in for the spreadsheet application: the columns of a worksheet.
using System;

namespace Stubs.Spreadsheet
{
	/// <summary>
	/// All columns of a sheet; Item(column) is one whole column, numbered from 1.
	/// </summary>
	public class Columns
	{
		private readonly Worksheet sheet;

		internal Columns(Worksheet sheet)
		{
			this.sheet = sheet;
		}

		public Range this[object column]
		{
			get
			{
				int c = Convert.ToInt32(column);
				return new Range(this.sheet, 1, c, Worksheet.MaxRows, c);
			}
		}
	}
}

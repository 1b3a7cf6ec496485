// Stand-in for the spreadsheet application: the chart sheets of a workbook.
using System;
using System.Collections.Generic;

namespace Stubs.Spreadsheet
{
	/// <summary>
	/// The chart sheets of a workbook in order, numbered from 1. Add appends a new, empty chart
	/// named "ChartN" (the first number no sheet has) and makes it the active sheet.
	/// </summary>
	public class Charts
	{
		private readonly Workbook book;
		private readonly List<Chart> charts = new List<Chart>();

		internal Charts(Workbook book)
		{
			this.book = book;
		}

		public int Count
		{
			get { return this.charts.Count; }
		}

		/// <summary>
		/// The chart at a position from 1.
		/// </summary>
		public Chart this[object index]
		{
			get
			{
				int position = Convert.ToInt32(index);
				if (position < 1 || position > this.charts.Count)
				{
					throw new ArgumentOutOfRangeException("index");
				}
				return this.charts[position - 1];
			}
		}

		internal List<Chart> Items
		{
			get { return this.charts; }
		}

		/// <summary>
		/// The placing arguments (before, after, count, type) are not used: one chart is added at
		/// the end. They are optional, so that late-bound Missing values take their default.
		/// </summary>
		public Chart Add(object before = null, object after = null, object count = null, object type = null)
		{
			Chart chart = new Chart(this.book, this.book.NewSheetName("Chart"));
			this.charts.Add(chart);
			this.book.ActiveSheet = chart;
			return chart;
		}
	}
}

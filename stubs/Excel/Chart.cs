// Stand-in for the spreadsheet application: a chart sheet held in memory, written by the
// workbook's SaveAs as "key<TAB>value" lines.
using System;
using System.Collections.Generic;
using System.IO;

namespace Stubs.Spreadsheet
{
	/// <summary>
	/// A chart sheet: its type, title, source range, legend and the axes that were asked for. It
	/// draws nothing.
	/// </summary>
	public class Chart
	{
		/// <summary>
		/// The series are read from the rows or from the columns of the source.
		/// </summary>
		private const int ByRows = 1;
		private const int ByColumns = 2;

		private readonly Workbook book;
		private readonly ChartElement chartTitle = new ChartElement();
		private readonly ChartElement plotArea = new ChartElement();
		private readonly ChartElement legend = new ChartElement();
		private readonly SortedDictionary<int, Axis> axes = new SortedDictionary<int, Axis>();
		private string name;
		private Range source;

		internal Chart(Workbook book, string name)
		{
			this.book = book;
			this.name = name;
			this.PlotBy = ByColumns;
		}

		/// <summary>
		/// Chart sheets share the worksheets' names: setting a name that the workbook cannot take
		/// throws ArgumentException.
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

		public object ChartType { get; set; }

		public bool HasTitle { get; set; }

		public ChartElement ChartTitle
		{
			get { return this.chartTitle; }
		}

		public ChartElement PlotArea
		{
			get { return this.plotArea; }
		}

		public ChartElement Legend
		{
			get { return this.legend; }
		}

		/// <summary>
		/// 1 (series in rows) or 2 (series in columns).
		/// </summary>
		public object PlotBy { get; set; }

		/// <summary>
		/// Takes the data from <paramref name="range"/>. Without <paramref name="plotBy"/> (optional, so a
		/// late-bound Missing value reads as null)
		/// the series follow the longer side: rows when the range is wider than high, else columns.
		/// </summary>
		public void SetSourceData(object range, object plotBy = null)
		{
			Range data = range as Range;
			if (data == null)
			{
				throw new ArgumentException("The source must be a range.", "range");
			}
			this.source = data;
			if (plotBy == null)
			{
				this.PlotBy = (data.Right - data.Left > data.Bottom - data.Top) ? ByRows : ByColumns;
			}
			else
			{
				this.PlotBy = Convert.ToInt32(plotBy);
			}
		}

		/// <summary>
		/// The axis of a type (1 category, 2 value, 3 series) and group (1 primary, 2 secondary),
		/// made on first use.
		/// </summary>
		public Axis Axes(object type, object group)
		{
			int axisType = Convert.ToInt32(type);
			int axisGroup = Convert.ToInt32(group);
			if (axisType < 1 || axisType > 3 || axisGroup < 1 || axisGroup > 2)
			{
				throw new ArgumentOutOfRangeException("type", "No such axis.");
			}
			int key = axisType * 10 + axisGroup;
			Axis axis;
			if (!this.axes.TryGetValue(key, out axis))
			{
				axis = new Axis(axisType, axisGroup);
				this.axes.Add(key, axis);
			}
			return axis;
		}

		/// <summary>
		/// Removes the chart from its workbook; refused for the last visible sheet.
		/// </summary>
		public void Delete()
		{
			this.book.CheckRemovable(this);
			this.book.Charts.Items.Remove(this);
		}

		/// <summary>
		/// Writes "[Chart name]" and then the lines
		/// type, title (when HasTitle), source ("sheet!A4:B25"), plotBy and legend (position), and
		/// for each axis asked for, by type and group, the Axis.Write lines.
		/// </summary>
		internal void Write(TextWriter writer)
		{
			writer.WriteLine("[Chart " + this.name + "]");
			WriteLine(writer, "type", this.ChartType);
			WriteLine(writer, "title", this.HasTitle ? this.chartTitle.Text : null);
			WriteLine(writer, "source", this.source == null ? null : this.source.Sheet.Name + "!" + this.source.Address);
			WriteLine(writer, "plotBy", this.PlotBy);
			WriteLine(writer, "legend", this.legend.Position);
			foreach (Axis axis in this.axes.Values)
			{
				axis.Write(writer);
			}
		}

		internal static void WriteLine(TextWriter writer, string key, object value)
		{
			writer.WriteLine(key + "\t" + Workbook.FormatValue(value));
		}
	}
}

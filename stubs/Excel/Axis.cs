// Stand-in for the spreadsheet application: an axis of a chart, its title and scale held in memory.
using System.IO;

namespace Stubs.Spreadsheet
{
	/// <summary>
	/// An axis of a chart: title, scale and gridlines, kept as set. Scale values never set stay
	/// null (automatic).
	/// </summary>
	public class Axis
	{
		private static readonly string[] typeNames = { "category", "value", "series" };

		private readonly int type;
		private readonly int group;
		private readonly ChartElement axisTitle = new ChartElement();
		private readonly Gridlines majorGridlines = new Gridlines();

		internal Axis(int type, int group)
		{
			this.type = type;
			this.group = group;
		}

		public object CategoryType { get; set; }

		public bool HasTitle { get; set; }

		public ChartElement AxisTitle
		{
			get { return this.axisTitle; }
		}

		public object MinimumScale { get; set; }

		public object MaximumScale { get; set; }

		public object MajorUnit { get; set; }

		public object ScaleType { get; set; }

		public object DisplayUnitCustom { get; set; }

		public bool HasDisplayUnitLabel { get; set; }

		public bool HasMajorGridlines { get; set; }

		public bool HasMinorGridlines { get; set; }

		public Gridlines MajorGridlines
		{
			get { return this.majorGridlines; }
		}

		public bool ReversePlotOrder { get; set; }

		public object TickLabelPosition { get; set; }

		/// <summary>
		/// Writes the lines "NAME.title" (when HasTitle), ".minimum", ".maximum", ".majorUnit",
		/// ".scaleType", ".displayUnit", ".reversed", ".gridlines" (HasMajorGridlines) and
		/// ".gridlineDash", where NAME is category, value or series, followed by 2 for the
		/// secondary group.
		/// </summary>
		internal void Write(TextWriter writer)
		{
			string prefix = typeNames[this.type - 1] + (this.group == 2 ? "2" : string.Empty) + ".";
			Chart.WriteLine(writer, prefix + "title", this.HasTitle ? this.axisTitle.Text : null);
			Chart.WriteLine(writer, prefix + "minimum", this.MinimumScale);
			Chart.WriteLine(writer, prefix + "maximum", this.MaximumScale);
			Chart.WriteLine(writer, prefix + "majorUnit", this.MajorUnit);
			Chart.WriteLine(writer, prefix + "scaleType", this.ScaleType);
			Chart.WriteLine(writer, prefix + "displayUnit", this.DisplayUnitCustom);
			Chart.WriteLine(writer, prefix + "reversed", this.ReversePlotOrder);
			Chart.WriteLine(writer, prefix + "gridlines", this.HasMajorGridlines);
			Chart.WriteLine(writer, prefix + "gridlineDash", this.majorGridlines.Format.Line.DashStyle);
		}
	}
}

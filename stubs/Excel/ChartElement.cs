// Stand-in for the spreadsheet application: a part of a chart (a title, the plot area, the legend).
namespace Stubs.Spreadsheet
{
	/// <summary>
	/// A part of a chart: the chart title, an axis title, the plot area or the legend. Holds the
	/// text and the position constant as set.
	/// </summary>
	public class ChartElement
	{
		public string Text { get; set; }

		public object Position { get; set; }
	}
}

// Stand-in for the spreadsheet application: the line style of a chart part.
namespace Stubs.Spreadsheet
{
	/// <summary>
	/// A line's dash style constant, kept as set.
	/// </summary>
	public class LineFormat
	{
		public object DashStyle { get; set; }
	}
}

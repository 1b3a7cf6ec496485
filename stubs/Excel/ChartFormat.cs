// Stand-in for the spreadsheet application: the drawing format of a chart part.
namespace Stubs.Spreadsheet
{
	/// <summary>
	/// The drawing format of a chart part; only its line is held.
	/// </summary>
	public class ChartFormat
	{
		private readonly LineFormat line = new LineFormat();

		public LineFormat Line
		{
			get { return this.line; }
		}
	}
}

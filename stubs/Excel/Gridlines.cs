// Stand-in for the spreadsheet application: the gridlines of a chart axis.
namespace Stubs.Spreadsheet
{
	/// <summary>
	/// The gridlines of an axis; their line style is reached through Format.Line.
	/// </summary>
	public class Gridlines
	{
		private readonly ChartFormat format = new ChartFormat();

		public ChartFormat Format
		{
			get { return this.format; }
		}
	}
}

// Stand-in for the spreadsheet application: the fill of a range.
namespace Stubs.Spreadsheet
{
	/// <summary>
	/// The fill of a range: a colour value or a palette index, kept as set.
	/// </summary>
	public class Interior
	{
		public object Color { get; set; }

		public object ColorIndex { get; set; }
	}
}

/*
 * Enumerations for draw targets, chart styles, cursor directions and cursor move speed.
 */
namespace Agilent.BELDEREX.Analysis.Operation
{
	public enum DrawDevice
	{
		Screen,
		Bitmap,
		Metafile,
		Printer
	}
	
	public enum ChartType
	{
		Line,
		Plot
	}
	
	public enum CursorMove
	{
		Up = 1,
		Down = 2,
		Left = 3,
		Right = 4
	}
	
	public enum CursorMoveType
	{
		Normal = 0,
		/// <summary>
		/// Fast is 16, so it shares no value with the CursorMove directions 1 to 4.
		/// </summary>
		Fast = 16
	}
}

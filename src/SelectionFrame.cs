using System.Drawing;
using System.Drawing.Drawing2D;

namespace Agilent.BELDEREX.Analysis.Operation
{
	/// <summary>
	/// Draws the selection frame of a selected annotation, pointer or description, as
	/// ControlPaint.DrawSelectionFrame does on Windows; Mono leaves that call unimplemented and
	/// draws nothing, so a selection could not be seen.
	/// </summary>
	internal static class SelectionFrame
	{
		/// <summary>
		/// Fills the band between outsideRect and insideRect with a hatch of a colour that stands
		/// out from backColor: dense for the active selection, sparse otherwise.
		/// </summary>
		public static void Draw(Graphics graphics, bool active, Rectangle outsideRect, Rectangle insideRect, Color backColor)
		{
			Color hatchColor = (backColor.GetBrightness() <= 0.5f) ? SystemColors.ControlLight : SystemColors.ControlDark;
			HatchStyle style = active ? HatchStyle.Percent50 : HatchStyle.Percent20;
			using (HatchBrush brush = new HatchBrush(style, hatchColor, backColor))
			using (Region band = new Region(outsideRect))
			{
				band.Exclude(insideRect);
				graphics.FillRegion(brush, band);
			}
		}
	}
}

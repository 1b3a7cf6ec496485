/*
 * Stacks axis titles along the vertical axis in world units, starting from a given point and
 * moving toward the Y of a division entry, which acts as the limit. Each title's measured text
 * width, plus a small gap, is taken as its extent along the axis and converted from device to
 * world units by dividing by |ScaleY|. That extent is written into the entry's Width, and the
 * running point advances by it. A title that would cross the limit is cut to the space left, and
 * every later title gets width 0.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Agilent.BELDEREX.Analysis.Operation
{
	public class TitleTextLayouter
	{
		public static void LayoutForLeftAxis(RenderableMultiText.TextEntry[] titles,
			RenderableMultiText.TextEntry division,
			float bottomPoint, float maxWidth,
			Graphics g, Font scaledFont,
			Transform transform)
		{
			Throw.ForNullArgs(titles, division, g, scaledFont, transform);
			float top = division.Location.Y;
			float gap = 0.03f;
			// Converts the wrap width from world units to device pixels for MeasureString.
			int width = (int)(maxWidth * Math.Abs(transform.ScaleY));
			for (int i = 0 ; i < titles.Length ; ++ i)
			{
				titles[i].Location
					= new PointF(titles[i].Location.X, bottomPoint);
				if (bottomPoint >= top)
				{
					titles[i].Width = 0;
					continue;
				}

				float height = g.MeasureString(titles[i].Text, scaledFont, width).Width;
				// The gap is added in device units, before the division by |ScaleY|.
				height += gap; 

				// Example: bottomPoint 1, top 2, measured 30 and |ScaleY| 20 give an extent of
				// 1.5; 2.5 > 2, so the width is cut to 1 and bottomPoint becomes 2, which zeroes
				// every later title.
				if ((bottomPoint + height / Math.Abs(transform.ScaleY)) > top)
				{
					titles[i].Width = top - bottomPoint;
					bottomPoint	= top;
				}
				else
				{
					titles[i].Width = height / Math.Abs(transform.ScaleY);
					bottomPoint += height / Math.Abs(transform.ScaleY);
				}
			}
		}

		public static void LayoutForRightAxis(RenderableMultiText.TextEntry[] titles,
			RenderableMultiText.TextEntry division,
			float topPoint, float maxWidth,
			Graphics g, Font scaledFont,
			Transform transform)
		{
			Throw.ForNullArgs(titles, division, g, scaledFont, transform);
			float bottom = division.Location.Y;
			float gap = 0.03f;
			int width = (int)(maxWidth * Math.Abs(transform.ScaleY));
			for (int i = 0 ; i < titles.Length ; ++ i)
			{
				titles[i].Location
					= new PointF(titles[i].Location.X, topPoint);

				// Mirrors the left-axis layout, moving downward from topPoint toward the
				// division's Y.
				if (topPoint <= bottom)
				{
					titles[i].Width = 0;
					continue;
				}

				float height = g.MeasureString(titles[i].Text, scaledFont, width).Width;
				height += gap; 
				if ((topPoint - height / Math.Abs(transform.ScaleY)) < bottom)
				{
					titles[i].Width = topPoint - bottom;
					topPoint	= bottom;
				}
				else
				{
					titles[i].Width = height / Math.Abs(transform.ScaleY);
					topPoint -= height / Math.Abs(transform.ScaleY);
				}
			}
		}
	}
}

/*
 * Reports the graph and render areas as RectangleF ratios rather than pixel sizes.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Agilent.BELDEREX.Analysis.Operation
{
	public interface IDrawAreaInformer
	{
		RectangleF GraphRatio
		{ get; }
		RectangleF RenderRatio
		{ get; }
	}
}

using System.Drawing;
using System.Windows.Forms;

namespace Agilent.BELDEREX.GuiModels
{
	/// <summary>The look of the program's banners: the caption label over a pane or a field set.</summary>
	public class BannerTraits
	{
		private static readonly Color backColor = Color.FromArgb(195, 194, 185);

		public void ApplyTo(Label label)
		{
			label.BackColor = backColor;
			label.ForeColor = SystemColors.ControlText;
			label.Font = new Font("Tahoma", 10F, FontStyle.Bold);
			label.TextAlign = ContentAlignment.MiddleLeft;
		}
	}
}

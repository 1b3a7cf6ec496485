using System.Drawing;
using System.Windows.Forms;

namespace Agilent.BELDEREX.GuiModels
{
	/// <summary>The look of the program's field sets: the panel that holds the fields under a banner.</summary>
	public class FieldSetTraits
	{
		private static readonly Color backColor = Color.FromArgb(250, 250, 250);

		public void ApplyTo(Control fieldSet)
		{
			fieldSet.BackColor = backColor;
			fieldSet.ForeColor = SystemColors.ControlText;
		}
	}
}

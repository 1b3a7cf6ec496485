using System.Windows.Forms;

namespace Agilent.BELDEREX.GuiModels.Applications
{
	/// <summary>The editor of one parameter in a parameter list: one row of fields.</summary>
	public interface IParamEditorUI
	{
		/// <summary>The row of fields.</summary>
		Control Control { get; }
	}
}

/*
 * Declares the handler type for events about a parameter-list editor, such as
 * ParamEditorCollection's EditorAdded and Item_Clicked.
 */
namespace Agilent.BELDEREX.GuiModels.Composition
{
	public delegate void ParamEditEventHandler(object sender, ParamEditEventArgs e);
}

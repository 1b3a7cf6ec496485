namespace Agilent.BELDEREX.GuiModels.Applications
{
	/// <summary>The list pane: the list of the columns of the list display.</summary>
	public interface IListDisplayParamsEditCoordinatorUI : IParamCollectionEditCoordinatorUI
	{
		ParamEditorCollection<ListDisplayParamEditor, IVectorOutputParamProxy> Editors { get; }
	}
}

namespace Agilent.BELDEREX.GuiModels.Applications
{
	/// <summary>The scalar pane: the list of the parameters of the scalar display.</summary>
	public interface IOutputParamsEditCoordinatorUI : IParamCollectionEditCoordinatorUI
	{
		ParamEditorCollection<OutputParamEditor, IScalarOutputParamProxy> Editors { get; }
	}
}

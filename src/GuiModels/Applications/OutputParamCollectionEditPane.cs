/*
 * Builds the scalar-display pane on the shared parameter-list pane. It adds a one-column "Data"
 * header and an editor collection over the base's Rows panel. The collection makes one
 * OutputParamEditor per parameter proxy, and its selection decides which row the Add, Delete, Up
 * and Down buttons act on.
 */
namespace Agilent.BELDEREX.GuiModels.Applications
{
	/// <summary>The pane that edits the parameters of the scalar display, one datum per row.</summary>
	public class OutputParamCollectionEditPane : ParamCollectionEditPane, IOutputParamsEditCoordinatorUI
	{
		private readonly ParamEditorCollection<OutputParamEditor, IScalarOutputParamProxy> editors;

		public OutputParamCollectionEditPane()
			: base("Scalar")
		{
			this.AddToHeader(ParamEditorBase.CreateHeader(OutputParamEditor.Titles, OutputParamEditor.Weights));
			this.editors = new ParamEditorCollection<OutputParamEditor, IScalarOutputParamProxy>(this.Rows,
				delegate(IScalarOutputParamProxy proxy)
				{
					OutputParamEditor editor = new OutputParamEditor();
					editor.Assign(proxy);
					return editor;
				},
				delegate(int index) { return (index + 1).ToString(); });
		}

		public ParamEditorCollection<OutputParamEditor, IScalarOutputParamProxy> Editors
		{
			get { return this.editors; }
		}

		protected override IParamEditorUI SelectedEditor
		{
			get
			{
				int[] selected = this.editors.SelectedIndices;
				// Only the first selected index counts; an empty selection yields null.
				return selected.Length > 0 ? this.editors[selected[0]] : null;
			}
		}
	}
}

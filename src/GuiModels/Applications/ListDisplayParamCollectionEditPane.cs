/*
 * Builds the list-display pane on the shared parameter-list pane. It adds a one-column "Data"
 * header and an editor collection over the base's Rows panel. The collection makes one
 * ListDisplayParamEditor per column proxy, and the selected editor it reports is what the Add,
 * Delete, Up and Down buttons act on.
 */
namespace Agilent.BELDEREX.GuiModels.Applications
{
	/// <summary>The pane that edits the columns of the list display, one datum per row.</summary>
	public class ListDisplayParamCollectionEditPane : ParamCollectionEditPane, IListDisplayParamsEditCoordinatorUI
	{
		private readonly ParamEditorCollection<ListDisplayParamEditor, IVectorOutputParamProxy> editors;

		public ListDisplayParamCollectionEditPane()
			: base("List")
		{
			this.AddToHeader(ParamEditorBase.CreateHeader(ListDisplayParamEditor.Titles, ListDisplayParamEditor.Weights));
			// The second delegate maps a zero-based index to text counted from one, so index 0
			// gives "1".
			this.editors = new ParamEditorCollection<ListDisplayParamEditor, IVectorOutputParamProxy>(this.Rows,
				delegate(IVectorOutputParamProxy proxy)
				{
					ListDisplayParamEditor editor = new ListDisplayParamEditor();
					editor.Assign(proxy);
					return editor;
				},
				delegate(int index) { return (index + 1).ToString(); });
		}

		public ParamEditorCollection<ListDisplayParamEditor, IVectorOutputParamProxy> Editors
		{
			get { return this.editors; }
		}

		protected override IParamEditorUI SelectedEditor
		{
			get
			{
				int[] selected = this.editors.SelectedIndices;
				// With several rows selected only the first index counts; with none the buttons
				// get null.
				return selected.Length > 0 ? this.editors[selected[0]] : null;
			}
		}
	}
}

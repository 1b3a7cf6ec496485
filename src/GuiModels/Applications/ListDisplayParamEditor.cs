namespace Agilent.BELDEREX.GuiModels.Applications
{
	/// <summary>The row of a column of the list display: its datum.</summary>
	public class ListDisplayParamEditor : ParamEditorBase
	{
		internal static readonly string[] Titles = { "Data" };
		internal static readonly float[] Weights = { 1 };

		private readonly ComboBoxDescriptorField nameField = new ComboBoxDescriptorField();
		private IVectorOutputParamProxy proxy;

		public ListDisplayParamEditor()
		{
			this.nameField.SelectionOnly = true;
			this.AddField(this.nameField, this.nameField.Coordinator, Weights[0]);
		}

		/// <summary>The edited column; null: none.</summary>
		public IVectorOutputParamProxy Proxy
		{
			get { return this.proxy; }
		}

		/// <summary>Edits <paramref name="column"/> (null: nothing) from now on.</summary>
		public void Assign(IVectorOutputParamProxy column)
		{
			this.proxy = column;
			this.Bind(column);
			if (column != null)
			{
				this.nameField.Coordinator.Proxy = column.NameProxy;
			}
		}
	}
}

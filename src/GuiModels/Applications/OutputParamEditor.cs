namespace Agilent.BELDEREX.GuiModels.Applications
{
	/// <summary>The row of a parameter of the scalar display: its datum.</summary>
	public class OutputParamEditor : ParamEditorBase
	{
		internal static readonly string[] Titles = { "Data" };
		internal static readonly float[] Weights = { 1 };

		private readonly ComboBoxDescriptorField nameField = new ComboBoxDescriptorField();
		private IScalarOutputParamProxy proxy;

		public OutputParamEditor()
		{
			this.nameField.SelectionOnly = true;
			this.AddField(this.nameField, this.nameField.Coordinator, Weights[0]);
		}

		/// <summary>The edited parameter; null: none.</summary>
		public IScalarOutputParamProxy Proxy
		{
			get { return this.proxy; }
		}

		/// <summary>Edits <paramref name="parameter"/> (null: nothing) from now on.</summary>
		public void Assign(IScalarOutputParamProxy parameter)
		{
			this.proxy = parameter;
			this.Bind(parameter);
			if (parameter != null)
			{
				this.nameField.Coordinator.Proxy = parameter.NameProxy;
			}
		}
	}
}

namespace Agilent.BELDEREX.GuiModels.Applications
{
	/// <summary>The row of a graph axis: datum, scale type, minimum, maximum and group name.</summary>
	public class XYGraphParamEditor : ParamEditorBase
	{
		internal static readonly string[] Titles = { "Data", "Scale", "Min", "Max", "Group" };
		internal static readonly float[] Weights = { 3, 2, 2, 2, 2 };

		private readonly ComboBoxDescriptorField nameField = new ComboBoxDescriptorField();
		private readonly ComboBoxDescriptorField scaleTypeField = new ComboBoxDescriptorField();
		private readonly TextBoxNumericField minField = new TextBoxNumericField();
		private readonly TextBoxNumericField maxField = new TextBoxNumericField();
		private readonly ComboBoxDescriptorField groupNameField = new ComboBoxDescriptorField();
		private IGraphAxisParamProxy proxy;

		public XYGraphParamEditor()
		{
			this.nameField.SelectionOnly = true;
			this.scaleTypeField.SelectionOnly = true;
			this.groupNameField.SelectionOnly = true;
			this.AddField(this.nameField, this.nameField.Coordinator, Weights[0]);
			this.AddField(this.scaleTypeField, this.scaleTypeField.Coordinator, Weights[1]);
			this.AddField(this.minField, this.minField.Coordinator, Weights[2]);
			this.AddField(this.maxField, this.maxField.Coordinator, Weights[3]);
			this.AddField(this.groupNameField, this.groupNameField.Coordinator, Weights[4]);
			// The limits are shown in the unit of the datum, so they are shown again when it changes.
			this.nameField.ValueChanged += delegate
			{
				AssertValueChange(this.minField.Coordinator.Proxy);
				AssertValueChange(this.maxField.Coordinator.Proxy);
			};
		}

		/// <summary>The edited axis; null: none.</summary>
		public IGraphAxisParamProxy Proxy
		{
			get { return this.proxy; }
		}

		/// <summary>Whether the group name may be edited (an X axis has none).</summary>
		public bool GroupNameEnabled
		{
			get { return this.groupNameField.Enabled; }
			set { this.groupNameField.Enabled = value; }
		}

		/// <summary>Edits <paramref name="axis"/> (null: nothing) from now on.</summary>
		public void Assign(IGraphAxisParamProxy axis)
		{
			this.proxy = axis;
			this.Bind(axis);
			if (axis != null)
			{
				this.nameField.Coordinator.Proxy = axis.NameProxy;
				this.scaleTypeField.Coordinator.Proxy = axis.ScaleTypeProxy;
				this.minField.Coordinator.Proxy = axis.MinProxy;
				this.maxField.Coordinator.Proxy = axis.MaxProxy;
				this.groupNameField.Coordinator.Proxy = axis.GroupNameProxy;
			}
		}

		private static void AssertValueChange(IStringProxy proxy)
		{
			IStringProxyManip manip = proxy as IStringProxyManip;
			if (manip != null)
			{
				manip.AssertValueChange();
			}
		}
	}
}

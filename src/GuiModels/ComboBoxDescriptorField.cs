namespace Agilent.BELDEREX.GuiModels
{
	/// <summary>A combo box that chooses a descriptor out of its set (an <see cref="IDescriptorProxy"/>).</summary>
	public class ComboBoxDescriptorField : ComboBoxField
	{
		public ComboBoxDescriptorField()
			: base(typeof(IDescriptorProxy))
		{
		}
	}
}

namespace Agilent.BELDEREX.GuiModels
{
	/// <summary>A combo box that edits a text value (any <see cref="IStringProxy"/>).</summary>
	public class ComboBoxStringField : ComboBoxField
	{
		public ComboBoxStringField()
			: base(typeof(IStringProxy))
		{
		}
	}
}

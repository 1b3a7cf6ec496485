namespace Agilent.BELDEREX.GuiModels
{
	/// <summary>A text box that edits a text value (any <see cref="IStringProxy"/>).</summary>
	public class TextBoxStringField : TextBoxField
	{
		public TextBoxStringField()
			: base(typeof(IStringProxy))
		{
		}
	}
}

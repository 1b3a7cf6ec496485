namespace Agilent.BELDEREX.GuiModels
{
	/// <summary>The itemizer of the program's own language: every text is shown as it is.</summary>
	public class ItemizerBase : IItemizer
	{
		public virtual string Itemize(string text)
		{
			return text ?? string.Empty;
		}
	}
}

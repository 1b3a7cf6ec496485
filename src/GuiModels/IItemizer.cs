namespace Agilent.BELDEREX.GuiModels
{
	/// <summary>
	/// Turns a text of the program (a caption, the name of a choice) into the item shown to the
	/// user, in the user's language.
	/// </summary>
	public interface IItemizer
	{
		string Itemize(string text);
	}
}

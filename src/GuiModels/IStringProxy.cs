using System;

namespace Agilent.BELDEREX.GuiModels
{
	/// <summary>
	/// A value as a field edits it: shown as text, written back from the text the user typed.
	/// </summary>
	public interface IStringProxy
	{
		/// <summary>
		/// The value as text. Setting it parses and checks the text and writes the value; a text
		/// the value cannot take throws, and the value is left as it was.
		/// </summary>
		string Text { get; set; }

		/// <summary>The texts of the values to choose from, or null when any text may be given.</summary>
		string[] EnumerateTexts();

		/// <summary>Raised after the value has changed, so that the fields show it again.</summary>
		event EventHandler ValueChanged;
	}
}

namespace Agilent.BELDEREX.GuiModels
{
	/// <summary>The field, as its coordinator shows values in it.</summary>
	internal interface ITextFieldView
	{
		/// <summary>
		/// Shows <paramref name="text"/>, the value as text, and <paramref name="candidates"/>, the
		/// texts to choose from (null: any).
		/// </summary>
		void ShowValue(string text, string[] candidates);
	}
}

using System.Collections.Generic;

namespace Agilent.BELDEREX.Nls
{
	/// <summary>
	/// The texts of the messages the data display shows, by key (the class name of the exception
	/// that carries them). Arguments are filled in at {0}, {1}, ...
	/// </summary>
	public class AnalysisOperationMessages
	{
		private static readonly Dictionary<string, string> texts = new Dictionary<string, string>
		{
			{ "TooManyDataDisplayException", "No more Data Display windows can be opened. Up to {0} windows can be open at a time; close one and try again." },
			{ "TooManyBaseDataDisplayException", "No more base Data Display windows can be opened. Up to {0} windows can be open at a time; close one and try again." },
		};

		/// <summary>The text of <paramref name="key"/>, or null if there is none.</summary>
		public static string GetText(string key)
		{
			string text;
			return key != null && texts.TryGetValue(key, out text) ? text : null;
		}
	}
}

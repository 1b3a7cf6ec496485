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
			{ "NoPrintersInstalledException", "No printer is installed. Install a printer and try again." },
			{ "InvalidPrintingException", "The printer cannot print: {0}" },
			{ "TooManyAnnotationsException", "No more annotations can be added. Up to {0} annotations can be on a graph." },
			{ "TooManyPointersException", "No more pointers can be added. Up to {0} pointers can be on a graph." },
			{ "InvalidValuePointingException", "A pointer cannot be placed here: the data has no valid value at the marker." },
			{ "InvalidAxisValueRangeException", "The range of the {0} axis is not valid: the minimum and the maximum must differ, and a logarithmic axis must stay above 0." },
			{ "FontSizeOutOfRangeException", "The font size must be between {0} and {1} points." },
			{ "LogDecadeCountOutOfRangeException", "The number of decades must be between {0} and {1}." },
		};

		/// <summary>The text of <paramref name="key"/>, or null if there is none.</summary>
		public static string GetText(string key)
		{
			string text;
			return key != null && texts.TryGetValue(key, out text) ? text : null;
		}
	}
}

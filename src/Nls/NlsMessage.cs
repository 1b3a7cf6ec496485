using System;
using System.Globalization;

namespace Agilent.BELDEREX.Nls
{
	/// <summary>
	/// A message for the user: a key naming its text and the arguments the text is formatted with.
	/// </summary>
	[Serializable]
	public class NlsMessage
	{
		private readonly string key;
		private readonly object[] arguments;

		public NlsMessage(string key, object[] arguments)
		{
			this.key = key;
			this.arguments = arguments ?? new object[0];
		}

		public string Key
		{
			get { return this.key; }
		}

		/// <summary>The text of the key with the arguments filled in; an unknown key gives the key and its arguments.</summary>
		public string Text
		{
			get
			{
				string format = AnalysisOperationMessages.GetText(this.key);
				if (format == null)
				{
					return this.arguments.Length == 0 ? this.key : this.key + ": " + string.Join(", ", Array.ConvertAll(this.arguments, Convert.ToString));
				}
				return string.Format(CultureInfo.CurrentCulture, format, this.arguments);
			}
		}

		public override string ToString()
		{
			return this.Text;
		}
	}
}

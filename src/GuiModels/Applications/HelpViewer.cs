using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;

namespace Agilent.BELDEREX.GuiModels.Applications
{
	/// <summary>
	/// Opens the program's help in the help program: the one the "HelpProgram" setting names, or
	/// "show-help" beside the program.
	/// </summary>
	public static class HelpViewer
	{
		/// <summary>The topic of the main page of the help.</summary>
		public const string MainTopic = "main";

		/// <summary>Shows the main page of the help.</summary>
		public static void ShowMainHelp()
		{
			Show(MainTopic);
		}

		private static void Show(string topic)
		{
			string program = ConfigurationManager.AppSettings["HelpProgram"];
			if (string.IsNullOrEmpty(program))
			{
				program = Path.Combine(Path.GetDirectoryName(typeof(HelpViewer).Assembly.Location), "show-help");
			}
			ProcessStartInfo info = new ProcessStartInfo(program, topic);
			info.UseShellExecute = false;
			using (Process.Start(info))
			{
			}
		}
	}
}

using System;
using System.IO;
using System.Windows.Forms;

using Agilent.BELDEREX.Analysis.Methods;
using Agilent.BELDEREX.GuiModels;
using Agilent.BELDEREX.GuiModels.Applications;

namespace Agilent.BELDEREX.Analysis.Operation
{
	/// <summary>
	/// The program's start: loads the preferences, opens the host window with its pool of data
	/// displays, and measures each data file named on the command line into a display.
	/// </summary>
	public static class Program
	{
		/// <summary>
		/// The file of the application's display preferences, in the user data folder.
		/// </summary>
		public const string PreferenceFileName = "DataDisplayPreferences.xml";

		/// <summary>
		/// The font configuration beside the program, with the stand-in for the dialogs' font.
		/// </summary>
		private const string FontConfigurationFileName = "fonts.conf";

		[STAThread]
		public static int Main(string[] args)
		{
			// Before the first font is made: where fontconfig draws the fonts (Mono), the dialogs'
			// font gets its stand-in, unless a configuration of its own is set.
			string fontConfiguration = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, FontConfigurationFileName);
			if (Environment.GetEnvironmentVariable("FONTCONFIG_FILE") == null && File.Exists(fontConfiguration))
			{
				Environment.SetEnvironmentVariable("FONTCONFIG_FILE", fontConfiguration);
			}
			Application.EnableVisualStyles();
			IMessenger messenger = new DefaultMessenger();
			AnalysisPreferenceSuite preferences = AnalysisPreferenceSuite.Load(
				Path.Combine(FileOp.Hints.UserDataDirectory.FullPath, PreferenceFileName));

			using (DataDisplayHost host = new DataDisplayHost(preferences, messenger))
			{
				host.Shown += delegate { host.Measure(args); };
				Application.Run(host);
			}
			return 0;
		}
	}
}

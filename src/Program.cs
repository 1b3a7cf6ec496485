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

		[STAThread]
		public static int Main(string[] args)
		{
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

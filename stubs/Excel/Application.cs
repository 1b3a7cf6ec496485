// Stand-in for the spreadsheet application: the object the program gets by the ProgId
// "Excel.Application" (Microsoft.VisualBasic's Interaction.CreateObject finds this class by its
// ProgId attribute under Mono). It holds its workbooks in memory; nothing is shown.
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Stubs.Spreadsheet
{
	/// <summary>
	/// The application: its open workbooks and the window settings the program switches while it
	/// exports. Created by CreateObject through the public parameterless constructor. An instance
	/// keeps running, with the workbooks the program left open in it, until it quits, as the
	/// application does when the program releases it: <see cref="Running"/> lists them.
	/// </summary>
	[ProgId("Excel.Application")]
	public class Application
	{
		private static readonly List<Application> running = new List<Application>();

		private readonly Workbooks workbooks;

		public Application()
		{
			this.workbooks = new Workbooks(this);
			lock (running)
			{
				running.Add(this);
			}
			this.Interactive = true;
			this.ScreenUpdating = true;
			this.StatusBar = string.Empty;
		}

		public Workbooks Workbooks
		{
			get { return this.workbooks; }
		}

		/// <summary>
		/// Starts hidden, like an application started for automation.
		/// </summary>
		public bool Visible { get; set; }

		public bool Interactive { get; set; }

		public bool ScreenUpdating { get; set; }

		public string StatusBar { get; set; }

		/// <summary>
		/// A version of the file format with sheets of 1048576 rows and 16384 columns.
		/// </summary>
		public string Version
		{
			get { return "16.0"; }
		}

		/// <summary>
		/// The instances started and not quit, oldest first.
		/// </summary>
		public static Application[] Running
		{
			get
			{
				lock (running)
				{
					return running.ToArray();
				}
			}
		}

		/// <summary>
		/// Closes every workbook without saving, and ends the instance.
		/// </summary>
		public void Quit()
		{
			this.workbooks.CloseAll();
			lock (running)
			{
				running.Remove(this);
			}
		}
	}
}

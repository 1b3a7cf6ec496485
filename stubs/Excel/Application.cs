// Stand-in for the spreadsheet application: the object the program gets by the ProgId
// "Excel.Application" (Microsoft.VisualBasic's Interaction.CreateObject finds this class by its
// ProgId attribute under Mono). It holds its workbooks in memory; nothing is shown.
using System.Runtime.InteropServices;

namespace Stubs.Spreadsheet
{
	/// <summary>
	/// The application: its open workbooks and the window settings the program switches while it
	/// exports. Created by CreateObject through the public parameterless constructor.
	/// </summary>
	[ProgId("Excel.Application")]
	public class Application
	{
		private readonly Workbooks workbooks;

		public Application()
		{
			this.workbooks = new Workbooks(this);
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
		/// Closes every workbook without saving.
		/// </summary>
		public void Quit()
		{
			this.workbooks.CloseAll();
		}
	}
}

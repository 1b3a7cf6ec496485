// Stand-in for the spreadsheet application: a workbook held in memory, written as plain text by
// SaveAs so that an export can be read back.
using System;
using System.Globalization;
using System.IO;
using System.Text;

namespace Stubs.Spreadsheet
{
	/// <summary>
	/// A workbook: its worksheets and chart sheets, which share one set of names. A new workbook
	/// has one worksheet, "Sheet1". SaveAs writes one block per worksheet and then one per chart:
	/// <code>
	/// [Sheet name]
	/// cell values of row 1, tab-separated (rows 1 to the last used row; empty cells empty)
	/// ...
	/// [Chart name]
	/// key&lt;TAB&gt;value lines (see Chart.Write)
	/// </code>
	/// </summary>
	public class Workbook
	{
		/// <summary>
		/// The longest sheet name, and the characters a sheet name cannot hold.
		/// </summary>
		private const int MaxNameLength = 31;
		private static readonly char[] invalidNameChars = { ':', '\\', '/', '?', '*', '[', ']' };

		private readonly Workbooks owner;
		private readonly Worksheets worksheets;
		private readonly Charts charts;

		internal Workbook(Workbooks owner, string name)
		{
			this.owner = owner;
			this.Name = name;
			this.Saved = true;
			this.worksheets = new Worksheets(this);
			this.charts = new Charts(this);
			this.worksheets.Add();
		}

		/// <summary>
		/// "BookN" until saved, then the file name of the last SaveAs.
		/// </summary>
		public string Name { get; private set; }

		public Worksheets Worksheets
		{
			get { return this.worksheets; }
		}

		public Charts Charts
		{
			get { return this.charts; }
		}

		public bool Saved { get; set; }

		/// <summary>
		/// The sheet last activated or added.
		/// </summary>
		internal object ActiveSheet { get; set; }

		/// <summary>
		/// Writes the workbook to <paramref name="fileName"/> as text (UTF-8, lines ending in "\n"),
		/// whatever the format asked for; the other ten arguments are not used. Each is optional, so
		/// that a late-bound Missing value takes its default.
		/// </summary>
		public void SaveAs(object fileName, object fileFormat = null, object password = null,
			object writeResPassword = null, object readOnlyRecommended = null, object createBackup = null,
			object accessMode = null, object conflictResolution = null, object addToMru = null,
			object textCodepage = null, object textVisualLayout = null, object local = null)
		{
			string path = fileName as string;
			if (string.IsNullOrEmpty(path))
			{
				throw new ArgumentException("A file name is needed.", "fileName");
			}
			using (StreamWriter writer = new StreamWriter(path, false, new UTF8Encoding(false)))
			{
				writer.NewLine = "\n";
				foreach (Worksheet sheet in this.worksheets.Items)
				{
					sheet.Write(writer);
				}
				foreach (Chart chart in this.charts.Items)
				{
					chart.Write(writer);
				}
			}
			this.Name = Path.GetFileName(path);
			this.Saved = true;
		}

		/// <summary>
		/// Closes the workbook without saving it.
		/// </summary>
		public void Close()
		{
			this.owner.Remove(this);
		}

		/// <summary>
		/// Throws ArgumentException when <paramref name="name"/> cannot name <paramref name="sheet"/>:
		/// empty, longer than 31 characters, holding one of : \ / ? * [ ], or the name of another
		/// sheet or chart of the workbook (letter case ignored).
		/// </summary>
		internal void CheckSheetName(string name, object sheet)
		{
			if (string.IsNullOrEmpty(name) || name.Length > MaxNameLength || name.IndexOfAny(invalidNameChars) >= 0)
			{
				throw new ArgumentException("Invalid sheet name: " + name);
			}
			if (!IsNameFree(name, sheet))
			{
				throw new ArgumentException("A sheet is already named " + name);
			}
		}

		/// <summary>
		/// The first of prefix1, prefix2, ... that no sheet or chart has.
		/// </summary>
		internal string NewSheetName(string prefix)
		{
			int number = 1;
			while (!IsNameFree(prefix + number.ToString(CultureInfo.InvariantCulture), null))
			{
				number++;
			}
			return prefix + number.ToString(CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Throws InvalidOperationException when removing <paramref name="sheet"/> would leave no
		/// visible sheet: a workbook always shows one.
		/// </summary>
		internal void CheckRemovable(object sheet)
		{
			int visible = this.charts.Items.Count;
			foreach (Worksheet other in this.worksheets.Items)
			{
				if (other.Visible)
				{
					visible++;
				}
			}
			Worksheet worksheet = sheet as Worksheet;
			if (worksheet == null || worksheet.Visible)
			{
				visible--;
			}
			if (visible < 1)
			{
				throw new InvalidOperationException("A workbook must keep one visible sheet.");
			}
		}

		/// <summary>
		/// A value as the text file holds it: numbers in the invariant culture (doubles round-trip),
		/// null as nothing, and tabs and line breaks inside text as spaces, so that the layout holds.
		/// </summary>
		internal static string FormatValue(object value)
		{
			if (value == null)
			{
				return string.Empty;
			}
			string text;
			if (value is double)
			{
				text = ((double)value).ToString("R", CultureInfo.InvariantCulture);
			}
			else if (value is Enum)
			{
				text = Convert.ToInt64(value, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
			}
			else
			{
				text = Convert.ToString(value, CultureInfo.InvariantCulture);
			}
			return text.Replace("\r\n", " ").Replace('\t', ' ').Replace('\r', ' ').Replace('\n', ' ');
		}

		private bool IsNameFree(string name, object sheet)
		{
			foreach (Worksheet other in this.worksheets.Items)
			{
				if (other != sheet && string.Equals(other.Name, name, StringComparison.OrdinalIgnoreCase))
				{
					return false;
				}
			}
			foreach (Chart other in this.charts.Items)
			{
				if (other != sheet && string.Equals(other.Name, name, StringComparison.OrdinalIgnoreCase))
				{
					return false;
				}
			}
			return true;
		}
	}
}

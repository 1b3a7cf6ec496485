namespace Agilent.BELDEREX.Analysis.Operation
{
	using System;
	using System.Collections;
	using System.Drawing;
	using System.IO;
	using System.Text;
	using System.Windows.Forms;

	/// <summary>
	/// Represents a delegating display that shows the scalar values of one analysis at a time, as
	/// name/value rows on a scalar entry panel.
	/// </summary>
	/// <remarks>
	/// <para>
	/// Only the display handed out last is attached: appending a display detaches the one before
	/// it and empties the panel, so the rows always belong to a single analysis.
	/// </para>
	/// </remarks>
	public class SingleAnalysisScalarDisplay : Control, ILayeredScalarDisplay
	{
		#region Delegates

		private delegate void EntriesSetMethod(DelegatingScalarDisplay display, string[] names);
		private delegate void EntryValuesSetMethod(DelegatingScalarDisplay display, string[] values, bool[] validities);
		private delegate string[,] EntryValuesGetMethod();

		#endregion

		#region Consts

		/// <summary>
		/// Text colours, black for valid values and grey for invalid ones.
		/// </summary>
		private static readonly Color validTextColor = Color.FromArgb(0x00, 0x00, 0x00);
		private static readonly Color invalidTextColor = Color.FromArgb(0xA0, 0xA0, 0xA0);

		#endregion

		#region Private fields

		/// <summary>
		/// The panel the rows are placed on, one under the other.
		/// </summary>
		ScalarEntryPanel panel;
		/// <summary>
		/// The rows, in the order of the datum names.
		/// </summary>
		ArrayList entries;
		/// <summary>
		/// The attached display, or null when none is attached.
		/// </summary>
		DelegatingScalarDisplay display;
		bool disposed;

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the SingleAnalysisScalarDisplay class.
		/// </summary>
		/// <param name="panel">
		/// the panel of your UI that shows the rows
		/// </param>
		public SingleAnalysisScalarDisplay(ScalarEntryPanel panel)
			: base()
		{
			Throw.ForNull(panel);

			this.panel = panel;
			this.entries = new ArrayList();
			this.display = null;
		}

		#endregion

		#region Disposal

		/// <summary>
		/// Detaches the display. The rows are left to the panel, which disposes its children.
		/// </summary>
		/// <param name="disposing">True if Dispose method is called directly.</param>
		protected override void Dispose(bool disposing)
		{
			if (!this.disposed)
			{
				if (disposing)
				{
					this.DetachDisplay();
					this.entries.Clear();
				}
				this.disposed = true;
			}
			base.Dispose(disposing);
		}

		#endregion

		#region Operations

		/// <summary>
		/// Gets a value indicating whether one of the rows has the input focus.
		/// </summary>
		public override bool Focused
		{
			get
			{
				foreach (ScalarEntryUI entry in this.entries)
				{
					if (entry.Focused)
					{
						return true;
					}
				}
				return base.Focused;
			}
		}

		/// <summary>
		/// Copies the rows of given display to this instance.
		/// </summary>
		/// <param name="org">a display to be copied from</param>
		public void Imitate(SingleAnalysisScalarDisplay org)
		{
			Throw.ForNull(org);

			this.ClearEntries();
			this.panel.SuspendLayout();
			try
			{
				foreach (ScalarEntryUI entry in org.entries)
				{
					this.AddEntry((ScalarEntryUI)entry.Clone());
				}
			}
			finally
			{
				this.panel.ResumeLayout();
			}
		}

		/// <summary>
		/// Attaches a new display in place of the attached one, and empties the panel.
		/// </summary>
		/// <returns>Allocated display object</returns>
		public IScalarDisplay AppendDisplay()
		{
			this.DetachDisplay();
			this.ClearEntries();

			DelegatingScalarDisplay newDisplay = new DelegatingScalarDisplay();
			newDisplay.SetDatumNamesMethod(this.SetDatumNames);
			newDisplay.SetValuesSetMethod(this.SetValues);
			this.display = newDisplay;
			return newDisplay;
		}

		/// <summary>
		/// Detaches the display and empties the panel when the display is the attached one;
		/// any other display, null included, is ignored.
		/// </summary>
		/// <param name="display">the display to be removed</param>
		public void RemoveDisplay(IScalarDisplay display)
		{
			if (display == null || !display.Equals(this.display))
			{
				return;
			}

			this.DetachDisplay();
			this.ClearEntries();
		}

		/// <summary>
		/// Detaches the display and removes every row.
		/// </summary>
		public void ClearDisplay()
		{
			this.DetachDisplay();
			this.ClearEntries();
		}

		/// <summary>
		/// Gets the rows shown: the name in column 0 and the value text in column 1.
		/// </summary>
		/// <returns>one row per datum; 0 by 2 when nothing is shown</returns>
		public string[,] GetEntryValues()
		{
			if (this.panel.InvokeRequired)
			{
				return (string[,])this.panel.Invoke(new EntryValuesGetMethod(this.GetEntryValuesImpl));
			}
			return this.GetEntryValuesImpl();
		}

		/// <summary>
		/// Gets the rows as text, one line per datum with the name and the value text.
		/// </summary>
		/// <param name="separator">Separator to be used between the name and the value</param>
		/// <returns>CSV data; empty when nothing is shown</returns>
		public string CreateXsv(string separator)
		{
			string[,] values = this.GetEntryValues();
			int count = values.GetLength(0);
			StringWriter output = new StringWriter(new StringBuilder(count * 20));
			for (int i = 0; i < count; i++)
			{
				output.Write(values[i, 0] + separator + values[i, 1]);
				output.WriteLine();
			}
			return output.ToString();
		}

		#endregion

		#region Internal imprementations

		/// <summary>
		/// Calls from another thread are queued to the panel's thread, like the list writes.
		/// </summary>
		void SetDatumNames(DelegatingScalarDisplay sender, string[] names)
		{
			if (this.panel.InvokeRequired)
			{
				this.panel.BeginInvoke(new EntriesSetMethod(this.SetEntries), sender, names);
			}
			else
			{
				this.SetEntries(sender, names);
			}
		}

		void SetValues(DelegatingScalarDisplay sender, string[] values, bool[] validities)
		{
			if (this.panel.InvokeRequired)
			{
				this.panel.BeginInvoke(new EntryValuesSetMethod(this.SetEntryValues), sender, values, validities);
			}
			else
			{
				this.SetEntryValues(sender, values, validities);
			}
		}

		/// <summary>
		/// Makes one row per name, with an empty value. A queued call from a display detached in
		/// the meantime is dropped, so it never writes over another analysis's rows.
		/// </summary>
		void SetEntries(DelegatingScalarDisplay sender, string[] names)
		{
			if (this.disposed || sender != this.display)
			{
				return;
			}

			this.ClearEntries();
			this.panel.SuspendLayout();
			try
			{
				for (int i = 0; i < names.Length; i++)
				{
					ScalarEntryUI entry = new ScalarEntryUI();
					entry.LabelText = names[i];
					this.AddEntry(entry);
				}
			}
			finally
			{
				this.panel.ResumeLayout();
			}
		}

		/// <summary>
		/// Writes value i into row i, black when valid and grey otherwise. Values beyond the rows
		/// are ignored; a value with no validity counts as invalid.
		/// </summary>
		void SetEntryValues(DelegatingScalarDisplay sender, string[] values, bool[] validities)
		{
			if (this.disposed || sender != this.display)
			{
				return;
			}

			int count = Math.Min(values.Length, this.entries.Count);
			for (int i = 0; i < count; i++)
			{
				ScalarEntryUI entry = (ScalarEntryUI)this.entries[i];
				entry.FieldText = values[i];
				entry.FieldColor = (i < validities.Length && validities[i]) ? validTextColor : invalidTextColor;
			}
		}

		string[,] GetEntryValuesImpl()
		{
			string[,] values = new string[this.entries.Count, 2];
			for (int i = 0; i < this.entries.Count; i++)
			{
				ScalarEntryUI entry = (ScalarEntryUI)this.entries[i];
				values[i, 0] = entry.LabelText;
				values[i, 1] = entry.FieldText;
			}
			return values;
		}

		/// <summary>
		/// Places the row under the last one. The scroll offset is added, so a row added while the
		/// panel is scrolled still lands under the others.
		/// </summary>
		void AddEntry(ScalarEntryUI entry)
		{
			Point origin = this.panel.AutoScrollPosition;
			entry.Location = new Point(origin.X, origin.Y + this.entries.Count * entry.Height);
			this.entries.Add(entry);
			this.panel.Controls.Add(entry);
		}

		void ClearEntries()
		{
			if (this.entries.Count == 0)
			{
				return;
			}

			this.panel.SuspendLayout();
			try
			{
				foreach (ScalarEntryUI entry in this.entries)
				{
					this.panel.Controls.Remove(entry);
					entry.Dispose();
				}
				this.entries.Clear();
			}
			finally
			{
				this.panel.ResumeLayout();
			}
		}

		/// <summary>
		/// The detached display keeps working for its view, but its calls go nowhere.
		/// </summary>
		void DetachDisplay()
		{
			if (this.display != null)
			{
				this.display.SetDatumNamesMethod(null);
				this.display.SetValuesSetMethod(null);
				this.display = null;
			}
		}

		#endregion
	}
}

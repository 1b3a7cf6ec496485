namespace Agilent.BELDEREX.Analysis.Operation
{
	using System;
	using System.Globalization;
	using Agilent.BELDEREX.DataModels;

	/// <summary>
	/// Turns measurement rows into the cell texts of the list display.
	/// </summary>
	public partial class ChainedListDataView
	{
		/// <summary>
		/// Placed between the view number and the row number in the index cell while the view
		/// number is shown, for example "2-15" for row 15 of the second view.
		/// </summary>
		const string viewIndexSeparator = "-";

		/// <summary>
		/// Placed between the data status and the value when the status is shown.
		/// </summary>
		const string statusSeparator = " ";

		#region Output

		/// <summary>
		/// Converts the given rows into the cells of the list display.
		/// </summary>
		/// <remarks>
		/// <para>
		/// Each output row holds the index cell first, then one cell per shown column, in the
		/// order of the analysis setup's descriptors; this matches the "Index" column and the
		/// column headers of the display.
		/// </para>
		/// <para>
		/// <paramref name="index"/> is the row number of the first given row; it is advanced by one
		/// per row, so the next block goes on from where this one ended.
		/// </para>
		/// </remarks>
		/// <param name="data">measurement rows, in the column order of the sink descriptors</param>
		/// <param name="index">row number of the first row; the number after the last row on return</param>
		/// <returns>cell texts, one array per row</returns>
		string[][] GetOutputValues(IQualifiedDouble[][] data, ref int index)
		{
			Throw.ForNull(data);

			// Columns are looked up by name once per block, since every row of a block has the
			// same layout. A shown column that the data lacks gives -1 and an empty cell.
			int[] columns = GetSinkColumns();
			string[][] output = new string[data.Length][];

			for (int i = 0; i < data.Length; i++, index++)
			{
				IQualifiedDouble[] row = data[i];
				string[] cells = new string[columns.Length + 1];

				cells[0] = GetIndexText(index);
				for (int j = 0; j < columns.Length; j++)
				{
					int column = columns[j];
					cells[j + 1] = (row != null && column >= 0 && column < row.Length)
						? GetCellText(row[column], this.sinkDatum[column].Unit)
						: String.Empty;
				}
				output[i] = cells;
			}

			return output;
		}

		/// <summary>
		/// Gets the position in the data rows of each shown column, or -1 for a column that the
		/// data does not have.
		/// </summary>
		int[] GetSinkColumns()
		{
			int[] columns = new int[this.listDatum.Length];
			for (int i = 0; i < columns.Length; i++)
			{
				columns[i] = this.sinkDatum.IndexOf(this.listDatum[i]);
			}
			return columns;
		}

		/// <summary>
		/// Gets the text of the index cell: the row number, preceded by the view number while
		/// more than one view shares the display.
		/// </summary>
		string GetIndexText(int index)
		{
			string row = index.ToString(CultureInfo.InvariantCulture);
			if (!this.viewIndexVisible)
			{
				return row;
			}
			return this.viewIndex.ToString(CultureInfo.InvariantCulture) + viewIndexSeparator + row;
		}

		/// <summary>
		/// Gets the text of one value cell in the view's number format, with the unit symbol when
		/// PhysicalUnitVisible is set, and preceded by the data status when DataStatusVisible is
		/// set and the value has one.
		/// </summary>
		string GetCellText(IQualifiedDouble value, PhysicalUnit unit)
		{
			if (value == null)
			{
				return String.Empty;
			}

			string text = Utility.GetValueString(value, unit != null ? unit : PhysicalUnit.None,
				this.physicalUnitVisible, this.numberFormat).TrimEnd();

			// A valid value has an empty description, so it never gets a leading separator.
			string status = value.Validity != null ? value.Validity.Description : null;
			if (this.dataStatusVisible && !String.IsNullOrEmpty(status))
			{
				text = status + statusSeparator + text;
			}
			return text;
		}

		#endregion
	}
}

using System;
using System.Collections.Generic;
using Agilent.BELDEREX.DataModels;

namespace Agilent.BELDEREX.Analysis.Methods
{
	/// <summary>
	/// The rows of one curve of a result, as plain values (NaN where a value is not valid), with
	/// the searches an auto-analysis makes on them. A position on the curve is a row index,
	/// fractional between two rows. Between two rows a value is interpolated as the graph plots
	/// it: in the common logarithm for a column a logarithmic axis shows, else linearly.
	/// </summary>
	internal class AutoAnalysisCurve
	{
		private const int pageRows = 0x400;

		private readonly IDatumDescriptorSet descriptors;
		private readonly double[][] rows;
		private readonly int start;
		private readonly bool[] logColumns;

		private AutoAnalysisCurve(IDatumDescriptorSet descriptors, double[][] rows, int start, bool[] logColumns)
		{
			this.descriptors = descriptors;
			this.rows = rows;
			this.start = start;
			this.logColumns = logColumns;
		}

		/// <summary>
		/// Curve <paramref name="curve"/> (1 = the first) of <paramref name="stream"/>, whose curves
		/// have <paramref name="partitionSize"/> rows each (0 or less: one curve). Empty if the
		/// data has no such curve. <paramref name="logColumns"/> tells the columns shown on a
		/// logarithmic axis.
		/// </summary>
		internal static AutoAnalysisCurve Read(INamedDataStream stream, int partitionSize, int curve, bool[] logColumns)
		{
			List<double[]> all = new List<double[]>();
			IQualifiedDouble[][] page;
			while ((page = stream.GetData(all.Count, pageRows)) != null && page.Length > 0)
			{
				foreach (IQualifiedDouble[] row in page)
				{
					double[] values = new double[row.Length];
					for (int c = 0; c < row.Length; c++)
					{
						IQualifiedDouble value = row[c];
						values[c] = value == null || (value.Validity != null && !value.Validity.Valid) ? double.NaN : value.Value;
					}
					all.Add(values);
				}
			}
			int first = 0;
			int count = all.Count;
			if (curve < 1 || (partitionSize <= 0 && curve > 1))
			{
				count = 0;
			}
			else if (partitionSize > 0)
			{
				first = (int)Math.Min((long)(curve - 1) * partitionSize, all.Count);
				count = Math.Min(partitionSize, all.Count - first);
			}
			return new AutoAnalysisCurve(stream.Descriptors, all.GetRange(first, count).ToArray(), first, logColumns);
		}

		/// <summary>The number of rows of the curve.</summary>
		internal int Count
		{
			get { return this.rows.Length; }
		}

		/// <summary>The index, within all the data, of the curve's first row.</summary>
		internal int Start
		{
			get { return this.start; }
		}

		/// <summary>The column of the datum named <paramref name="name"/>; its case matters only between columns that differ in it alone. -1 if none.</summary>
		internal int ColumnOf(string name)
		{
			if (string.IsNullOrEmpty(name))
			{
				return -1;
			}
			string trimmed = name.Trim();
			int loose = -1;
			for (int c = 0; c < this.descriptors.Count; c++)
			{
				string columnName = this.descriptors[c].Name;
				if (string.Equals(columnName, trimmed, StringComparison.Ordinal))
				{
					return c;
				}
				if (loose < 0 && string.Equals(columnName, trimmed, StringComparison.OrdinalIgnoreCase))
				{
					loose = c;
				}
			}
			return loose;
		}

		/// <summary>The column an axis showing <paramref name="descriptor"/> plots; -1 if none.</summary>
		internal int ColumnOf(IDescriptor descriptor)
		{
			return descriptor == null ? -1 : this.descriptors.IndexOf(descriptor);
		}

		/// <summary>The unit of a column, as its symbol.</summary>
		internal string UnitOf(int column)
		{
			PhysicalUnit unit = this.descriptors[column].Unit;
			return unit != null ? unit.ToString() : string.Empty;
		}

		/// <summary>The value of a column at a row.</summary>
		internal double ValueAt(int column, int row)
		{
			return this.rows[row][column];
		}

		/// <summary>The value of a column at a position, interpolated between two rows as it is plotted.</summary>
		internal double ValueAt(int column, double position)
		{
			if (double.IsNaN(position) || position < 0 || position > this.rows.Length - 1)
			{
				return double.NaN;
			}
			int row = (int)Math.Floor(position);
			double fraction = position - row;
			double value = this.rows[row][column];
			if (fraction == 0)
			{
				return value;
			}
			double next = this.rows[row + 1][column];
			if (this.IsLogBetween(column, value, next))
			{
				return Math.Sign(value) * Math.Pow(10, Math.Log10(Math.Abs(value)) + (Math.Log10(Math.Abs(next)) - Math.Log10(Math.Abs(value))) * fraction);
			}
			return value + (next - value) * fraction;
		}

		/// <summary>The fraction of the way from <paramref name="value"/> to <paramref name="next"/> where the column has <paramref name="target"/>.</summary>
		private double FractionOf(int column, double value, double next, double target)
		{
			if (this.IsLogBetween(column, value, next) && target * value > 0)
			{
				return (Math.Log10(Math.Abs(target)) - Math.Log10(Math.Abs(value))) / (Math.Log10(Math.Abs(next)) - Math.Log10(Math.Abs(value)));
			}
			return (target - value) / (next - value);
		}

		/// <summary>True if the column is plotted on a logarithmic axis and both values can be (same sign, not 0).</summary>
		private bool IsLogBetween(int column, double value, double next)
		{
			return this.logColumns != null && column < this.logColumns.Length && this.logColumns[column] && value * next > 0;
		}

		/// <summary>
		/// The first position at or after <paramref name="from"/> where the column reaches
		/// <paramref name="target"/>, from either side; NaN if it does not. With
		/// <paramref name="interpolate"/> the position falls between the rows the value crosses
		/// between, else it is the first row that has reached it.
		/// </summary>
		internal double Find(int column, double target, double from, bool interpolate)
		{
			if (column < 0 || double.IsNaN(target) || double.IsNaN(from) || from < 0 || from > this.rows.Length - 1)
			{
				return double.NaN;
			}
			double position = from;
			double value = this.ValueAt(column, from);
			for (int row = (int)Math.Floor(from) + 1; row <= this.rows.Length; row++)
			{
				if (value == target)
				{
					return interpolate ? position : Math.Ceiling(position);
				}
				if (row == this.rows.Length)
				{
					break;
				}
				double next = this.rows[row][column];
				if ((value - target) * (next - target) < 0)
				{
					return interpolate ? position + (row - position) * this.FractionOf(column, value, next, target) : row;
				}
				position = row;
				value = next;
			}
			return double.NaN;
		}
	}
}

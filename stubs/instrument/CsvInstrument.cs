// Stand-in for the measuring instrument: it "measures" by reading a data file and delivering its
// rows to the program's real data stream a few at a time, as an instrument measuring would, and
// seals the stream at the end of the file.
//
// The file is plain CSV: the first line names the columns, each as Name or Name[Unit]
// (e.g. Vg[V],Id[A]); then one line of numbers per measurement point; an empty line ends a curve
// (the next step of the secondary sweep).

using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using Agilent.BELDEREX.DataModels;

namespace Agilent.BELDEREX.Instruments
{
	/// <summary>The measuring instrument's stand-in, reading its measurements from a CSV file.</summary>
	public class CsvInstrument
	{
		private readonly string path;
		private readonly DatumDescriptorSet descriptors;
		private readonly List<IQualifiedDouble[][]> curves;

		/// <summary>Reads the file; throws IOException or FormatException if it cannot.</summary>
		public CsvInstrument(string path)
		{
			this.path = path;
			this.descriptors = new DatumDescriptorSet();
			this.curves = new List<IQualifiedDouble[][]>();
			Read(File.ReadAllLines(path));
		}

		/// <summary>The columns the file names.</summary>
		public IDatumDescriptorSet Descriptors
		{
			get { return this.descriptors; }
		}

		/// <summary>The name of the measurement: the file's name without its extension.</summary>
		public string Name
		{
			get { return Path.GetFileNameWithoutExtension(this.path); }
		}

		/// <summary>The number of curves in the file.</summary>
		public int CurveCount
		{
			get { return this.curves.Count; }
		}

		/// <summary>The rows of one curve.</summary>
		public IQualifiedDouble[][] GetCurve(int index)
		{
			return this.curves[index];
		}

		/// <summary>
		/// The secondary sweep of the measurement, as the instrument reports it with its setup: the
		/// column that keeps one value along each curve and changes from curve to curve, with its
		/// value for each curve. Var2Values is null when there is no such column.
		/// </summary>
		public SetupInfo GetSetupInfo()
		{
			SetupInfo info = new SetupInfo();
			if (this.curves.Count < 2) return info;
			for (int c = 0; c < this.descriptors.Count; c++)
			{
				double[] values = new double[this.curves.Count];
				bool constant = true;
				for (int i = 0; i < this.curves.Count && constant; i++)
				{
					values[i] = this.curves[i][0][c].Value;
					foreach (IQualifiedDouble[] row in this.curves[i])
					{
						constant &= row[c].Value == values[i];
					}
				}
				if (constant && values[0] != values[values.Length - 1])
				{
					info.Var2Name = this.descriptors[c].Name;
					info.Var2Values = values;
					break;
				}
			}
			return info;
		}

		/// <summary>
		/// Delivers the rows to <paramref name="stream"/> on a worker thread, <paramref name="rowsPerStep"/>
		/// at a time with <paramref name="interval"/> between, and seals it at the end.
		/// </summary>
		public Thread Measure(NamedDataStream stream, int rowsPerStep, TimeSpan interval)
		{
			Thread thread = new Thread(delegate()
			{
				try
				{
					foreach (IQualifiedDouble[][] curve in this.curves)
					{
						for (int start = 0; start < curve.Length; start += rowsPerStep)
						{
							int count = Math.Min(rowsPerStep, curve.Length - start);
							IQualifiedDouble[][] rows = new IQualifiedDouble[count][];
							Array.Copy(curve, start, rows, 0, count);
							stream.Append(rows, start + count == curve.Length);
							Thread.Sleep(interval);
						}
					}
				}
				finally
				{
					stream.Seal();
				}
			});
			thread.IsBackground = true;
			thread.Name = "Instrument " + this.Name;
			thread.Start();
			return thread;
		}

		private void Read(string[] lines)
		{
			if (lines.Length == 0 || lines[0].Trim().Length == 0)
			{
				throw new FormatException(this.path + ": the first line must name the columns.");
			}
			foreach (string column in lines[0].Split(','))
			{
				this.descriptors.Add(ParseColumn(column.Trim()));
			}
			List<IQualifiedDouble[]> curve = new List<IQualifiedDouble[]>();
			for (int i = 1; i < lines.Length; i++)
			{
				string line = lines[i].Trim();
				if (line.Length == 0)
				{
					EndCurve(curve);
					continue;
				}
				string[] cells = line.Split(',');
				if (cells.Length != this.descriptors.Count)
				{
					throw new FormatException(string.Format("{0}, line {1}: {2} values where the first line names {3} columns.", this.path, i + 1, cells.Length, this.descriptors.Count));
				}
				IQualifiedDouble[] row = new IQualifiedDouble[cells.Length];
				for (int c = 0; c < cells.Length; c++)
				{
					double value;
					if (!double.TryParse(cells[c].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
					{
						throw new FormatException(string.Format("{0}, line {1}: \"{2}\" is not a number.", this.path, i + 1, cells[c].Trim()));
					}
					row[c] = new QualifiedDouble(value);
				}
				curve.Add(row);
			}
			EndCurve(curve);
			if (this.curves.Count == 0)
			{
				throw new FormatException(this.path + ": there are no measurement points.");
			}
		}

		private void EndCurve(List<IQualifiedDouble[]> curve)
		{
			if (curve.Count > 0)
			{
				this.curves.Add(curve.ToArray());
				curve.Clear();
			}
		}

		/// <summary>A column named as Name or Name[Unit].</summary>
		private static DatumDescriptor ParseColumn(string column)
		{
			int open = column.IndexOf('[');
			if (open > 0 && column.EndsWith("]"))
			{
				return new DatumDescriptor(column.Substring(0, open).Trim(), new PhysicalUnit(column.Substring(open + 1, column.Length - open - 2).Trim()));
			}
			return new DatumDescriptor(column, PhysicalUnit.None);
		}
	}
}

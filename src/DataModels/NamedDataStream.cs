using System;
using System.Collections.Generic;
using Agilent.BELDEREX.InterOpModels;

namespace Agilent.BELDEREX.DataModels
{
	/// <summary>
	/// The program's data stream: a row buffer that a measurement appends to, ends curves in and
	/// seals, while a display reads it from another thread.
	/// </summary>
	public class NamedDataStream : AutoReferable, INamedDataStream
	{
		private readonly object sync = new object();
		private readonly string name;
		private readonly IDatumDescriptorSet descriptors;
		private readonly List<IQualifiedDouble[]> rows = new List<IQualifiedDouble[]>();
		// The row counts at which a curve ends, ascending.
		private readonly List<int> curveEnds = new List<int>();
		private int readCursor;
		private bool partitioning;
		private bool sealed_;

		public NamedDataStream(string name, IDatumDescriptorSet descriptors)
		{
			this.name = name;
			this.descriptors = descriptors;
		}

		public string Name
		{
			get { return this.name; }
		}

		public IDatumDescriptorSet Descriptors
		{
			get { return this.descriptors; }
		}

		public bool Sealed
		{
			get { lock (this.sync) return this.sealed_; }
		}

		public bool Partitioning
		{
			get { lock (this.sync) return this.partitioning; }
		}

		/// <summary>The number of rows of the first curve once it has ended; 0 before.</summary>
		public int PartitionSize
		{
			get { lock (this.sync) return this.curveEnds.Count > 0 ? this.curveEnds[0] : 0; }
		}

		/// <summary>
		/// Appends rows of the current curve; <paramref name="endsCurve"/> ends the curve with
		/// them, in one step, so that a reader never takes the last rows of a curve without its end.
		/// </summary>
		public void Append(IQualifiedDouble[][] newRows, bool endsCurve)
		{
			lock (this.sync)
			{
				if (this.sealed_) throw new InvalidOperationException("The stream " + this.name + " is sealed.");
				foreach (IQualifiedDouble[] row in newRows)
				{
					if (row.Length != this.descriptors.Count) throw new ArgumentException("A row has " + row.Length + " values; the stream has " + this.descriptors.Count + " columns.");
					this.rows.Add(row);
				}
				if (endsCurve) this.EndCurve();
			}
		}

		private void EndCurve()
		{
			lock (this.sync)
			{
				int last = this.curveEnds.Count > 0 ? this.curveEnds[this.curveEnds.Count - 1] : 0;
				if (this.rows.Count > last) this.curveEnds.Add(this.rows.Count);
			}
		}

		/// <summary>Ends the measurement: ends its last curve; no row can be added after.</summary>
		public void Seal()
		{
			lock (this.sync)
			{
				this.EndCurve();
				this.sealed_ = true;
			}
		}

		public void Reset()
		{
			lock (this.sync)
			{
				this.readCursor = 0;
				this.partitioning = false;
			}
		}

		public IQualifiedDouble[][] Read()
		{
			lock (this.sync)
			{
				if (this.readCursor >= this.rows.Count) return null;
				int end = this.rows.Count;
				int curveEnd = this.curveEnds.Find(e => e > this.readCursor);
				if (curveEnd > 0 && curveEnd < end) end = curveEnd;
				IQualifiedDouble[][] block = this.rows.GetRange(this.readCursor, end - this.readCursor).ToArray();
				this.readCursor = end;
				this.partitioning = this.curveEnds.Contains(end);
				return block;
			}
		}

		public IQualifiedDouble[][] GetData(int start, int count)
		{
			lock (this.sync)
			{
				if (start < 0 || start >= this.rows.Count) return null;
				return this.rows.GetRange(start, Math.Min(Math.Max(count, 0), this.rows.Count - start)).ToArray();
			}
		}
	}
}

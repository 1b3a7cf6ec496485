using System;
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;
using Agilent.BELDEREX.DataModels;
using Agilent.BELDEREX.InterOpModels;

namespace Agilent.BELDEREX.Analysis.Methods
{
	/// <summary>
	/// The marker: a place on the data of the graph, given by its row index among all the rows.
	/// It stays on one curve (partition) at a time; with interpolation it may stand between two
	/// rows of the curve, on the plotted line.
	/// </summary>
	public class AnalysisMarker : AutoReferable, IAnalysisMarker
	{
		private readonly GraphAnalysisSetup graph;
		private bool enabled;
		private bool interpolation;
		private double index;

		internal AnalysisMarker(GraphAnalysisSetup graph)
		{
			this.graph = graph;
		}

		private object SyncRoot
		{
			get { return this.graph.SyncRoot; }
		}

		public bool Enabled
		{
			get { lock (this.SyncRoot) return this.enabled; }
			set { lock (this.SyncRoot) this.enabled = value; }
		}

		/// <summary>False: the marker stands on rows only, and its index is rounded to one.</summary>
		public bool Interpolation
		{
			get { lock (this.SyncRoot) return this.interpolation; }
			set
			{
				lock (this.SyncRoot)
				{
					this.interpolation = value;
					this.index = this.Conform(this.index);
				}
			}
		}

		/// <summary>The row index among all the rows; EmptyDataException without data.</summary>
		public double AbsoluteIndex
		{
			get
			{
				lock (this.SyncRoot)
				{
					if (this.graph.RowCount == 0) throw new EmptyDataException();
					return this.index = this.Conform(this.index);
				}
			}
			set { lock (this.SyncRoot) this.index = this.Conform(value); }
		}

		/// <summary>The index within the current curve.</summary>
		public double CurrentIndex
		{
			get
			{
				lock (this.SyncRoot)
				{
					int start, length;
					this.GetCurrentCurve(out start, out length);
					return length == 0 ? 0 : this.index - start;
				}
			}
			set
			{
				lock (this.SyncRoot)
				{
					int start, length;
					this.GetCurrentCurve(out start, out length);
					this.index = this.Conform(start + Math.Min(Math.Max(value, 0), Math.Max(length - 1, 0)));
				}
			}
		}

		/// <summary>The last index within the current curve; -1 without data.</summary>
		public float CurrentMaxIndex
		{
			get
			{
				lock (this.SyncRoot)
				{
					int start, length;
					this.GetCurrentCurve(out start, out length);
					return length - 1;
				}
			}
		}

		/// <summary>The curve the marker is on; setting it keeps the index within the curve where the new curve has it.</summary>
		public int CurrentStep
		{
			get { lock (this.SyncRoot) return this.graph.CurveOf((int)Math.Floor(this.Conform(this.index))); }
			set
			{
				lock (this.SyncRoot)
				{
					double within = this.CurrentIndex;
					int start, length;
					this.graph.GetCurve(value, out start, out length);
					this.index = this.Conform(start + Math.Min(within, Math.Max(length - 1, 0)));
				}
			}
		}

		public void GoToMaxValue()
		{
			this.GoToExtreme(1);
		}

		public void GoToMinValue()
		{
			this.GoToExtreme(-1);
		}

		/// <summary>Moves to the row of the current curve where the active Y axis shows its greatest (sign 1) or least (sign -1) valid value.</summary>
		private void GoToExtreme(int sign)
		{
			lock (this.SyncRoot)
			{
				IAxisSetup axis = this.graph.ActiveYAxis;
				int start, length, best = -1;
				double bestValue = double.NegativeInfinity;
				this.GetCurrentCurve(out start, out length);
				for (int r = start; axis != null && r < start + length; r++)
				{
					IQualifiedDouble value = this.graph.GetValueAt(r, axis);
					if (value.Validity.Valid && !double.IsNaN(value.Value) && sign * value.Value > bestValue)
					{
						bestValue = sign * value.Value;
						best = r;
					}
				}
				if (best >= 0) this.index = best;
			}
		}

		/// <summary>
		/// Moves to the first place of the current curve where the axis shows the value: a row
		/// that has it, or where the curve passes it between two rows (there with interpolation,
		/// else to the nearer row). Where the curve never reaches the value, to the row nearest to it.
		/// </summary>
		public void SetValue(IAxisSetup axis, double value)
		{
			lock (this.SyncRoot)
			{
				if (this.graph.ColumnOf(axis) < 0) return;
				INormalizer normalizer = axis.Normalizer;
				bool scaled = AxisSetup.IsFinite(normalizer.Normalize(value));
				double target = scaled ? normalizer.Normalize(value) : value;
				int start, length, nearest = -1;
				double nearestDistance = double.PositiveInfinity, last = double.NaN;
				this.GetCurrentCurve(out start, out length);
				for (int r = start; r < start + length; r++)
				{
					IQualifiedDouble q = this.graph.GetValueAt(r, axis);
					double p = !q.Validity.Valid ? double.NaN : (scaled ? normalizer.Normalize(q.Value) : q.Value);
					if (!AxisSetup.IsFinite(p))
					{
						last = double.NaN;
						continue;
					}
					if (p == target)
					{
						this.index = r;
						return;
					}
					if (!double.IsNaN(last) && (last - target) * (p - target) < 0)
					{
						double t = (target - last) / (p - last);
						this.index = this.Conform(this.interpolation ? r - 1 + t : (t < 0.5 ? r - 1 : r));
						return;
					}
					if (Math.Abs(p - target) < nearestDistance)
					{
						nearestDistance = Math.Abs(p - target);
						nearest = r;
					}
					last = p;
				}
				if (nearest >= 0) this.index = nearest;
			}
		}

		/// <summary>Moves to the row nearest to (x, y) on the plot of the two axes, on whichever curve it is.</summary>
		public void SetValue(IAxisSetup xAxis, double x, IAxisSetup yAxis, double y)
		{
			lock (this.SyncRoot)
			{
				int row = this.graph.GetNearestRow(xAxis, x, yAxis, y);
				if (row >= 0) this.index = row;
			}
		}

		public IQualifiedDouble GetXValue()
		{
			lock (this.SyncRoot) return this.graph.GetValueAt(this.AbsoluteIndex, this.graph.XAxis);
		}

		/// <summary>The values on each Y axis, in axis order.</summary>
		public IQualifiedDouble[] GetYValues()
		{
			lock (this.SyncRoot)
			{
				double at = this.AbsoluteIndex;
				return Array.ConvertAll(this.graph.YAxes.ToArray(), axis => this.graph.GetValueAt(at, axis));
			}
		}

		/// <summary>The first row and row count of the curve the marker is on.</summary>
		internal void GetCurrentCurve(out int start, out int length)
		{
			this.graph.GetCurve(this.graph.CurveOf((int)Math.Floor(this.Conform(this.index))), out start, out length);
		}

		/// <summary>An index brought onto the data: within the rows, within the curve of its row, and onto a row without interpolation.</summary>
		private double Conform(double value)
		{
			int n = this.graph.RowCount;
			if (double.IsNaN(value) || n == 0) return 0;
			value = Math.Min(Math.Max(value, 0), n - 1);
			if (!this.interpolation) value = Math.Round(value, MidpointRounding.AwayFromZero);
			int start, length;
			this.graph.GetCurve(this.graph.CurveOf((int)Math.Floor(value)), out start, out length);
			return Math.Min(value, start + length - 1);
		}
	}
}

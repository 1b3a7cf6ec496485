using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;
using Agilent.BELDEREX.DataModels;

namespace Agilent.BELDEREX.Analysis.Methods
{
	/// <summary>
	/// The pointers of a graph, labelled P1, P2, ... (the least number free), at most MaxCount.
	/// A pointer is added where the marker is; Modified compares their state with the state
	/// Preserve kept.
	/// </summary>
	public class GraphPointerSetup : IGraphPointerSetup
	{
		public const int MaxCount = 20;
		private const string LabelPrefix = "P";

		private readonly GraphAnalysisSetup graph;
		private readonly List<Pointer> items = new List<Pointer>();
		private bool visible = true;
		private string preserved;

		internal GraphPointerSetup(GraphAnalysisSetup graph)
		{
			this.graph = graph;
			this.preserved = this.GetState();
		}

		public bool Visible
		{
			get { return this.visible; }
			set { this.visible = value; }
		}

		public bool Modified
		{
			get { return this.GetState() != this.preserved; }
		}

		public void Preserve()
		{
			this.preserved = this.GetState();
		}

		/// <summary>
		/// A new pointer at the marker on Y axis <paramref name="yIndex"/>, its description at
		/// the data point. TooManyPointersException when there are MaxCount,
		/// InvalidValuePointingException where the marker has no valid value on the axis.
		/// </summary>
		public IPointer Add(int yIndex)
		{
			lock (this.graph.SyncRoot)
			{
				if (this.items.Count >= MaxCount) throw new TooManyPointersException(MaxCount);
				IAxisSetupCollection ys = this.graph.YAxes;
				if (yIndex < 0 || yIndex >= ys.Count) throw new ArgumentOutOfRangeException("yIndex");
				if (this.graph.RowCount == 0) throw new InvalidValuePointingException();
				double index = this.graph.OperationSetup.MarkerSetup.AbsoluteIndex;
				IQualifiedDouble x = this.graph.GetValueAt(index, this.graph.XAxis);
				IQualifiedDouble y = this.graph.GetValueAt(index, ys[yIndex]);
				if (!x.Validity.Valid || !y.Validity.Valid || double.IsNaN(x.Value) || double.IsNaN(y.Value))
				{
					throw new InvalidValuePointingException();
				}
				int number = 1;
				while (this.items.Exists(p => p.Label == LabelPrefix + number.ToString(CultureInfo.InvariantCulture))) number++;
				Pointer pointer = new Pointer(this.graph, LabelPrefix + number.ToString(CultureInfo.InvariantCulture), yIndex, index);
				pointer.Description.RealX = x.Value;
				pointer.Description.RealY = y.Value;
				this.items.Add(pointer);
				return pointer;
			}
		}

		public void Remove(IPointer pointer)
		{
			lock (this.graph.SyncRoot) this.items.Remove(pointer as Pointer);
		}

		public void Clear()
		{
			lock (this.graph.SyncRoot) this.items.Clear();
		}

		public IPointer[] Point(int yIndex, out IPointer[] others)
		{
			lock (this.graph.SyncRoot)
			{
				others = this.items.FindAll(p => p.YAxisIndex != yIndex).ToArray();
				return this.items.FindAll(p => p.YAxisIndex == yIndex).ToArray();
			}
		}

		/// <summary>The row nearest to (x, y) on the plot of the two axes; 0 if no row is on it.</summary>
		public double GetNearestIndex(IAxisSetup xAxis, double x, IAxisSetup yAxis, double y)
		{
			return Math.Max(this.graph.GetNearestRow(xAxis, x, yAxis, y), 0);
		}

		private string GetState()
		{
			StringBuilder state = new StringBuilder(this.visible.ToString());
			lock (this.graph.SyncRoot)
			{
				foreach (Pointer pointer in this.items)
				{
					state.Append('\n').Append(pointer.GetState());
				}
			}
			return state.ToString();
		}
	}
}

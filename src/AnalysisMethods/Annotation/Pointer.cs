using System;
using System.Globalization;
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;
using Agilent.BELDEREX.DataModels;
using Agilent.BELDEREX.InterOpModels;

namespace Agilent.BELDEREX.Analysis.Methods
{
	/// <summary>
	/// A pointer: a labelled mark on the data at a row index among all the rows (between two
	/// rows after a move by a fraction), on one Y axis, with a description text of its own place.
	/// </summary>
	public class Pointer : AutoReferable, IPointer
	{
		private readonly GraphAnalysisSetup graph;
		private readonly string label;
		private readonly int yAxisIndex;
		private readonly PointAnnotation description;
		private PointerShape shape = PointerShape.Circle;
		private double index;

		internal Pointer(GraphAnalysisSetup graph, string label, int yAxisIndex, double index)
		{
			this.graph = graph;
			this.label = label;
			this.yAxisIndex = yAxisIndex;
			this.description = new PointAnnotation(yAxisIndex);
			this.Index = index;
		}

		public string Label
		{
			get { return this.label; }
		}

		/// <summary>The Y axis the pointer is on.</summary>
		public int YAxisIndex
		{
			get { return this.yAxisIndex; }
		}

		public PointerShape Shape
		{
			get { return this.shape; }
			set { this.shape = value ?? PointerShape.Circle; }
		}

		/// <summary>The row index; a value off the data becomes the nearest index on it.</summary>
		public double Index
		{
			get { lock (this.graph.SyncRoot) return this.index; }
			set
			{
				lock (this.graph.SyncRoot)
				{
					int n = this.graph.RowCount;
					this.index = (double.IsNaN(value) || n == 0) ? 0 : Math.Min(Math.Max(value, 0), n - 1);
				}
			}
		}

		public IPointAnnotation Description
		{
			get { return this.description; }
		}

		/// <summary>The values of the data at the pointer on the X axis and on its Y axis (invalid if the axis is gone).</summary>
		public void GetData(out IQualifiedDouble x, out IQualifiedDouble y)
		{
			lock (this.graph.SyncRoot)
			{
				IAxisSetupCollection ys = this.graph.YAxes;
				x = this.graph.GetValueAt(this.index, this.graph.XAxis);
				y = this.yAxisIndex < ys.Count ? this.graph.GetValueAt(this.index, ys[this.yAxisIndex]) : GraphAnalysisSetup.InvalidValue();
			}
		}

		public void MoveOffset(float offset)
		{
			lock (this.graph.SyncRoot) this.Index = this.index + offset;
		}

		internal string GetState()
		{
			return string.Join("|", this.label, this.shape.ToString(), this.Index.ToString("R", CultureInfo.InvariantCulture), this.description.GetState());
		}
	}
}

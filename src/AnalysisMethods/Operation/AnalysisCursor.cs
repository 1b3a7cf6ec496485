using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;
using Agilent.BELDEREX.DataModels;
using Agilent.BELDEREX.InterOpModels;

namespace Agilent.BELDEREX.Analysis.Methods
{
	/// <summary>
	/// A cursor: a free point of the plot in normalized coordinates (0..1 over the axis ranges),
	/// alone or as one point of an analysis line; its values are what the axes show there. A
	/// point placed by value (SetPoint, GoToMarker, the auto-analysis) keeps those values when
	/// the scales change, until it is moved on the plot.
	/// </summary>
	public class AnalysisCursor : AutoReferable, IAnalysisCursor
	{
		private readonly GraphOperationSetup operation;
		private readonly AnalysisLine line;
		private double x;
		private double y;
		private bool anchored;
		private double anchorX;
		private double anchorY;
		private int anchorYIndex;

		internal AnalysisCursor(GraphOperationSetup operation, AnalysisLine line, double x, double y)
		{
			this.operation = operation;
			this.line = line;
			this.x = x;
			this.y = y;
		}

		/// <summary>The line the cursor is a point of; null for the pure cursor.</summary>
		internal AnalysisLine Line
		{
			get { return this.line; }
		}

		private GraphAnalysisSetup Graph
		{
			get { return this.operation.Graph; }
		}

		private object SyncRoot
		{
			get { return this.operation.SyncRoot; }
		}

		/// <summary>True if the line of the cursor is fixed, so that the cursor does not move.</summary>
		private bool Held
		{
			get { return this.line != null && this.line.Fix; }
		}

		public void Activate()
		{
			this.operation.Activate(this);
		}

		public void GetStatus(out bool enabled, out bool active)
		{
			lock (this.SyncRoot)
			{
				enabled = this.operation.IsEnabled(this);
				active = this.operation.IsActive(this);
			}
		}

		public void GetNormalPoint(out double x, out double y)
		{
			lock (this.SyncRoot)
			{
				x = this.x;
				y = this.y;
			}
		}

		public void SetNormalPoint(double x, double y)
		{
			lock (this.SyncRoot)
			{
				if (!this.Held) this.MoveTo(x, y);
			}
		}

		public void SetPoint(double x, double y, IAxisSetup yAxis)
		{
			lock (this.SyncRoot)
			{
				if (!this.Held) this.Place(x, y, this.Graph.IndexOfYAxis(yAxis));
			}
		}

		/// <summary>Moves to the marker's point on the active Y axis, if the marker is on valid data.</summary>
		public void GoToMarker()
		{
			lock (this.SyncRoot)
			{
				if (this.Held || this.Graph.RowCount == 0) return;
				IAxisSetup yAxis = this.Graph.ActiveYAxis;
				if (yAxis == null) return;
				double at = this.operation.MarkerSetup.AbsoluteIndex;
				IQualifiedDouble xValue = this.Graph.GetValueAt(at, this.Graph.XAxis);
				IQualifiedDouble yValue = this.Graph.GetValueAt(at, yAxis);
				if (xValue.Validity.Valid && yValue.Validity.Valid)
				{
					this.Place(xValue.Value, yValue.Value, this.Graph.ActiveYAxisIndex);
				}
			}
		}

		public void GetProperties(int yIndex1, int yIndex2, out double x, out double y, out IQualifiedDouble xValue, out IQualifiedDouble yValue1, out IQualifiedDouble yValue2)
		{
			lock (this.SyncRoot)
			{
				x = this.x;
				y = this.y;
				xValue = this.GetXValue();
				yValue1 = this.GetYValue(yIndex1);
				yValue2 = this.GetYValue(yIndex2);
			}
		}

		public IQualifiedDouble GetXValue()
		{
			lock (this.SyncRoot) return ValueOn(this.Graph.XAxis, this.x);
		}

		/// <summary>The value of Y axis <paramref name="yIndex"/> at the cursor; invalid for an index without axis.</summary>
		public IQualifiedDouble GetYValue(int yIndex)
		{
			lock (this.SyncRoot)
			{
				IAxisSetupCollection ys = this.Graph.YAxes;
				return (yIndex >= 0 && yIndex < ys.Count) ? ValueOn(ys[yIndex], this.y) : GraphAnalysisSetup.InvalidValue();
			}
		}

		private static IQualifiedDouble ValueOn(IAxisSetup axis, double normal)
		{
			double value = axis.Normalizer.Denormalize(normal);
			return AxisSetup.IsFinite(value) ? new QualifiedDouble(value) : GraphAnalysisSetup.InvalidValue();
		}

		/// <summary>Moves on the plot; the point no longer keeps values.</summary>
		internal void MoveTo(double x, double y)
		{
			this.x = x;
			this.y = y;
			this.anchored = false;
		}

		/// <summary>Moves to the values on the X axis and on Y axis <paramref name="yIndex"/> (the active one if there is none) and keeps them; false where the axes cannot show them.</summary>
		internal bool Place(double xValue, double yValue, int yIndex)
		{
			IAxisSetupCollection ys = this.Graph.YAxes;
			if (yIndex < 0 || yIndex >= ys.Count) yIndex = this.Graph.ActiveYAxisIndex;
			if (yIndex < 0) return false;
			double nx = this.Graph.XAxis.Normalizer.Normalize(xValue);
			double ny = ys[yIndex].Normalizer.Normalize(yValue);
			if (!AxisSetup.IsFinite(nx) || !AxisSetup.IsFinite(ny)) return false;
			this.x = nx;
			this.y = ny;
			this.anchored = true;
			this.anchorX = xValue;
			this.anchorY = yValue;
			this.anchorYIndex = yIndex;
			return true;
		}

		/// <summary>A point placed by value takes its place on the axes as they are now.</summary>
		internal void Reanchor()
		{
			if (this.anchored) this.Place(this.anchorX, this.anchorY, this.anchorYIndex);
		}
	}
}

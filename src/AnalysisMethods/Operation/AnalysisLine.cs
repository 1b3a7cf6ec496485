using System;
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;
using Agilent.BELDEREX.DataModels;
using Agilent.BELDEREX.InterOpModels;

namespace Agilent.BELDEREX.Analysis.Methods
{
	/// <summary>
	/// An analysis line. Normal: through its two cursors. Gradient and Func: through cursor 1
	/// with a gradient set in the scale of a Y axis. Tangent: the tangent to the curve of the
	/// active Y axis at the marker. Regression: the least-squares line of the marker's curve on
	/// the active Y axis between the X values of the two cursors. The line is straight on the
	/// plot, so gradients and intercepts are in the scale of each axis: decades on a logarithmic
	/// axis, the intercepts as real values. A fixed line keeps its place: its cursors do not
	/// move, and a tangent or regression line no longer follows the marker or the data.
	/// </summary>
	public class AnalysisLine : AutoReferable, IAnalysisLine
	{
		/// <summary>One step of IncrementGradient turns the line by this angle on the plot.</summary>
		private const double GradientStep = Math.PI / 360;
		/// <summary>IncrementGradient turns a line no steeper than this angle.</summary>
		private const double MaxAngle = Math.PI / 2 - 1e-3;
		/// <summary>The distance on the plot of a second point the line makes for itself.</summary>
		private const double PointDistance = 0.25;

		private readonly GraphOperationSetup operation;
		private readonly AnalysisCursor cursor1;
		private readonly AnalysisCursor cursor2;
		private bool enabled;
		private bool fix;
		private LineType type = LineType.Normal;
		// The set gradient of a Gradient or Func line, or of a fixed tangent or regression line,
		// in the scale of Y axis gradientAxis.
		private double gradient;
		private int gradientAxis = -1;
		// The point of a fixed tangent or regression line, as values on X and Y axis gradientAxis.
		private double frozenX = double.NaN;
		private double frozenY = double.NaN;

		internal AnalysisLine(GraphOperationSetup operation, double x1, double y1, double x2, double y2)
		{
			this.operation = operation;
			this.cursor1 = new AnalysisCursor(operation, this, x1, y1);
			this.cursor2 = new AnalysisCursor(operation, this, x2, y2);
		}

		private GraphAnalysisSetup Graph
		{
			get { return this.operation.Graph; }
		}

		private object SyncRoot
		{
			get { return this.operation.SyncRoot; }
		}

		public bool Enabled
		{
			get { lock (this.SyncRoot) return this.enabled; }
			set
			{
				lock (this.SyncRoot)
				{
					if (this.enabled == value) return;
					this.enabled = value;
					this.operation.LineEnabledChanged(this);
				}
			}
		}

		public bool Fix
		{
			get { lock (this.SyncRoot) return this.fix; }
			set
			{
				lock (this.SyncRoot)
				{
					if (value && !this.fix) this.Freeze();
					this.fix = value;
				}
			}
		}

		/// <summary>
		/// The type; setting it takes the line's place over where it can: a Normal line gets two
		/// points on the line, a Gradient or Func line the point and gradient it had. None and the
		/// marker types throw ArgumentException, Tangent without the marker on the data
		/// InvalidOperationException. A new type releases the fix.
		/// </summary>
		public LineType Type
		{
			get { lock (this.SyncRoot) return this.type; }
			set { this.SetType(value, true); }
		}

		public IAnalysisCursor Cursor1
		{
			get { return this.cursor1; }
		}

		public IAnalysisCursor Cursor2
		{
			get { return this.cursor2; }
		}

		public void Activate()
		{
			this.operation.Activate(this);
		}

		public void GetStatus(out bool enabled, out bool active, out bool fix, out LineType type)
		{
			lock (this.SyncRoot)
			{
				enabled = this.enabled;
				active = this.operation.IsActive(this);
				fix = this.fix;
				type = this.type;
			}
		}

		/// <summary>The ends of the line where it crosses the plot; the two points it is made of if it does not.</summary>
		public void GetNormalPoints(out double x1, out double y1, out double x2, out double y2)
		{
			lock (this.SyncRoot)
			{
				double px, py, dx, dy;
				if (!this.GetGeometry(out px, out py, out dx, out dy))
				{
					this.cursor1.GetNormalPoint(out x1, out y1);
					this.cursor2.GetNormalPoint(out x2, out y2);
				}
				else if (!Clip(px, py, dx, dy, out x1, out y1, out x2, out y2))
				{
					double length = Math.Sqrt(dx * dx + dy * dy);
					x1 = px;
					y1 = py;
					x2 = px + dx / length * PointDistance;
					y2 = py + dy / length * PointDistance;
				}
			}
		}

		/// <summary>
		/// The X intercept (on the left Y axis, or the right one without it), and the gradient
		/// and Y intercept on the two given Y axes; NaN for an index without axis or a line that
		/// has no place now.
		/// </summary>
		public void GetProperties(int yIndexLeft, int yIndexRight, out double interceptX, out double gradientLeft, out double interceptYLeft, out double gradientRight, out double interceptYRight)
		{
			interceptX = gradientLeft = interceptYLeft = gradientRight = interceptYRight = double.NaN;
			lock (this.SyncRoot)
			{
				double px, py, dx, dy;
				if (!this.GetGeometry(out px, out py, out dx, out dy)) return;
				AxisNormalizer xn = this.XNormalizer;
				AxisNormalizer left = this.YNormalizer(yIndexLeft), right = this.YNormalizer(yIndexRight);
				if (left != null)
				{
					gradientLeft = GradientOn(xn, left, dx, dy);
					interceptYLeft = left.Denormalize(py + (-xn.ScaleMin / xn.ScaleSpan - px) * dy / dx);
				}
				if (right != null)
				{
					gradientRight = GradientOn(xn, right, dx, dy);
					interceptYRight = right.Denormalize(py + (-xn.ScaleMin / xn.ScaleSpan - px) * dy / dx);
				}
				AxisNormalizer yn = left ?? right;
				if (yn != null)
				{
					interceptX = xn.Denormalize(px + (-yn.ScaleMin / yn.ScaleSpan - py) * dx / dy);
				}
			}
		}

		/// <summary>The gradient in the scale of the active Y axis; NaN if the line has no place now.</summary>
		public double GetGradient()
		{
			lock (this.SyncRoot)
			{
				double px, py, dx, dy;
				AxisNormalizer yn = this.YNormalizer(this.Graph.ActiveYAxisIndex);
				return (yn != null && this.GetGeometry(out px, out py, out dx, out dy)) ? GradientOn(this.XNormalizer, yn, dx, dy) : double.NaN;
			}
		}

		/// <summary>
		/// Sets the gradient in the scale of the active Y axis: a Normal line turns about cursor 1,
		/// a Gradient or Func line takes it. A tangent or regression line has the gradient of the
		/// data, and a fixed line keeps its own.
		/// </summary>
		public void SetGradient(double gradient)
		{
			lock (this.SyncRoot)
			{
				AxisNormalizer yn = this.YNormalizer(this.Graph.ActiveYAxisIndex);
				if (this.fix || yn == null || !AxisSetup.IsFinite(gradient)) return;
				if (this.type == LineType.Normal)
				{
					this.TurnTo(gradient * this.XNormalizer.ScaleSpan / yn.ScaleSpan);
				}
				else if (IsGradientType(this.type))
				{
					this.gradient = gradient;
					this.gradientAxis = this.Graph.ActiveYAxisIndex;
				}
			}
		}

		/// <summary>Turns a Normal, Gradient or Func line on the plot by <paramref name="count"/> steps of GradientStep, up to MaxAngle.</summary>
		public void IncrementGradient(int count)
		{
			lock (this.SyncRoot)
			{
				double px, py, dx, dy;
				AxisNormalizer yn = this.YNormalizer(this.Graph.ActiveYAxisIndex);
				if (this.fix || yn == null || !(this.type == LineType.Normal || IsGradientType(this.type))) return;
				if (!this.GetGeometry(out px, out py, out dx, out dy)) return;
				double angle = Math.Atan(dy / dx);
				if (double.IsNaN(angle)) return;
				angle = Math.Min(Math.Max(angle + count * GradientStep, -MaxAngle), MaxAngle);
				this.SetGradient(Math.Tan(angle) * yn.ScaleSpan / this.XNormalizer.ScaleSpan);
			}
		}

		#region Placing by the auto-analysis

		internal void PlaceThroughPoints(LineType type, double x1, double y1, double x2, double y2, int yIndex)
		{
			this.SetType(type, false);
			this.cursor1.Place(x1, y1, yIndex);
			this.cursor2.Place(x2, y2, yIndex);
			this.Enabled = true;
		}

		/// <summary>A Tangent or Regression line is fixed through the point, as Fix would keep it.</summary>
		internal void PlaceByGradient(LineType type, double x, double y, double gradient, int yIndex)
		{
			this.SetType(type, false);
			if (type == LineType.Tangent || type == LineType.Regression)
			{
				this.frozenX = x;
				this.frozenY = y;
				this.fix = true;
			}
			else
			{
				this.cursor1.Place(x, y, yIndex);
			}
			this.gradient = gradient;
			this.gradientAxis = yIndex;
			this.Enabled = true;
		}

		internal void PlaceTangent()
		{
			this.SetType(LineType.Tangent, false);
			this.Enabled = true;
		}

		#endregion

		#region For the operation setup and the cursors

		/// <summary>Whether the line shows the cursor: Normal and Regression lines both, Gradient and Func lines cursor 1, tangents none.</summary>
		internal bool Uses(AnalysisCursor cursor)
		{
			if (!this.enabled) return false;
			if (cursor == this.cursor1) return this.type != LineType.Tangent;
			return cursor == this.cursor2 && (this.type == LineType.Normal || this.type == LineType.Regression);
		}

		internal AnalysisCursor FirstUsedCursor()
		{
			return this.Uses(this.cursor1) ? this.cursor1 : (this.Uses(this.cursor2) ? this.cursor2 : null);
		}

		internal void Reanchor()
		{
			this.cursor1.Reanchor();
			this.cursor2.Reanchor();
		}

		#endregion

		private void SetType(LineType value, bool checkMarker)
		{
			if (value == LineType.None || value == LineType.LinearMarker || value == LineType.LogMarker)
			{
				throw new ArgumentException("A line cannot be of type " + value + ".", "value");
			}
			lock (this.SyncRoot)
			{
				if (checkMarker && value == LineType.Tangent && !(this.operation.MarkerSetup.Enabled && this.Graph.RowCount > 0))
				{
					throw new InvalidOperationException("A tangent needs the marker on the data.");
				}
				if (value == this.type) return;
				double px, py, dx, dy;
				bool placed = this.GetGeometry(out px, out py, out dx, out dy);
				LineType old = this.type;
				this.type = value;
				this.fix = false;
				if (placed && value == LineType.Normal && old != LineType.Normal)
				{
					double step = (dx < 0 ? -PointDistance : PointDistance) / Math.Sqrt(dx * dx + dy * dy);
					this.cursor1.MoveTo(px, py);
					this.cursor2.MoveTo(px + dx * step, py + dy * step);
				}
				else if (placed && IsGradientType(value) && this.YNormalizer(this.Graph.ActiveYAxisIndex) != null)
				{
					this.cursor1.MoveTo(px, py);
					this.gradient = GradientOn(this.XNormalizer, this.YNormalizer(this.Graph.ActiveYAxisIndex), dx, dy);
					this.gradientAxis = this.Graph.ActiveYAxisIndex;
				}
				this.operation.LineTypeChanged(this);
			}
		}

		/// <summary>Keeps where a tangent or regression line is now, as a point by value and a gradient.</summary>
		private void Freeze()
		{
			if (this.type != LineType.Tangent && this.type != LineType.Regression) return;
			double px, py, dx, dy;
			int k = this.Graph.ActiveYAxisIndex;
			AxisNormalizer yn = this.YNormalizer(k);
			this.frozenX = this.frozenY = double.NaN;
			if (yn == null || !this.GetGeometry(out px, out py, out dx, out dy)) return;
			this.frozenX = this.XNormalizer.Denormalize(px);
			this.frozenY = yn.Denormalize(py);
			this.gradient = GradientOn(this.XNormalizer, yn, dx, dy);
			this.gradientAxis = k;
		}

		/// <summary>A point of the line and its direction on the plot; false if the line has no place now.</summary>
		private bool GetGeometry(out double px, out double py, out double dx, out double dy)
		{
			px = py = dx = dy = double.NaN;
			bool placed;
			if (this.fix && (this.type == LineType.Tangent || this.type == LineType.Regression))
			{
				AxisNormalizer yn = this.YNormalizer(this.gradientAxis);
				placed = yn != null && this.ThroughPoint(this.XNormalizer.Normalize(this.frozenX), yn.Normalize(this.frozenY), out px, out py, out dx, out dy);
			}
			else if (IsGradientType(this.type))
			{
				double x, y;
				this.cursor1.GetNormalPoint(out x, out y);
				placed = this.ThroughPoint(x, y, out px, out py, out dx, out dy);
			}
			else if (this.type == LineType.Tangent)
			{
				placed = this.TangentAtMarker(out px, out py, out dx, out dy);
			}
			else
			{
				placed = (this.type == LineType.Regression && this.Regression(out px, out py, out dx, out dy))
					|| this.ThroughCursors(out px, out py, out dx, out dy);
			}
			return placed && AxisSetup.IsFinite(px) && AxisSetup.IsFinite(py) && AxisSetup.IsFinite(dx) && AxisSetup.IsFinite(dy) && (dx != 0 || dy != 0);
		}

		private bool ThroughCursors(out double px, out double py, out double dx, out double dy)
		{
			double x2, y2;
			this.cursor1.GetNormalPoint(out px, out py);
			this.cursor2.GetNormalPoint(out x2, out y2);
			dx = x2 - px;
			dy = y2 - py;
			return true;
		}

		/// <summary>Through the point with the set gradient.</summary>
		private bool ThroughPoint(double x, double y, out double px, out double py, out double dx, out double dy)
		{
			AxisNormalizer yn = this.YNormalizer(this.gradientAxis) ?? this.YNormalizer(this.Graph.ActiveYAxisIndex);
			px = x;
			py = y;
			dx = 1;
			dy = yn == null ? double.NaN : this.gradient * this.XNormalizer.ScaleSpan / yn.ScaleSpan;
			return yn != null;
		}

		/// <summary>Through the marker, along the curve of the active Y axis: the segment the marker stands on, or the two rows around it.</summary>
		private bool TangentAtMarker(out double px, out double py, out double dx, out double dy)
		{
			px = py = dx = dy = double.NaN;
			GraphAnalysisSetup graph = this.Graph;
			IAxisSetup yAxis = graph.ActiveYAxis;
			if (yAxis == null || graph.RowCount == 0) return false;
			double at = this.operation.MarkerSetup.AbsoluteIndex;
			int i = (int)Math.Floor(at), start, length;
			graph.GetCurve(graph.CurveOf(i), out start, out length);
			int a = at > i && i + 1 < start + length ? i : Math.Max(i - 1, start);
			int b = at > i && i + 1 < start + length ? i + 1 : Math.Min(i + 1, start + length - 1);
			double ax, ay, bx, by;
			if (a == b || !graph.TryGetNormalPoint(a, graph.XAxis, yAxis, out ax, out ay) || !graph.TryGetNormalPoint(b, graph.XAxis, yAxis, out bx, out by)) return false;
			px = graph.XAxis.Normalizer.Normalize(graph.GetValueAt(at, graph.XAxis).Value);
			py = yAxis.Normalizer.Normalize(graph.GetValueAt(at, yAxis).Value);
			dx = bx - ax;
			dy = by - ay;
			return true;
		}

		/// <summary>The least-squares line of the marker's curve on the active Y axis over the rows between the cursors' X; false for fewer than two such rows.</summary>
		private bool Regression(out double px, out double py, out double dx, out double dy)
		{
			px = py = dx = dy = double.NaN;
			GraphAnalysisSetup graph = this.Graph;
			IAxisSetup yAxis = graph.ActiveYAxis;
			if (yAxis == null) return false;
			double x1, y1, x2, y2;
			this.cursor1.GetNormalPoint(out x1, out y1);
			this.cursor2.GetNormalPoint(out x2, out y2);
			double low = Math.Min(x1, x2), high = Math.Max(x1, x2);
			int start, length, n = 0;
			double sx = 0, sy = 0, sxx = 0, sxy = 0;
			this.operation.MarkerSetup.GetCurrentCurve(out start, out length);
			for (int r = start; r < start + length; r++)
			{
				double x, y;
				if (!graph.TryGetNormalPoint(r, graph.XAxis, yAxis, out x, out y) || x < low || x > high) continue;
				n++;
				sx += x;
				sy += y;
				sxx += x * x;
				sxy += x * y;
			}
			double variance = sxx - sx * sx / n;
			if (n < 2 || !(variance > 0)) return false;
			px = sx / n;
			py = sy / n;
			dx = 1;
			dy = (sxy - sx * sy / n) / variance;
			return true;
		}

		/// <summary>Turns a Normal line about cursor 1 to the slope on the plot, keeping the length and the side of cursor 2.</summary>
		private void TurnTo(double slope)
		{
			double x1, y1, x2, y2;
			this.cursor1.GetNormalPoint(out x1, out y1);
			this.cursor2.GetNormalPoint(out x2, out y2);
			double length = Math.Sqrt((x2 - x1) * (x2 - x1) + (y2 - y1) * (y2 - y1));
			if (length == 0) length = PointDistance;
			double ux = (x2 >= x1 ? 1 : -1) / Math.Sqrt(1 + slope * slope);
			this.cursor2.MoveTo(x1 + length * ux, y1 + length * ux * slope);
		}

		/// <summary>The part of the line p + t d inside the plot 0..1 x 0..1; false if it misses the plot.</summary>
		private static bool Clip(double px, double py, double dx, double dy, out double x1, out double y1, out double x2, out double y2)
		{
			double t0 = double.NegativeInfinity, t1 = double.PositiveInfinity;
			bool inside = ClipAxis(px, dx, ref t0, ref t1) && ClipAxis(py, dy, ref t0, ref t1)
				&& !double.IsInfinity(t0) && !double.IsInfinity(t1) && t0 < t1;
			x1 = px + t0 * dx;
			y1 = py + t0 * dy;
			x2 = px + t1 * dx;
			y2 = py + t1 * dy;
			return inside;
		}

		private static bool ClipAxis(double p, double d, ref double t0, ref double t1)
		{
			if (d == 0) return p >= 0 && p <= 1;
			double a = -p / d, b = (1 - p) / d;
			t0 = Math.Max(t0, Math.Min(a, b));
			t1 = Math.Min(t1, Math.Max(a, b));
			return true;
		}

		private static bool IsGradientType(LineType type)
		{
			return type == LineType.Gradient || type == LineType.Func;
		}

		/// <summary>The gradient in the scales of the two axes of the direction (dx, dy) on the plot.</summary>
		private static double GradientOn(AxisNormalizer xn, AxisNormalizer yn, double dx, double dy)
		{
			return dy * yn.ScaleSpan / (dx * xn.ScaleSpan);
		}

		private AxisNormalizer XNormalizer
		{
			get { return ((AxisSetup)this.Graph.XAxis).ScaleNormalizer; }
		}

		/// <summary>The normalizer of Y axis <paramref name="index"/>; null for an index without axis.</summary>
		private AxisNormalizer YNormalizer(int index)
		{
			IAxisSetupCollection ys = this.Graph.YAxes;
			return (index >= 0 && index < ys.Count) ? ((AxisSetup)ys[index]).ScaleNormalizer : null;
		}
	}
}

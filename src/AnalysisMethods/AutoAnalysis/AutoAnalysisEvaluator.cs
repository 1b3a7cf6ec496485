using System;
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;
using Agilent.BELDEREX.DataModels;
using Agilent.BELDEREX.InterOpModels;

namespace Agilent.BELDEREX.Analysis.Methods
{
	/// <summary>
	/// Works out an auto-analysis on the data of a result: the marker's place on the chosen curve
	/// and the two points of each analysis line; <see cref="Apply(IGraphOperationSetup)"/> then
	/// sets the graph's marker and lines to them.
	/// <para>
	/// Gradients, tangents and regressions are taken in the scale of the axes - the common
	/// logarithm of the values on a logarithmic axis - so that they are straight lines on the
	/// graph; a gradient typed for a logarithmic Y axis is per decade.
	/// </para>
	/// </summary>
	public class AutoAnalysisEvaluator
	{
		private readonly IAutoAnalysisSetup setup;
		private readonly IGraphAnalysisSetup graph;
		private readonly AutoAnalysisCurve curve;
		private readonly int curveNumber;
		private readonly double markerPosition;
		private readonly double[][] linePoints = new double[2][];

		/// <summary>Works out <paramref name="setup"/> on the rows of <paramref name="stream"/>, plotted by <paramref name="graph"/>.</summary>
		public AutoAnalysisEvaluator(IAutoAnalysisSetup setup, IGraphAnalysisSetup graph, INamedDataStream stream)
		{
			if (setup == null) throw new ArgumentNullException("setup");
			if (graph == null) throw new ArgumentNullException("graph");
			if (stream == null) throw new ArgumentNullException("stream");
			this.setup = setup;
			this.graph = graph;
			this.curveNumber = CurveNumberOf(setup);
			this.curve = AutoAnalysisCurve.Read(stream, graph.PartitionSize, this.curveNumber);
			this.markerPosition = setup.Marker != null && setup.Marker.Enabled
				? this.FindPosition(setup.Marker.Data)
				: double.NaN;
			this.linePoints[0] = this.PlaceLine(setup.Line1);
			this.linePoints[1] = this.PlaceLine(setup.Line2);
		}

		/// <summary>Works out the setup on the data of <paramref name="suite"/> and sets its graph's marker and lines.</summary>
		public static AutoAnalysisEvaluator Apply(IAutoAnalysisSetup setup, IAnalysisSuite suite)
		{
			if (suite == null) throw new ArgumentNullException("suite");
			IAnalysisSetup analysis = suite.Setup;
			IVectorAnalysisSetup vector = analysis.Vector;
			IGraphAnalysisSetup graph = vector.Graph;
			INamedDataStream stream = vector.GetStream();
			using (new AutoRef(graph))
			using (new AutoRef(stream))
			{
				AutoAnalysisEvaluator evaluator = new AutoAnalysisEvaluator(setup, graph, stream);
				IGraphOperationSetup operation = graph.Operation;
				using (new AutoRef(operation))
				{
					evaluator.Apply(operation);
				}
				return evaluator;
			}
		}

		/// <summary>The curve the analysis works on; 1 = the first.</summary>
		public int CurveNumber
		{
			get { return this.curveNumber; }
		}

		/// <summary>The marker's position within its curve (a row index, fractional between rows); NaN if it is off or not found.</summary>
		public double MarkerPosition
		{
			get { return this.markerPosition; }
		}

		/// <summary>
		/// The two points (x1, y1, x2, y2, in values of the X axis and the line's Y axis) that
		/// place line <paramref name="index"/> (0 or 1); null if the line is off or cannot be placed.
		/// </summary>
		public double[] GetLinePoints(int index)
		{
			double[] points = this.linePoints[index];
			return points != null ? (double[])points.Clone() : null;
		}

		/// <summary>
		/// Sets the marker and the lines of <paramref name="operation"/>: each item the setup turns
		/// on and that was found is shown where it was found; the others are turned off.
		/// </summary>
		public void Apply(IGraphOperationSetup operation)
		{
			IAnalysisMarker marker = operation.Marker;
			using (new AutoRef(marker))
			{
				if (!double.IsNaN(this.markerPosition))
				{
					marker.Interpolation = this.setup.Interpolation;
					marker.AbsoluteIndex = this.curve.Start + this.markerPosition;
					marker.Enabled = true;
				}
				else
				{
					marker.Enabled = false;
				}
			}
			IAnalysisLine[] lines = operation.Lines;
			IAutoAnalysisLine[] lineSetups = new IAutoAnalysisLine[] { this.setup.Line1, this.setup.Line2 };
			for (int i = 0; i < lines.Length && i < lineSetups.Length; i++)
			{
				using (new AutoRef(lines[i]))
				{
					this.ApplyLine(lines[i], lineSetups[i], this.linePoints[i]);
				}
			}
		}

		private void ApplyLine(IAnalysisLine line, IAutoAnalysisLine lineSetup, double[] points)
		{
			if (points == null)
			{
				line.Enabled = false;
				return;
			}
			IAxisSetup yAxis = this.graph.YAxes[lineSetup.TargetYAxis];
			using (new AutoRef(yAxis))
			{
				line.Type = lineSetup.Type;
				line.Enabled = true;
				line.Cursor1.SetPoint(points[0], points[1], yAxis);
				line.Cursor2.SetPoint(points[2], points[3], yAxis);
				line.Fix = lineSetup.Fix;
			}
		}

		/// <summary>The curve of the setup: its script if that is given and reads as a number, else its count; 1 at least.</summary>
		private static int CurveNumberOf(IAutoAnalysisSetup setup)
		{
			double value;
			if (!string.IsNullOrEmpty(setup.Var2StepScript) && AutoAnalysisExpression.TryEvaluate(setup.Var2StepScript, null, out value))
			{
				return value < 1 ? 1 : (int)Math.Min(Math.Floor(value), int.MaxValue);
			}
			return Math.Max(1, setup.Var2StepCount);
		}

		/// <summary>The position on the curve that a data condition gives; NaN if it is not met.</summary>
		private double FindPosition(IAutoAnalysisPointByData condition)
		{
			if (condition == null)
			{
				return double.NaN;
			}
			bool interpolate = this.setup.Interpolation;
			double from = 0;
			if (condition.StartAt)
			{
				from = this.FindPosition(condition.StartAtDatum, condition.StartAtValue, 0, interpolate);
			}
			return this.FindPosition(condition.Datum, condition.Value, from, interpolate);
		}

		private double FindPosition(string datum, string valueText, double from, bool interpolate)
		{
			int column = this.curve.ColumnOf(datum);
			double value;
			if (column < 0 || !AutoAnalysisExpression.TryEvaluate(valueText, this.curve.UnitOf(column), out value))
			{
				return double.NaN;
			}
			return this.curve.Find(column, value, from, interpolate);
		}

		/// <summary>The two points of a line (x1, y1, x2, y2), or null if it is off or cannot be placed.</summary>
		private double[] PlaceLine(IAutoAnalysisLine line)
		{
			if (line == null || !line.Enabled || line.TargetYAxis < 0 || line.TargetYAxis >= this.graph.YAxes.Count)
			{
				return null;
			}
			IAxisSetup xAxis = this.graph.XAxis;
			IAxisSetup yAxis = this.graph.YAxes[line.TargetYAxis];
			using (new AutoRef(xAxis))
			using (new AutoRef(yAxis))
			{
				LineGeometry geometry = new LineGeometry(this, xAxis, yAxis);
				double[] points = geometry.Place(line);
				if (points == null)
				{
					return null;
				}
				foreach (double value in points)
				{
					if (double.IsNaN(value) || double.IsInfinity(value))
					{
						return null;
					}
				}
				return points;
			}
		}

		/// <summary>The placing of one line, on the X axis and the line's Y axis.</summary>
		private class LineGeometry
		{
			private readonly AutoAnalysisEvaluator owner;
			private readonly AutoAnalysisCurve curve;
			private readonly IAxisSetup xAxis;
			private readonly IAxisSetup yAxis;
			private readonly int xColumn;
			private readonly int yColumn;

			internal LineGeometry(AutoAnalysisEvaluator owner, IAxisSetup xAxis, IAxisSetup yAxis)
			{
				this.owner = owner;
				this.curve = owner.curve;
				this.xAxis = xAxis;
				this.yAxis = yAxis;
				this.xColumn = this.curve.ColumnOf(xAxis.Descriptor);
				this.yColumn = this.curve.ColumnOf(yAxis.Descriptor);
			}

			internal double[] Place(IAutoAnalysisLine line)
			{
				double x1, y1, position1;
				if (!this.FindPoint(line.Point1, out x1, out y1, out position1))
				{
					return null;
				}
				switch (line.Type)
				{
					case LineType.Normal:
					{
						double x2, y2, position2;
						if (!this.FindPoint(line.Point2, out x2, out y2, out position2))
						{
							return null;
						}
						return new double[] { x1, y1, x2, y2 };
					}
					case LineType.Gradient:
					{
						double gradient;
						if (!AutoAnalysisExpression.TryEvaluate(line.GradientExpr, null, out gradient))
						{
							return null;
						}
						return this.Through(x1, y1, gradient);
					}
					case LineType.Tangent:
					{
						// A tangent touches the data: a point given by X and Y is taken where the
						// curve reaches its X.
						if (double.IsNaN(position1))
						{
							position1 = this.curve.Find(this.xColumn, x1, 0, true);
							x1 = this.curve.ValueAt(this.xColumn, position1);
							y1 = this.curve.ValueAt(this.yColumn, position1);
						}
						return this.Through(x1, y1, this.TangentAt(position1));
					}
					case LineType.Regression:
					{
						double x2, y2, position2;
						if (!this.FindPoint(line.Point2, out x2, out y2, out position2))
						{
							return null;
						}
						return this.Regression(x1, position1, x2, position2);
					}
					default:
						return null;
				}
			}

			/// <summary>The values of a point, and its position on the curve (NaN for a point given by X and Y).</summary>
			private bool FindPoint(IAutoAnalysisLinePoint point, out double x, out double y, out double position)
			{
				x = y = position = double.NaN;
				if (point == null)
				{
					return false;
				}
				if (point.Type == AutoAnalysisPointType.Data)
				{
					if (this.xColumn < 0 || this.yColumn < 0)
					{
						return false;
					}
					position = this.owner.FindPosition(point.Data);
					x = this.curve.ValueAt(this.xColumn, position);
					y = this.curve.ValueAt(this.yColumn, position);
				}
				else
				{
					IAutoAnalysisPointByXY xy = point.XY;
					if (xy == null
						|| !AutoAnalysisExpression.TryEvaluate(xy.X, UnitOf(this.xAxis), out x)
						|| !AutoAnalysisExpression.TryEvaluate(xy.Y, UnitOf(this.yAxis), out y))
					{
						return false;
					}
				}
				return !double.IsNaN(x) && !double.IsNaN(y);
			}

			/// <summary>The line through (x1, y1) of the given gradient in the scale of the axes, as two points.</summary>
			private double[] Through(double x1, double y1, double gradient)
			{
				double sx1 = ToScale(this.xAxis, x1);
				double sy1 = ToScale(this.yAxis, y1);
				double sx2 = sx1 + this.ScaleSpanOfX();
				double sy2 = sy1 + gradient * (sx2 - sx1);
				return new double[] { x1, y1, FromScale(this.xAxis, sx2, x1), FromScale(this.yAxis, sy2, y1) };
			}

			/// <summary>The gradient of the curve at a position, in the scale of the axes.</summary>
			private double TangentAt(double position)
			{
				int last = this.curve.Count - 1;
				if (double.IsNaN(position) || last < 1)
				{
					return double.NaN;
				}
				int before, after;
				int row = (int)Math.Floor(position);
				if (position > row)
				{
					// Between two rows: the segment joining them.
					before = row;
					after = row + 1;
				}
				else
				{
					// On a row: the rows on either side of it (one side at an end of the curve).
					before = Math.Max(0, row - 1);
					after = Math.Min(last, row + 1);
				}
				double dx = this.ScaleX(after) - this.ScaleX(before);
				double dy = this.ScaleY(after) - this.ScaleY(before);
				return dx != 0 ? dy / dx : double.NaN;
			}

			/// <summary>
			/// The least-squares line of the data between two points, as its values at their X:
			/// the rows between their positions if both lie on the curve, else the rows whose X
			/// lies between theirs.
			/// </summary>
			private double[] Regression(double x1, double position1, double x2, double position2)
			{
				if (this.xColumn < 0 || this.yColumn < 0)
				{
					return null;
				}
				bool byPosition = !double.IsNaN(position1) && !double.IsNaN(position2);
				double low = byPosition ? Math.Min(position1, position2) : Math.Min(x1, x2);
				double high = byPosition ? Math.Max(position1, position2) : Math.Max(x1, x2);
				int n = 0;
				double sumX = 0, sumY = 0, sumXX = 0, sumXY = 0;
				for (int row = 0; row < this.curve.Count; row++)
				{
					double key = byPosition ? row : this.curve.ValueAt(this.xColumn, row);
					if (!(key >= low && key <= high))
					{
						continue;
					}
					double sx = this.ScaleX(row);
					double sy = this.ScaleY(row);
					if (double.IsNaN(sx) || double.IsNaN(sy) || double.IsInfinity(sx) || double.IsInfinity(sy))
					{
						continue;
					}
					n++;
					sumX += sx;
					sumY += sy;
					sumXX += sx * sx;
					sumXY += sx * sy;
				}
				double denominator = n * sumXX - sumX * sumX;
				if (n < 2 || denominator == 0)
				{
					return null;
				}
				double gradient = (n * sumXY - sumX * sumY) / denominator;
				double intercept = (sumY - gradient * sumX) / n;
				double sx1 = ToScale(this.xAxis, x1);
				double sx2 = ToScale(this.xAxis, x2);
				double reference = this.curve.ValueAt(this.yColumn, (int)Math.Floor(low));
				return new double[]
				{
					x1, FromScale(this.yAxis, intercept + gradient * sx1, reference),
					x2, FromScale(this.yAxis, intercept + gradient * sx2, reference),
				};
			}

			private double ScaleX(int row)
			{
				return ToScale(this.xAxis, this.curve.ValueAt(this.xColumn, row));
			}

			private double ScaleY(int row)
			{
				return ToScale(this.yAxis, this.curve.ValueAt(this.yColumn, row));
			}

			/// <summary>The width of the curve's X values in the scale of the X axis; 1 if it has none.</summary>
			private double ScaleSpanOfX()
			{
				double min = double.PositiveInfinity, max = double.NegativeInfinity;
				if (this.xColumn >= 0)
				{
					for (int row = 0; row < this.curve.Count; row++)
					{
						double sx = this.ScaleX(row);
						if (!double.IsNaN(sx) && !double.IsInfinity(sx))
						{
							min = Math.Min(min, sx);
							max = Math.Max(max, sx);
						}
					}
				}
				return max > min ? max - min : 1;
			}
		}

		/// <summary>The unit symbol of the datum an axis shows.</summary>
		private static string UnitOf(IAxisSetup axis)
		{
			IDescriptor descriptor = axis.Descriptor;
			return descriptor != null && descriptor.Unit != null ? descriptor.Unit.ToString() : null;
		}

		private static bool IsLog(IAxisSetup axis)
		{
			ScaleDescriptorBase scale = axis.ScaleType;
			return scale != null && scale.IsLog();
		}

		/// <summary>A value in the scale of an axis: its common logarithm (of its magnitude) on a logarithmic axis; NaN for 0 there.</summary>
		private static double ToScale(IAxisSetup axis, double value)
		{
			if (!IsLog(axis))
			{
				return value;
			}
			return value != 0 ? Math.Log10(Math.Abs(value)) : double.NaN;
		}

		/// <summary>The value of a scale value of an axis, of the sign of <paramref name="reference"/> on a logarithmic axis.</summary>
		private static double FromScale(IAxisSetup axis, double scale, double reference)
		{
			if (!IsLog(axis))
			{
				return scale;
			}
			return (reference < 0 ? -1 : 1) * Math.Pow(10, scale);
		}
	}
}

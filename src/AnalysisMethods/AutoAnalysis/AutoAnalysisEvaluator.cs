using System;
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;
using Agilent.BELDEREX.DataModels;
using Agilent.BELDEREX.InterOpModels;

namespace Agilent.BELDEREX.Analysis.Methods
{
	/// <summary>
	/// Works out an auto-analysis on the data of a result: the marker's place on the chosen curve
	/// and the place of each analysis line; <see cref="Apply(GraphOperationSetup)"/> then places
	/// the graph's marker and lines there.
	/// <para>
	/// Gradients, tangents and regressions are taken in the scale of the axes - the common
	/// logarithm of the values on a logarithmic axis - so that they are straight lines on the
	/// graph, as the graph's lines are; a gradient typed for a logarithmic Y axis is per decade.
	/// A tangent or regression line is placed fixed where it was worked out, on its own Y axis and
	/// curve, which need not be those of the graph's active axis and marker.
	/// </para>
	/// </summary>
	public class AutoAnalysisEvaluator
	{
		private readonly IAutoAnalysisSetup setup;
		private readonly IGraphAnalysisSetup graph;
		private readonly AutoAnalysisCurve curve;
		private readonly double markerPosition;
		private readonly LinePlace[] linePlaces = new LinePlace[2];

		/// <summary>Works out <paramref name="setup"/> on the rows of <paramref name="stream"/>, plotted by <paramref name="graph"/>.</summary>
		public AutoAnalysisEvaluator(IAutoAnalysisSetup setup, IGraphAnalysisSetup graph, INamedDataStream stream)
		{
			if (setup == null) throw new ArgumentNullException("setup");
			if (graph == null) throw new ArgumentNullException("graph");
			if (stream == null) throw new ArgumentNullException("stream");
			this.setup = setup;
			this.graph = graph;
			this.curve = AutoAnalysisCurve.Read(stream, graph.PartitionSize, CurveNumberOf(setup), LogColumnsOf(graph, stream.Descriptors));
			this.markerPosition = setup.Marker != null && setup.Marker.Enabled
				? this.FindPosition(setup.Marker.Data)
				: double.NaN;
			this.linePlaces[0] = this.PlaceLine(setup.Line1);
			this.linePlaces[1] = this.PlaceLine(setup.Line2);
		}

		/// <summary>
		/// Works out the setup on the data of <paramref name="suite"/> and places its graph's
		/// marker and lines; they take their places when the graph's operation setup is applied
		/// next (ApplyGraphSetup).
		/// </summary>
		public static void Apply(IAutoAnalysisSetup setup, IAnalysisSuite suite)
		{
			if (suite == null) throw new ArgumentNullException("suite");
			IGraphAnalysisSetup graph = suite.Setup.Vector.Graph;
			INamedDataStream stream = suite.Setup.Vector.GetStream();
			using (new AutoRef(graph))
			using (new AutoRef(stream))
			{
				GraphOperationSetup operation = graph.Operation as GraphOperationSetup;
				if (operation == null)
				{
					throw new ArgumentException("The graph of the suite does not take an auto-analysis result.", "suite");
				}
				new AutoAnalysisEvaluator(setup, graph, stream).Apply(operation);
			}
		}

		/// <summary>
		/// Places the marker and the lines on <paramref name="operation"/>: each item the setup
		/// turns on and that was found goes where it was found; the others are turned off.
		/// </summary>
		public void Apply(GraphOperationSetup operation)
		{
			if (!double.IsNaN(this.markerPosition))
			{
				operation.PlaceMarker(this.curve.Start + this.markerPosition, this.setup.Interpolation);
			}
			else
			{
				operation.RemoveMarker();
			}
			IAutoAnalysisLine[] lineSetups = new IAutoAnalysisLine[] { this.setup.Line1, this.setup.Line2 };
			for (int i = 0; i < lineSetups.Length; i++)
			{
				LinePlace place = this.linePlaces[i];
				if (place == null)
				{
					operation.RemoveLine(i);
					continue;
				}
				int yAxis = lineSetups[i].TargetYAxis;
				switch (place.Type)
				{
					case LineType.Normal:
						operation.PlaceLine(i, LineType.Normal, place.X1, place.Y1, place.X2, place.Y2, yAxis);
						operation.FixLine(i, lineSetups[i].Fix);
						break;
					case LineType.Gradient:
						operation.PlaceLine(i, LineType.Gradient, place.X1, place.Y1, place.Gradient, yAxis);
						operation.FixLine(i, lineSetups[i].Fix);
						break;
					case LineType.Regression:
						// The cursors mark the range, the line is the fit through its point.
						operation.PlaceLine(i, LineType.Regression, place.X1, place.Y1, place.X2, place.Y2, yAxis);
						operation.PlaceLine(i, LineType.Regression, place.X, place.Y, place.Gradient, yAxis);
						break;
					default:
						operation.PlaceLine(i, place.Type, place.X, place.Y, place.Gradient, yAxis);
						break;
				}
			}
		}

		/// <summary>For each column of the data, true if an axis of the graph shows it on a logarithmic scale.</summary>
		private static bool[] LogColumnsOf(IGraphAnalysisSetup graph, IDatumDescriptorSet columns)
		{
			bool[] log = new bool[columns.Count];
			IAxisSetup[] axes = new IAxisSetup[graph.YAxes.Count + 1];
			axes[0] = graph.XAxis;
			for (int i = 0; i < graph.YAxes.Count; i++)
			{
				axes[i + 1] = graph.YAxes[i];
			}
			foreach (IAxisSetup axis in axes)
			{
				int column = columns.IndexOf(axis.Descriptor);
				if (column >= 0 && IsLog(axis))
				{
					log[column] = true;
				}
			}
			return log;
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

		/// <summary>The place of a line, or null if it is off or cannot be placed.</summary>
		private LinePlace PlaceLine(IAutoAnalysisLine line)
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
				LinePlace place = new LineGeometry(this, xAxis, yAxis).Place(line);
				return place != null && place.IsFinite() ? place : null;
			}
		}

		/// <summary>
		/// Where a line goes: its points (X1, Y1) and (X2, Y2) as found, and for a line of a
		/// gradient the point (X, Y) it passes through and its gradient in the scale of the axes.
		/// Values are those of the X axis and the line's Y axis.
		/// </summary>
		private class LinePlace
		{
			internal LineType Type;
			internal double X1, Y1, X2, Y2;
			internal double X, Y, Gradient;

			internal bool IsFinite()
			{
				double[] used;
				switch (this.Type)
				{
					case LineType.Normal:
						used = new double[] { this.X1, this.Y1, this.X2, this.Y2 };
						break;
					case LineType.Regression:
						used = new double[] { this.X1, this.Y1, this.X2, this.Y2, this.X, this.Y, this.Gradient };
						break;
					default:
						used = new double[] { this.X, this.Y, this.Gradient };
						break;
				}
				return Array.TrueForAll(used, v => !double.IsNaN(v) && !double.IsInfinity(v));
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

			internal LinePlace Place(IAutoAnalysisLine line)
			{
				LinePlace place = new LinePlace();
				place.Type = line.Type;
				double position1, position2;
				if (!this.FindPoint(line.Point1, out place.X1, out place.Y1, out position1))
				{
					return null;
				}
				place.X = place.X1;
				place.Y = place.Y1;
				switch (line.Type)
				{
					case LineType.Normal:
						return this.FindPoint(line.Point2, out place.X2, out place.Y2, out position2) ? place : null;
					case LineType.Gradient:
						return AutoAnalysisExpression.TryEvaluate(line.GradientExpr, null, out place.Gradient) ? place : null;
					case LineType.Tangent:
						// A tangent touches the data: a point given by X and Y is taken where the
						// curve reaches its X.
						if (double.IsNaN(position1))
						{
							position1 = this.curve.Find(this.xColumn, place.X1, 0, true);
							place.X = this.curve.ValueAt(this.xColumn, position1);
							place.Y = this.curve.ValueAt(this.yColumn, position1);
						}
						place.Gradient = this.TangentAt(position1);
						return place;
					case LineType.Regression:
						return this.FindPoint(line.Point2, out place.X2, out place.Y2, out position2) && this.Regression(place) ? place : null;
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

			/// <summary>The gradient of the curve at a position, in the scale of the axes.</summary>
			private double TangentAt(double position)
			{
				int last = this.curve.Count - 1;
				if (double.IsNaN(position) || last < 1 || this.xColumn < 0 || this.yColumn < 0)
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
			/// The least-squares line, in the scale of the axes, of the rows of the curve whose X
			/// lies between the X of the two points (as the graph takes a regression between its
			/// cursors): its point at the first X and its gradient. False for fewer than two rows.
			/// </summary>
			private bool Regression(LinePlace place)
			{
				if (this.xColumn < 0 || this.yColumn < 0)
				{
					return false;
				}
				double low = Math.Min(place.X1, place.X2);
				double high = Math.Max(place.X1, place.X2);
				int n = 0;
				double sumX = 0, sumY = 0, sumXX = 0, sumXY = 0, reference = double.NaN;
				for (int row = 0; row < this.curve.Count; row++)
				{
					double x = this.curve.ValueAt(this.xColumn, row);
					double sx = this.ScaleX(row);
					double sy = this.ScaleY(row);
					if (!(x >= low && x <= high) || !IsFinite(sx) || !IsFinite(sy))
					{
						continue;
					}
					n++;
					sumX += sx;
					sumY += sy;
					sumXX += sx * sx;
					sumXY += sx * sy;
					if (double.IsNaN(reference))
					{
						reference = this.curve.ValueAt(this.yColumn, row);
					}
				}
				double denominator = n * sumXX - sumX * sumX;
				if (n < 2 || !(denominator > 0))
				{
					return false;
				}
				place.Gradient = (n * sumXY - sumX * sumY) / denominator;
				double intercept = (sumY - place.Gradient * sumX) / n;
				place.X = place.X1;
				place.Y = FromScale(this.yAxis, intercept + place.Gradient * ToScale(this.xAxis, place.X1), reference);
				return true;
			}

			private double ScaleX(int row)
			{
				return ToScale(this.xAxis, this.curve.ValueAt(this.xColumn, row));
			}

			private double ScaleY(int row)
			{
				return ToScale(this.yAxis, this.curve.ValueAt(this.yColumn, row));
			}
		}

		private static bool IsFinite(double value)
		{
			return !double.IsNaN(value) && !double.IsInfinity(value);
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

using System;
using System.Collections.Generic;
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;
using Agilent.BELDEREX.InterOpModels;

namespace Agilent.BELDEREX.Analysis.Methods
{
	/// <summary>
	/// The marker, the cursor and the two analysis lines of a graph, and which cursor and line
	/// are active. The auto-analysis of a measurement places its result here by PlaceMarker,
	/// RemoveMarker, PlaceLine, PlaceTangent, FixLine and RemoveLine; ApplyGraphSetup then
	/// applies it, and brings the points placed by value to their values on the axes as they are
	/// now.
	/// </summary>
	public class GraphOperationSetup : AutoReferable, IGraphOperationSetup
	{
		private readonly GraphAnalysisSetup graph;
		private readonly AnalysisMarker marker;
		private readonly AnalysisCursor pureCursor;
		private readonly AnalysisLine[] lines;
		// The placements of the auto-analysis not applied yet, in the order they were made.
		private readonly List<Action> pendingResult = new List<Action>();
		private bool cursorEnabled;
		private AnalysisCursor activeCursor;
		private AnalysisLine activeLine;

		internal GraphOperationSetup(GraphAnalysisSetup graph)
		{
			this.graph = graph;
			this.marker = new AnalysisMarker(graph);
			this.pureCursor = new AnalysisCursor(this, null, 0.5, 0.5);
			this.lines = new AnalysisLine[]
			{
				new AnalysisLine(this, 0.25, 0.25, 0.75, 0.75),
				new AnalysisLine(this, 0.25, 0.75, 0.75, 0.25),
			};
		}

		internal GraphAnalysisSetup Graph
		{
			get { return this.graph; }
		}

		internal object SyncRoot
		{
			get { return this.graph.SyncRoot; }
		}

		public IAnalysisMarker Marker
		{
			get { return this.marker; }
		}

		internal AnalysisMarker MarkerSetup
		{
			get { return this.marker; }
		}

		public bool CursorEnabled
		{
			get { lock (this.SyncRoot) return this.cursorEnabled; }
			set
			{
				lock (this.SyncRoot)
				{
					this.cursorEnabled = value;
					if (!value && this.activeCursor == this.pureCursor)
					{
						this.activeCursor = this.activeLine != null ? this.activeLine.FirstUsedCursor() : null;
					}
				}
			}
		}

		public IAnalysisCursor PureCursor
		{
			get { return this.pureCursor; }
		}

		/// <summary>The active cursor if it is shown; the pure cursor otherwise.</summary>
		public IAnalysisCursor ActiveCursor
		{
			get
			{
				lock (this.SyncRoot)
				{
					return (this.activeCursor != null && this.IsEnabled(this.activeCursor)) ? this.activeCursor : this.pureCursor;
				}
			}
		}

		public IAnalysisLine[] Lines
		{
			get { return new IAnalysisLine[] { this.lines[0], this.lines[1] }; }
		}

		/// <summary>Applies the placements of the auto-analysis made since the last call, then brings the points placed by value to the axes as they are now.</summary>
		public void ApplyGraphSetup()
		{
			lock (this.SyncRoot)
			{
				Action[] result = this.pendingResult.ToArray();
				this.pendingResult.Clear();
				foreach (Action placement in result)
				{
					placement();
				}
				this.pureCursor.Reanchor();
				foreach (AnalysisLine line in this.lines)
				{
					line.Reanchor();
				}
			}
		}

		#region The placements of the auto-analysis

		/// <summary>Turns the marker on at a row index of the data (between rows with interpolation).</summary>
		public void PlaceMarker(double absoluteIndex, bool interpolation)
		{
			this.Enqueue(() =>
			{
				this.marker.Interpolation = interpolation;
				this.marker.Enabled = true;
				this.marker.AbsoluteIndex = absoluteIndex;
			});
		}

		/// <summary>Turns a line on through two points, given by their values on the X axis and on Y axis <paramref name="yAxisIndex"/>; of type Normal or Regression (between the points).</summary>
		public void PlaceLine(int lineIndex, LineType type, double x1, double y1, double x2, double y2, int yAxisIndex)
		{
			if (type != LineType.Normal && type != LineType.Regression) throw new ArgumentException("A line through two points is Normal or Regression.", "type");
			AnalysisLine line = this.LineAt(lineIndex);
			this.Enqueue(() => line.PlaceThroughPoints(type, x1, y1, x2, y2, yAxisIndex));
		}

		/// <summary>
		/// Turns a line on through a point with a gradient, both on the X axis and Y axis
		/// <paramref name="yAxisIndex"/>; of type Gradient or Func, or a Tangent or Regression line
		/// the auto-analysis has worked out, which is fixed there.
		/// </summary>
		public void PlaceLine(int lineIndex, LineType type, double x, double y, double gradient, int yAxisIndex)
		{
			if (type != LineType.Gradient && type != LineType.Func && type != LineType.Tangent && type != LineType.Regression) throw new ArgumentException("A line of a gradient is Gradient, Func, Tangent or Regression.", "type");
			AnalysisLine line = this.LineAt(lineIndex);
			this.Enqueue(() => line.PlaceByGradient(type, x, y, gradient, yAxisIndex));
		}

		/// <summary>Turns the marker off.</summary>
		public void RemoveMarker()
		{
			this.Enqueue(() => this.marker.Enabled = false);
		}

		/// <summary>Turns a line on as the tangent at the marker (place the marker first).</summary>
		public void PlaceTangent(int lineIndex)
		{
			AnalysisLine line = this.LineAt(lineIndex);
			this.Enqueue(() => line.PlaceTangent());
		}

		public void FixLine(int lineIndex, bool fix)
		{
			AnalysisLine line = this.LineAt(lineIndex);
			this.Enqueue(() => line.Fix = fix);
		}

		public void RemoveLine(int lineIndex)
		{
			AnalysisLine line = this.LineAt(lineIndex);
			this.Enqueue(() => line.Enabled = false);
		}

		private AnalysisLine LineAt(int lineIndex)
		{
			if (lineIndex < 0 || lineIndex >= this.lines.Length) throw new ArgumentOutOfRangeException("lineIndex");
			return this.lines[lineIndex];
		}

		private void Enqueue(Action placement)
		{
			lock (this.SyncRoot) this.pendingResult.Add(placement);
		}

		#endregion

		#region Which cursor and line are active

		/// <summary>Whether the cursor is shown: the pure cursor when it is on, a line's cursor when its line uses it.</summary>
		internal bool IsEnabled(AnalysisCursor cursor)
		{
			return cursor.Line == null ? this.cursorEnabled : cursor.Line.Uses(cursor);
		}

		internal bool IsActive(AnalysisCursor cursor)
		{
			return this.activeCursor == cursor && this.IsEnabled(cursor);
		}

		internal bool IsActive(AnalysisLine line)
		{
			return this.activeLine == line && line.Enabled;
		}

		/// <summary>A shown cursor becomes the active one; a line's cursor makes its line active, the pure cursor leaves no line active.</summary>
		internal void Activate(AnalysisCursor cursor)
		{
			lock (this.SyncRoot)
			{
				if (!this.IsEnabled(cursor)) return;
				this.activeLine = cursor.Line;
				this.activeCursor = cursor;
			}
		}

		/// <summary>An enabled line becomes the active one, with its first shown cursor.</summary>
		internal void Activate(AnalysisLine line)
		{
			lock (this.SyncRoot)
			{
				if (!line.Enabled) return;
				this.activeLine = line;
				this.activeCursor = line.FirstUsedCursor();
			}
		}

		/// <summary>A line turned on becomes active; a line turned off hands the activity to the other line or to the pure cursor.</summary>
		internal void LineEnabledChanged(AnalysisLine line)
		{
			if (line.Enabled)
			{
				this.Activate(line);
			}
			else if (this.activeLine == line)
			{
				AnalysisLine other = Array.Find(this.lines, l => l != line && l.Enabled);
				this.activeLine = other;
				this.activeCursor = other != null ? other.FirstUsedCursor() : (this.cursorEnabled ? this.pureCursor : null);
			}
		}

		/// <summary>After a line changed its type: its active cursor moves to one the type uses.</summary>
		internal void LineTypeChanged(AnalysisLine line)
		{
			if (this.activeCursor != null && this.activeCursor.Line == line && !line.Uses(this.activeCursor))
			{
				this.activeCursor = line.FirstUsedCursor();
			}
		}

		#endregion
	}
}

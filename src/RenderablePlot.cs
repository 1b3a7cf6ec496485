/*
 * Keeps a plot as polylines of data-space points, draws them inside the graph area and hit-tests
 * them against mouse positions. Points arrive through AddRange into a working line held in a
 * pending list. RenderPendingLines, or PresetPendingLines without drawing, transforms and draws
 * the pending lines, moves each one with two or more points into the committed list, and keeps the
 * last point so that the next batch stays joined; BreakLine ends that join. Render, RenderAll and
 * the hit tests read the committed list while holding both a Mutex and the list's SyncRoot lock,
 * and the pen setters take the same Mutex. For non-screen devices, each polyline is cut against
 * the clip bounds by the line and rectangle geometry helpers before it is passed to GDI+.
 */
#region using directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Threading;
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;

#endregion

namespace Agilent.BELDEREX.Analysis.Operation
{
	/// <summary>
	/// Functional class RenderablePlot.
	/// </summary>
	public class RenderablePlot : RenderableObject, IRender, IDisposable
	{
		private const float PEN_WIDTH = 1;
		/// <summary>
		/// Committed polylines: each element is a synchronized ArrayList of untransformed PointF.
		/// Only entries with two or more points are drawn or hit-tested.
		/// </summary>
		private ArrayList lines;
		/// <summary>
		/// Lines that AddRange has filled but that are not yet drawn. ProcessPendingLines moves
		/// each usable entry into lines, and RenderPendingLines then empties this list.
		/// </summary>
		private ArrayList pendingLines;
		/// <summary>
		/// The polyline that AddRange currently appends to. The same reference is held in
		/// pendingLines, so appending here also grows the pending entry.
		/// </summary>
		private ArrayList workingLine;
		/// <summary>
		/// End point of the last processed line. AddRange prepends it to the next batch so the plot
		/// continues without a gap; PointF.Empty means there is nothing to join to.
		/// </summary>
		private PointF lastPoint;
		private Pen pen;
		private PlotStyle plotStyle;

		#region Event Handler

		private MouseClickPointHandler click;
		private MouseClickPointHandler mouseUp;
		private MouseMoveToPointHandler move;
		#endregion Event Handler

		private RectangleF lastBounds;
		/// <summary>
		/// Serialises drawing, hit testing and pen changes. Every WaitOne here is paired with
		/// ReleaseMutex in a finally block, so an exception cannot leave it held.
		/// </summary>
		private Mutex mutex;
		private readonly Color defaultPlotColor = Color.White;
		/// <summary>
		/// Mark edge length, in device units, at pen width 1. Each extra unit of pen width adds
		/// PlotSizeUnit, so width 3 gives 6 + 2 × 1.5 = 9.
		/// </summary>
		private const float MinimumPlotSize = 6.0f;
		private const float PlotSizeUnit = 1.5f;

		public RenderablePlot() :
			base(RenderingArea.InsideGraph)
		{
			// ArrayList は thread safeにするためにArray.Synchronized() を呼ぶ
			lines = ArrayList.Synchronized(new ArrayList());
			pendingLines = ArrayList.Synchronized(new ArrayList());
			workingLine = ArrayList.Synchronized(new ArrayList());
			visible = true;
			lastBounds = RectangleF.Empty;
			pen = new Pen(defaultPlotColor, PEN_WIDTH);
			pen.LineJoin = LineJoin.Bevel;
			plotStyle = PlotStyle.None;
			// The click delegate is seeded with a fallback handler, so OnClick invokes it without
			// the null check that OnMouseUp and OnMove need.
			click = new MouseClickPointHandler(RenderableObject.Fallback);
			mutex = new Mutex();
		}

		public override void Dispose()
		{
			// The lists are emptied before the pen and the Mutex are released, and the Mutex is
			// closed last, after base.Dispose.
			lines.Clear();
			pendingLines.Clear();
			workingLine.Clear();
			pen.Dispose();
			base.Dispose();
			mutex.Close();

			SetMarkerHighlight = null;
		}

		public override void Reset()
		{
			lock (lines.SyncRoot) {
				// ArrayList.Clear()時にElementの参照も消えるために
				// 明示的にArrayListを削除しておく
				foreach (ArrayList line in lines) { line.Clear(); }
				lines.Clear();
			}
			pendingLines.Clear();
			workingLine.Clear();
			visible = true;
			// Pen width, colour and dash style return to their constructor values; plotStyle is
			// left unchanged.
			pen.Width = PEN_WIDTH;
			pen.Color = defaultPlotColor;
			pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
			lastPoint = PointF.Empty;
			lastBounds = RectangleF.Empty;
		}

		public void Imitate(RenderablePlot org)
		{
			Throw.ForNull(org);
			base.Imitate(org);

			//copyのリストインスタンスを生成
			lines = ArrayList.Synchronized(new ArrayList());
			pendingLines = ArrayList.Synchronized(new ArrayList());
			workingLine = ArrayList.Synchronized(new ArrayList(org.workingLine));


			lock (lines.SyncRoot) {
				for (int i = 0; i < org.lines.Count; i++) {
					// Each inner line is copied into a new synchronized list instead of sharing
					// the original's list object.
					ArrayList list = new ArrayList(org.lines[i] as ArrayList);
					lines.Add(ArrayList.Synchronized(list));
				}
			}
			lock (pendingLines.SyncRoot) {
				for (int i = 0; i < org.pendingLines.Count; i++) {
					ArrayList list = new ArrayList(org.pendingLines[i] as ArrayList);
					pendingLines.Add(ArrayList.Synchronized(list));
				}
			}
			//Penをcopy
			pen.Width = org.pen.Width;
			pen.Color = org.pen.Color;
			pen.DashStyle = org.pen.DashStyle;
			if (pen.DashStyle.Equals(System.Drawing.Drawing2D.DashStyle.Custom)) {
				pen.DashPattern = (float[])org.pen.DashPattern.Clone();
			}
			plotStyle = org.plotStyle;

			lastPoint = org.lastPoint;
			lastBounds = org.lastBounds;
		}

		void IRender.AssignRenderingStack(RenderingStack stack)
		{
			AssignRenderingStack(stack);
		}

		void IRender.RemoveRenderingStack()
		{
			RemoveRenderingStack();
		}

		public void Render(Graphics g, RectangleF bounds)
		{
			Throw.ForNull(g);
			// Nothing is drawn when the object is hidden or when the requested area misses the
			// whole draw area.
			if (!visible) return;
			//boundsに収まるものを対象で再描画
			if (!GetBounds().IntersectsWith(bounds)) return;
			mutex.WaitOne();
			try {
				lock (lines.SyncRoot) {
					// Collects runs of consecutive segments that touch bounds, already transformed
					// to device space. For points p0..p4 where segments 0 and 1 hit, 2 misses and
					// 3 hits, the runs are [p0,p1,p2] and [p3,p4].
					ArrayList displayPoints = new ArrayList();
					for (int i = 0; i < lines.Count; i++) {
						ArrayList line = lines[i] as ArrayList;
						if (line.Count < 2) {
							continue;
						}
						ArrayList partial = null;
						PointF[] points = (PointF[])line.ToArray(typeof(PointF));
						for (int j = 0; j < points.Length - 1; j++) {
							// The test is done in data space on a rectangle widened by the pen
							// width, so a thin or axis-parallel segment still registers a hit.
							RectangleF rect = GetRectangle(points[j], points[j + 1]);
							if (rect.IntersectsWith(bounds)) {
								if (partial == null) {
									displayPoints.Add(partial = new ArrayList());
									// The first point of a run is added only when the run opens;
									// after that each hit segment contributes just its end point.
									partial.Add(transform.TransformPoint(points[j]));
								}
								partial.Add(transform.TransformPoint(points[j + 1]));
							} else {
								// A missed segment closes the current run, so the next hit starts
								// a new polyline instead of drawing a line across the gap.
								partial = null;
							}
						}
					}

					// The caller's clip is saved and restored in finally, so narrowing the clip to
					// the draw area does not leak out, even when drawing throws.
					Region clip = g.Clip;
					try {
						g.SetClip(
							transform.TransformRectangle(drawArea.RenderRatio),
							CombineMode.Intersect
							);

						for (int i = 0; i < displayPoints.Count; i++) {
							ArrayList partial = displayPoints[i] as ArrayList;
							if (isDrawLine(plotStyle)) {
								g.DrawLines(pen, (PointF[])partial.ToArray(typeof(PointF)));
							}
							if (isDrawMark(plotStyle)) {
								foreach (PointF target in partial.ToArray(typeof(PointF))) {
									DrawPlotMark(g, transform.TransformRectangle(drawArea.RenderRatio),
										plotStyle, target, MinimumPlotSize + (this.pen.Width - 1.0f) * PlotSizeUnit, pen.Color);
								}
							}
						}
					} finally {
						g.SetClip(clip, CombineMode.Replace);
					}
				}
			} finally {
				mutex.ReleaseMutex();
			}
		}

		public override void RenderAll(Graphics g)
		{
			if (g == null) { throw new ArgumentNullException(); }
			if (!visible) { return; }
			// This overload always uses the screen drawing routine, with no device choice.
			RenderAll(g, new Drawing(Draw));
		}

		public override void RenderAll(Graphics g, DrawDevice device)
		{
			if (g == null) { throw new ArgumentNullException(); }
			if (!visible) { return; }
			RenderAll(g, PredicateDrawing(device));
		}

		/// <summary>
		/// 表示のためのアップデートしない
		/// </summary>
		public void Update()
		{
		}

		public void FixUp()
		{
		}

		internal override void ApplyChanges()
		{
			RectangleF drawAreaBounds = this.GetBounds();
			// The whole draw area is erased and then redrawn, rather than only the changed
			// segments.
			OnErased(drawAreaBounds);
			OnRedraw(drawAreaBounds);
		}

		public void PresetPendingLines()
		{
			// A null Graphics makes RenderPendingLines commit the pending lines without drawing
			// anything.
			RenderPendingLines(null);
		}

		public void RenderPendingLines(Graphics g)
		{
			mutex.WaitOne();
			GraphicsPath path = new GraphicsPath();
			try {
				// Pending lines are transformed into path and committed to lines before any
				// drawing, so they are committed even when g is null or the plot is hidden.
				ProcessPendingLines(path);

				// 画面上で表示されているとき
				if (g != null && visible) {
					Region clip = g.Clip;
					try {
						g.SetClip(
							transform.TransformRectangle(drawArea.RenderRatio),
							CombineMode.Intersect
							);
						if (isDrawLine(plotStyle)) {
							g.DrawPath(pen, path);
						}
						if (isDrawMark(plotStyle)) {
							foreach (PointF target in path.PathPoints) {
								DrawPlotMark(g, transform.TransformRectangle(drawArea.RenderRatio),
									plotStyle, target, MinimumPlotSize + (this.pen.Width - 1.0f) * PlotSizeUnit, pen.Color);
							}
						}
					} finally {
						g.SetClip(clip, CombineMode.Replace);
					}
				}

				// workingLine is replaced rather than cleared, because the old list object may now
				// be a committed entry in lines, and clearing it would erase that line.
				pendingLines.Clear();
				workingLine = ArrayList.Synchronized(new ArrayList());
			} finally {
				path.Dispose();
				mutex.ReleaseMutex();
			}
		}

		public void HandleMouseDown(PointF point, MouseEventArgs e, ref bool cancel)
		{
			if (cancel) { return; }
			// Middle-button presses never count as a hit on the plot.
			if (e.Button == MouseButtons.Middle) { return; }
			bool check = false;
			mutex.WaitOne();
			try {
				lock (lines.SyncRoot) {
					// The scan stops at the first segment whose widened rectangle contains the
					// point. Each rectangle is inflated by a further 0.03 in data units beyond
					// GetRectangle's pen margin.
					for (int i = 0; i < lines.Count && !check; i++) {
						ArrayList line = lines[i] as ArrayList;
						PointF[] points = (PointF[])line.ToArray(typeof(PointF));
						if (points.Length >= 2) {
							for (int n = 0; n < points.Length && !check; n++) {
								if (n < points.Length - 1) {
									RectangleF rect = GetRectangle(points[n], points[n + 1]);
									rect.Inflate(0.03f, 0.03f);
									if (rect.Contains(point)) {
										check = true;
									}
								}
							}
						}
					}
				}
			} finally {
				mutex.ReleaseMutex();
			}
			if (check) {
				// Click handlers report through a local flag, which is copied into cancel only
				// when a hit occurred; without a hit, cancel keeps its incoming value.
				bool temp = false;
				OnClick(point, ref temp);
				cancel = temp;
			}
		}

		/// <summary>
		/// マーカーのハイライト処理を登録するためのデリゲート
		/// </summary>
		public Func<bool, bool> SetMarkerHighlight { get; set; }

		void IRender.HandleMouseMoving(PointF point, MouseEventArgs e, ref bool cancel)
		{
			if (cancel) {
				return;
			}

			OnMove(point);
		}

		/// <summary>
		/// レンダリングウィンドウ内 座標(x, y)の近くに線があるかを確認する
		/// </summary>
		public bool CheckPointIsNear(float x, float y)
		{
			// Same hit test as HandleMouseDown, applied to (x, y) in the same data coordinates as
			// the stored points, but it returns the result instead of raising Click.
			bool check = false;
			mutex.WaitOne();
			try {
				lock (lines.SyncRoot) {
					for (int i = 0; i < lines.Count && !check; i++) {
						ArrayList line = lines[i] as ArrayList;
						PointF[] points = (PointF[])line.ToArray(typeof(PointF));
						if (points.Length >= 2) {
							for (int n = 0; n < points.Length && !check; n++) {
								if (n < points.Length - 1) {
									RectangleF rect = GetRectangle(points[n], points[n + 1]);
									rect.Inflate(0.03f, 0.03f);
									if (rect.Contains(new PointF(x, y))) {
										check = true;
									}
								}
							}
						}
					}
				}
			} finally {
				mutex.ReleaseMutex();
			}
			return check;
		}

		void IRender.HandleMouseUp(PointF point, MouseEventArgs e, ref bool cancel)
		{
			OnMouseUp(point, ref cancel);
		}

		#region private

		private RectangleF GetRectangle(PointF p1, PointF p2)
		{
			// Half the pen width, rounded down, plus one device unit, converted to data units. Pen
			// width 3 gives floor(1.5) + 1 = 2 device units, that is 2 / ScaleX in X. ScaleY is
			// negated so the margin is positive when the Y scale is negative.
			float correctX = (float)(Math.Floor(pen.Width / 2.0f) + 1) / transform.ScaleX;
			float correctY = (float)(Math.Floor(pen.Width / 2.0f) + 1) / -transform.ScaleY;

			// The extra 1 / scale in width and height gives horizontal or vertical segments a
			// non-zero extent of one device unit before the rectangle is inflated.
			RectangleF rect = new RectangleF(
				Math.Min(p1.X, p2.X),
				Math.Min(p1.Y, p2.Y),
				Math.Abs(p1.X - p2.X) + 1 / transform.ScaleX,
				Math.Abs(p1.Y - p2.Y) + 1 / -transform.ScaleY);
			rect.Inflate(correctX, correctY);
			return rect;
		}

		private void ProcessPendingLines(GraphicsPath path)
		{
			lock (pendingLines.SyncRoot) {
				for (int i = 0; i < pendingLines.Count; i++) {
					ArrayList line = pendingLines[i] as ArrayList;
					if (line != null && line.Count >= 2) {
						PointF[] points = (PointF[])line.ToArray(typeof(PointF));
						// ToArray returned a copy, so transforming it leaves the stored data-space
						// points untouched. The line stored in lines stays untransformed.
						transform.ApplyToPoints(points);
						path.AddLines(points);
						// StartFigure keeps the next pending line from being joined to this one
						// inside the path.
						path.StartFigure();
						lines.Add(line);
					}

					// Every iteration overwrites lastPoint, so only the last pending line decides
					// it: its final point if it has any points, otherwise Empty.
					if (i == pendingLines.Count - 1 && line.Count > 0) {
						// 最後の線の最後点を更新
						lastPoint = (PointF)line[line.Count - 1];
					} else {
						lastPoint = PointF.Empty;
					}
				}
			}
		}

		/// <summary>
		/// 表示用のペンディング線分を設定、描画は行わない
		/// </summary>
		public void AddRange(ArrayList newPoints)
		{
			// 追加
			if (newPoints == null || newPoints.Count == 0) {
				return;
			}

			// The working line is registered once; list equality here is by reference, so repeated
			// AddRange calls keep growing the same pending entry.
			if (!pendingLines.Contains(workingLine)) {
				pendingLines.Add(workingLine);
			}

			// Prepending the previous batch's final point joins this batch to it. For example, if
			// the last committed line ended at P and newPoints is [Q, R], the working line becomes
			// [P, Q, R].
			if (!lastPoint.Equals(PointF.Empty)) {
				workingLine.Add(lastPoint);
			}

			for (int i = 0; i < newPoints.Count; i++) {
				workingLine.Add(newPoints[i]);
			}
		}

		public PointF[] this[int var2Idx]
		{
			get
			{
				// Returns null for an index at or past Count, and a copy of the points otherwise.
				// A negative index is passed on to ArrayList.
				if (lines.Count <= var2Idx) {
					return null;
				}
				ArrayList line = lines[var2Idx] as ArrayList;
				return (PointF[])line.ToArray(typeof(PointF));
			}
		}

		public int Length
		{
			get { return lines.Count; }
		}

		/// <summary>
		/// 現在ポリラインが繋がっていない状態にする
		/// </summary>
		public void BreakLine()
		{
			// A working line with one point or none cannot form a segment, so it is reused in
			// place. Otherwise a new list is started and registered, leaving the old one pending
			// as its own line.
			if (workingLine.Count <= 1) {
				workingLine.Clear();
			} else {
				workingLine = ArrayList.Synchronized(new ArrayList());
				pendingLines.Add(workingLine);
			}

			// Clearing lastPoint stops the next AddRange from joining back to the previous line.
			lastPoint = PointF.Empty;
		}

		/// <summary>
		/// 線をすべて消去する
		/// </summary>
		public void Clear()
		{
			// Inner lines are emptied before the outer list, as in Reset; unlike Reset, Clear
			// keeps visibility and pen settings.
			lock (lines.SyncRoot) {
				foreach (ArrayList line in lines) {
					line.Clear();
				}
				lines.Clear();
			}

			lastPoint = PointF.Empty;
			workingLine.Clear();
			pendingLines.Clear();
		}

		/// <summary>
		/// 表示する線の太さを変える
		/// </summary>
		public void SetThickness(float value)
		{
			mutex.WaitOne();
			try {
				pen.Width = value;
			} finally {
				mutex.ReleaseMutex();
			}
		}

		/// <summary>
		/// 表示する線の軌跡を置くスタイルを変える
		/// </summary>
		public void SetPlotStyle(PlotStyle value)
		{
			plotStyle = value;
		}

		/// <summary>
		/// 表示する線の色を変える
		/// </summary>
		public void SetColor(Color value)
		{
			mutex.WaitOne();
			try {
				pen.Color = value;
			} finally {
				mutex.ReleaseMutex();
			}
		}

		/// <summary>
		/// 表示する線の挙動を設定
		/// </summary>
		public void SetDashStyle(Methods.ServiceInterface.DashStyle dashStyle)
		{
			// Assigning DashPattern switches the GDI+ pen to a Custom dash style, and GDI+ scales
			// pattern entries by the pen width. A null style or an unmatched value leaves the pen
			// unchanged.
			if (dashStyle != null) {
				if (dashStyle.Equals(Methods.ServiceInterface.DashStyle.Solid)) {
					pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
				}
				if (dashStyle.Equals(Methods.ServiceInterface.DashStyle.FineDash)) {
					pen.DashPattern = new float[] { 4.0f, 3.0f };
				}
				if (dashStyle.Equals(Methods.ServiceInterface.DashStyle.Dash)) {
					pen.DashPattern = new float[] { 8.0f, 6.0f };
				}
				if (dashStyle.Equals(Methods.ServiceInterface.DashStyle.FineDashDot)) {
					pen.DashPattern = new float[] { 11.0f, 3.0f, 4.0f, 3.0f };
				}
				if (dashStyle.Equals(Methods.ServiceInterface.DashStyle.DashDot)) {
					pen.DashPattern = new float[] { 22.0f, 5.0f, 6.0f, 5.0f };
				}
			}
		}

		private RectangleF GetBounds()
		{
			// The plot's extent is the whole draw area, not the bounding box of its points; Render
			// and IntersectsWith rely on this.
			return drawArea.RenderRatio;
		}

		#region Event Handler


		/// <summary>
		/// マウスクリック時に対象となる点を設定する
		/// </summary>
		public event MouseClickPointHandler Click
		{
			add { click += value; }
			remove { click -= value; }
		}

		private void OnClick(PointF point, ref bool handled)
		{
			click(point, ref handled);
		}

		/// <summary>
		/// マウスボタンを離した時に対象となる点を設定する
		/// </summary>
		public event MouseClickPointHandler MouseUp
		{
			add { mouseUp += value; }
			remove { mouseUp -= value; }
		}

		private void OnMouseUp(PointF point, ref bool handled)
		{
			// mouseUp and move start out null, so they are invoked only after a handler has been
			// attached.
			if (mouseUp != null) { mouseUp(point, ref handled); }
		}

		/// <summary>
		/// マウスが移動した時に対象となる点を設定する
		/// </summary>
		public event MouseMoveToPointHandler Move
		{
			add { move += value; }
			remove { move -= value; }
		}

		private void OnMove(PointF point)
		{
			if (move != null) { move(point); }
		}

		#endregion Event Handler

		bool IRender.IntersectsWith(RectangleF rect)
		{
			if (!visible) {
				return false;
			}
			// A hidden plot reports no intersection, so it takes part in no redraw request.
			return GetBounds().IntersectsWith(rect);
		}

		/// <summary>
		/// Draws one already-transformed polyline; RenderAll picks the routine according to the
		/// target device.
		/// </summary>
		private delegate void Drawing(Graphics graphics, Pen pen, PointF[] points, PlotStyle plotStyle);

		private void RenderAll(Graphics g, Drawing drawing)
		{
			mutex.WaitOne();
			try {
				// The Mutex and the list lock together keep lines and pen steady while every line
				// is drawn.
				lock (lines.SyncRoot) {
					Region clip = g.Clip;
					try {
						g.SetClip(
							transform.TransformRectangle(drawArea.RenderRatio),
							CombineMode.Intersect
							);
						foreach (ArrayList line in lines) {
							if (line.Count < 2) {
								continue;
							}
							PointF[] points = (PointF[])line.ToArray(typeof(PointF));
							// Each line is transformed on a copied array, so the stored points
							// stay in data space.
							transform.ApplyToPoints(points);
							drawing(g, pen, points, plotStyle);
						}
					} finally {
						g.SetClip(clip, CombineMode.Replace);
					}
				}
			} finally {
				mutex.ReleaseMutex();
			}
		}

		private static Drawing PredicateDrawing(DrawDevice device)
		{
			switch (device) {
				// Screen output uses Draw, which keeps points as they are unless they are very
				// large. Every other device uses ClipAndDraw, which cuts each polyline to the clip
				// bounds.
				case DrawDevice.Screen:
					return new Drawing(Draw);
				default:
					return new Drawing(ClipAndDraw);
			}
		}

		private static void Draw(Graphics graphics, Pen pen, PointF[] points, PlotStyle plotStyle)
		{
			if (isDrawLine(plotStyle)) {
				List<PointF> coords = new List<PointF>(points);
				List<PointF> clipped = new List<PointF>();
				RectangleF bounds = graphics.ClipBounds;
				// Four edges of the clip rectangle, stored as endpoint pairs: top (TL, TR), bottom
				// (BL, BR), left (TL, BL) and right (TR, BR).
				PointF[] targets = new PointF[] {
					new PointF(bounds.Left, bounds.Top), 
					new PointF(bounds.Right, bounds.Top),
					new PointF(bounds.Left, bounds.Bottom), 
					new PointF(bounds.Right, bounds.Bottom),
					new PointF(bounds.Left, bounds.Top),
					new PointF(bounds.Left, bounds.Bottom),
					new PointF(bounds.Right, bounds.Top), 
					new PointF(bounds.Right, bounds.Bottom),
				};
				for (int i = 0; i < coords.Count; i++) {
					// Empty stands for "no neighbour" at either end of the polyline.
					PointF prev = (i > 0) ? coords[i - 1] : PointF.Empty;
					PointF center = coords[i];
					PointF next = (i < (coords.Count - 1)) ? coords[i + 1] : PointF.Empty;

					/*
					 * 右端と左端以外の１０００導出点でプロットされないことがある不具合修正
					 * 成分差で表現した方が大きな値同士の演算で誤差が出にくい
					 */
					if ((Math.Abs(center.X) > 10000) || (Math.Abs(center.Y) > 10000)) {

						// A far point is replaced by where its segment toward the neighbour
						// crosses a clip edge, choosing the crossing nearest the far point. A far
						// point can add two points, one toward each neighbour, or none when
						// neither segment reaches the bounds.
						if ((!prev.IsEmpty) && Intersects(bounds, center, prev)) {
							float length = float.PositiveInfinity;
							PointF nearest = center;
							for (int j = 0; j < 4; ++j) {
								if (Intersects(center, prev, targets[j * 2], targets[j * 2 + 1])) {
									PointF coord = GetLinesIntersectionPoint(center, prev, targets[j * 2], targets[j * 2 + 1]);
									float l = (float)Math.Sqrt(Math.Pow(coord.X - center.X, 2) + Math.Pow(coord.Y - center.Y, 2));
									if (l < length) {
										length = l;
										nearest = coord;
									}
								}
							}
							clipped.Add(nearest);
						}

						if ((!next.IsEmpty) && Intersects(bounds, center, next)) {
							float length = float.PositiveInfinity;
							PointF nearest = center;
							for (int j = 0; j < 4; ++j) {
								if (Intersects(center, next, targets[j * 2], targets[j * 2 + 1])) {
									PointF coord = GetLinesIntersectionPoint(center, next, targets[j * 2], targets[j * 2 + 1]);
									float l = (float)Math.Sqrt(Math.Pow(coord.X - center.X, 2) + Math.Pow(coord.Y - center.Y, 2));
									if (l < length) {
										length = l;
										nearest = coord;
									}
								}
							}
							clipped.Add(nearest);
						}

					} else if ((!float.IsNaN(center.X)) && (!float.IsNaN(center.Y))) {
						clipped.Add(center);
					}
				}
				// When lines are drawn, marks use the reduced point list; when only marks are
				// drawn, they use the transformed points as given.
				points = clipped.ToArray();

				if (points.Length > 1) {
					graphics.DrawLines(pen, points);
				}
			}
			if (isDrawMark(plotStyle)) {
				foreach (PointF target in points) {
					float size = MinimumPlotSize + (pen.Width - 1.0f) * PlotSizeUnit;
					// An empty rectangle is passed because the mark helpers never read their rect
					// argument.
					DrawPlotMark(graphics, new RectangleF(), plotStyle, target, size, pen.Color);
				}
			}
		}

		private static void ClipAndDraw(Graphics graphics, Pen pen, PointF[] points, PlotStyle plotStyle)
		{
			// Splits the polyline into runs that lie inside the clip bounds, each with at least
			// two points.
			List<PointF[]> clipped = ClipTo(graphics.ClipBounds, points);
			if (isDrawLine(plotStyle)) {
				for (int j = 0; j < clipped.Count; ++j) {
					graphics.DrawLines(pen, clipped[j]);
				}
			}
			if (isDrawMark(plotStyle)) {
				for (int j = 0; j < clipped.Count; ++j) {
					foreach (PointF target in points) {
						float size = MinimumPlotSize + (pen.Width - 1.0f) * PlotSizeUnit;
						DrawPlotMark(graphics, new RectangleF(), plotStyle, target, size, pen.Color);
					}
				}
			}
		}

		// パス上のすべての点と移動点がboundsの上にある場合は、変化なしとして描画する
		// 移動点だけがboundsの外にあり、パス上の点がすべてboundsの中にある場合、
		// パスの最終点は、移動点とパスの最終点を結ぶ線(移動線dとする)が描かれる境界と、
		// boundsの辺とパスの全線分の交差点のうち、
		// パスの最終点から最も近い交差点の最寄の点とする。
		// パスの一部がboundsの中にある場合、
		// 始点をパスの最初の点とし、移動線がboundsの発する交差点を、移動線上
		// (移動線の始点はパスの最後の点をパスの最終点としたとして考える)の点から最も
		// パスの最終点側にあり、交差点との距離が最も近い点とする。
		// ただし、パスの最終点から最も近い交差点がある場合は、最も手前の点を移動線が描かれる
		// 境界と工作点の最寄の点に置き換えて、移動線dに置き換える。
		// この処理は、パスの最後の点にたどり着き、パスの終端を始点をの間の交差が１回以下に
		// なるまで繰り返す。
		// パスの一部がboundsの中にあり、移動点もboundsの中にある場合は、移動線dをそのまま
		// 加えて分割する。
		private static List<PointF[]> ClipTo(RectangleF bounds, PointF[] points)
		{
			List<PointF[]> clippedList = new List<PointF[]>();
			if (points.Length == 0) {
				return clippedList;
			}
			List<PointF> clipped = new List<PointF>(points.Length);
			PointF initial = points[0];
			// Tracks whether the current start point lies inside the bounds; each segment's
			// handling depends on that and on whether its end point is inside.
			bool included = bounds.Contains(initial);
			if (included) {
				clipped.Add(initial);
			}
			for (int i = 1; i < points.Length; ++i) {
				PointF terminal = points[i];
				// Inside to inside adds the end point. Inside to outside adds the exit crossing
				// nearest the end point, which closes the run.
				if (included) {
					clipped.Add(
						(included = bounds.Contains(terminal)) ?
						terminal : ClipTerminalTo(bounds, initial, terminal));
				} else {
					// Outside to inside adds the entry crossing and the end point. Outside to
					// outside adds the two crossings when the segment passes through the
					// rectangle, and nothing otherwise.
					clipped.AddRange(
						(included = bounds.Contains(terminal)) ?
						ClipInitialTo(bounds, initial, terminal) : ClipTo(bounds, initial, terminal));
				}
				// A run is closed whenever the end point lies outside. For A inside, B outside and
				// C inside, the result is [A, exit on AB] followed by [entry on BC, C].
				if (!included && (clipped.Count > 1)) {
					clippedList.Add(clipped.ToArray());
					clipped.Clear();
				}
				initial = terminal;
			}
			if (clipped.Count > 1) {
				clippedList.Add(clipped.ToArray());
			}
			return clippedList;
		}

		private static PointF ClipTerminalTo(RectangleF bounds,
			PointF initial, PointF terminal)
		{
			// Of the crossings of the infinite line with the bounds, the one nearest the outside
			// end point is where the segment leaves.
			return FindNearestTo(terminal,
				CalcIntersectionsFor(bounds, new LineF(initial, terminal)));
		}

		private static PointF[] ClipInitialTo(RectangleF bounds,
			PointF initial, PointF terminal)
		{
			return new PointF[] {
				FindNearestTo(initial,
					CalcIntersectionsFor(bounds, new LineF(initial, terminal))),
				terminal
			};
		}

		private static PointF[] ClipTo(RectangleF bounds,
			PointF initial, PointF terminal)
		{
			// A zero-length segment has no direction, so it yields no crossings.
			if (initial == terminal) {
				return new PointF[] { };
			}
			LineF line = new LineF(initial, terminal);
			// The signs show on which side of the line each corner lies. If all four corners share
			// a sign, the line misses the rectangle entirely.
			int ltp = Math.Sign(line.CalcPlacementFor(
				new PointF(bounds.Left, bounds.Top)));
			int lbp = Math.Sign(line.CalcPlacementFor(
				new PointF(bounds.Left, bounds.Bottom)));
			int rtp = Math.Sign(line.CalcPlacementFor(
				new PointF(bounds.Right, bounds.Top)));
			int rbp = Math.Sign(line.CalcPlacementFor(
				new PointF(bounds.Right, bounds.Bottom)));
			if ((ltp == lbp) && (lbp == rtp) && (rtp == rbp)) {
				return new PointF[] { };
			}
			PointF[] points = CalcIntersectionsFor(bounds, line);
			for (int i = 0; i < points.Length; ++i) {
				PointF cross = points[i];
				// A product greater than zero means both end points lie on the same side of a
				// crossing in X or in Y, so the segment stops short of the rectangle and yields
				// nothing.
				if ((((initial.X - cross.X) * (terminal.X - cross.X)) > 0) ||
					(((initial.Y - cross.Y) * (terminal.Y - cross.Y)) > 0)) {
					return new PointF[] { };
				}
			}
			return points;
		}

		private static PointF FindNearestTo(PointF pivot, PointF[] points)
		{
			List<KeyValuePair<float, PointF>> nearestPoints =
				new List<KeyValuePair<float, PointF>>(points.Length);
			for (int i = 0; i < points.Length; ++i) {
				Add(nearestPoints, pivot, points[i]);
			}
			nearestPoints.Sort(Compare);
			// Returns the point with the smallest squared distance to pivot, or pivot itself when
			// the list is empty.
			return (nearestPoints.Count > 0) ? nearestPoints[0].Value : pivot;
		}

		private static PointF[] CalcIntersectionsFor(
			RectangleF bounds, LineF line)
		{
			List<KeyValuePair<float, PointF>> intersections =
				new List<KeyValuePair<float, PointF>>(4);
			// Crossings with the four extended edge lines are ranked by distance from the
			// rectangle's centre, and at most the two nearest are returned.
			PointF pivot = new PointF(
				(bounds.Left + bounds.Right) / 2,
				(bounds.Top + bounds.Bottom) / 2);
			Add(intersections, pivot, line.PointXFor(bounds.Top));
			Add(intersections, pivot, line.PointXFor(bounds.Bottom));
			Add(intersections, pivot, line.PointYFor(bounds.Left));
			Add(intersections, pivot, line.PointYFor(bounds.Right));
			intersections.Sort(Compare);
			if (intersections.Count > 1) {
				return new PointF[] {
					intersections[0].Value, intersections[1].Value
				};
			}
			if (intersections.Count > 0) {
				return new PointF[] { intersections[0].Value };
			}
			return new PointF[] { };
		}

		private static bool Add(
			List<KeyValuePair<float, PointF>> points, PointF pivot, PointF point)
		{
			float distance = SquareDistance(pivot, point);
			// An edge parallel to the line makes the solver divide by zero. The NaN or infinite
			// result is dropped here, so every key used for sorting is finite.
			if (float.IsNaN(distance) || float.IsInfinity(distance)) {
				return false;
			}
			points.Add(
				new KeyValuePair<float, PointF>(distance, point));
			return true;
		}

		private static int Compare(
			KeyValuePair<float, PointF> x, KeyValuePair<float, PointF> y)
		{
			// Orders by squared distance only; points at equal distance keep no defined order.
			return Math.Sign(x.Key - y.Key);
		}

		private static float SquareDistance(PointF pivot, PointF point)
		{
			Single dx = point.X - pivot.X;
			Single dy = point.Y - pivot.Y;
			return dx * dx + dy * dy;
		}

		private class LineF
		{
			private readonly PointF a;
			private readonly PointF b;

			public LineF(PointF a, PointF b)
			{
				this.a = a;
				this.b = b;
			}

			public float CalcPlacementFor(PointF p)
			{
				PointF q = this.b;
				// Cross-product test: the sign tells which side of the line through a and b point
				// p lies on, and zero means p is on the line.
				return (q.Y - this.a.Y) * (p.X - this.a.X) - (this.b.X - this.a.X) * (p.Y - this.a.Y);
			}

			public float CalcXFor(float y)
			{
				return SolveXFor(y);
			}

			public float CalcYFor(float x)
			{
				return SolveYFor(x);
			}

			public PointF PointXFor(float y)
			{
				return new PointF(SolveXFor(y), y);
			}

			public PointF PointYFor(float x)
			{
				return new PointF(x, SolveYFor(x));
			}

			private float SolveXFor(float y)
			{
				PointF t = this.a;
				// Interpolates X linearly in Y between a and b. For a (0,0), b (4,2) and y = 1: 0
				// × 0.5 + 4 × 0.5 = 2. When a.Y equals b.Y this divides by zero.
				return t.X * ((this.b.Y - y) / (this.b.Y - this.a.Y)) + this.b.X * ((y - this.a.Y) / (this.b.Y - this.a.Y));
			}

			private float SolveYFor(float x)
			{
				PointF t = this.a;
				// Interpolates Y linearly in X. When a.X equals b.X this divides by zero, and Add
				// later discards the result.
				return t.Y * ((this.b.X - x) / (this.b.X - this.a.X)) + this.b.Y * ((x - this.a.X) / (this.b.X - this.a.X));
			}
		}

		public override bool IsOverlap(RectangleF rect)
		{
			// A shallow copy is iterated, and each line is cloned again, so the loops do not
			// enumerate lists that other calls may change. An InvalidOperationException raised
			// during the loop is reported as no overlap.
			object snapshot = lines.Clone();
			lock (snapshot) {
				try {
					foreach (ArrayList line in (ArrayList)snapshot) {
						ArrayList points = (ArrayList)line.Clone();
						for (int i = 0; i < points.Count - 1; ++i) {
							if (Intersects(rect, (PointF)points[i], (PointF)points[i + 1])) {
								return true;
							}
						}
					}
				} catch (System.InvalidOperationException) {
					return false;
				}
			}
			return false;
		}

		private static bool Intersects(RectangleF rect, PointF p1, PointF p2)
		{
			RectangleF bounds;
			bounds = new RectangleF();
			// Builds the segment's bounding box for a quick rejection before the exact edge tests.
			if (p1.X < p2.X) {
				bounds.X = p1.X;
				bounds.Width = p2.X - p1.X;
			} else {
				bounds.X = p2.X;
				bounds.Width = p1.X - p2.X;
			}
			if (p1.Y < p2.Y) {
				bounds.Y = p1.Y;
				bounds.Height = p2.Y - p1.Y;
			} else {
				bounds.Y = p2.Y;
				bounds.Height = p1.Y - p2.Y;
			}
			if (!(bounds.Contains(rect) || rect.Contains(bounds) || bounds.IntersectsWith(rect))) {
				return false;
			}

			PointF[] target = new PointF[] {
					new PointF(rect.Left, rect.Top), 
					new PointF(rect.Right, rect.Top),
					new PointF(rect.Right, rect.Bottom), 
					new PointF(rect.Left, rect.Bottom),
				};
			PointF[][] targets = new PointF[][] {
					new PointF[] { target[0], target[1] },
					new PointF[] { target[1], target[2] },
					new PointF[] { target[3], target[2] },
					new PointF[] { target[0], target[3] }
				};
			// The segment overlaps rect if it crosses any of the four edges. The containment check
			// below covers a segment lying wholly inside.
			foreach (PointF[] t in targets) {
				if (Intersects(t[0], t[1], p1, p2)) {
					return true;
				}
			}

			if (rect.Contains(p1) && rect.Contains(p2)) {
				return true;
			}

			return false;
		}

		private static bool Intersects(PointF p1, PointF p2, PointF p3, PointF p4)
		{
			// Rejects early when the two segments' X or Y ranges do not overlap.
			if (p1.X < p2.X) {
				if ((p1.X > p3.X && p1.X > p4.X) || (p2.X < p3.X && p2.X < p4.X)) {
					return false;
				}
			} else {
				if ((p1.X < p3.X && p1.X < p4.X) || (p2.X > p3.X && p2.X > p4.X)) {
					return false;
				}
			}
			if (p1.Y < p2.Y) {
				if ((p1.Y > p3.Y && p1.Y > p4.Y) || (p2.Y < p3.Y && p2.Y < p4.Y)) {
					return false;
				}
			} else {
				if ((p1.Y < p3.Y && p1.Y < p4.Y) || (p2.Y > p3.Y && p2.Y > p4.Y)) {
					return false;
				}
			}
			// Each product compares the sides on which p3 and p4 lie relative to segment p1p2. A
			// product above zero means both lie on the same side, so the segments cannot cross.
			// Zero counts as a touch and passes.
			if (((p1.X - p2.X) * (p3.Y - p1.Y) + (p1.Y - p2.Y) * (p1.X - p3.X))
				* ((p1.X - p2.X) * (p4.Y - p1.Y) + (p1.Y - p2.Y) * (p1.X - p4.X))
				> 0) {
				return false;
			}
			if (((p3.X - p4.X) * (p1.Y - p3.Y) + (p3.Y - p4.Y) * (p3.X - p1.X))
				* ((p3.X - p4.X) * (p2.Y - p3.Y) + (p3.Y - p4.Y) * (p3.X - p2.X))
				> 0) {
				return false;
			}
			return true;
		}

		/// <summary>
		/// 線分ABと線分CDの交点を求めます。
		/// 線分を延長した直線同士の交点を返し、平行のときは空白が帰ります。
		/// </summary>
		public static PointF GetLinesIntersectionPoint(PointF pointA, PointF pointB, PointF pointC, PointF pointD)
		{
			PointF point;
			point = new PointF();

			// Uses slope-intercept form and handles vertical lines separately. For A (0,0), B
			// (2,2), C (0,2), D (2,0): m1 = 1, c1 = 0, m2 = -1, c2 = 2, so x = (0 − 2) / −2 = 1
			// and y = 1.
			if (pointA.X != pointB.X) {
				float m1 = (pointB.Y - pointA.Y) / (pointB.X - pointA.X);
				float c1 = pointB.Y - m1 * pointB.X;
				if (pointC.X != pointD.X) {
					float m2 = (pointD.Y - pointC.Y) / (pointD.X - pointC.X);
					float c2 = pointD.Y - m2 * pointD.X;

					if (m2 == m1) {
						return PointF.Empty;
					}
					point.X = (c1 - c2) / -(m1 - m2);
					point.Y = m1 * point.X + c1;
				} else {
					point.X = pointC.X;
					point.Y = m1 * point.X + c1;
				}
			} else {
				//pointAとpointBのX座標が等しい時
				if (pointC.X == pointD.X) {
					return PointF.Empty;
				}
				float m2 = (pointD.Y - pointC.Y) / (pointD.X - pointC.X);
				float c2 = pointD.Y - m2 * pointD.X;
				point.X = pointA.X;
				point.Y = m2 * point.X + c2;
			}
			return point;
		}

		private static bool isDrawLine(PlotStyle style)
		{
			bool retIsDraw = false;
			switch (style) {
				// None draws lines without marks. The LineOnly styles appear in both switches, so
				// they draw lines and marks.
				case PlotStyle.None:
				case PlotStyle.LineOnlyDot:
				case PlotStyle.LineOnlySquare:
				case PlotStyle.LineOnlyDiamond:
				case PlotStyle.LineOnlyTriangle:
					retIsDraw = true;
					break;
				default:
					break;
			}
			return retIsDraw;
		}

		private static bool isDrawMark(PlotStyle style)
		{
			bool retIsDraw = false;
			switch (style) {
				// The plain Dot, Square, Diamond and Triangle styles draw marks without lines;
				// None draws no marks.
				case PlotStyle.Dot:
				case PlotStyle.Square:
				case PlotStyle.Diamond:
				case PlotStyle.Triangle:
				case PlotStyle.LineOnlyDot:
				case PlotStyle.LineOnlySquare:
				case PlotStyle.LineOnlyDiamond:
				case PlotStyle.LineOnlyTriangle:
					retIsDraw = true;
					break;
				default:
					break;
			}
			return retIsDraw;
		}

		public static void DrawPlotMark(Graphics g, RectangleF rect, PlotStyle style,
			PointF center, float size, Color color)
		{
			// Each mark shape serves both its plain style and its LineOnly style; styles without a
			// mark draw nothing.
			switch (style) {
				case PlotStyle.Dot:
				case PlotStyle.LineOnlyDot:
					DrawPlotMarkDot(g, rect, center, size, color);
					break;
				case PlotStyle.Square:
				case PlotStyle.LineOnlySquare:
					DrawPlotMarkSquare(g, rect, center, size, color);
					break;
				case PlotStyle.Diamond:
				case PlotStyle.LineOnlyDiamond:
					DrawPlotMarkDiamond(g, rect, center, size, color);
					break;
				case PlotStyle.Triangle:
				case PlotStyle.LineOnlyTriangle:
					DrawPlotMarkTriangle(g, rect, center, size, color);
					break;
				default:
					break;
			}
		}

		public static void DrawPlotMarkDot(Graphics g, RectangleF rect, PointF center, float size, Color color)
		{
			using (SolidBrush brush = new SolidBrush(color)) {
				// The dot is a filled circle of diameter size, centred on the point.
				RectangleF targetRect = new RectangleF(center.X - (size / 2.0f), center.Y - (size / 2.0f), size, size);
				g.FillEllipse(brush, targetRect);
			}
		}

		public static void DrawPlotMarkTriangle(Graphics g, RectangleF rect, PointF center, float size, Color color)
		{
			using (SolidBrush brush = new SolidBrush(color)) {
				// 正三角形の高さ計算
				float height = (size / 2) * 1.7320504f;
				// size is the side length. The apex sits half the height above the centre and the
				// base half the height below it, so the triangle is centred vertically on the
				// point.
				PointF[] points = new PointF[] { 
					new PointF(center.X, center.Y - (height / 2)),
					new PointF(center.X - (size / 2), center.Y + (height / 2)),
					new PointF(center.X + (size / 2), center.Y + (height / 2)),
				};

				g.FillPolygon(brush, points);
			}
		}

		public static void DrawPlotMarkSquare(Graphics g, RectangleF rect, PointF center, float size, Color color)
		{
			using (SolidBrush brush = new SolidBrush(color)) {
				RectangleF targetRect = new RectangleF(center.X - (size / 2.0f), center.Y - (size / 2.0f), size, size);
				g.FillRectangle(brush, targetRect);
			}
		}

		public static void DrawPlotMarkDiamond(Graphics g, RectangleF rect, PointF center, float size, Color color)
		{
			using (SolidBrush brush = new SolidBrush(color)) {
				float halfSize = (size / 2);
				// The vertices lie halfSize above, right, below and left of the centre, so the
				// diamond is size wide and size tall.
				PointF[] points = new PointF[] { 
					new PointF(center.X, center.Y - halfSize), 
					new PointF(center.X + halfSize, center.Y), 
					new PointF(center.X, center.Y + halfSize), 
					new PointF(center.X - halfSize, center.Y), 
				};

				g.FillPolygon(brush, points);
			}
		}

		#endregion private
	}
}

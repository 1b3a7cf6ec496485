/*
 * Draws and hit-tests overlay shapes inside a graph: a rectangle the user drags out, a thin
 * vertical marker bar, and small event-argument carriers for rendering. For the rectangle,
 * SetStartPoint and SetEndPoint store the corners and then rebuild two things. UpdateFigure
 * rebuilds the path and the sawtooth strips that serve as dirty regions. UpdateBounds rebuilds the
 * pair of parallel lines used for hover tests. ApplyChanges erases the strips last reported and
 * redraws the current ones, and RenderAll maps the corners through transform and draws the
 * outline. Mouse input goes through the IRender handlers, which raise the Moved, Click, MouseUp
 * and RightMouseUp events.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;
using Agilent.BELDEREX.Analysis.Service;
using Agilent.BELDEREX.Tool;
using Agilent.BELDEREX.Util;

namespace Agilent.BELDEREX.Analysis.Operation
{
	/// <summary>
	/// Rectangle overlay; its corners live in pre-transform coordinates and are mapped to the
	/// screen only when drawn.
	/// </summary>
	public class RenderableRect : RenderableObject, IRender
	{
		/// <summary>
		/// Opposite corners as given by the caller; either may be the larger on each axis.
		/// </summary>
		private PointF startPoint, endPoint;
		private Pen pen;
		private bool active;
		private Color activeColor;
		private Color inactiveColor;
		bool mouseHovering;
		/// <summary>
		/// Holds one line from startPoint to endPoint, rebuilt by UpdateFigure.
		/// </summary>
		protected GraphicsPath path;
		/// <summary>
		/// Four padded strips along the rectangle's edges, reported as the area to repaint.
		/// </summary>
		RectangleF[] sawtoothBounds;
		/// <summary>
		/// Strips handed to OnRedraw last time, erased on the next ApplyChanges.
		/// </summary>
		RectangleF[] lastBounds;
		PointF lastMousePoint;
		/// <summary>
		/// Lines parallel to the startPoint–endPoint line, offset by plus and minus
		/// NormalizedBoundsWidth; a point between them counts as hovering.
		/// </summary>
		LinearFunction supraBounds, infraBounds;
		/// <summary>
		/// Set only on the shared Empty instance; while true, setters, rendering and mouse handling
		/// all do nothing.
		/// </summary>
		bool empty;
		public double TestValue { get; set; }
		public Agilent.BELDEREX.Analysis.Methods.ServiceInterface.IGraphAnalysisSetup AnalysisSetup { get; set; }
		new public bool Visible { get => base.Visible; set => base.Visible = value; }
		public string TestString { get; set; }
		/// <summary>
		/// Minimum padding of the sawtooth strips and the offset of the hover band, in
		/// pre-transform units.
		/// </summary>
		const float NormalizedBoundsWidth = .02f;
		public static readonly RenderableRect Empty;

		public RenderableRect()
			: base(RenderingArea.InsideGraph)
		{
			startPoint = new PointF(0, 0);
			endPoint = new PointF(0, 0);
			active = false;
			activeColor = Color.LawnGreen;
			inactiveColor = Color.Green;
			pen = new Pen(inactiveColor);
			pen.Width = 1;
			pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
			mouseHovering = false;
			path = new GraphicsPath();
			sawtoothBounds = new RectangleF[0];
			lastBounds = new RectangleF[0];
			lastMousePoint = PointF.Empty;
			// Both corners are still at the origin, so the band and the sawtooth strips built here
			// are degenerate; the strips come back as an empty array.
			LinearFunction baseLine = new LinearFunction(startPoint, endPoint);
			supraBounds = baseLine.CreateParallel(NormalizedBoundsWidth);
			infraBounds = baseLine.CreateParallel(-NormalizedBoundsWidth);

			// Each handler field starts with Fallback, so it stays non-null unless that delegate
			// is removed. The On* methods can then invoke it without a null check.
			movedHandler = new MouseMoveOffsetHandler(Fallback);
			clickPointHandler = new MouseClickPointHandler(Fallback);
			mouseUpHandler = new MouseClickPointHandler(Fallback);
			rightMouseUpHandler = new MouseClickPointHandler(Fallback);

			UpdateFigure();
		}

		/// <summary>
		/// Empty is built as a normal instance; the flag is set afterwards, so its constructor
		/// still runs UpdateFigure once.
		/// </summary>
		static RenderableRect()
		{
			Empty = new RenderableRect();
			Empty.empty = true;
		}

		public override void Dispose()
		{
			if (pen != null)
			{
				pen.Dispose();
				pen = null;
			}
			if (path != null) {
				path.Dispose();
				path = null;
			}

			base.Dispose();
		}

		public override void Reset()
		{
			// Fields go back to their constructor values except active, which is left as it was.
			// The pen is solid here, while the constructor's pen is dashed.
			startPoint = new PointF(0, 0);
			endPoint = new PointF(0, 0);
			activeColor = Color.LawnGreen;
			inactiveColor = Color.Green;
			pen = new Pen(inactiveColor);
			pen.Width = 1;
			pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
			mouseHovering = false;
			// The path is cleared and sawtoothBounds emptied, but UpdateFigure is not called, so
			// the outline stays empty until a corner is set again.
			path.Reset();
			sawtoothBounds = new RectangleF[0];
			lastBounds = new RectangleF[0];
			lastMousePoint = PointF.Empty;
			UpdateBounds();
		}

		/// <summary>
		/// Copies another rectangle's geometry and style into this one. The pen and path are not
		/// shared with org, but both bounds arrays are.
		/// </summary>
		public void Imitate(RenderableRect org)
		{
			Throw.ForNull(org);

			base.Imitate(org);
			startPoint = org.startPoint;
			endPoint = org.endPoint;
			active = org.active;
			activeColor = org.activeColor;
			inactiveColor = org.inactiveColor;
			pen.Width = org.pen.Width;
			pen.Color = org.pen.Color;
			pen.DashStyle = org.pen.DashStyle;
			// Assigning DashPattern makes a pen's style Custom, so only a custom pattern needs
			// copying; the array is cloned so the two pens don't share it.
			if (pen.DashStyle.Equals(System.Drawing.Drawing2D.DashStyle.Custom))
			{
				pen.DashPattern = (float[])org.pen.DashPattern.Clone();
			}
			mouseHovering = false;
			path = (GraphicsPath)org.path.Clone();
			// These arrays are shared with org by reference. That is harmless because UpdateFigure
			// and ApplyChanges replace the arrays rather than editing them.
			sawtoothBounds = org.sawtoothBounds;
			lastBounds = org.lastBounds;
			lastMousePoint = PointF.Empty;
			UpdateBounds();
		}

#region ----- Figure Member-----
		/// <summary>
		/// Rebuilds the path and the sawtooth strips from the current corners. Callers pair it with
		/// UpdateBounds so drawing, repaint regions and hover tests agree.
		/// </summary>
		private void UpdateFigure()
		{
			if (!empty)
			{
				path.Reset();
				path.AddLine(startPoint, endPoint);
				path.StartFigure();

				sawtoothBounds = GetSawtoothBounds();
			}
		}
#endregion 

#region ----- Render Member-----
		void IRender.AssignRenderingStack(RenderingStack stack)
		{
			AssignRenderingStack(stack);
		}

		void IRender.RemoveRenderingStack()
		{
			RemoveRenderingStack();
		}

		public void Render(Graphics g, RectangleF argBounds)
		{
            RenderAll(g);
 		}

        public override void RenderAll(Graphics g)
        {
			Throw.ForNull(g);
			// The shared Empty instance and hidden rectangles draw nothing.
			if (empty || !visible) return;

			GraphicsPath temp = (GraphicsPath)path.Clone();
			// Colour is picked on every draw, so a change to Active shows on the next render
			// without touching the pen elsewhere.
			pen.Color = active ? activeColor : inactiveColor;

			transform.ApplyToGraphicsPath(temp);
			PointF[] points = new PointF[] { startPoint, endPoint };
			// The outline comes from the two transformed corners, not from the path.
			transform.ApplyToPoints(points);

			// Sorts each axis so the rectangle passed to DrawRectangle has a non-negative width
			// and height.
			if (points[0].X > points[1].X)
			{
				float tmp = points[0].X;
				points[0].X = points[1].X;
				points[1].X = tmp;
			}
			if (points[0].Y > points[1].Y)
			{
				float tmp = points[0].Y;
				points[0].Y = points[1].Y;
				points[1].Y = tmp;
			}

			// Each edge is truncated to an int before subtracting; for example, x values 10.7 and
			// 20.2 give X 10 and width 10.
			g.DrawRectangle(pen, new Rectangle((int)points[0].X, (int)points[0].Y, (int)points[1].X - (int)points[0].X, (int)points[1].Y - (int)points[0].Y));

			temp.Dispose();
        }
#endregion 

#region ----- Mouse Event Member-----
		void IRender.HandleMouseMoving(PointF point, MouseEventArgs e, ref bool cancel)
		{
			if (empty || !visible) return;
			// A handler earlier in the chain has already taken the move, so hover is cleared and
			// Moved is not raised.
			if (cancel)
			{
				mouseHovering = false;
				return;
			}
			mouseHovering = this.IntersectsWith(point);
			// Passes the absolute pointer position, not a difference from lastMousePoint.
			OnMoved(point.X, point.Y);
			lastMousePoint = point;
		}

		void IRender.HandleMouseDown(PointF argPoint, MouseEventArgs e, ref bool cancel)
		{
			// No hit test is made here: any left press on a visible, non-empty rectangle raises
			// Click unless an earlier handler cancelled it.
			if (empty || !visible || cancel || e.Button != MouseButtons.Left) return;

			OnClick(argPoint, ref cancel);
			// Marks the press as consumed whatever the Click handlers did with the flag.
			cancel = true;
		}

		void IRender.HandleMouseUp(PointF argPoint, MouseEventArgs e, ref bool cancel)
		{
			if (empty || !visible || cancel) return;

			if (e.Button == MouseButtons.Left)
			{
				OnMouseUp(argPoint, ref cancel);
			}
			else if (e.Button == MouseButtons.Right)
			{
				OnRightMouseUp(argPoint, ref cancel);
			}
			// Any button, including one that raised no event, is reported back as consumed.
			cancel = true;
		}
#endregion 

#region ----- Update Member-----
		public void Update()
		{
		}

		public void FixUp()
		{
		}

		/// <summary>
		/// Repainting is two-step: first erase the strips from the previous call, then redraw the
		/// current ones. Keeping the old array lets a moved rectangle clear the place it left.
		/// </summary>
		internal override void ApplyChanges()
		{
			if (empty) return;

			RectangleF[] currBounds = GetBounds();

			OnErased(lastBounds);
			OnRedraw(currBounds);

			lastBounds = currBounds;
		}
#endregion 

#region ----- Set & Get Member-----
		/// <summary>
		/// Every corner setter ends with UpdateFigure and UpdateBounds, keeping path, strips and
		/// hover band in step.
		/// </summary>
		public void SetStartPoint(PointF point)
		{
			if (this.empty) return;
			startPoint = point;
			UpdateFigure();
			UpdateBounds();
		}

		public void SetEndPoint(PointF point)
		{
			if (this.empty) return;
			endPoint = point;
			UpdateFigure();
			UpdateBounds();
		}

		/// <summary>
		/// Collapses both corners to the origin, which leaves no sawtooth strips and a degenerate
		/// hover band.
		/// </summary>
		public void Cancel()
		{
			if (this.empty) return;
			startPoint = PointF.Empty;
			endPoint = PointF.Empty;
			UpdateFigure();
			UpdateBounds();
		}

		/// <summary>
		/// Widths below 0.1 are raised to 0.1; for example, 0 becomes 0.1.
		/// </summary>
		public void SetThickness(float thickness)
		{
			if (!empty)
				pen.Width = Math.Max(thickness, 0.1F);
		}

		public void SetDashStyle(Agilent.BELDEREX.Analysis.Methods.ServiceInterface.DashStyle dashStyle)
		{
			// A null style or the Empty instance leaves the pen unchanged.
			if (!empty && dashStyle != null)
			{
				if (dashStyle.Equals(Agilent.BELDEREX.Analysis.Methods.ServiceInterface.DashStyle.Solid))
				{
					pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
				}
				if (dashStyle.Equals(Agilent.BELDEREX.Analysis.Methods.ServiceInterface.DashStyle.FineDash))
				{
					// Assigning a DashPattern also switches the pen's DashStyle to Custom; the
					// pattern lengths are multiples of the pen width.
					pen.DashPattern = new float[] { 4.0F, 3.0F };
				}
				if (dashStyle.Equals(Agilent.BELDEREX.Analysis.Methods.ServiceInterface.DashStyle.Dash))
				{
					pen.DashPattern = new float[] { 8.0F, 6.0F };
				}
				if (dashStyle.Equals(Agilent.BELDEREX.Analysis.Methods.ServiceInterface.DashStyle.FineDashDot))
				{
					pen.DashPattern = new float[] { 11.0F, 3.0F, 4.0F, 3.0F };
				}
				if (dashStyle.Equals(Agilent.BELDEREX.Analysis.Methods.ServiceInterface.DashStyle.DashDot))
				{
					pen.DashPattern = new float[] { 22.0F, 5.0F, 6.0F, 5.0F };
				}
			}
		}

		public bool Active
		{
			get { return active; }
			set
			{
				if (!empty)
					active = value;
			}
		}

		public void SetColor(Color color)
		{
			if (!empty)
				inactiveColor = color;
		}

		public void SetActiveColor(Color color)
		{
			if (!empty)
				activeColor = color;
		}

		/// <summary>
		/// Repaint regions reported to ApplyChanges; subclasses can override this to report a
		/// different area.
		/// </summary>
		protected virtual RectangleF[] GetBounds()
		{
			return sawtoothBounds;
		}
#endregion 

#region ----- Bounds Member-----
		bool IRender.IntersectsWith(RectangleF rect)
		{
			return visible && IntersectsWith(rect);
		}

		/// <summary>
		/// Checks the four corners of rect against the hover band. It returns true as soon as a
		/// corner lies between the two lines (the product is zero or negative). It also returns
		/// true when infraBounds changes sign between the first corner and another corner.
		/// </summary>
		bool IntersectsWith(RectangleF rect)
		{
			PointF[] corners = new PointF[]
			{
				new PointF(rect.Left, rect.Top),
				new PointF(rect.Right, rect.Top),
				new PointF(rect.Left, rect.Bottom),
				new PointF(rect.Right, rect.Bottom)
			};
			float value0 = infraBounds.Evaluate(corners[0]);
			float value1 = supraBounds.Evaluate(corners[0]);
			if (value0 * value1 <= 0) return true;
			for (int i = 1; i < corners.Length; i++)
			{
				float newValue0 = infraBounds.Evaluate(corners[i]);
				float newValue1 = supraBounds.Evaluate(corners[i]);
				if ((newValue0 * newValue1 <= 0) || (value0 * newValue0 <= 0)) return true;
			}
			return false;
		}

		bool IntersectsWith(PointF point)
		{
			// Returns true when the two line values differ in sign or either is zero, meaning the
			// point lies in the band or on its edge.
			return supraBounds.Evaluate(point) * infraBounds.Evaluate(point) <= 0;
		}

		void UpdateBounds()
		{
			LinearFunction baseLine = new LinearFunction(startPoint, endPoint);
			supraBounds = baseLine.CreateParallel(NormalizedBoundsWidth);
			infraBounds = baseLine.CreateParallel(-NormalizedBoundsWidth);
		}

		RectangleF[] GetSawtoothBounds()
		{
			return GetSawtoothBounds(startPoint, endPoint, NormalizedBoundsWidth);
		}

		/// <summary>
		/// Builds four strips covering the rectangle's edges. Example: for corners (0.1,0.2) and
		/// (0.6,0.7), both deltas are 0.01, so the padding is max(0.01,0.02)=0.02. The top strip is
		/// then (0.08,0.18,0.54,0.04) and the left strip (0.08,0.18,0.04,0.54).
		/// </summary>
		public static RectangleF[] GetSawtoothBounds(PointF point1, PointF point2, float normalizedBoundsWidth)
		{
			float deltaX = GetSuitableSawtoothDelta(point1.X, point2.X);
			float deltaY = GetSuitableSawtoothDelta(point1.Y, point2.Y);
			// The deltas are taken before the corners are sorted, so they may be negative; Abs
			// makes the padding non-negative.
			float boundsDeltaX = Math.Max(Math.Abs(deltaX), normalizedBoundsWidth);
			float boundsDeltaY = Math.Max(Math.Abs(deltaY), normalizedBoundsWidth);

			// Equal corners, or spans too small to pass the rounding test, give no strips at all.
			// If only one axis is zero, that axis is still padded by normalizedBoundsWidth.
			if (deltaX == 0 && deltaY == 0)
			{
				return new RectangleF[0];
			}

			System.Collections.Generic.List<RectangleF> boundList = new System.Collections.Generic.List<RectangleF>();
			if (point1.X > point2.X)
			{
				float temp = point1.X;
				point1.X = point2.X;
				point2.X = temp;
			}
			if (point1.Y > point2.Y)
			{
				float temp = point1.Y;
				point1.Y = point2.Y;
				point2.Y = temp;
			}

            boundList.AddRange
			(
				new RectangleF[]
				{
					new RectangleF(
						point1.X - boundsDeltaX, point1.Y - boundsDeltaY,
						point2.X - point1.X + boundsDeltaX * 2, boundsDeltaY * 2),
					new RectangleF(
						point1.X - boundsDeltaX, point2.Y - boundsDeltaY,
						point2.X - point1.X + boundsDeltaX * 2, boundsDeltaY * 2),
					new RectangleF(
						point1.X - boundsDeltaX, point1.Y - boundsDeltaY,
						boundsDeltaX * 2, point2.Y - point1.Y + boundsDeltaY * 2),
					new RectangleF(
						point2.X - boundsDeltaX, point1.Y - boundsDeltaY,
						boundsDeltaX * 2, point2.Y - point1.Y + boundsDeltaY * 2)
				}
			);

			return boundList.ToArray();
		}

		/// <summary>
		/// Returns one fiftieth of the span if extending both ends by it changes each end when
		/// rounded to five decimals; otherwise it returns 0. For example, start 0.1 and end 0.6
		/// give 0.01, since 0.09 and 0.61 differ from the rounded ends.
		/// </summary>
		static float GetSuitableSawtoothDelta(double start, double end)
		{
			double roundStart = Math.Round(start, 5);
			double roundEnd = Math.Round(end, 5);
			double delta, sawtooth, newStart, newEnd;

			delta = (end - start) / 50;

			newStart = Math.Round(start - delta, 5);
			newEnd = Math.Round(end + delta, 5);

			if ((newStart != roundStart) && (newEnd != roundEnd))
			{
				sawtooth = delta;
			}
			else
			{
				sawtooth = 0;
			}
			return (float)sawtooth;
		}
#endregion 

#region ----- Event Member-----
		#region ----- MouseMove -----
		/// <summary>
		/// Public face of the private moved event, whose accessors update movedHandler directly.
		/// </summary>
		internal event MouseMoveOffsetHandler Moved
		{
			add { moved += value; }
			remove { moved -= value; }
		}

		MouseMoveOffsetHandler movedHandler;
		event MouseMoveOffsetHandler moved
		{
			// Lock-free add: combine with a snapshot, then swap only if the field still holds that
			// snapshot, retrying if another thread changed it meanwhile.
			add
			{
				MouseMoveOffsetHandler handler = this.movedHandler, original;
				do
				{
					original = handler;
					MouseMoveOffsetHandler newHandler = (MouseMoveOffsetHandler)MouseMoveOffsetHandler.Combine(original, value);
					handler = System.Threading.Interlocked.CompareExchange<MouseMoveOffsetHandler>(ref this.movedHandler, newHandler, original);
				} while ((object)handler != (object)original);
			}
			remove
			{
				MouseMoveOffsetHandler handler = this.movedHandler, original;
				do
				{
					original = handler;
					MouseMoveOffsetHandler newHandler = (MouseMoveOffsetHandler)MouseMoveOffsetHandler.Remove(original, value);
					handler = System.Threading.Interlocked.CompareExchange<MouseMoveOffsetHandler>(ref this.movedHandler, newHandler, original);
				} while ((object)handler != (object)original);
			}
		}

		/// <summary>
		/// Invokes the handler field directly; this relies on it being non-null, which the Fallback
		/// set in the constructor provides.
		/// </summary>
		void OnMoved(float offsetX, float offsetY)
		{
			movedHandler(offsetX, offsetY);
		}
		#endregion 

		#region ----- MouseClick -----
		internal event MouseClickPointHandler Click
		{
			add { clickPoint += value; }
			remove { clickPoint -= value; }
		}

		MouseClickPointHandler clickPointHandler;
		private event MouseClickPointHandler clickPoint
		{
			// Same compare-and-swap retry as the move event, applied to clickPointHandler.
			add
			{
				MouseClickPointHandler handler = this.clickPointHandler, original;
				do
				{
					original = handler;
					MouseClickPointHandler newHandler = (MouseClickPointHandler)MouseClickPointHandler.Combine(original, value);
					handler = System.Threading.Interlocked.CompareExchange<MouseClickPointHandler>(ref this.clickPointHandler, newHandler, original);
				} while ((object)handler != (object)original);
			}
			remove
			{
				MouseClickPointHandler handler = this.clickPointHandler, original;
				do
				{
					original = handler;
					MouseClickPointHandler newHandler = (MouseClickPointHandler)MouseClickPointHandler.Remove(original, value);
					handler = System.Threading.Interlocked.CompareExchange<MouseClickPointHandler>(ref this.clickPointHandler, newHandler, original);
				} while ((object)handler != (object)original);
			}
		}

		void OnClick(PointF point, ref bool handled)
		{
			clickPointHandler(point, ref handled);
		}
		#endregion

		#region ----- MouseUp -----
		internal event MouseClickPointHandler MouseUp
		{
			add { mouseUp += value; }
			remove { mouseUp -= value; }
		}

		MouseClickPointHandler mouseUpHandler;
		event MouseClickPointHandler mouseUp
		{
			// Same compare-and-swap retry, applied to mouseUpHandler.
			add
			{
				MouseClickPointHandler handler = this.mouseUpHandler, original;
				do
				{
					original = handler;
					MouseClickPointHandler newHandler = (MouseClickPointHandler)MouseClickPointHandler.Combine(original, value);
					handler = System.Threading.Interlocked.CompareExchange<MouseClickPointHandler>(ref this.mouseUpHandler, newHandler, original);
				} while ((object)handler != (object)original);
			}
			remove
			{
				MouseClickPointHandler handler = this.mouseUpHandler, original;
				do
				{
					original = handler;
					MouseClickPointHandler newHandler = (MouseClickPointHandler)MouseClickPointHandler.Remove(original, value);
					handler = System.Threading.Interlocked.CompareExchange<MouseClickPointHandler>(ref this.mouseUpHandler, newHandler, original);
				} while ((object)handler != (object)original);
			}
		}

		void OnMouseUp(PointF point, ref bool handled)
		{
			mouseUpHandler(point, ref handled);
		}
		#endregion

		#region ----- RightMouseUp -----
		internal event MouseClickPointHandler RightMouseUp
		{
			add { rightMouseUp += value; }
			remove { rightMouseUp -= value; }
		}

		MouseClickPointHandler rightMouseUpHandler;
		event MouseClickPointHandler rightMouseUp
		{
			// Same compare-and-swap retry, applied to rightMouseUpHandler.
			add
			{
				MouseClickPointHandler handler = this.rightMouseUpHandler, original;
				do
				{
					original = handler;
					MouseClickPointHandler newHandler = (MouseClickPointHandler)MouseClickPointHandler.Combine(original, value);
					handler = System.Threading.Interlocked.CompareExchange<MouseClickPointHandler>(ref this.rightMouseUpHandler, newHandler, original);
				} while ((object)handler != (object)original);
			}
			remove
			{
				MouseClickPointHandler handler = this.rightMouseUpHandler, original;
				do
				{
					original = handler;
					MouseClickPointHandler newHandler = (MouseClickPointHandler)MouseClickPointHandler.Remove(original, value);
					handler = System.Threading.Interlocked.CompareExchange<MouseClickPointHandler>(ref this.rightMouseUpHandler, newHandler, original);
				} while ((object)handler != (object)original);
			}
		}

		void OnRightMouseUp(PointF point, ref bool handled)
		{
			rightMouseUpHandler(point, ref handled);
		}
        #endregion

        #region ----- TestMethods -----
        /// <summary>
        /// Returns the corners as a rectangle with non-negative width and height, in untransformed
        /// coordinates. Equal coordinates take the else branch and give a size of 0.
        /// </summary>
        public RectangleF GetDrawingRect()
        {
            RectangleF retVal = new RectangleF();
            if (startPoint.X < endPoint.X)
            {
                retVal.X = startPoint.X;
                retVal.Width = endPoint.X - startPoint.X;
            }
            else
            {
                retVal.X = endPoint.X;
                retVal.Width = startPoint.X - endPoint.X;
            }
            if (startPoint.Y < endPoint.Y)
            {
                retVal.Y = startPoint.Y;
                retVal.Height = endPoint.Y - startPoint.Y;
            }
            else
            {
                retVal.Y = endPoint.Y;
                retVal.Height = startPoint.Y - endPoint.Y;
            }
            return retVal;
        }
        #endregion
        #endregion ----- Event Member -----
    }

	/// <summary>
	/// Vertical marker at a fixed x position; it draws itself from the graph's top to bottom and
	/// ignores the mouse.
	/// </summary>
	public class RenderableVerticalBar: RenderableObject, IRender
	{
		private RectangleF bounds;
		private float xPosition;
		private readonly Color barColor = Color.LightCoral;
		/// <summary>
		/// Full bar width in the same units as xPosition; the bar is centred on that position.
		/// </summary>
		private const float barUnitWidth = .008f;
		public RenderableVerticalBar(float argXPosition)
			: base(RenderingArea.InsideGraph)
		{
			this.xPosition = argXPosition;
			bounds = RectangleF.Empty;
		}

		#region ----- Other Member-----
		public override void Dispose()
		{
			base.Dispose();
		}

		public override void Reset()
		{
			// Reset only hides the bar; its position and last bounds are kept.
			this.visible = false;
		}

		public void Imitate(RenderableVerticalBar org)
		{
			Throw.ForNull(org);
			base.Imitate(org);
			this.xPosition = org.xPosition;
			this.bounds = org.bounds;
		}
		#endregion ----- Other Member -----

		#region ----- Render Member-----
		void IRender.AssignRenderingStack(RenderingStack stack)
		{
			AssignRenderingStack(stack);
		}

		void IRender.RemoveRenderingStack()
		{
			RemoveRenderingStack();
		}

		public void Render(Graphics g, RectangleF argBounds)
		{
			RenderAll(g);
		}

		public override void RenderAll(Graphics g)
		{
			if (!visible) return;
			// Bounds are computed only here, so ApplyChanges and hit tests see RectangleF.Empty
			// until the bar has been drawn once.
			bounds = GetNormalizedBounds();
			RectangleF drawBound = transform.TransformRectangle(bounds);
			using (System.Drawing.Brush b = new SolidBrush(barColor))
			{
				g.FillRectangle(b, drawBound);
			}
		}

		private RectangleF GetNormalizedBounds()
		{
			float top, bottom;
			top = drawArea.RenderRatio.Top;
			bottom = drawArea.RenderRatio.Bottom;
			// For example, xPosition 0.5 gives a bar from x 0.496 to 0.504, spanning the render
			// ratio's full height.
			return new RectangleF(this.xPosition - barUnitWidth / 2, top, barUnitWidth, bottom - top);
		}
		#endregion ----- Render Member -----

		#region ----- Event Member-----
		/// <summary>
		/// Does not touch cancel, so the event passes on to other objects.
		/// </summary>
		void IRender.HandleMouseMoving(PointF argPoint, MouseEventArgs e, ref bool cancel)
		{
			// do nothing
		}

		void IRender.HandleMouseDown(PointF argPoint, MouseEventArgs e, ref bool cancel)
		{
			// do nothing
		}

		void IRender.HandleMouseUp(PointF argPoint, MouseEventArgs e, ref bool cancel)
		{
			// do nothing
		}
		#endregion ----- Event Member -----

		#region ----- Update Member-----
		public void Update()
		{
		}

		public void FixUp()
		{
		}

		/// <summary>
		/// Always erases the last drawn area, but redraws only while visible, so hiding followed by
		/// ApplyChanges removes the bar.
		/// </summary>
		internal override void ApplyChanges()
		{
			OnErased(bounds);
			if (visible)
			{
				OnRedraw(bounds);
			}
		}
		#endregion ----- Update Member -----

		#region ----- Bounds Member-----
		bool IRender.IntersectsWith(RectangleF argRect)
		{
			// Tests the bounds from the last render, not the current position.
			return visible && bounds.IntersectsWith(argRect);
		}
		#endregion ----- Bounds Member -----
	}

	/// <summary>
	/// Carries the Graphics to draw with and the region being repainted.
	/// </summary>
	public class RenderEventArgs: EventArgs
	{
		private Graphics g;
		private RectangleF clipRectangle;

		#region ----- Constructor-----
		public RenderEventArgs(Graphics argGraphics, RectangleF argRectangle)
		{
			g = argGraphics;
			clipRectangle = argRectangle;
		}
		#endregion ----- Constructor -----

		#region ----- Get/Set-----
		public Graphics Graphics
		{
			get { return g; }
		}

		public RectangleF ClipRectangle
		{
			get { return clipRectangle; }
		}
		#endregion ----- Get/Set -----
	}

	public class RenderObjectEventArgs
	{
		private IRender[] renders;

		/// <summary>
		/// The argument array is checked with Throw.ForNullArgs and kept as passed, without
		/// copying.
		/// </summary>
		public RenderObjectEventArgs(params IRender[] argRenders)
		{
			Throw.ForNullArgs(argRenders);
			this.renders = argRenders;
		}

		public IRender[] Renders { get { return renders; } }
	}
}

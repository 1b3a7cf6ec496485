/*
 * Draws a crosshair cursor inside the graph. Its location is kept in the coordinates that the
 * transform maps to device space, while its arm length and pen thickness are in device units.
 * Mouse moves test whether the pointer is over the cursor and set MouseHovering, which calls
 * ApplyChanges. A press while hovering raises click and starts a drag, during which moves report
 * the point through moved and cancel other handlers, and a release ends the drag. ApplyChanges
 * compares the new bounds with the last ones to decide whether to call OnErased before OnRedraw.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Agilent.BELDEREX.Nls;

namespace Agilent.BELDEREX.Analysis.Operation
{
	/// <summary>
	/// Summary description for RenderableCursor.
	/// </summary>
	public class RenderableCursor :
		RenderableObject,
		IRender
	{
		/// <summary>
		/// The shared Empty instance is flagged empty, so rendering, the mouse handlers and
		/// ApplyChanges all return at once for it.
		/// </summary>
		static RenderableCursor()
		{
			Empty = new RenderableCursor();
			Empty.empty = true;
		}

		public RenderableCursor()
			: base(RenderingArea.InsideGraph)
		{
			location = new PointF(0.5F, 0.5F);
			cursorSize = DEFAULT_CURSORSIZE;
			thickness = 1.0F;
			activeColor = Color.LawnGreen;
			inactiveColor = Color.Green;
			active = false;
			empty = false;

			// The field already starts false, so this assignment changes nothing and does not call
			// ApplyChanges. In Reset and Imitate it does call ApplyChanges when the cursor was
			// hovering.
			this.MouseHovering = false;
			mouseDown = false;

			this.lastBounds = new RectangleF[0];
			this.lastMousePoint	= PointF.Empty;

			this.moved = RenderableObject.Fallback;
			this.click = RenderableObject.Fallback;
		}

        public override void Dispose()
        {
            base.Dispose();
        }

        /// <summary>
        /// Unlike the constructor, Reset also hides the cursor. It leaves the empty flag and the
        /// event handlers as they are.
        /// </summary>
        public override void Reset()
        {
			location.X = 0.5F;
			location.Y = 0.5F;
            cursorSize = DEFAULT_CURSORSIZE;
            thickness = 1.0F;
            activeColor = Color.LawnGreen;
            inactiveColor = Color.Green;
            visible = false;
            active = false;

			this.MouseHovering = false;
			mouseDown = false;

			// With an empty lastBounds, the next ApplyChanges skips the comparison loop and erases
			// only when the cursor is hidden.
			this.lastBounds = new RectangleF[0];
			this.lastMousePoint = PointF.Empty;
		}

		public void Imitate(RenderableCursor org)
		{
            Throw.ForNull(org);

			base.Imitate(org);
			location.X = org.location.X;
			location.Y = org.location.Y;
			this.cursorSize = org.cursorSize;
			this.thickness = org.thickness;
			this.activeColor = org.activeColor;
			this.inactiveColor = org.inactiveColor;
			this.visible = org.visible;
			this.active = org.active;
			this.empty = org.empty;

			this.MouseHovering = false;
			mouseDown = false;

			// Taking the source's last bounds means the next ApplyChanges compares against the
			// area the source last drew.
			this.lastBounds = org.lastBounds;
			this.lastMousePoint	= PointF.Empty;
		}


		void	IRender.AssignRenderingStack(RenderingStack stack)
		{
			this.AssignRenderingStack(stack);
		}

		void	IRender.RemoveRenderingStack()
		{
			this.RemoveRenderingStack();
		}

        public void Render(Graphics g, RectangleF argBounds)
        {
            RenderAll(g);
        }

		public override void RenderAll(Graphics g)
		{
            Throw.ForNull(g);

			if(empty || !visible) { return; }

			PointF cursor = new PointF(location.X, location.Y);
			// Only the location is transformed. cursorSize and thickness are added afterwards, so
			// they stay in device units.
			this.transform.ApplyToPoints(ref cursor);

			float thick;
			// Highlighting widens the pen by 2, for example from 1 to 3.
			if(this.Highlight == true) { thick = this.thickness + 2; }
			else { thick = this.thickness; }

			Pen pen;
			if(active == true) pen = new Pen(this.activeColor, thick);
			else pen = new Pen(this.inactiveColor, thick);
			// For example, with the cursor at (100, 50) and size 15, the horizontal arm runs from
			// x 85 to 115 and the vertical arm from y 35 to 65.
			g.DrawLine(pen, cursor.X - cursorSize, cursor.Y, cursor.X + cursorSize, cursor.Y);
			g.DrawLine(pen, cursor.X, cursor.Y - cursorSize, cursor.X, cursor.Y + cursorSize);

			pen.Dispose();

		}

		void IRender.HandleMouseMoving(System.Drawing.PointF point, System.Windows.Forms.MouseEventArgs e, ref bool cancel)
		{
			// A cancel that is already true means another handler has taken this move.
			if(this.empty == true || this.visible == false || cancel == true) { return; }

			// While dragging, the hover test is skipped, so MouseHovering stays true until the
			// drag ends.
			if(mouseDown)
			{
				this.moved(point.X, point.Y);
				this.lastMousePoint	= point;
				cancel = true;
				return;
			}

			// The device half-size is converted back to location units by dividing by the scale.
			// ScaleY is negated so the height comes out positive when ScaleY is negative. For
			// example, size 15 with ScaleX 300 and ScaleY -200 gives 0.05 by 0.075.
			SizeF sizeAdjust = new SizeF(this.cursorSize / transform.ScaleX, this.cursorSize / -transform.ScaleY);
			RectangleF rect = new RectangleF(location.X - sizeAdjust.Width, location.Y - sizeAdjust.Height, sizeAdjust.Width * 2, sizeAdjust.Height * 2);

			if(rect.Contains(point) == true) { this.MouseHovering = true; }
			else { this.MouseHovering = false; }
			this.lastMousePoint	= point;
		}

		void IRender.HandleMouseDown(System.Drawing.PointF argPoint, System.Windows.Forms.MouseEventArgs e, ref bool cancel)
		{
			if(this.empty == true || this.visible == false) { return; }

			// The click handler is raised before the drag flag is set, and the event is cancelled
			// so no other handler receives it.
			if(this.MouseHovering == true)
			{
				this.click();
				mouseDown = true;
				cancel = true;
			}
		}

		void IRender.HandleMouseUp(System.Drawing.PointF argPoint, System.Windows.Forms.MouseEventArgs e, ref bool cancel)
		{
			if(this.empty == true || this.visible == false) { return; }

			// Both flags must be set, so a release that did not follow a press on the cursor is
			// left for other handlers.
			if(this.MouseHovering == true && mouseDown == true)
			{
				mouseDown = false;
				cancel = true;
			}
		}

		public void Update()
		{
		}

		internal override void ApplyChanges()
		{
			ApplyChanges(true);
		}

		public void FixUp()
		{
			ApplyChanges(false);
		}

		/// <summary>
		/// FixUp passes false, so the new bounds are recorded without raising OnErased or OnRedraw.
		/// </summary>
		private void ApplyChanges(bool render)
		{
			if(empty == true) { return; }

			RectangleF[] newBounds = GetBounds();
			if(render == true)
			{
				Boolean needsErase = false;
				// The loop runs over lastBounds, which holds either no rectangles or the two that
				// GetBounds returns.
				for(int i = 0; i < lastBounds.Length; i++) 
				{
					if(lastBounds[i].Equals(newBounds[i]) == false)
					{
						needsErase = true;
						break;
					}
				}
				// A hidden cursor always erases its old area.
				needsErase = needsErase | (visible == false);

				if(needsErase == true)
				{
					OnErased(lastBounds);
				}
				// OnRedraw is called even when the cursor is hidden, with the bounds it would
				// occupy.
				OnRedraw(newBounds);
			}

			this.lastBounds = newBounds;

		}


		public PointF GetLocation(){ return location; }
		public void SetLocation(PointF value)
		{
			location = value;
			// The location is clamped into drawArea.RenderRatio. For example, an X of 1.2 with a
			// Right of 1.0 becomes 1.0.
			location.X = Math.Max(location.X, this.drawArea.RenderRatio.Left);
			location.X = Math.Min(location.X, this.drawArea.RenderRatio.Right);
			location.Y = Math.Max(location.Y, this.drawArea.RenderRatio.Top);
			location.Y = Math.Min(location.Y, this.drawArea.RenderRatio.Bottom);

		}

		public Boolean Active
		{
			get { return active; }
			set { active = value; }
		}

		public void SetColor(Color value)
		{
			// SetColor changes only the inactive color. SetActiveColor sets the color used while
			// Active is true.
			this.inactiveColor = value;
		}

		public void SetActiveColor(Color value)
		{
			this.activeColor = value;
		}

		private RectangleF[] GetBounds()
		{
			float xScale = transform.ScaleX;
			float yScale = transform.ScaleY * -1;

			// The first rectangle covers the horizontal arm and the second the vertical arm, both
			// in location units. Each is padded by 2 device units along the arm and sized
			// floor(thickness) times 2 plus 1 across it. For example, size 15 with ScaleX 300
			// gives a horizontal arm 34/300 wide.
			RectangleF[] result = new RectangleF[]
			{
				new RectangleF(location.X - (cursorSize + 2) / xScale, location.Y - (float)Math.Floor(thickness + 1) / yScale, (cursorSize + 2) * 2 / xScale, ((float)Math.Floor(thickness) * 2 + 1) / yScale),
				new RectangleF(location.X - (float)Math.Floor(thickness + 1) / xScale, location.Y - (cursorSize + 2) / yScale, ((float)Math.Floor(thickness) * 2 + 1) / xScale, (cursorSize + 2) * 2 / yScale),
			};

			return result;
		}

		Boolean	IRender.IntersectsWith(RectangleF rect)
		{
			// A hidden cursor never intersects. Otherwise the result is true as soon as either
			// arm's rectangle meets rect.
			if(visible == false) { return false; }
			RectangleF[] bounds = GetBounds();
			Boolean isIntersected = false;
			foreach(RectangleF r in bounds) 
			{
				isIntersected = r.IntersectsWith(rect);
				if(isIntersected == true) { break; }
			}

			return isIntersected;
		}

		internal event		MouseMoveOffsetHandler				Moved
		{
			add		{moved += value;}
			remove	{moved -= value;}
		}

		internal event		MouseClickHandler					Click
		{
			add		{click += value;}
			remove	{click -= value;}
		}

		internal	static		readonly		RenderableCursor		Empty;

		private const float DEFAULT_CURSORSIZE	= 15F;

		private float cursorSize;
		private float thickness;
		private System.Drawing.Color activeColor;
		private System.Drawing.Color inactiveColor;
		private Boolean active;

		private Boolean	mouseHovering;
		private Boolean	mouseDown;

		private Boolean	empty;

		private RectangleF[] lastBounds;
		private PointF	lastMousePoint;

		// Event
		private	MouseMoveOffsetHandler		moved;
		private	MouseClickHandler			click;

		#region Highlight-related Member
		private Boolean	MouseHovering
		{
			get	{ return this.mouseHovering; }
			set
			{
				// ApplyChanges runs only when the value actually changes. Leaving the cursor also
				// clears Highlight, which otherwise is set only from outside.
				if(this.mouseHovering != value)
				{
					this.mouseHovering	= value;
					if(this.mouseHovering == false) { this.Highlight = false; }

					this.ApplyChanges();
				}
			}
		}

		public Boolean	Highlight	{ get; set; }

		public Boolean	IsMouseHovering
		{
			get	{ return this.mouseHovering; }
		}
		#endregion
		
	}
}

/*
 * Draws a list of text entries on a rendering canvas. Each entry is placed at a logical location
 * mapped through the object's transform, then rotated by its angle and narrowed horizontally.
 * RenderAll walks the visible entries, builds a matrix for each one on top of the graphics
 * transform, draws the text, and records each entry's bounds in logical coordinates.
 * IntersectsWith hit-tests against those recorded bounds, so it reflects only the most recent
 * render. The canvas control is attached by AssignRenderingStack and dropped by
 * RemoveRenderingStack. Without a control, the canvas size falls back to 100x100 and
 * CreateGraphics returns null.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Agilent.BELDEREX.Analysis.Operation
{
	public class RenderableMultiText : RenderableObject, IRender, IDisposable
	{
		/// <summary>
		/// The control starts null, so CanCreateGraphics is false until a rendering stack is
		/// assigned.
		/// </summary>
		public RenderableMultiText(RenderingArea area) : base(area)
		{
			entries				= new ArrayList();
			entriesBounds		= new ArrayList();
			dummyCanvasSize		= new Size(100, 100);
			canvasSize			= dummyCanvasSize;
			control				= null;
			disposed			= false;
		}

		#region IDisposable member

		/// <summary>
		/// This clears the lists and drops the control before the base class disposes; the entries'
		/// StringFormat objects are not disposed here.
		/// </summary>
		public override void Dispose()
		{
			if(!disposed){
				entries.Clear();
				entriesBounds.Clear();
				control = null;
			}

			base.Dispose ();
		}

		#endregion


		#region Code Related to Graphics

		public bool CanCreateGraphics()
		{
			return control != null;
		}

		public System.Drawing.Graphics CreateGraphics()
		{
			if(control == null)
				return null;

			return control.CreateGraphics();
		}

		public Transform Transform
		{
			get{
				return this.transform;
			}
		}

		/// <summary>
		/// The canvas size is copied once here; a later resize of the control is picked up only by
		/// Update.
		/// </summary>
		void IRender.AssignRenderingStack(RenderingStack stack)
		{
			base.AssignRenderingStack(stack);

			this.control  = stack.Canvas;
			this.canvasSize				= control.Size;
		}

		void IRender.RemoveRenderingStack()
		{
			this.canvasSize	= dummyCanvasSize;
			this.control				= null;

			base.RemoveRenderingStack();
		}

		/// <summary>
		/// An empty entry list leaves the flag true and returns false. Before the first RenderAll,
		/// entriesBounds is empty, so the result is also false.
		/// </summary>
		bool IRender.IntersectsWith(RectangleF rect)
		{
			bool entriesVisible = true;
			foreach(TextEntry entry in entries){
				entriesVisible &= !entry.Visible;
			}

			if(entriesVisible)
				return false;				//  all entries are invisible


			foreach(RectangleF bounds in entriesBounds){
				if(bounds.IntersectsWith(rect))
					return true;
			}

			return false;
		}

		void IRender.HandleMouseMoving(System.Drawing.PointF point, System.Windows.Forms.MouseEventArgs e, ref bool cancel)
		{
			// do nothing here
		}

		void IRender.HandleMouseDown(System.Drawing.PointF point, System.Windows.Forms.MouseEventArgs e, ref bool cancel)
		{
			// do nothing here
		}

		void IRender.HandleMouseUp(System.Drawing.PointF point, System.Windows.Forms.MouseEventArgs e, ref bool cancel)
		{
			// do nothing here
		}

		public override void Reset() 
		{
			this.canvasSize = this.dummyCanvasSize;
		}

		/// <summary>
		/// Only the base state and canvas size are copied; the entries are not.
		/// </summary>
		public void Imitate(RenderableMultiText org) 
		{
			Throw.ForNull(org);
			base.Imitate(org);
			this.canvasSize = org.canvasSize;
		}

		/// <summary>
		/// The passed entries are stored by reference, not cloned, so later changes to them show up
		/// in the next render.
		/// </summary>
		public void AddTextRange(TextEntry[] entries)
		{
			this.entries.AddRange(entries);
		}

		/// <summary>
		/// ArrayList.Remove takes out the first equal item only. Entries not in the list are
		/// ignored.
		/// </summary>
		public void RemoveTextRange(TextEntry[] entries)
		{
			foreach(TextEntry one in entries){
				this.entries.Remove(one);
			}
		}

		/// <summary>
		/// This is applied as the horizontal scale in ApplyTransform, so text is drawn at 0.8 of
		/// its width along its own direction.
		/// </summary>
		private const float widthExpansion = 0.8f;
		private const float heightExpansion = 1.0f;

		/// <summary>
		/// These are reference scales: a transform scaling 340 by 160 gives a magnification of
		/// exactly 1.
		/// </summary>
		private const float criterionalGraphWidth  = 340;
		private const float criterionalGraphHeight = 160;

		public float GetFontMagnification()
		{
			// Example: ScaleX 680 and ScaleY -160 give magH 2 and magV 1. The result is 1, so a
			// 7-point font stays 7 points.
			float magH = Math.Abs(this.transform.ScaleX) / criterionalGraphWidth;
			float magV = Math.Abs(this.transform.ScaleY) / criterionalGraphHeight;

			return Math.Min(magH, magV);
		}

		public void Update() 
		{
			this.canvasSize = control != null ? control.Size : dummyCanvasSize;
		}

		public void FixUp()
		{
		}

		public void Render(Graphics g, RectangleF bounds)
		{
			RenderAll(g);
		}

		/// <summary>
		/// Rendering starts with a 7-point Tahoma font scaled by the magnification. The font is
		/// rebuilt only when an entry's name or size differs from the current font, so consecutive
		/// matching entries reuse it.
		/// </summary>
		public override void RenderAll(Graphics g)
		{
			using(SolidBrush brush = new SolidBrush(Color.Empty)){
				string fontName = "Tahoma";
				float fontSize  = 7;
				float magnification = GetFontMagnification();
				Font font = new Font(fontName, fontSize * magnification);

				// The original graphics matrix is kept and restored in the finally block, so
				// per-entry matrices never leak past this call.
				Matrix clonedMatrix = g.Transform;
				try {
					
					float magH = Math.Abs(this.transform.ScaleX);
					float magV = Math.Abs(this.transform.ScaleY);
					float height = font.GetHeight(g);

					// Bounds are rebuilt on every render. Skipped invisible entries add nothing,
					// so positions in this list do not line up with entries.
					this.entriesBounds.Clear();
					foreach(TextEntry entry in entries)
					{
						if(!entry.Visible)
							continue;

						if(!AreSameFontMaterial(font, entry)){
							font.Dispose();
							font = new Font(entry.FontName, entry.FontSize * magnification);
							height = font.GetHeight(g);
						}
						
						Matrix localMatrix = (Matrix)( clonedMatrix.Clone() );
						try {
							ApplyTransform(entry, localMatrix);
							g.Transform = localMatrix;
			
							// At 90 or 270 degrees the text runs along the vertical axis, so its
							// width scales with ScaleY. For example, width 0.5 with ScaleY 200
							// gives 100 units.
							float width  = (entry.Angle == 90 || entry.Angle == 270) ? entry.Width * magV : entry.Width * magH;
							RectangleF rect = GetRenderRect(width, height, (StringFormat)entry.Format);
							
							// The bounds use the narrowed width rect, not the wider layout rect
							// used for drawing.
							entriesBounds.Add( NormalizeBounds(rect, localMatrix, g) );
							
							brush.Color = entry.Color;
							// libgdiplus lays the text out at its unnarrowed width, so the text
							// gets the room its narrowed glyphs would need; the anchor stays.
							RectangleF layout = GetRenderRect(width / widthExpansion, height, (StringFormat)entry.Format);
							// Drawing failures are swallowed so the remaining entries still
							// render; this entry's bounds are already recorded.
							try {
								g.DrawString(entry.Text, font, brush, layout, (StringFormat)entry.Format);
							} catch {}
						} finally {
							if(localMatrix != null) localMatrix.Dispose();
						}
					}
				} finally {
					g.Transform = clonedMatrix;
					font.Dispose();
				}
			}
		}

		private bool AreSameFontMaterial(Font font, TextEntry entry)
		{
			return font.FontFamily.Name.Equals( entry.FontName ) && 
					font.SizeInPoints == entry.FontSize;
		}

		private void ApplyTransform(TextEntry entry, Matrix matrix)
		{
			// Matrix calls prepend by default, so points are first scaled, then rotated, then
			// moved to the mapped location.
			PointF logicalLocation = this.transform.TransformPoint(entry.Location);
			double angle = entry.Angle;
		
			matrix.Translate(logicalLocation.X, logicalLocation.Y);
			matrix.Rotate( (float)angle );
			matrix.Scale(widthExpansion, heightExpansion);
		}

		/// <summary>
		/// The region yields the axis-aligned box of the rotated rect. Two of its corners are
		/// mapped back through the inverse transform, and Min and Abs rebuild a positive rectangle
		/// even when an axis is flipped.
		/// </summary>
		private RectangleF NormalizeBounds(RectangleF rect, Matrix matrix, Graphics g)
		{
			using(Region region = new Region(rect)){
				region.Transform(matrix);
				RectangleF bounds = region.GetBounds(g);

				PointF[] points = new PointF[]{new PointF(bounds.Left,  bounds.Top   ),
					new PointF(bounds.Right, bounds.Bottom)};
				transform.InvertPoints(points);

				return new RectangleF(Math.Min(points[0].X, points[1].X),
					Math.Min(points[0].Y, points[1].Y),
					Math.Abs(points[0].X - points[1].X),
					Math.Abs(points[0].Y - points[1].Y));
			}
		}

		/// <summary>
		/// This anchors the rect at the origin by alignment: Near gives 0, Center gives minus half,
		/// Far gives minus the full size. For example, width 100 and height 12 with Center and Far
		/// give (-50, -12, 100, 12).
		/// </summary>
		private RectangleF GetRenderRect(float width, float height, StringFormat format)
		{
			float left = format.Alignment.Equals(StringAlignment.Near) ? 
							0.0f : (format.Alignment.Equals(StringAlignment.Center) ?
										-width / 2.0f : (format.Alignment.Equals(StringAlignment.Far) ?
															-width : 0.0f));

			float top  = format.LineAlignment.Equals(StringAlignment.Near) ? 
							0.0f : (format.LineAlignment.Equals(StringAlignment.Center) ?
										-height / 2.0f : (format.LineAlignment.Equals(StringAlignment.Far) ?
															-height : 0.0f));
			return new RectangleF(left, top, width, height);
		}

		#endregion


		#region TextEntry 

		/// <summary>
		/// The constructor and Clone share the given StringFormat object, while the Format setter
		/// stores a clone.
		/// </summary>
		public class TextEntry : ICloneable 
		{
			public TextEntry(string text, PointF location, float width, Color color, float fontSize, string fontName, float angle, StringFormat format)
			{
				this.text		= text;
				this.location	= location;
				this.width		= width;
				this.color		= color;
				this.fontSize	= fontSize;
				this.fontName	= fontName;
				this.angle		= angle;
				this.visible	= true;
				this.format		= format;
			}

			private TextEntry(TextEntry org)
			{
				this.text		= org.text;
				this.location	= org.location;
				this.width		= org.width;
				this.color		= org.color;
				this.fontSize	= org.fontSize;
				this.fontName	= org.fontName;
				this.angle		= org.angle;
				this.visible	= org.visible;
				this.format		= org.format;
			}

			public object Clone()
			{
				TextEntry cloned = new TextEntry(this);
				return cloned;
			}

			public string Text
			{
				get {return text;}
				set {text = value;}
			}

			public PointF Location
			{
				get {return location;}
				set {location = value;}
			}

			public float Width
			{
				get {return width;}
				set {width = value;}
			}

			public Color Color
			{
				get {return color;}
				set {color = value;}
			}

			public float FontSize
			{
				get {return fontSize;}
				set {fontSize = value;}
			}

			public string FontName
			{
				get {return fontName;}
				set {fontName = value;}
			}

			public float Angle
			{
				get {return angle;}
				set {angle = value;}
			}

			public bool Visible
			{
				get {return visible;}
				set {visible = value;}
			}

			public StringFormat Format
			{
				get {return format;}
				set{format = (StringFormat)value.Clone();}
			}

			private string text;
			private PointF location;
			private float width;
			private Color color;
			private float fontSize;
			private string fontName;
			private float angle;
			private bool visible;
			private StringFormat format;
		}

		#endregion

		#region Fields

		private ArrayList entries;
		/// <summary>
		/// This holds one logical-space rectangle per entry drawn in the last RenderAll, and it
		/// feeds IntersectsWith.
		/// </summary>
		private ArrayList entriesBounds;

		private readonly Size dummyCanvasSize;
		private Size canvasSize;
		private Control control;
		private bool disposed;

		#endregion

	}
}

/*
 * Draws one line of text on a control through GDI+, using a font scaled to the control's size and
 * a rotation taken from its render direction. Attaching a rendering stack sets the coordinate
 * transform and canvas control and creates the font. Until then the font is null, so the label
 * neither renders nor measures. Setters recompute the control-space bounds and shorten the text
 * when it is wider than the maximum width. ApplyChanges then raises Erased for the old area and
 * Redraw for the new one. SetMovingMethod wires click, move and mouse-up handlers that let the
 * label be dragged within the unit square.
 */
using System;
using System.Text;
using System.Drawing;
using System.Drawing.Text;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Agilent.BELDEREX.Analysis.Operation
{
	public class RenderableText : RenderableObject, IRender, IDisposable
	{
		/// <summary>
		/// Shared instance whose empty flag turns every setter, font update and bounds update into
		/// a no-op.
		/// </summary>
		public static readonly RenderableText Empty;

		private const string DEFAULT_FONTNAME = "Tahoma";
		private const float  DEFAULT_FONTSIZE = 8f;

		private Control control;
		protected string text;
		private Font font;
		private FontFamily fontFamily;
		private float fontSize;
		protected Color color;
		private StringFormat format;
		private float maxWidth;
		private string adjustedText;
		private float angle;
		private TextRenderDirection direction;
		private bool empty;
		/// <summary>
		/// scaledBounds is in control pixels after translation and rotation. lastBounds is in graph
		/// coordinates, as GetBounds returns them, and is the area erased on the next ApplyChanges.
		/// </summary>
		private RectangleF scaledBounds, lastBounds;


		public enum TextAttribute { Undefined, LeftMember, RightMember, BottomMember };

		static RenderableText()
		{
			Empty = new RenderableText();
			Empty.empty = true;
		}
		
        /// <summary>
        /// called when the control is set and not NULL
        /// </summary>
        public System.Action<RenderableText> ControlAssigned
        { get; set; }

		public TextAttribute Attribute
		{ get; set; }

		public string Text
        {
			get{ return this.text; }
        }

		public RenderableText()
			: this( string.Empty, 
					PointF.Empty, 
					RenderingArea.InsideGraph,
					StringAlignment.Near, 
					StringAlignment.Near, 
					0.2f,
					TextRenderDirection.Normal )
		{
		}

		public RenderableText( string text, 
							   PointF location, 
							   RenderingArea area,
							   StringAlignment horizontalAlignment,
							   StringAlignment verticalAlignment,
							   float maxWidth,
							   TextRenderDirection direction )
			: base( area )
		{
			this.control = null;

			this.text = (text == null) ? string.Empty : text;
			this.location = location;
			this.scaledBounds = RectangleF.Empty;
			this.lastBounds = RectangleF.Empty;
			this.fontFamily = new FontFamily( DEFAULT_FONTNAME );
			this.fontSize = DEFAULT_FONTSIZE;
			this.font = null;
			this.color = Color.Black;
			this.maxWidth = maxWidth;
			this.adjustedText = this.text;
			this.direction = direction;
			this.Attribute = TextAttribute.Undefined;

			// Any unlisted direction falls back to 0 degrees, the same as Normal.
			switch ( direction )
			{
				case TextRenderDirection.Normal: this.angle = 0; break;
				case TextRenderDirection.VerticalToDown: this.angle = 90; break;
				case TextRenderDirection.VerticalToUp: this.angle = 270; break;
				case TextRenderDirection.UpSideDown: this.angle = 180; break;
				default: this.angle = 0; break;
			}

			this.format = new StringFormat();
			this.format.Alignment = horizontalAlignment;
			this.format.LineAlignment = verticalAlignment;

			this.empty = false;

			// The control is still null here, so this only sets scaledBounds to empty.
			this.UpdateScaledBounds();
		}

		public override void Dispose()
		{
            this.control = null;

			if ( this.font != null )
			{
				this.font.Dispose();
				this.font = null;
			}

			this.format.Dispose();
			this.fontFamily.Dispose();
			
			base.Dispose();
		}

		public override void Reset()
		{
			this.visible = false;

		    this.scaledBounds = System.Drawing.RectangleF.Empty;
		    this.lastBounds = System.Drawing.RectangleF.Empty;
		}
		
		/// <summary>
		/// The font is left null and the control is not copied, so the copy only draws after Update
		/// or AssignRenderingStack creates a font for it.
		/// </summary>
		public void Imitate( RenderableText org )
		{
			Throw.ForNull( org );

			base.Imitate( org );
			
			if ( this.font != null )
			{
				this.font.Dispose();
			}
			this.fontFamily.Dispose();
			
			this.text = string.Copy( org.text );
			this.location = org.location;
			this.scaledBounds = org.scaledBounds;
			this.lastBounds = org.lastBounds;
			this.fontFamily = new FontFamily( org.fontFamily.Name );
			this.fontSize = org.fontSize;
			this.font = null;
			this.color = org.color;
			this.format = (StringFormat)org.format.Clone();
			this.maxWidth = org.maxWidth;
			this.angle = org.angle;
			this.adjustedText = this.text;
			this.direction = org.direction;
		}


		#region IRender メンバ

		/// <summary>
		/// Order matters here. The base call sets the transform and the control is stored before
		/// UpdateFontImpl, which needs the control to size the font and the transform to compute
		/// bounds. ControlAssigned fires last, when the font and bounds are already valid.
		/// </summary>
		void IRender.AssignRenderingStack( RenderingStack stack )
		{
			Throw.ForNull( stack );

			base.AssignRenderingStack( stack );

			// If changes the attach control size and location, the control redraw again for scale.
			this.control = stack.Canvas;

			this.UpdateFontImpl();

			if ( this.ControlAssigned != null ) {
				this.ControlAssigned.Invoke(this);
			}
			
		}

		/// <summary>
		/// With no control, UpdateFontImpl sets the font to null, so RenderAll and ApplyChanges do
		/// nothing until a stack is assigned again.
		/// </summary>
		void IRender.RemoveRenderingStack()
		{
			base.RemoveRenderingStack();

			// If changes the attach control size and location, the control redraw again for scale.
			this.control = null;
			
			this.UpdateFontImpl();
		}

		public void Render( Graphics g, RectangleF argBounds )
		{
			this.RenderAll( g );
		}

		/// <summary>
		/// Moves the graphics origin to the transformed location, then rotates, so the text is laid
		/// out in a rectangle at (0,0) that is ScaledMaxWidth wide and one font line high. The
		/// finally block restores the caller's transform even if drawing throws.
		/// </summary>
		public override void RenderAll( System.Drawing.Graphics g )
		{
			Throw.ForNull( g );

			if ( !this.visible || this.font == null )
			{
				return;
			}

			// convert location of this label to graph -> figure -> control coordinate system
			PointF renderLocation = new PointF( this.location.X, this.location.Y );
			this.transform.ApplyToPoints( ref renderLocation );

			Brush brush = new SolidBrush( this.color );
			
			// UpdateFontImpl disposes and replaces the font under this same lock, so a draw never
			// uses a disposed font.
			lock ( this.font ) {
				RectangleF rect = new RectangleF( 0, 0, this.ScaledMaxWidth, this.font.GetHeight( g ) ) ;
			
				Matrix last = g.Transform;

				try {
					g.TranslateTransform( renderLocation.X,  renderLocation.Y );
					g.RotateTransform( this.angle );

					g.DrawString( this.adjustedText, this.font, brush, rect, this.format );

					if ( this.Moving ) {
						using ( var pen = new Pen(this.color, 1f) ) {
							var padding = 4f;
							var sb = this.scaledBounds;
							// Draws a dash-dot box around the measured text, padded by 4 pixels:
							// with bounds 60 wide and 12 high the box is (-4,-4,68,20) in the
							// rotated frame.
							var paddingRect = new RectangleF(-padding, -padding, sb.Width + padding*2, sb.Height + padding*2);
							pen.DashStyle = DashStyle.DashDot;
							g.DrawRectangle(pen, paddingRect.Left, paddingRect.Top, paddingRect.Width, paddingRect.Height);
						}
					}
				}
				finally {
					g.Transform = last;
				}
			}

			brush.Dispose();
		}

		/// <summary>
		/// lastBounds is replaced only after the old area is erased. Updating it first would erase
		/// the new area and leave the old image on screen.
		/// </summary>
		internal override void ApplyChanges()
		{
			if ( this.empty || this.font == null )
			{
				return;
			}

			RectangleF bounds = this.GetBounds();
			this.OnErased( this.lastBounds );
			this.OnRedraw( bounds );
			this.lastBounds = bounds;
		}
		#endregion
		
		// --------------------------------------------------
		// methods
		// --------------------------------------------------
		public void SetText( string value )
		{
			if ( !this.empty )
			{
			    this.text = value;

                if(this.text == null)
                {
                    this.text = string.Empty;
                }

				// Abbreviation and bounds are recomputed only while a control is attached;
				// otherwise scaledBounds is simply cleared.
				this.UpdateScaledBounds();
			}
		}

		public void SetFontName( string value )
		{
			if( !this.empty ){
				Throw.ForNull( value );

				this.fontFamily.Dispose();
				this.fontFamily = new FontFamily( value );
				this.UpdateFontImpl();
			}
		}
		
		public void SetDefaultFontSize( float value )
		{
			if ( !this.empty ){
				// Sizes below 1 are raised to 1 before the control scaling is applied.
				this.fontSize = Math.Max( value, 1f );
				this.UpdateFontImpl();
			}	
		}

		public void FixUp()
		{
		}
		
		public void Update()
		{
			this.UpdateFontImpl();
		}

		/// <summary>
		/// With no control attached the font becomes null. The closing reset of lastBounds makes
		/// the next ApplyChanges erase the current area instead of the area from before the font
		/// change.
		/// </summary>
		private void UpdateFontImpl()
		{
			if ( this.empty ){
				return;
			}

			if ( this.font != null )
			{
				lock ( this.font )
				{
					this.font.Dispose();
					this.font = ( this.control != null )? this.CreateFontByControlSize( this.control ): null;
				}
			}
			else 
			{
				this.font = ( this.control != null )? this.CreateFontByControlSize( this.control ): null;
			}
			this.UpdateScaledBounds();
			this.lastBounds = this.GetBounds();
		}

		private Font CreateFontByControlSize( Control control )
		{
			Throw.ForNull( control );

			// Each axis scales by control size over a base of 600x400 pixels, plus 0.3. The
			// smaller factor wins: a 600x400 control gives 1.3 and an 8pt font becomes 10.4pt,
			// while a 300x400 control gives min(0.8,1.3)=0.8, or 6.4pt.
			float widthScale  = control.Width /600.0f + 0.3f/*Non scaling base size*/;
			float heightScale = control.Height/400.0f + 0.3f/*Non scaling base size*/;

			try 
			{
				return new Font( this.fontFamily, this.fontSize * Math.Min( widthScale, heightScale ), FontStyle.Regular );
			}
			catch 
			{
				// Any failure to build the font yields null, which leaves the label unrendered and
				// unmeasured.
				return null;
			}
		}

		public PointF GetLocation()
		{
			return this.location;
		}

		public virtual void SetLocation( PointF value )
		{
			if ( !this.empty )
			{
				this.location = value;
				this.UpdateScaledBounds();
			}
		}

		public void SetColor( Color value )
		{
			if ( !this.empty )
			{
				this.color = value;
			}
		}

		public void SetHorizontalAlignment( StringAlignment value )
		{
			if ( !this.empty )
			{
				this.format.Alignment = value;
				this.UpdateScaledBounds();
			}
		}

		public void SetVerticalAlignment( StringAlignment value )
		{
			if ( !this.empty )
			{
				this.format.LineAlignment = value;
				this.UpdateScaledBounds();
			}
		}

		public void SetMaxWidth( float value )
		{
			if ( !this.empty )
			{
				if ( value < 0f )
				{
					// Negative widths are rejected only on a non-empty label; the Empty instance
					// ignores the call.
					throw new ArgumentOutOfRangeException();
				}

				this.maxWidth = value;
				this.UpdateScaledBounds();
			}
		}
		
		/// <summary>
		/// Reverses the transform to turn control pixels back into graph coordinates, starting from
		/// the bottom edge. With ScaleY=-100, OffsetY=100, Bottom=80 and Height=20,
		/// y=(80-100)/-100=0.2 and h=20/-100*-1=0.2.
		/// </summary>
		private RectangleF GetBounds()
		{
			float x = ( this.scaledBounds.Left   - this.transform.OffsetX ) / this.transform.ScaleX;
			float y = ( this.scaledBounds.Bottom - this.transform.OffsetY ) / this.transform.ScaleY;
			float w = this.scaledBounds.Width  / this.transform.ScaleX;
			float h = this.scaledBounds.Height / this.transform.ScaleY * -1;

			return new RectangleF( x, y, w, h );
		}

		bool IRender.IntersectsWith( RectangleF rect )
		{
			// A hidden label never intersects, so it takes no part in redraw hit tests.
			return ( this.visible ) ? this.GetBounds().IntersectsWith( rect ) : false;
		}

		public System.Drawing.RectangleF ScaledBounds { get { return scaledBounds; } }
		public System.Drawing.RectangleF LastBounds { get { return this.lastBounds; } }
		public System.Drawing.RectangleF Bounds { get { return this.GetBounds(); } }
		public void UpdateScaledBounds()
		{
			if ( this.empty )
			{
				return;
			}

			if ( this.control != null )
			{
				this.adjustedText = ( this.CanRenderFullText() ) ? this.text : this.GetAdjustedAbbreviation();
				this.scaledBounds = this.GetScaledBounds();
				// lastBounds is seeded only when empty, such as after construction or Reset, so an
				// earlier area still waiting to be erased is kept.
				if ( this.lastBounds.Equals( RectangleF.Empty ) ) {
					this.lastBounds = this.GetBounds();
				}
			}
			else 
			{
				this.scaledBounds = RectangleF.Empty;
			}
		}

		private float ScaledMaxWidth
		{
			get{
				// Vertical text runs along the Y axis, so its width uses -ScaleY. A maxWidth of
				// 0.2 with ScaleX=500 allows 100 pixels of horizontal text.
				return ( this.direction.Equals( TextRenderDirection.VerticalToUp ) ||
						 this.direction.Equals( TextRenderDirection.VerticalToDown ) )? 
						 			this.maxWidth * -this.transform.ScaleY : this.maxWidth * this.transform.ScaleX;
			}
		}

		private RectangleF GetScaledBounds()
		{
			// return empty rect when the font is not created
			if ( this.font == null ) {
				return RectangleF.Empty;
			}
			
			// convert location of this label to control coordinates by this.attachedObject
			PointF loc = new PointF( this.location.X, this.location.Y );
			this.transform.ApplyToPoints( ref loc );

			// track the rect if size of the text
			RectangleF scaledBounds;
			
			// ranges of chars in the text
			CharacterRange[] ranges = new CharacterRange[]{ new CharacterRange( 0, this.adjustedText.Length ) };
			// The range covers the possibly shortened adjustedText, not the full text. It is set
			// on the shared format, which RenderAll also uses.
			this.format.SetMeasurableCharacterRanges( ranges );

			using( var g = this.control.CreateGraphics() ){
				
				// set bound of the text
				RectangleF rect;
				Region[] regions;
				lock ( this.font ) {
					rect = new RectangleF( 0, 0, ScaledMaxWidth, font.GetHeight( g ) );
					// measure bound by using g
					regions = g.MeasureCharacterRanges( adjustedText, font, rect, format );
				}
				// get bound size as rectangle
				scaledBounds = ( regions.Length > 0 )? regions[ 0 ].GetBounds( g ): RectangleF.Empty;
			}

			// use land of rect
			this.TransformRect( ref scaledBounds, loc.X, loc.Y );

			// return land of rect
			return scaledBounds;
		}

		/// <summary>
		/// Only the two opposite corners are rotated, then the rectangle is rebuilt from their min
		/// and absolute difference. At 90 degrees the corner (w,h) maps to (-h,w), so the result is
		/// h wide and w high, to the left of the offset point.
		/// </summary>
		private void TransformRect( ref RectangleF rect, float offsetX, float offsetY )
		{
			// calc edge
			PointF[] edges = new PointF[ 2 ];

			edges[ 0 ] = new PointF( rect.Left,  rect.Top ); // lt
			edges[ 1 ] = new PointF( rect.Right, rect.Bottom ); // rb

			// apply text render direction
			
			Matrix m = new Matrix();
			m.Translate( offsetX, offsetY );
			m.Rotate( this.angle );
			// The rotation is prepended after the translation, so points are rotated about the
			// origin first and moved to the offset second.
			m.TransformPoints( edges );

			rect.X      = Math.Min( edges[ 0 ].X, edges[ 1 ].X );
			rect.Y      = Math.Min( edges[ 0 ].Y, edges[ 1 ].Y );
			rect.Width  = Math.Abs( edges[ 1 ].X - edges[ 0 ].X  );
			rect.Height = Math.Abs( edges[ 1 ].Y - edges[ 0 ].Y );

			m.Dispose();
		}

		private bool CanRenderFullText()
		{
			if ( this.empty || this.font == null )
			{
				return false;
			}

			SizeF textSize = SizeF.Empty;

			using ( var g = this.control.CreateGraphics() )
			{
				lock ( this.font ) {
					textSize = g.MeasureString( this.text, this.font, this.control.Width, this.format  );
				}
			}

			// A strict comparison, so text exactly as wide as the limit gets abbreviated.
			return textSize.Width < this.ScaledMaxWidth;
		}

		/// <summary>
		/// Builds the longest prefix that fits. Each of the first three characters is followed by a
		/// dot, then the rest of the text is inserted before those dots, e.g. "Volts" gives "V."
		/// then "Vo.." then "Vol...", then "Volt...". If even one character does not fit, the
		/// result is empty.
		/// </summary>
		private string GetAdjustedAbbreviation()
		{
			if ( this.empty || this.font == null )
			{
				return string.Empty;
			}

			StringBuilder sb = new StringBuilder( 50 );
			string adjustedText = string.Empty;
			int controlWidth = this.control.Width;
			using ( Graphics g = this.control.CreateGraphics() )
			{
				SizeF textSize = SizeF.Empty;

				lock ( this.font )
				{
					// Up to three characters are added one by one, each followed by a dot. After
					// every step the candidate is measured, and the last version that fit is
					// returned as soon as one does not.
					for ( int i = 0 ; i < Math.Min ( 3, this.text.Length ) ; i++ )
					{
						sb.Insert ( i, this.text[ i ] );
						textSize = g.MeasureString( sb.ToString(), this.font, controlWidth, this.format );
						if ( textSize.Width > this.ScaledMaxWidth )
						{
							return adjustedText;
						}
						adjustedText = sb.ToString();
						sb.Append( "." );
						textSize = g.MeasureString( sb.ToString(), this.font, controlWidth, this.format );
						if ( textSize.Width > this.ScaledMaxWidth )
						{
							return adjustedText;
						}
						adjustedText = sb.ToString();
					}

					// After the first three characters the dot count stays at three and each later
					// character is inserted before them. A text of three characters or fewer
					// therefore ends with its dots, such as "Hz..".
					for ( int i = 3 ; i < this.text.Length ; i++ )
					{
						sb.Insert( i, this.text[ i ] );
						textSize = g.MeasureString( sb.ToString(), this.font, controlWidth, this.format  );
						if ( textSize.Width > this.ScaledMaxWidth )
						{
							return adjustedText;
						}
						adjustedText = sb.ToString();
					}
				}

			}
			// Reached only when every character plus the dots fits.
			return adjustedText;
		}


		#region IMouseMoveHandler

		public event MouseClickPointHandler OnClick;
		public event MouseUpHandler OnMouseUp;
		public event MouseMoveToPointHandler OnMove;

		/// <summary>
		/// Set flag for this label is allowed move or not
		/// </summary>
		public bool Moving { get; set; }

		/// <summary>
		/// The three handlers only forward the point to subscribers. The MouseEventArgs are
		/// ignored, and only the click handler can set cancel.
		/// </summary>
		void IRender.HandleMouseMoving( PointF argPoint, MouseEventArgs e, ref bool cancel )
		{
			if ( this.OnMove != null ){
				this.OnMove.Invoke( argPoint );
			}
		}

		void IRender.HandleMouseDown( PointF argPoint, MouseEventArgs e , ref bool cancel)
		{
			if ( this.OnClick != null ) {
				this.OnClick.Invoke( argPoint, ref cancel );
			}
		}

		void IRender.HandleMouseUp( PointF argPoint, MouseEventArgs e, ref bool cancel )
		{
			if ( this.OnMouseUp != null )
			{
				this.OnMouseUp.Invoke( argPoint );
			}
		}

		public bool IsPointInBounds( PointF point )
		{
			RectangleF bounds = this.GetBounds();
			// Edges are inclusive and tested in graph coordinates against the current bounds.
			return ( bounds.Left <= point.X && point.X <= bounds.Right && 
				     bounds.Top <= point.Y && point.Y <= bounds.Bottom );
		}

		//  handlers

		private bool movingLabel = false;
		private PointF clickOffset;

		public void OnClickProcess( PointF point, ref bool handled )
		{
			// A click that a handler earlier in the chain has already taken is ignored, so at most
			// one label starts dragging per click.
			if ( handled )
			{
				return;
			}

			if ( this.IsPointInBounds( point ) )
			{
				this.movingLabel = true;
				this.Moving = true;
				this.ApplyChanges();
				// Stores where inside the label the click landed, so dragging keeps that point
				// under the cursor instead of jumping the label's location to it.
				clickOffset.X = point.X - this.GetLocation().X;
				clickOffset.Y = point.Y - this.GetLocation().Y;
				handled = true;
			}
		}
		
		public void OnMoveProcess( PointF point )
		{
			if ( this.movingLabel )
			{
				// check bound
				PointF modifyLocation = new PointF ( point.X - clickOffset.X, point.Y - clickOffset.Y );
				// Keeps the label inside the unit square. X is clamped to [0, 1-width], so a width
				// of 0.2 stops at 0.8. Y is clamped to [height, 1]. Because Max runs after Min, a
				// width over 1 pins X at 0.
				modifyLocation.X = Math.Min( modifyLocation.X, 1.0f - this.lastBounds.Width );  
				modifyLocation.X = Math.Max( modifyLocation.X, 0f );
				modifyLocation.Y = Math.Min( modifyLocation.Y, 1.0f  );  
				modifyLocation.Y = Math.Max( modifyLocation.Y, this.lastBounds.Height );

				this.SetLocation ( modifyLocation );
				this.ApplyChanges();
			}
		}

		public void OnMouseUpProcess( PointF point )
		{
			// Clears dragging on every mouse-up, even one that started outside this label, and
			// redraws so the dashed box disappears.
			this.movingLabel = false;
			this.Moving = false;
			this.ApplyChanges();
		}

		public void SetMovingMethod( bool flag )
		{
			if ( flag)
			{
				// Calling with true twice subscribes each handler twice. Removal below works with
				// new delegates because delegates with the same target and method compare equal.
				this.OnClick += new MouseClickPointHandler ( this.OnClickProcess );
				this.OnMove += new MouseMoveToPointHandler ( this.OnMoveProcess );
				this.OnMouseUp += new MouseUpHandler ( this.OnMouseUpProcess );
			}
			else 
			{
				this.OnClick -= new MouseClickPointHandler ( this.OnClickProcess );
				this.OnMove -= new MouseMoveToPointHandler ( this.OnMoveProcess );
				this.OnMouseUp -= new MouseUpHandler ( this.OnMouseUpProcess );
			}
		}
		#endregion
	}
}

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Agilent.BELDEREX.Analysis.Operation
{
    /// <summary>
    /// A base class of all 'renderable' objects that can be rendered on a control by using GDI+.
    /// </summary>
    public abstract class RenderableObject
    {
        protected IDrawAreaInformer drawArea;
        protected RenderingArea area;
        protected bool visible;
        protected Transform transform;
        /// <summary>
        /// Identity transform, used whenever no rendering stack is attached.
        /// </summary>
        protected readonly Transform idTransform = new Transform();
        private RenderEventHandler onErased;
        private RenderEventHandler onRedraw;
        protected PointF location;


        // event handler
        private event RenderEventHandler erased
        {
            // Backing delegates are combined by hand so OnErased and OnRedraw can invoke them
            // without a null check, given the Fallback handler attached in the constructor.
            add { onErased = (RenderEventHandler)Delegate.Combine(onErased, value); }
            remove { onErased = (RenderEventHandler)Delegate.Remove(onErased, value); }
        }

        private event RenderEventHandler redraw
        {
            add { onRedraw = (RenderEventHandler)Delegate.Combine(onRedraw, value); }
            remove { onRedraw = (RenderEventHandler)Delegate.Remove(onRedraw, value); }
        }


        // default event handler
        protected static void Fallback(object sender, EventArgs e) { }
        /// <summary>
        /// No-op handlers of each delegate shape. Derived classes can use them as non-null
        /// defaults.
        /// </summary>
        protected static void Fallback(object sender, RenderEventArgs e) { }
        protected static void Fallback() { }
        protected static void Fallback(PointF point, ref bool handled) { }
        protected static void Fallback(PointF point, MouseEventArgs e, ref bool cancel) { }
        protected static void Fallback(float offsetX, float offsetY) { }


        // --------------------------------------------------
        // constructor/destructor
        // --------------------------------------------------
        protected RenderableObject(RenderingArea argArea )
        {
            this.area = argArea;
            this.visible = false;
            this.transform = this.idTransform;
            this.drawArea = DrawAreaInformers.Empty;
            // attach default event handler (i.e. fallback) for '+=' operator is able to do without nullchecking
            this.onErased = new RenderEventHandler(Fallback);
            this.onRedraw = new RenderEventHandler(Fallback);
        }

        public virtual void Dispose()
        {
            // for safe disposing
            this.onErased = null;
            this.onRedraw = null;
        }

        // --------------------------------------------------
        // methods
        // --------------------------------------------------
        public virtual void Reset()
        {
            this.visible = false;
        }

        public virtual void Imitate(RenderableObject org)
        {
            this.visible = org.visible;
        }

        public bool Visible
        {
            get { return this.visible; }
            set { this.visible = value; }
        }



        public virtual void RenderAll( System.Drawing.Graphics g )
        {
        }

        public virtual void RenderAll( System.Drawing.Graphics g, DrawDevice device )
        {
            this.RenderAll(g);
        }

        public IDrawAreaInformer DrawArea
        {
            get { return this.drawArea; }
            // Null is replaced by the empty informer, so drawArea is never null.
            set { this.drawArea = ((value == null) ? DrawAreaInformers.Empty : value); }
        }

        /// <summary>
        /// assign the 'rendering stack', which has information about the size and location of each rendering area
        /// </summary>
        /// <param name="stack"></param>
        protected internal virtual void AssignRenderingStack( RenderingStack stack )
        {
            // From here until removal, coordinates are mapped through the stack's transform for
            // this object's area.
            this.transform = stack.GetTransform( this.area );
        }

        protected internal virtual void RemoveRenderingStack()
        {
            this.transform = this.idTransform;
        }

        internal virtual void ApplyChanges()
        {
            // default implementation do nothing
        }

		
		// --------------------------------------------------
		// event handling
		// --------------------------------------------------
		/// <summary>
		/// Occurs when this object is 'erased' (i.e. any property is updated and its appearance on a control is 'erased')
		/// </summary>
		public event RenderEventHandler Erased
		{
			add { this.erased += value; }
			remove { this.erased -= value; }
		}

		protected void OnErased( RectangleF rect )
		{
			// A null Graphics tells handlers that no drawing surface comes with the event.
			this.OnErased( null, rect );
		}

		protected void OnErased( Graphics g, RectangleF rect )
		{
			this.onErased( this, new RenderEventArgs( g, rect ) );
		}

		protected void OnErased( RectangleF[] rects )
		{
			this.OnErased( null, rects );
		}

		protected void OnErased( Graphics g, RectangleF[] rects )
		{
			// Raises one event per rectangle. An empty array raises nothing.
			foreach ( RectangleF rect in rects )
			{
				this.onErased( this, new RenderEventArgs( g, rect ) );
			}
		}

		/// <summary>
		/// Occurs when this object need to be 'redrawn' (i.e. it must be rendered again by the owner control)
		/// </summary>
		public event RenderEventHandler Redraw
		{
			add { this.redraw += value; }
			remove { this.redraw -= value; }
		}

		protected internal void OnRedraw( RectangleF rect )
		{
			this.OnRedraw( null, rect );
		}

		protected internal void OnRedraw( Graphics g, RectangleF rect )
		{
			this.onRedraw( this, new RenderEventArgs( g, rect ) );
		}

		protected internal void OnRedraw( RectangleF[] rects )
		{
			this.OnRedraw( null, rects );
		}

		protected internal void OnRedraw( Graphics g, RectangleF[] rects )
		{
			foreach ( RectangleF rect in rects )
			{
				this.onRedraw( this, new RenderEventArgs( g, rect ) );
			}
		}

		
		// --------------------------------------------------
		// methods
		// --------------------------------------------------
		public PointF Location
		{
			get { return this.location; }
		}

		public virtual bool IsOverlap( RectangleF rect )
		{
			return false;
		}

	}
}

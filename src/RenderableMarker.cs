/*
 * Draws a circular marker at a location inside drawArea.RenderRatio, optionally as a larger
 * highlighted ring and with dotted guide lines to the top and left of the area. The location is
 * clamped into RenderRatio when the marker joins a rendering stack and whenever SetLocation is
 * called. RenderAll skips a marker whose location lies outside that rectangle. GetBounds converts
 * the circle's radius into location units through the transform's scale, or covers the area above
 * the marker when guide lines are shown. ApplyChanges and FixUp store these bounds in lastBounds
 * so the next change can erase the old region.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;


namespace Agilent.BELDEREX.Analysis.Operation
{
    /// <summary>
    /// 繪製標記點的類別
    /// </summary>
    /// <remarks>RenderableObject類別的Subclass</remarks>
    public class RenderableMarker : RenderableObject, IRender, IDisposable 
    {
        #region 前置宣告
        /// <summary>
        /// Circle radius in drawing units after the transform; the bounds add one more unit of
        /// margin.
        /// </summary>
        private const float DEFAULT_RADIUS = 4f;
        /// <summary>
        /// Factor applied to both the radius and the pen width when Highlight is set.
        /// </summary>
        private const float HighlightSize = 1.5f;

        private float radius;
        private Color color;
        /// <summary>
        /// Bounds from the previous ApplyChanges or FixUp, erased when the marker moves or is
        /// hidden.
        /// </summary>
        private RectangleF lastBounds;

        private bool guideLineVisibility;
        
        public bool MarkerGuideLineVisibility
        {
            get
            {
                return this.guideLineVisibility;
            }
            set
            {
                // The field is set before GetBounds runs, so the redraw request covers the region
                // for the new setting.
                this.guideLineVisibility = value;
                this.OnRedraw(GetBounds());
            }
        }

        /// <summary>
        /// Read only at render time; changing it requests no repaint.
        /// </summary>
        public bool Highlight { get; set; }

        #endregion

        #region 初始化

        /// <summary>
        /// 初始化 RenderableMarker 類別的新執行個體。
        /// </summary>
        /// <remarks>重新設定為預設值。</remarks>
        public RenderableMarker() : base(RenderingArea.InsideGraph) 
        {
            // location is inherited from the base class; visible is not changed here, while Reset
            // sets it to false.
            this.location = new PointF(0.0f, 0.0f);
            this.radius = DEFAULT_RADIUS;
            this.color = Color.DarkGreen;
            this.lastBounds = RectangleF.Empty;

        }

        /// <summary>
        /// 初始化 RenderableMarker 類別的新執行個體。
        /// </summary>
        /// <param name="argLocation">marker的位置</param>
        /// <remarks>Marker顏色預設為深綠色，半徑為 DEFAULT_RADIUS。</remarks>
        public RenderableMarker(PointF argLocation) : this()
        {
            this.location = argLocation;
        }

        public override void Dispose() 
        {
            base.Dispose();
        }
        #endregion

        #region 公用方法

        /// <see cref="RenderableObject.Reset()"/>
        override public void Reset()
        {
            this.location = new PointF(0.0f, 0.0f);
            this.radius = DEFAULT_RADIUS;
            this.color = Color.DarkGreen;
            this.lastBounds = RectangleF.Empty;
            this.visible = false;
        }

        /// <summary>
        /// 把指定的 RenderableMarker 物件的屬性設定成此物件屬性相同。
        /// </summary>
        /// <param name="org">源 RenderableMarker 物件。</param>
        public void Imitate(RenderableMarker org)
        {
            Throw.ForNull(org);

            base.Imitate(org);
            // Copies the location as it stands, without clamping it into this marker's area.
            this.location = org.location;
            this.radius = org.radius;
            this.color = org.color;
            this.guideLineVisibility = org.guideLineVisibility;
            this.lastBounds = org.lastBounds;
        }
        #endregion

        #region 實作 IRender 介面

        void IRender.AssignRenderingStack(RenderingStack stack)
        {
            AssignRenderingStack(stack);
        }

        void IRender.RemoveRenderingStack()
        {
            RemoveRenderingStack();
        }

        protected internal override void AssignRenderingStack(RenderingStack stack)
        {
            // Clamps after the base call: with RenderRatio Left 0.1 and Right 0.9, an X of 0.05
            // becomes 0.1 and an X of 0.95 becomes 0.9.
            base.AssignRenderingStack(stack);

            location.X = Math.Max(location.X, this.drawArea.RenderRatio.Left);
            location.X = Math.Min(location.X, this.drawArea.RenderRatio.Right);
            location.Y = Math.Max(location.Y, this.drawArea.RenderRatio.Top);
            location.Y = Math.Min(location.Y, this.drawArea.RenderRatio.Bottom);
        }

        void IRender.Render(Graphics g, RectangleF argBounds)
        {
            // argBounds is ignored; the marker is drawn whole.
            this.RenderAll(g);
        }

        /// <summary>
        /// 重新渲染並繪出整個物件。
        /// </summary>
        /// <param name="g">Graphics 物件。</param>
        /// <remarks>主渲染程序不會使用這個方法繪出 RenderableMarker 物件。主渲染程序在繪出 RenderableMarker 
        /// 物件時，呼叫的是 IRender 介面的 <see cref="IRender.Render"/> 方法。</remarks>
        public override void RenderAll(Graphics g)
        {
            Throw.ForNull(g);

            // A marker whose location lies outside RenderRatio is not drawn at all, not even
            // partly.
            if (this.visible == false || this.IsInRenderArea(location) == false)
            {
                return;
            }

            PointF point = new PointF(this.location.X, this.location.Y);
            // A copy is transformed so the stored location stays in area units.
            transform.ApplyToPoints(ref point);

            using (Pen pen = new Pen(this.color))
            {
                if (this.Highlight)
                {
                    using (Pen highlightPen = (Pen)pen.Clone())
                    {
                        // With the default pen of width 1 the highlight pen is 2 wide, since 1.5
                        // falls below the minimum; with radius 4 the ring has radius 6 and
                        // diameter 12.
                        highlightPen.Width = Math.Max(highlightPen.Width * HighlightSize, 2f);
                        g.DrawEllipse(highlightPen, point.X - radius * HighlightSize, point.Y - radius * HighlightSize, radius * HighlightSize * 2, radius * HighlightSize * 2);
                    }
                }
                else
                {
                    g.DrawEllipse(pen, point.X - this.radius, point.Y - this.radius, this.radius * 2, this.radius * 2);
                }
                // Guide lines reuse the circle's pen after switching it to dots.
                if (this.MarkerGuideLineVisibility)
                {
                    pen.DashStyle = DashStyle.Dot;
                    
                    PointF p1 = new PointF(0f, this.drawArea.RenderRatio.Top);
                    PointF p1_5 = new PointF(0f, this.location.Y);
                    // The horizontal guide runs from x = 0 to the right edge of the area at the
                    // marker's height; the vertical guide runs from the marker to the area's top
                    // edge.
                    PointF p2 = new PointF(this.drawArea.RenderRatio.Right, this.location.Y);
                    transform.ApplyToPoints(ref p1);
                    transform.ApplyToPoints(ref p1_5);
                    transform.ApplyToPoints(ref p2);

                    g.DrawLine(pen, p1_5, p2);
                    g.DrawLine(pen, point.X, point.Y, point.X, p1.Y);
                }
            }
        }

        /// <summary>
        /// 記錄修改為內部狀態。
        /// </summary>
        public void Update()
        {

        }

        /// <summary>
        /// 依照記錄的內部狀態訊息更新為新的狀態，但還未重新繪製。
        /// </summary>
        public void FixUp()
        {
            // Only records the current bounds in lastBounds; no erase or redraw is requested.
            this.ApplyChanges(false);
        }
        #endregion

        #region 內部方法：Internal

        // 要求 Renderer 物件重繪這個物件區域。
        internal override void ApplyChanges()
        {
            this.ApplyChanges(true);
        }

        private void ApplyChanges(bool render)
        {
            RectangleF bounds = GetBounds();

            if (render)
            {
                // The old region is erased when the marker is hidden or its bounds changed, and
                // the current region is always requested; for a visible marker with unchanged
                // bounds only the current region is sent.
                if (!visible || !this.lastBounds.Equals(bounds))
                {
                    OnErased(lastBounds);
                }
                OnErased(bounds);
            }

            lastBounds = bounds;
        }

        /// <summary>
        /// 設定 marker 的位置。
        /// </summary>
        /// <param name="value">marker 的位置，以 normalized 方式定位。（介於 0.0f ～ 1.0f）</param>
        internal void SetLocation(PointF value)
        {
            // Clamped at once, so a value outside RenderRatio lands on its nearest edge and passes
            // IsInRenderArea.
            location = value;
            location.X = Math.Max(location.X, this.drawArea.RenderRatio.Left);
            location.X = Math.Min(location.X, this.drawArea.RenderRatio.Right);
            location.Y = Math.Max(location.Y, this.drawArea.RenderRatio.Top);
            location.Y = Math.Min(location.Y, this.drawArea.RenderRatio.Bottom);
        }

        /// <summary>
        /// 設定 marker 的顏色。
        /// </summary>
        /// <param name="value">顏色。</param>
        internal void SetColor(Color value)
        {
            color = value;
        }
        #endregion
 
        // 計算物件主渲染程序的絕對座標（以像素為單位）。
        // 傳回值：RectangleF。物件的絕對座標。
        private RectangleF GetBounds()
        {
            // A marker outside the area yields RectangleF.Empty.
            if (this.IsInRenderArea(this.location) == false)
            {
                return RectangleF.Empty;
            }
            
            RectangleF bounds;
            if (!this.MarkerGuideLineVisibility)
            {
                // Box of radius plus one unit around the centre, divided by the scale to get
                // location units; ScaleY is negated so that a negative Y scale gives a positive
                // height. With radius 4 and ScaleX 400 the box is 0.025 wide, centred on
                // location.X.
                bounds = new RectangleF(
                    location.X - (this.radius + 1.0f) / transform.ScaleX,
                    location.Y - (this.radius + 1.0f) / transform.ScaleY * - 1.0f,
                    (this.radius + 1.0f) * 2.0f / transform.ScaleX,
                    (this.radius + 1.0f) * 2.0f / transform.ScaleY * - 1.0f);
            }
            else
            {
                // With guide lines the box spans the whole area width, from the top edge down to
                // the marker plus its radius margin, covering the vertical guide, the horizontal
                // guide and the circle.
                PointF p1 = new PointF(0f, 0f);
                transform.ApplyToPoints(ref p1);
                RectangleF rg = this.drawArea.RenderRatio;
                bounds = new RectangleF(
                    rg.Left,
                    this.drawArea.RenderRatio.Top,
                    this.drawArea.RenderRatio.Width,
                    this.location.Y - this.drawArea.RenderRatio.Top + (this.radius + 1.0f) / transform.ScaleY * -1.0f);
            }
            return bounds;
        }

        // 判斷是否與指定的矩形重疊。
        bool IRender.IntersectsWith(RectangleF rect)
        {
            if (!visible)
            {
                return false;
            }

            return GetBounds().IntersectsWith(rect);
        }

        //  判斷是否在 InsideGraph DrawArea
        private bool IsInRenderArea(PointF argLocation)
        {
            // Edges are inclusive, so a location clamped onto an edge still counts as inside.
            if ((argLocation.X >= this.drawArea.RenderRatio.Left)
                && (argLocation.X <= this.drawArea.RenderRatio.Right)
                && (argLocation.Y >= this.drawArea.RenderRatio.Top)
                && (argLocation.Y <= this.drawArea.RenderRatio.Bottom))
            {
                return true;
            }

            return false;
        }

        #region IRender Member

        /// <summary>
        /// Markers take no part in mouse handling and never set cancel.
        /// </summary>
        void IRender.HandleMouseMoving(PointF argPoint, System.Windows.Forms.MouseEventArgs e, ref bool cancel)
        {
            
        }

        void IRender.HandleMouseDown(PointF argPoint, System.Windows.Forms.MouseEventArgs e, ref bool cancel)
        {
         
        }

        void IRender.HandleMouseUp(PointF argPoint, System.Windows.Forms.MouseEventArgs e, ref bool cancel)
        {
       
        }

        #endregion


    }
}

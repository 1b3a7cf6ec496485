/*
 * Draws grid lines for the inside-graph area: a vertical line at each x tick, a horizontal line at
 * each y tick, and thicker highlighted lines at separately stored positions. Setters copy the tick
 * and highlight arrays into private fields. Render later builds a GraphicsPath from them in the
 * same units as drawArea.RenderRatio, passes it through the shared transform, and draws it with a
 * pen built from the color, dash style and thickness fields. ApplyChanges asks the renderer to
 * erase the previously recorded bounds and redraw the current ones, which are always the whole
 * RenderRatio, then keeps them for the next call.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Agilent.BELDEREX.GuiModels.Applications;


namespace Agilent.BELDEREX.Analysis.Operation
{
    /// <summary>
    /// 表示網格線的類別。
    /// </summary>
    public class RenderableGrid : RenderableObject, IRender , IDisposable 
    {
        /// <summary>
        /// Fixed pen width for highlighted lines, independent of the thickness set through
        /// SetThickness.
        /// </summary>
        private const float highlightedBarThickness = 2.0f;

        /// <summary>
        /// Tick positions in the same units as drawArea.RenderRatio; a tick outside the drawn
        /// rectangle is skipped at render time, so out-of-range values are allowed.
        /// </summary>
        private double[] xTicks;
        private double[] yTicks;
        private Color color;
        private DashStyle style;
        private float thickness;
        /// <summary>
        /// When true each tick becomes a full line across the area; when false only a short stub at
        /// the top or left edge is drawn.
        /// </summary>
        private bool gridDraw;

        private readonly Color defaultGridColor = Color.LightGray;
        /// <summary>
        /// Bounds passed to OnRedraw on the previous ApplyChanges call, erased on the next one;
        /// starts as RectangleF.Empty.
        /// </summary>
        private RectangleF lastBounds;

        /// <summary>
        /// Positions of the highlighted lines, kept apart from the ticks and drawn with the wider
        /// pen; never null, because the setters replace null with an empty array.
        /// </summary>
        private float[] highlightedVerticalsXPosition;
        private float[] highlightedHorizonsYPosition;

        /// <summary>
        /// 初始化 RenderableGrid 類別的新執行個體。
        /// </summary>
        /// <remarks>重新設定為預設值。</remarks>
        public RenderableGrid() : base(RenderingArea.InsideGraph) 
        {
            // Empty arrays rather than null let Render and Imitate use Length and Clone without
            // null checks.
            xTicks = new double[0];
            yTicks = new double[0];
            visible = true;
            gridDraw = true;
            color = defaultGridColor;
            thickness = 1f;
            lastBounds = RectangleF.Empty;
            highlightedVerticalsXPosition = new float[0];
            highlightedHorizonsYPosition = new float[0];
        }

        /// <see cref="RenderableObject.Dispose()"/>
        override public void Dispose()
        {
            base.Dispose();
        }

        #region 公用方法

        /// <see cref="RenderableObject.Reset()"/>
        override public void Reset()
        {   
            // Same values as the constructor, so a reset grid draws nothing until ticks are set
            // again.
            xTicks = new double[0];
            yTicks = new double[0];
            visible = true;
            gridDraw = true;
            color = defaultGridColor;
            thickness = 1f;
            lastBounds = RectangleF.Empty;
            highlightedVerticalsXPosition = new float[0];
            highlightedHorizonsYPosition = new float[0];
        }

        /// <summary>
        /// 把指定的 RenderableGrid 物件的屬性設定成此物件屬性相同。
        /// </summary>
        /// <param name="org">源 RenderableGrid 物件。</param>
        public void Imitate(RenderableGrid org)
        {
            Throw.ForNull(org);

            base.Imitate(org);
            // Arrays are cloned so later changes to either grid's ticks or highlights do not reach
            // the other.
            xTicks = (double[])org.xTicks.Clone();
            yTicks = (double[])org.yTicks.Clone();
            visible = org.visible;
            gridDraw = org.gridDraw;
            color = org.color;
            style = org.style;
            thickness = org.thickness;
            lastBounds = org.lastBounds;
            highlightedVerticalsXPosition = (float[])org.highlightedVerticalsXPosition.Clone();
            highlightedHorizonsYPosition = (float[])org.highlightedHorizonsYPosition.Clone();
        }

        #endregion

        #region IRender 介面實作

        void IRender.AssignRenderingStack(RenderingStack stack)
        {
            AssignRenderingStack(stack);
        }

        void IRender.RemoveRenderingStack()
        {
            RemoveRenderingStack();
        }

        // 繪出網格。
        // 參數。
        // g：Graphics 物件。
        // argBounds：在 Renderer 物件中，未加 Padding 區域的的絕對座標。（以像素為單位）
        void IRender.Render(Graphics g, RectangleF argBounds)
        {
            Throw.ForNull(g);

            // An invisible grid returns before any pen or path is created; argBounds is passed on
            // as the rectangle that tick positions are compared with.
            if (!visible)
            {
                return;
            }

            Render(g, argBounds);
        }

        /// <summary>
        /// 重新渲染並繪出整個物件。
        /// </summary>
        /// <param name="g">Graphics 物件。</param>
        /// <remarks>主渲染程序不會使用這個方法繪出 RenderableGrid 物件。主渲染程序在繪出 RenderableGrid 物件時，呼叫的是 IRender 介面
        ///  的 <see cref="IRender.Render"/> 方法。</remarks>
        public override void RenderAll(Graphics g)
        {
            Throw.ForNull(g);

            if (!visible)
            {
                return;
            }

            // Uses the whole RenderRatio as the drawn rectangle, so every tick inside the area is
            // a candidate.
            Render(g, drawArea.RenderRatio);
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
            
        }

        #endregion

        /// <summary>
        /// 設定高亮垂直座標。
        /// </summary>
        public void SetHighlightedVerticalsXPosition(float[] xPosition)
        {
            // Clones the input so the caller can reuse its array; passing null clears all
            // highlighted verticals.
            highlightedVerticalsXPosition = xPosition != null ? (float[])xPosition.Clone() : new float[0];
        }

        /// <summary>
        /// 設定高亮水平座標。
        /// </summary>
        public void SetHighlightedHorizonsYPosition(float[] yPosition)
        {
            highlightedHorizonsYPosition = yPosition != null ? (float[])yPosition.Clone() : new float[0];
        }

        // 要求 Renderer 物件重繪這個物件區域。
        internal override void ApplyChanges()
        {
            // GetBounds returns the whole RenderRatio, so each call erases and repaints the entire
            // grid area, whatever setting changed.
            RectangleF bounds = GetBounds();
            OnErased(lastBounds);
            OnRedraw(bounds);
            lastBounds = bounds;
        }

        private void Render(Graphics g, RectangleF drawRect)
        {
            // Two passes share one path: the normal grid with the configured pen, then, after
            // Reset, the highlights with the fixed-width pen. AddRenderingGridToPath applies the
            // transform itself and the highlight adders do not, which is why ApplyToGraphicsPath
            // appears only in the second pass.
            using (GraphicsPath gp = new GraphicsPath())
            {
                using (Pen pen = new Pen(this.color, this.thickness))
                {
                    pen.DashStyle = this.style;
                    this.AddRenderingGridToPath(gp, drawRect);
                    g.DrawPath(pen, gp);
                }

                // Clears the first pass's already transformed figures so they are not drawn again
                // with the highlight pen.
                gp.Reset();

                using (Pen pen = new Pen(this.color, highlightedBarThickness))
                {
                    // Highlighted verticals are added only when at least one x tick exists, and
                    // highlighted horizontals only when at least one y tick exists.
                    if (this.xTicks.Length > 0)
                    {
                        this.AddHighlightedVerticalsToPath(gp, drawRect);
                    }
                    if (this.yTicks.Length > 0)
                    {
                        this.AddHighlightedHorizonsToPath(gp, drawRect);
                    }
                    this.transform.ApplyToGraphicsPath(gp);
                    g.DrawPath(pen, gp);
                }
            }
        }

        private RectangleF GetRectangle(float x1, float y1, float x2, float y2)
        {
            return new RectangleF(
                x1 <= x2 ? x1 : x2,
                y1 <= y2 ? y1 - 1.0f / -this.transform.ScaleY : y2 - 1.0f / -this.transform.ScaleY,
                Math.Abs(x1 - x2) + 1.0f / this.transform.ScaleX,
                Math.Abs(y1 - y2) + 2.0f / -this.transform.ScaleY);
        }

        private void AddRenderingGridToPath(GraphicsPath gp, RectangleF drawRect)
        {
            
            // Nothing is added when the drawn rectangle lies wholly outside RenderRatio; the path
            // then stays empty and no transform is applied.
            if (drawRect.Left > drawArea.RenderRatio.Right || drawRect.Right < drawArea.RenderRatio.Left
               || drawRect.Top > drawArea.RenderRatio.Bottom || drawRect.Bottom < drawArea.RenderRatio.Top)
            {
                return;
            }

            float scaleX = transform.ScaleX;
            float scaleY = transform.ScaleY;

            for (int i = 0; i < xTicks.Length; i++)
            {
                // The accepted range is widened by 1/scaleX on each side: with ScaleX = 500 and
                // drawRect spanning 0.2 to 0.6, ticks from 0.198 to 0.602 are kept.
                if (xTicks[i] < drawRect.Left - 1.0f / scaleX
                    || xTicks[i] > drawRect.Right + 1.0f / scaleX)
                {
                    continue;
                }

                PointF[] points = new PointF[2];

                if (gridDraw)
                {
                    // Full line clipped vertically to the overlap of drawRect and RenderRatio.
                    points[0] = new PointF((float)xTicks[i], Math.Max(drawRect.Top, drawArea.RenderRatio.Top));
                    points[1] = new PointF((float)xTicks[i], Math.Min(drawRect.Bottom, drawArea.RenderRatio.Bottom));
                }
                else
                {
                    // Stub 0.02 high starting at the top of the render area, regardless of
                    // drawRect.
                    points[0] = new PointF((float)xTicks[i], drawArea.RenderRatio.Top);
                    points[1] = new PointF((float)xTicks[i], drawArea.RenderRatio.Top + 0.02f);
                }

                gp.AddLine(points[0], points[1]);
                // Starting a new figure keeps the next AddLine from being joined to this segment.
                gp.StartFigure();
            }

            for (int i = 0; i < yTicks.Length; i++)
            {
                // ScaleY is negated so that a negative Y scale gives a positive margin, mirroring
                // the X test.
                if (yTicks[i] < drawRect.Top - 1.0f / -scaleY
                    || yTicks[i] > drawRect.Bottom + 1.0f / -scaleY)
                {
                    continue;
                }

                PointF[] points = new PointF[2];

                if (gridDraw)
                {
                    points[0] = new PointF(Math.Max(drawRect.Left, drawArea.RenderRatio.Left), (float)yTicks[i]);
                    points[1] = new PointF(Math.Min(drawRect.Right, drawArea.RenderRatio.Right), (float)yTicks[i]);
                }
                else
                {
                    // Stub 0.02 wide at the left edge of the render area.
                    points[0] = new PointF(drawArea.RenderRatio.Left, (float)yTicks[i]);
                    points[1] = new PointF(drawArea.RenderRatio.Left + 0.02f, (float)yTicks[i]);
                }

                gp.AddLine(points[0], points[1]);
                gp.StartFigure();
            }

            // Converts every grid segment in one call after both loops have filled the path.
            transform.ApplyToGraphicsPath(gp);
        }

        private GraphicsPath AddHighlightedVerticalsToPath(GraphicsPath gp, RectangleF drawRect)
        {
            foreach (float xPosition in this.highlightedVerticalsXPosition)
            {
                float x = (float)xPosition;
                // Unlike ticks, highlights get no scale margin and must lie inside drawRect, edges
                // included.
                if (x >= drawRect.Left && x <= drawRect.Right)
                {
                    gp.AddLine(x, Math.Max(drawRect.Top, drawArea.RenderRatio.Top), x, Math.Min(drawRect.Bottom, drawArea.RenderRatio.Bottom));
                    gp.StartFigure();
                }
            }

            return gp;
        }

        private GraphicsPath AddHighlightedHorizonsToPath(GraphicsPath gp, RectangleF drawRect)
        {
            foreach (float yPosition in this.highlightedHorizonsYPosition)
            {
                float y = (float)yPosition;
                if (y >= drawRect.Top && y <= drawRect.Bottom)
                {
                    gp.AddLine(Math.Max(drawRect.Left, drawArea.RenderRatio.Left), y, Math.Min(drawRect.Right, drawArea.RenderRatio.Right), y);
                    gp.StartFigure();
                }
            }

            return gp;
        }

        /// <summary>
        /// 設定要使用的 x-網格線陣列。
        /// </summary>
        /// <param name="ticks">x-網格線陣列。</param>
        public void SetXTicks(double[] ticks)
        {
            // Null is rejected; a copy is stored, so later edits to the caller's array have no
            // effect until SetXTicks is called again.
            Throw.ForNull(ticks);
                        
            xTicks = (double[])ticks.Clone();
        }

        /// <summary>
        /// 設定要使用的 y-網格線陣列。
        /// </summary>
        /// <param name="ticks">y-網格線陣列。</param>
        public void SetYTicks(double[] ticks)
        {
            Throw.ForNull(ticks);

            yTicks = (double[])ticks.Clone();
        }

        /// <summary>
        /// 設定網格線是否要畫格線
        /// </summary>
        /// <param name="value">true / false</param>
        public void SetGridDraw(bool value)
        {
            gridDraw = value;
        }

        /// <summary>
        /// 設定網格線的粗細。
        /// </summary>
        /// <param name="value">網格線粗細。</param>
        /// <remarks>若值小於 0.1f，會自動設定為 0.1f。</remarks>
        public void SetThickness(float value)
        {
            thickness = Math.Max(value, 0.1f);
        }

        /// <summary>
        /// 設定網格線顏色。
        /// </summary>
        /// <param name="value">顏色。</param>
        public void SetColor(Color value)
        {
            color = value;
        }

        /// <summary>
        /// 設定網格線虛線圖樣。
        /// </summary>
        /// <param name="value">虛線圖樣。</param>
        public void SetStyle(DashStyle value)
        {
            style = value;
        }

        // 計算物件主渲染程序的絕對座標（以像素為單位）。
        // 傳回值：RectangleF。物件的絕對座標。
        private RectangleF GetBounds()
        {  //回傳Renderable Ratio 是拿來Erase old figure, XTick Ratio會造成下方文字留下黑印
            return drawArea.RenderRatio;
        }

        // 判斷是否與指定的矩形重疊。
        bool IRender.IntersectsWith(RectangleF rect)
        {
            // An invisible grid never reports an overlap.
            if (!visible)
            {
                return false;
            }

            return GetBounds().IntersectsWith(rect);
        }

        #region IRender Members


        /// <summary>
        /// The grid ignores mouse input and never sets cancel, leaving the event to other objects.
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

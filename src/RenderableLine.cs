/*
 * Draws a straight segment between a start and an end point, tracks whether the mouse hovers near
 * it, and raises Click when it is pressed while hovered. Each change to an end point rebuilds two
 * things. UpdateFigure rebuilds the stored path and a chain of small boxes along the segment used
 * as repaint bounds. UpdateBounds rebuilds two offset linear functions on either side of the
 * segment used for hit testing. Rendering clones the path, transforms it and draws it with a pen
 * whose color follows the active flag. The static Empty instance has its empty flag set, which
 * turns most setters, rendering and mouse handling into no-ops.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;
using System.Collections;
using DashStyle = System.Drawing.Drawing2D.DashStyle;


namespace Agilent.BELDEREX.Analysis.Operation
{
    /// <summary>
    /// 表示直線的類別。
    /// </summary>
    public class RenderableLine : RenderableObject, IRender, IDisposable
    {
        #region 前置宣告

        /// <summary>
        /// Half-width of the hover buffer and the minimum half-size of each repaint box, in the
        /// same units as the line's points.
        /// </summary>
        private const float NormalizedBoundsWidth = 0.02f;

        /// <summary>
        /// Shared sentinel with its empty flag set; most setters, rendering and ApplyChanges ignore
        /// it.
        /// </summary>
        public static readonly RenderableLine Empty;

        private PointF startPoint;
        private PointF endPoint;
        private Pen pen;
        private bool active;
        private Color activeColor;
        private Color inactiveColor;
        private DashStyle style;
        private bool mouseHovering;
        /// <summary>
        /// Untransformed segment; protected so a subclass can compute its own bounds from it.
        /// </summary>
        protected GraphicsPath path;
        /// <summary>
        /// Repaint boxes along the segment, rebuilt by UpdateFigure; empty for a zero-length line.
        /// </summary>
        private RectangleF[] sawtoothBounds;
        private RectangleF[] lastBounds;
        private PointF lastMousePoint;

        /// <summary>
        /// Offset functions on either side of the segment, rebuilt by UpdateBounds whenever the end
        /// points change; the hit tests compare the signs of their evaluations.
        /// </summary>
        private LinearFunction supraBounds;
        private LinearFunction infraBounds;

        private event MouseMoveOffsetHandler moved;
        private event MouseClickHandler click;

        private bool empty;

        static RenderableLine()
        {
            // The empty flag is set only after the constructor has run, so Empty still builds its
            // figure once during construction.
            Empty = new RenderableLine();
            Empty.empty = true;
        }

        #endregion

        #region 初始化

        /// <summary>
        /// 初始化 RenderableLine 類別的新執行個體。
        /// </summary>
        /// <remarks>重新設定為預設值。</remarks>
        public RenderableLine() : base(RenderingArea.InsideGraph) 
        {
            // Both points start equal, so the initial line has zero length: GetSawtoothBounds
            // returns no boxes and the point hit test returns false.
            this.startPoint = new PointF(0.5f, 0.5f);
            this.endPoint = new PointF(0.5f, 0.5f);
            this.active = false;
            this.activeColor = Color.LawnGreen;
            this.inactiveColor = Color.Green;
            this.pen = new Pen(this.inactiveColor);
            this.pen.Width = 1.0f;
            this.pen.DashStyle = DashStyle.Solid;
            this.mouseHovering = false;
            this.path = new GraphicsPath();
            this.sawtoothBounds = new RectangleF[0];
            this.lastBounds = new RectangleF[0];
            this.lastMousePoint = PointF.Empty;

            LinearFunction function = new LinearFunction(this.startPoint, this.endPoint);
            this.supraBounds = function.CreateParallel(NormalizedBoundsWidth);
            this.infraBounds = function.CreateParallel(- NormalizedBoundsWidth);

            // Both events start with a Fallback handler, so OnMoved and OnClick can invoke them
            // without a null check.
            this.moved = new MouseMoveOffsetHandler(RenderableObject.Fallback);
            this.click = new MouseClickHandler(RenderableObject.Fallback);

            this.UpdateFigure();
        }

        /// <summary>
        /// Releases the pen and path and nulls the fields, so a second Dispose skips them.
        /// </summary>
        public override void Dispose()
        {
            if (pen != null)
            {
                pen.Dispose();
                pen = null;
            }
            if (path != null)
            {
                path.Dispose();
                path = null;
            }

            base.Dispose();
        }
        #endregion

        #region 公用方法

        /// <see cref="RenderableObject.Reset()"/>
        override public void Reset()
        {
            // Unlike the constructor, Reset leaves the line invisible and empties the path instead
            // of rebuilding it; UpdateBounds then recomputes the hover functions for the centre
            // points.
            this.startPoint = new PointF(0.5f, 0.5f);
            this.endPoint = new PointF(0.5f, 0.5f);
            this.active = false;
            this.visible = false;
            this.activeColor = Color.LawnGreen;
            this.inactiveColor = Color.Green;
            this.pen = new Pen(this.inactiveColor);
            this.pen.Width = 1.0f;
            this.pen.DashStyle = DashStyle.Solid;
            this.mouseHovering = false;
            this.path.Reset();
            this.sawtoothBounds = new RectangleF[0];
            this.lastBounds = new RectangleF[0];
            this.lastMousePoint = PointF.Empty;

            this.UpdateBounds();
        }

        /// <summary>
        /// 把指定的 RenderableLine 物件的屬性設定成此物件屬性相同。
        /// </summary>
        /// <param name="org">源 RenderableLine 物件。</param>
        public void Imitate(RenderableLine org)
        {
            Throw.ForNull(org);

            base.Imitate(org);
            this.startPoint = org.startPoint;
            this.endPoint = org.endPoint;
            this.active = org.active;
            this.activeColor = org.activeColor;
            this.inactiveColor = org.inactiveColor;
            // Only pen settings are copied, so this line keeps its own Pen instance; the custom
            // dash pattern is cloned only when the source pen uses DashStyle.Custom.
            this.pen.Width = org.pen.Width;
            this.pen.Color = org.pen.Color;
            this.pen.DashStyle = org.pen.DashStyle;
            this.style = org.style;
            if (this.pen.DashStyle.Equals(DashStyle.Custom))
            {
                this.pen.DashPattern = (float[])org.pen.DashPattern.Clone();
            }
            this.mouseHovering = false;
            // The path is cloned, but the two bounds arrays are shared by reference with the
            // source.
            this.path = (GraphicsPath)org.path.Clone();
            this.sawtoothBounds = org.sawtoothBounds;
            this.lastBounds = org.lastBounds;
            this.lastMousePoint = PointF.Empty;

            // Recomputes the hover functions from the copied points, since supraBounds and
            // infraBounds are not copied.
            this.UpdateBounds();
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

        /// <summary>
        /// 繪出 Path 的圖形。
        /// </summary>
        /// <param name="g">Graphics 物件。</param>
        /// <param name="argBounds">在 Renderer 物件中，未加 Padding 區域的的絕對座標。（以像素為單位）</param>
        /// <remarks>這個方法通常是由主渲染程序來呼叫的。</remarks>
        public void Render(Graphics g, RectangleF argBounds)
        {      
            // argBounds is ignored; the whole line is drawn every time.
            RenderAll(g);
        }

        /// <summary>
        /// 重新渲染並繪出整個物件。
        /// </summary>
        /// <param name="g">Graphics 物件。</param>
        /// <remarks>主渲染程序不會使用這個方法繪出 RenderableLine 物件。主渲染程序在繪出 RenderableLine 物
        /// 件時，呼叫的是 IRender 介面的 <see cref="IRender.Render"/> 方法。</remarks>
        public override void RenderAll(Graphics g)
        {
            Throw.ForNull(g);

            if (!empty && this.visible)
            {
                // Working on a clone keeps the stored path in its original units; only the copy is
                // transformed, and it is disposed after drawing.
                GraphicsPath gp = (GraphicsPath)this.path.Clone();

                this.pen.Color = this.active ? this.activeColor : this.inactiveColor;
                // The style field, not the pen's current DashStyle, decides between solid and
                // custom dashing; SetDashStyle only prepares the pattern.
                this.pen.DashStyle = this.style;
                transform.ApplyToGraphicsPath(gp);

                g.DrawPath(this.pen, gp);
                gp.Dispose();
            }
        }

        /// <summary>
        /// Mouse Moving 事件處理常式。
        /// </summary>
        /// <param name="point">鼠標的位置。</param>
        /// <param name="cancel">為 true 表示 active shape 已經被其它物件處理了。</param>
        /// <remarks>物件在這個事件裡把 MouseHovering 屬性設定為適當的狀態，如果已經有其它的物件把 MouseHovering 
        /// 屬性設定為 true 了，那麼其它物件把 MouseHovering 屬性設定為 true 以後，必須馬上把 cancel 參數設
        /// 定為 true。</remarks>
        void IRender.HandleMouseMoving(PointF point, System.Windows.Forms.MouseEventArgs e, ref bool cancel)
        {
            if (!empty && this.visible)
            {
                // Another object has already claimed the hover, so this line drops its own hover
                // state instead of testing the point.
                if (cancel)
                {
                    this.mouseHovering = false;
                    return;
                }

                // Hover state is updated but cancel is not set, so objects later in the order
                // still run their own hover test.
                this.mouseHovering = this.IntersectsWith(point);

                this.lastMousePoint = point;
            }
        }

        void IRender.HandleMouseDown(PointF argPoint, System.Windows.Forms.MouseEventArgs e, ref bool cancel)
        {
            // A click is raised only when the last HandleMouseMoving found the mouse over the
            // line; setting cancel stops later objects from handling the same press.
            if (!empty && this.visible && this.mouseHovering && !cancel)
            {
                this.OnClick();

                cancel = true;
            }
        }

        void IRender.HandleMouseUp(PointF argPoint, System.Windows.Forms.MouseEventArgs e, ref bool cancel)
        {
           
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

        #region 內部方法：Internal

        // 要求 Renderer 物件重繪這個物件區域。
        internal override void ApplyChanges()
        {
            if (!empty)
            {
                // The previous boxes are erased before the new ones are requested, so a moved line
                // leaves no trail; lastBounds then holds the boxes to erase on the next call.
                RectangleF[] bounds = GetBounds();
                OnErased(lastBounds);
                OnRedraw(bounds);
                lastBounds = bounds;
            }
        }
        #endregion

        #region 屬性定義
        /// <summary>
        /// 設定 Path 的起始點。
        /// </summary>
        /// <param name="point">起始座標點。</param>
        public void SetStartPoint(PointF point)
        {
            if (empty)
            {
                return;
            }

            // Both rebuilds are needed: UpdateFigure refreshes the drawn path and repaint boxes,
            // and UpdateBounds refreshes the hover functions. No repaint is requested here;
            // ApplyChanges does that.
            this.startPoint = point;
            this.UpdateFigure();
            this.UpdateBounds();
        }

        /// <summary>
        /// 設定 Path 的結尾點。
        /// </summary>
        /// <param name="point">結尾座標點。</param>
        public void SetEndPoint(PointF point)
        {
            if (empty)
            {
                return;
            }

            this.endPoint = point;
            this.UpdateFigure();
            this.UpdateBounds();
        }

        /// <summary>
        /// 設定線條粗細。
        /// </summary>
        /// <param name="thickness">線條粗細。</param>
        /// <remarks>若值小於 0.1f，會自動設定為 0.1f。</remarks>
        public void SetThickness(float thickness)
        {
            if (!empty)
            {
                // Width is clamped, so SetThickness(0f) draws with a width of 0.1f.
                this.pen.Width = Math.Max(thickness, 0.1f);
            }
        }

        /// <summary>
        /// 設定線條虛線圖樣。
        /// </summary>
        /// <param name="dashStyle">虛線圖樣。</param>
        /// <remarks>column 對線（感覺是連在一起）</remarks>
        public void SetDashStyle(Agilent.BELDEREX.Analysis.Methods.ServiceInterface.DashStyle dashStyle)
        {
            // A null style, or a call on the Empty instance, leaves the pen unchanged.
            if (!empty  && dashStyle != null)
            {
                if (dashStyle.Equals(Agilent.BELDEREX.Analysis.Methods.ServiceInterface.DashStyle.Solid))
                {
                    this.pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
                    this.style = System.Drawing.Drawing2D.DashStyle.Solid;
                    
                }                
                else
                {
                    // Every non-solid value switches the style to Custom. GDI+ scales dash pattern
                    // entries by the pen width, so { 4, 3 } on a 2-wide pen draws 8 on and 6 off.
                    // A value matching none of the four patterns keeps whatever pattern the pen
                    // already had.
                    this.style = System.Drawing.Drawing2D.DashStyle.Custom;
                    if (dashStyle.Equals(Agilent.BELDEREX.Analysis.Methods.ServiceInterface.DashStyle.FineDash))
                    {
                        this.pen.DashPattern = new float[] { 4, 3 };
                    }
                    if (dashStyle.Equals(Agilent.BELDEREX.Analysis.Methods.ServiceInterface.DashStyle.Dash))
                    {
                        this.pen.DashPattern = new float[] { 8, 6 };
                    }
                    if (dashStyle.Equals(Agilent.BELDEREX.Analysis.Methods.ServiceInterface.DashStyle.FineDashDot))
                    {
                        this.pen.DashPattern = new float[] { 11, 3, 4, 3 };
                    }
                    if (dashStyle.Equals(Agilent.BELDEREX.Analysis.Methods.ServiceInterface.DashStyle.DashDot))
                    {
                        this.pen.DashPattern = new float[] { 22, 5, 6, 5 };
                    }
                }

            }
        }

        /// <summary>
        /// 取得或設定線條是否是啟動狀態。
        /// </summary>
        public bool Active
        {
            get
            {
                return this.active;
            }
            set
            {
                // The flag only chooses activeColor or inactiveColor at the next render; no
                // repaint is requested.
                if (!empty)
                {
                    this.active = value;
                }
            }
        }

        /// <summary>
        /// 設定線條顏色。
        /// </summary>
        /// <param name="color">顏色。</param>
        public void SetColor(Color color)
        {
            if (!empty)
            {
                // Sets the color used while the line is not active.
                this.inactiveColor = color;
            }
        }

        /// <summary>
        /// 設定線條啟動顏色。
        /// </summary>
        /// <param name="color">顏色。</param>
        public void SetActiveColor(Color color)
        {
            if (!empty)
            {
                this.activeColor = color;
            }
        }

        /// <summary>
        /// 設定線條虛線圖樣。
        /// </summary>
        /// <param name="value">虛線圖樣。</param>
        public void SetStyle(DashStyle value)
        {
            // Takes effect at the next render, where it replaces the pen's DashStyle.
            this.style = value;
        }
        #endregion
       
        #region 內部 Method

        // 計算鼠標是否停留在 Path 上。
        // 鼠標在 Path 的外圍有 0.02f * 2 寬度的停留緩衝區。
        // 如果 startPoint.X == endPoint.X && startPoint.Y == endPoint.Y，即 Path 長度為零的情況，回
        // 傳值一定是 False。

        // 判斷是否與指定的矩形重疊。
        bool IRender.IntersectsWith(RectangleF rect)
        {
            // Invisible lines never report an overlap; the private overload performs the geometric
            // test.
            return this.visible && this.IntersectsWith(rect);
        }

        private bool IntersectsWith(RectangleF rect)
        {
            PointF[] vertexs = new PointF[]{
                new PointF(rect.Left, rect.Top),
                new PointF(rect.Right, rect.Top),
                new PointF(rect.Left, rect.Bottom),
                new PointF(rect.Right, rect.Bottom)
            };
            
            // The first corner is tested alone: a non-positive product of the two evaluations
            // counts as a hit.
            float b = infraBounds.Evaluate(vertexs[0]);
            float s = supraBounds.Evaluate(vertexs[0]);
            if (b * s <= 0.0f)
            {
                return true;
            }
            // Each other corner hits on the same product test, or when its infraBounds value and
            // the first corner's have opposite signs or either is zero.
            for (int i = 1; i < vertexs.Length; i++)
            {
                float bi = infraBounds.Evaluate(vertexs[i]);
                float si = supraBounds.Evaluate(vertexs[i]);
                if (bi * si <= 0.0f || b * bi <= 0.0f)
                {
                    return true;
                }
            }
            return false;
        }

        /// <see cref="IRender.IntersectsWith(RectangleF)"/>
        private bool IntersectsWith(PointF point)
        {
            if (startPoint == endPoint)
            {
                return false;
            }

            // True when the two evaluations have opposite signs or either is zero.
            return supraBounds.Evaluate(point) * infraBounds.Evaluate(point) <= 0.0f;
        }

        // 依照起始點與終點重建 Path 及節點 Bounds。
        private void UpdateFigure()
        {
            if (!empty)
            {
                // After each rebuild the path holds exactly one figure, the current segment.
                this.path.Reset();
                this.path.AddLine(this.startPoint, this.endPoint);
                this.path.StartFigure();
                this.sawtoothBounds = this.GetSawtoothBounds();
            }
        }

        // 當線條的起始點與／或終點改變的時候會執行這個方法。
        private void UpdateBounds()
        {
            LinearFunction function = new LinearFunction(this.startPoint, this.endPoint);
            this.supraBounds = function.CreateParallel(NormalizedBoundsWidth);
            this.infraBounds = function.CreateParallel(- NormalizedBoundsWidth);
        }
     
        #endregion

        #region 虛擬的 Method

        /// <summary>
        /// 取得要重繪的區域。
        /// </summary>
        /// <returns>重繪區域陣列。</returns>
        protected virtual RectangleF[] GetBounds()
        {
            // Returns the stored array itself, which ApplyChanges keeps as lastBounds;
            // RenderableLegendLine overrides this with a single inflated path box.
            return this.sawtoothBounds;
        }

        /// <summary>
        /// 取得線條節點的 Bounds。
        /// </summary>
        /// <returns RectangleF[]>節點 Bounds 陣列。</returns>
        private RectangleF[] GetSawtoothBounds()
        {
            return GetSawtoothBounds(this.startPoint, this.endPoint, NormalizedBoundsWidth);
        }

        #endregion

        #region 靜態方法 Static Method
        /// <summary>
        /// 取得線條節點的 Bounds。
        /// </summary>
        public static RectangleF[] GetSawtoothBounds(PointF point1, PointF point2, float normalizedBoundsWidth)
        {
            float x0 = point1.X;
            float y0 = point1.Y;
            // Steps are a fiftieth of each span: from (0,0) to (1,0), dx is 0.02 and dy is 0. A
            // span too small to survive rounding gives a step of 0.
            float dx = GetSuitableSawtoothDelta(point1.X, point2.X);
            float dy = GetSuitableSawtoothDelta(point1.Y, point2.Y);
            // Each box's half-size equals the step but never falls below normalizedBoundsWidth, so
            // neighbouring boxes overlap along the segment; with dx 0.02, dy 0 and width 0.02,
            // every box is 0.04 by 0.04.
            float boundsWidthPos = Math.Max(Math.Abs(dx), normalizedBoundsWidth);
            float boundsWidthVertical = Math.Max(Math.Abs(dy), normalizedBoundsWidth);

            // With both steps zero the walk could never advance, so a zero-length or tiny segment
            // gets no boxes.
            if (dx == 0.0f && dy == 0.0f)
            {
                return new RectangleF[] { };
            }

            // A zero step makes a comparer return false; the loop uses the X comparer whenever dx
            // is non-zero and falls back to Y for vertical segments.
            Func<float, float, bool> compDx = (p, d) => d > 0.0f ? p <= point2.X : (d < 0.0f ? p >= point2.X : false);
            Func<float, float, bool> compDy = (n, d) => d > 0.0f ? n <= point2.Y : (d < 0.0f ? n >= point2.Y : false);

            ArrayList bs = new ArrayList();

            // For the (0,0) to (1,0) example the loop adds boxes centred at x = 0, 0.02, 0.04 and
            // so on while x stays at or below 1, about fifty-one in all; accumulated float error
            // can change the count by one.
            while (dx != 0.0f ? compDx(x0, dx) : compDy(y0, dy))
            {
                bs.Add(new RectangleF(
                    (float)(x0 - boundsWidthPos),
                    (float)(y0 - boundsWidthVertical),
                    (float)(boundsWidthPos * 2),
                    (float)(boundsWidthVertical * 2))
                    );

                x0 += dx;
                y0 += dy;
            }

            // One more box at the position after the last step, within one step past point2, so
            // its half-size still covers the end point.
            bs.Add(new RectangleF(
                (float)(x0 - boundsWidthPos),
                (float)(y0 - boundsWidthVertical),
                (float)(boundsWidthPos * 2),
                (float)(boundsWidthVertical * 2)));

            return (RectangleF[])bs.ToArray(typeof(RectangleF));
        }

        /// <summary>
        /// Returns a fiftieth of the span unless stepping that far beyond the start or the end
        /// leaves the value unchanged at five decimals. For start 0 and end 0.0001 the step
        /// 0.000002 rounds away, so 0 is returned; for start 0 and end 1 the step 0.02 is kept.
        /// </summary>
        private static float GetSuitableSawtoothDelta(double start, double end)
        {
            const int DeltaToPrecision = 50;
            const int Precision = 5;

            double delta;
            double start_raw = Math.Round(start, Precision);
            double end_raw = Math.Round(end, Precision);

            delta = (end - start) / DeltaToPrecision;
            bool equalStart = Math.Round(start - delta, Precision) == start_raw;
            bool equalEnd = Math.Round(end + delta, Precision) == end_raw;
            if (equalStart || equalEnd)
            {
                return 0.0f;
            }

            return (float)delta;
        }
        #endregion

        #region 事件定義

        /// <summary>
        /// Subscribers are added on top of the Fallback handler set in the constructor.
        /// </summary>
        internal event MouseMoveOffsetHandler Moved
        {
            add
            {
                this.moved += value;
            }
            remove
            {
                this.moved -= value;
            }
        }

        private void OnMoved(float offsetX, float offsetY)
        {
            this.moved(offsetX, offsetY);
        }



        internal event MouseClickHandler Click
        {
            add
            {
                this.click += value;
            }
            remove
            {
                this.click -= value;
            }
        }

        private void OnClick()
        {
            // Invoked from HandleMouseDown; runs the Fallback handler plus any subscribers added
            // through Click.
            this.click();
        }

        #endregion
    }

}

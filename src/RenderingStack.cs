/*
 * Keeps an ordered list of render objects for one GraphCanvas, draws them into an off-screen
 * bitmap and copies that bitmap onto the canvas. Attaching a canvas pulls in its stacked renders,
 * follows plot renders as they are added or removed, hooks the canvas events and builds two
 * transforms: the unit square to canvas pixels, and the graph's unit area to pixels with Y
 * flipped. Mouse handlers map pixels back through these transforms and either raise axis events or
 * pass the point to the renders. While IsFlipLimited is set, redraw requests only set drawRequest,
 * and the handler draws once at its end. A mutex serializes back-buffer drawing, and updates from
 * other threads are posted to the canvas's thread.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Threading;
using System.Windows.Forms;

using System.Collections.Generic;
using System.Linq;
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;
using SetupInfo = Agilent.BELDEREX.DataModels.SetupInfo;

namespace Agilent.BELDEREX.Analysis.Operation {
    /// <summary>
    /// 指定したコントロールに対する各種描画オブジェクトの登録・削除・描画更新を制御するクラス。
    /// </summary>
    public class RenderingStack : IDisposable {
        /// <summary>全ての描画オブジェクトのリスト。</summary>
        private ArrayList renders;
        /// <summary>描画対象のキャンバスコントロール。</summary>
        private GraphCanvas canvas;
        /// <summary>グラフの見えている範囲に関する情報提供オブジェクト。</summary>
        private IDrawAreaInformer drawArea;
        /// <summary>キャンバス座標への変換を行うトランスフォームオブジェクト。</summary>
        private Transform canvasTransform;
        /// <summary>グラフ座標への変換を行うトランスフォームオブジェクト。</summary>
        private Transform graphTransform;

        /// <summary>左軸クリックイベント。</summary>
        private event EventHandler leftAxisClick = Fallback;
        /// <summary>右軸クリックイベント。</summary>
        private event EventHandler rightAxisClick = Fallback;
        /// <summary>左軸ダブルクリックイベント</summary>
        private event EventHandler leftAxisDoubleClick = Fallback;
        /// <summary>右軸ダブルクリックイベント</summary>
        private event EventHandler rightAxisDoubleClick = Fallback;
        /// <summary>x軸ダブルクリックイベント</summary>
        private event EventHandler xAxisDoubleClick = Fallback;

        /// <summary>グラフ内部への描画処理を直列化するためのMutex。</summary>
        private Mutex renderMutex;
        /// <summary>1 while an update from another thread waits on the canvas's thread.</summary>
        private int updatePosted;

        /// <summary>Var2ラベル表示グループリスト。</summary>
        private List<RenderableTextGroup> var2TextGroups = new List<RenderableTextGroup>();

        /// <summary>バックバッファ描画Bitmapオブジェクト(GDI方式限定)。</summary>
        private Bitmap backBuffer;

        /// <summary>自動移動の処理対象となるテキスト表示セット。</summary>
        private List<RenderableTextGroup> textSets;

        /// <summary>再描画が要求されているか。</summary>
        private bool drawRequest;

        /// <summary>軸クリック時に何もしないイベント。</summary>
        private static void Fallback(object sender, EventArgs e) {}

        /// <summary>描画処理を非同期することを抑止します。</summary>
        public bool IsFlipLimited { get; set; }

        /// <summary>初期化する。</summary>
        public RenderingStack() {
            // Starts detached: drawArea is the empty informer, and both transforms are only filled
            // in by UpdateTransform once a canvas is attached.
            renders = new ArrayList();
            canvas = null;
            renderMutex = new Mutex();
            this.drawArea = DrawAreaInformers.Empty;
            canvasTransform = new Transform();
            graphTransform = new Transform();
        }
        /// <summary>初期化時に描画対象のキャンバスを指定して初期化する。</summary>
        /// <param name="canvas">描画対象。</param>
        public static RenderingStack Create(GraphCanvas canvas) {
            // The null check runs before construction, so Create never returns a stack without a
            // canvas.
            Throw.ForNull(canvas);
            RenderingStack me = new RenderingStack();
            me.AssignCanvasImpl(canvas);
            return me;
        }

        /// <summary>環境を解放する。</summary>
        public virtual void Dispose() {
            // Detaching comes first, so the canvas events no longer reach this object by the time
            // the transforms and the mutex are released.
            RemoveCanvasImpl();
            canvasTransform.Dispose();
            graphTransform.Dispose();
            renderMutex.Close();
            var2TextGroups.Clear();
            // Dropping the highlight delegates releases the callers' code that they reference.
            SetCursorHighlight = null;
            SetMarkerHighlight = null;

            if (backBuffer != null) {
                backBuffer.Dispose();
                backBuffer = null;
            }
        }

        /// <summary>描画を行うキャンバスを関連づける。</summary>
        /// <param name="canvas">描画を行うキャンバス。</param>
        public void AssignCanvas(GraphCanvas canvas) {
            AssignCanvasImpl(canvas);
        }
        /// <summary>描画を行うキャンバスを関連づける。</summary>
        /// <param name="canvas">描画を行うキャンバス。</param>
        private void AssignCanvasImpl(GraphCanvas canvas) {
            Throw.ForNull(canvas);

            // The canvas also serves as the draw-area informer, so GraphRatio and RenderRatio
            // follow the canvas's own layout.
            this.canvas = canvas;
            this.drawArea = canvas;
            // The back buffer matches the canvas's full pixel size. A zero width or height makes
            // the Bitmap constructor throw, so the canvas must already have a size.
            backBuffer = new Bitmap(canvas.Width, canvas.Height);

            // The stacked renders are appended in their given order. Plot renders arrive later
            // through RendersAdded and are inserted in front of lines, cursors and markers.
            GraphRenderSet graphRenders = canvas.Renders;
            AddRenders(graphRenders.StackedRenders);
            graphRenders.Plots.RendersAdded += Renders_PlotRendersAdded;
            graphRenders.Plots.RendersRemoved += Renders_PlotRendersRemoved;

            // UpdateTransform reads the canvas offsets and drawArea, so it must run after both
            // have been set above.
            AssignCanvasEvent(canvas);
            UpdateTransform();

            // The canvas's text groups become auto-move targets. This is also the point where
            // textSets is created, which AutoMove needs.
            AddAutoMoveTarget(graphRenders.GetRenderableTextSet());
        }

        /// <summary>描画を行うキャンバスとの関連付けを解除する。</summary>
        public void RemoveCanvas() {
            RemoveCanvasImpl();
        }
        /// <summary>描画を行うキャンバスとの関連付けを解除する。</summary>
        private void RemoveCanvasImpl() {
            // Runs only while a canvas is attached. Every render loses its back-reference and its
            // Erased/Redraw subscriptions before the plot and canvas events are unhooked.
            if (canvas != null) {
                GraphRenderSet graphRenders = canvas.Renders;
                RemoveAllRenders();
                graphRenders.Plots.RendersAdded -= Renders_PlotRendersAdded;
                graphRenders.Plots.RendersRemoved -= Renders_PlotRendersRemoved;
                RemoveCanvasEvent(canvas);
            }

            // After detaching, drawArea goes back to the empty informer and the back buffer is
            // released, so drawing needs a new AssignCanvas.
            this.drawArea = DrawAreaInformers.Empty;
            if (backBuffer != null) {
                backBuffer.Dispose();
            }
            backBuffer = null;
            this.canvas = null;
        }

        /// <summary>キャンバスのイベントに対して呼び出されるイベントハンドラを登録する。</summary>
        /// <param name="canvas">操作を行うキャンバス。</param>
        private void AssignCanvasEvent(GraphCanvas canvas) {
            // This list must match RemoveCanvasEvent one for one, so that detaching leaves no
            // handler attached to the canvas.
            canvas.Paint += Canvas_Paint;
            canvas.Resize += Canvas_Resize;
            canvas.MouseMove += Canvas_MouseMove;
            canvas.MouseDown += Canvas_MouseDown;
            canvas.MouseUp += Canvas_MouseUp;
            canvas.RefreshRequested += Canvas_RefreshRequested;
            canvas.ProportionChanged += Canvas_ProportionChanged;
            canvas.MouseDoubleClick += Canvas_MouseDoubleClick;
        }

        /// <summary>キャンバスのイベントに対して呼び出されるイベントハンドラの登録を解除する。</summary>
        /// <param name="canvas">操作を行うキャンバス。</param>
        private void RemoveCanvasEvent(GraphCanvas canvas) {
            canvas.Paint -= Canvas_Paint;
            canvas.Resize -= Canvas_Resize;
            canvas.MouseMove -= Canvas_MouseMove;
            canvas.MouseDown -= Canvas_MouseDown;
            canvas.MouseUp -= Canvas_MouseUp;
            canvas.RefreshRequested -= Canvas_RefreshRequested;
            canvas.ProportionChanged -= Canvas_ProportionChanged;
            canvas.MouseDoubleClick -= Canvas_MouseDoubleClick;
        }

        /// <summary>キャンバスに対する描画用のグラフィックスオブジェクトを生成する。</summary>
        /// <returns>キャンバスに描画を行うためのオブジェクト。</returns>
        private Graphics CreateCanvasGraphics() {
            // Returns null when detached, so callers must check canvas first, as ClearCanvasImpl
            // does.
            if (canvas != null) {
                Graphics result = canvas.CreateGraphics();

                SetGraphicsDrawMode(result);
                return result;
            } else {
                return null;
            }
        }

        /// <summary>対象となるキャンバスを返す。</summary>
        internal Control Canvas {
            get { return this.canvas; }
        }

        /// <summary>描画品質をハイスピードモードに設定する。</summary>
        private void SetGraphicsDrawMode(Graphics g) {
            Throw.ForNull(g);

            // Chooses speed over quality: no antialiasing and faster compositing for every canvas
            // Graphics made here.
            g.SmoothingMode = SmoothingMode.HighSpeed;
            g.CompositingQuality = CompositingQuality.HighSpeed;
        }

        /// <summary>描画オブジェクトの全てを再作成する。</summary>
        public void InitializeRenders() {
            //描画オブジェクトのリセットと再作成
            foreach (RenderableObject drawObj in renders) {
                // Each render is reset first. The canvas is then cleared directly to its back
                // color, bypassing the back buffer, until the next paint copies the buffer over
                // it.
                drawObj.Reset();
            }
            //キャンバスのクリア
            ClearCanvasImpl();
        }

        /// <summary>キャンバスの背景色にしたがってクリアする。</summary>
        private void ClearCanvasImpl() {
            if (this.canvas != null) {
                Graphics g = CreateCanvasGraphics();
                // Holding the mutex keeps the clear from interleaving with a back-buffer draw or a
                // flip on another path.
                renderMutex.WaitOne();
                try {
                    g.Clear(this.canvas.BackColor);
                } finally {
                    renderMutex.ReleaseMutex();
                    g.Dispose();
                }
            }
        }

        /// <summary>全ての描画オブジェクト。</summary>
        internal IRender this[int index] {
            // Every entry is an IRender, because only AddRender and InsertRender add to the list.
            get { return (IRender)renders[index]; }
        }
        
        /// <summary>新しい描画オブジェクトを最背面に追加する。</summary>
        /// <param name="newRender">新たに追加する描画オブジェクト。</param>
        /// <returns>追加された描画オブジェクトの格納先のインデックス値。</returns>
        private int AddRender(IRender newRender) {
            Throw.ForNull(newRender);

            // Each added render gets a back-reference to this stack. Its Erased and Redraw events
            // only mark a redraw. ArrayList.Add returns the new last index, and RenderAll draws
            // higher indices later, over the earlier ones.
            newRender.AssignRenderingStack(this);
            newRender.Erased += Render_Erased;
            newRender.Redraw += Render_Redraw;
            return renders.Add(newRender);
        }
        /// <summary>新しい描画オブジェクトの配列を最背面に追加する。</summary>
        /// <param name="newRenders">新たに追加する描画オブジェクト配列。</param>
        private void AddRenders(IRender[] newRenders) {
            Throw.ForNull(newRenders);

            for (int addCount = 0; addCount < newRenders.Length; addCount++) {
                AddRender(newRenders[addCount]);
            }
        }

        /// <summary>新しい描画オブジェクトを指定した位置に挿入する。</summary>
        /// <param name="index">挿入位置。</param>
        /// <param name="newRender">新たに追加する描画オブジェクト。</param>
        private void InsertRender(int index, IRender newRender) {
            Throw.ForNull(newRender);

            // Does the same wiring as AddRender but places the render at index, which fixes its
            // drawing order.
            newRender.AssignRenderingStack(this);
            newRender.Erased += Render_Erased;
            newRender.Redraw += Render_Redraw;
            renders.Insert(index, newRender);
        }

        /// <summary>描画リストから削除予定となる描画オブジェクトを削除する。</summary>
        /// <param name="rmvRender">描画リストから削除する描画オブジェクト。</param>
        private void RemoveRender(IRender rmvRender) {
            // A render that is not in the list, for example one already removed, is ignored, so
            // its events are not touched.
            if (renders.Contains(rmvRender)) {
                renders.Remove(rmvRender);
                rmvRender.RemoveRenderingStack();
                rmvRender.Erased -= Render_Erased;
                rmvRender.Redraw -= Render_Redraw;
            }
        }

        /// <summary>描画リストから削除予定となる描画オブジェクトの配列を削除する。</summary>
        /// <param name="rmvRenders">描画リストから削除する描画オブジェクト配列。</param>
        private void RemoveRenders(IRender[] rmvRenders) {
            Throw.ForNull(rmvRenders);

            for (int rmvCount = 0; rmvCount < rmvRenders.Length; rmvCount++) {
                RemoveRender(rmvRenders[rmvCount]);
            }
        }

        /// <summary>描画リストにある全ての描画オブジェクトを削除する。</summary>
        private void RemoveAllRenders() {
            //全ての描画オブジェクトへの参照を削除し、一つのリストを破棄
            foreach (IRender render in renders) {
                // Undoes AddRender's wiring for every entry before the list is emptied in one
                // step.
                render.RemoveRenderingStack();
                render.Erased -= Render_Erased;
                render.Redraw -= Render_Redraw;
            }
            renders.Clear();
        }

        /// <summary>グラフ本体の描画オブジェクトの追加が行われた。</summary>
        private void Renders_PlotRendersAdded(object sender, RenderObjectEventArgs e) {
            // Defaults to appending when no line, cursor or marker exists. Otherwise it uses the
            // first such entry, so plots are drawn beneath them.
            int insertPosition = renders.Count; //常時表示オブジェクトの手前に挿入

            for (int count = 0; count < renders.Count; count++) {
                if (renders[count] is RenderableLine ||
                    renders[count] is RenderableCursor ||
                    renders[count] is RenderableMarker) {

                    insertPosition = count;
                    break;
                }
            }

            // Inserting from the last element back at one fixed index keeps the original order.
            // For [A, B, Line] plus [P, Q], Q goes in at 2, then P at 2, giving [A, B, P, Q,
            // Line].
            for (int addCount = e.Renders.Length - 1; addCount >= 0; addCount--) {
                InsertRender(insertPosition, e.Renders[addCount]);
            }
        }
        /// <summary>グラフ本体の描画オブジェクトの削除が行われた。</summary>
        private void Renders_PlotRendersRemoved(object sender, RenderObjectEventArgs e) {
            RemoveRenders(e.Renders);
        }

        /// <summary>指定した変換オブジェクトを、適用＝操作対象に応じて返す。</summary>
        internal Transform GetTransform(RenderingArea area) {
            // WholeCanvas maps the unit square to the canvas and InsideGraph maps to the graph
            // area. Any other value throws.
            switch (area) {
            case RenderingArea.WholeCanvas: return canvasTransform;
            case RenderingArea.InsideGraph: return graphTransform;
            default: throw new ArgumentOutOfRangeException();
            }
        }
        /// <summary>変換オブジェクト用行列を更新する。</summary>
        private void UpdateTransform() {
            // The drawable size leaves out the right and bottom offsets of the canvas.
            UpdateTransform(new SizeF(canvas.Width - canvas.RightOffset, canvas.Height - canvas.BottomOffset));
        }
        /// <summary>変換オブジェクト用行列を更新する。</summary>
        /// <param name="size">現在のキャンバス実寸値。</param>
        private void UpdateTransform(SizeF size) {
            canvasTransform.Reset();
            // Each scale is at least 1, so a collapsed canvas still leaves an invertible transform
            // for the mouse handlers.
            canvasTransform.Scale(Math.Max(size.Width, 1), Math.Max(size.Height, 1));

            graphTransform.Reset();

            float scaleW = Math.Max(size.Width * drawArea.GraphRatio.Width, 1);
            // The negative scale flips Y, so larger data values sit higher on screen.
            float scaleH = Math.Max(size.Height * drawArea.GraphRatio.Height, 1) * -1; //反転

            float transW = Math.Max(size.Width * drawArea.GraphRatio.X, 1);
            // Traced for size 800x600 and GraphRatio (0.1, 0.05, 0.8, 0.85): scale 640 by -510,
            // translate 80 and 540. Graph (0,0) lands at pixel (80,540) and (1,1) at (720,30), the
            // graph's top-left.
            float transH = Math.Max(size.Height * (drawArea.GraphRatio.Y + drawArea.GraphRatio.Height), 1); //グラフ左上の座標を原点にするためHは下辺の座標到達点とする。

            graphTransform.Scale(scaleW, scaleH);
            // Append applies the translation after the scale, so points are scaled first and then
            // moved.
            graphTransform.Translate(transW, transH, MatrixOrder.Append);
        }

        /// <summary>キャンバスを再描画させる。</summary>
        public void Refresh() {
            // Does nothing while detached.
            if (this.canvas != null) {
                UpdateCanvas();
            }
        }

        /// <summary>全体のリストに関する描画を要求する。</summary>
        /// <param name="bounds">再描画を行う領域の設定。</param>
        internal void Render(RectangleF bounds) {
            // Only marks the whole stack for redraw. The drawing happens when a handler ends its
            // flip limit or when UpdateCanvas runs.
            this.drawRequest = true;
        }
        /// <summary>全体のリストに関する描画を行う。</summary>
        internal void RenderAll() {
            Graphics g = CreateCanvasGraphics();

            renderMutex.WaitOne();

            try {
                // Rebuilds the whole back buffer: fill it with the back color, optionally key the
                // graph area out, then draw the renders and finally the logo and setup summary on
                // top.
                using (Graphics backBufferGraphics = Graphics.FromImage(backBuffer))
                {
                    backBufferGraphics.FillRectangle(new SolidBrush(canvas.BackColor), new Rectangle(0, 0, backBuffer.Width, backBuffer.Height));

                    if (canvas.Transparency)
                    {
                        // The graph's unit square, mapped to pixels, is painted red and then
                        // turned transparent, so whatever lies behind the canvas shows through the
                        // plot area.
                        RectangleF region = graphTransform.TransformRectangle(new RectangleF(0f, 0f, 1f, 1f));
                        backBufferGraphics.FillRectangle(new SolidBrush(Color.Red), region);
                        backBuffer.MakeTransparent(Color.Red);
                    }

                    using (Graphics itemGraphics = Graphics.FromImage(backBuffer))
                    {
                        RenderAll(itemGraphics);

                        canvas.DrawLogoAndSetupSummary(itemGraphics);
                    }
                }
            }
            catch
            {
                // @Suppress("Empty Catch Block")
            }
            finally {
                // The mutex is released even after a swallowed exception. drawRequest stays set,
                // because only FlipCanvas clears it.
                renderMutex.ReleaseMutex();
                g.Dispose();
            }
        }
        /// <summary>指定されたグラフィックスに対して、全体のリストに関する描画を行う。</summary>
        private void RenderAll(Graphics g) {
            // Passes canvas.Target to each render so it can pick its output path. Index order sets
            // the z-order: later renders are drawn over earlier ones.
            if (canvas == null || g == null) { return; }

            for (int count = 0; count < renders.Count; count++) {
                this[count].RenderAll(g, canvas.Target);
            }
        }

        /// <summary>全体のリストに関する削除要求に対する処理</summary>
        private void Render_Erased(object sender, RenderEventArgs e) {
            // Erasure is folded into a full redraw. Nothing is cleared here.
            this.drawRequest = true;
        }
        /// <summary>全体のリストに関する更新要求に対する処理。</summary>
        private void Render_Redraw(object sender, RenderEventArgs e) {
            this.drawRequest = true;
        }

        /// <summary>指定された矩形を削除する。(方式変更前の名称踏襲)</summary>
        /// <param name="rect">削除する矩形。</param>
        /// <param name="g">描画を行うための環境。</param>
        private void Erase(RectangleF rect, Graphics g) {
            this.drawRequest = true;
        }

        /// <summary>データ値の矩形をグラフ内座標に変換する。</summary>
        private RectangleF GetScaledRect(RectangleF rect) {
            // Takes the data rectangle's bottom-left and top-right corners. Because Y is flipped
            // these become the pixel top-left and bottom-right. With the transform traced above,
            // (0,0,1,1) becomes (80,30,640,510).
            PointF[] points = new PointF[] {
                new PointF(rect.Left, rect.Bottom), new PointF(rect.Right, rect.Top)
            };

            graphTransform.ApplyToPoints(points);

            return new RectangleF(points[0].X, points[0].Y
                , (points[1].X - points[0].X), (points[1].Y - points[0].Y));
        }

        /// <summary>左軸クリックイベント。</summary>
        public event EventHandler LeftAxisClick {
            // The backing events start with Fallback, so the On... methods can invoke them with no
            // null check even when nobody subscribed.
            add { leftAxisClick += value; }
            remove { leftAxisClick -= value; }
        }
        private void OnLeftAxisClick() { leftAxisClick(this, EventArgs.Empty); }
        /// <summary>右軸クリックイベント。</summary>
        public event EventHandler RightAxisClick {
            add { rightAxisClick += value; }
            remove { rightAxisClick -= value; }
        }
        private void OnRightAxisClick() { rightAxisClick(this, EventArgs.Empty); }
        /// <summary>左軸ダブルクリックイベント。</summary>
        public event EventHandler LeftAxisDoubleClick {
            add { leftAxisDoubleClick += value; }
            remove { leftAxisDoubleClick -= value; }
        }
        private void OnLeftAxisDoubleClick() { leftAxisDoubleClick(this, EventArgs.Empty); }
        /// <summary>右軸ダブルクリックイベント。</summary>
        public event EventHandler RightAxisDoubleClick {
            add { rightAxisDoubleClick += value; }
            remove { rightAxisDoubleClick -= value; }
        }
        private void OnRightAxisDoubleClick() { rightAxisDoubleClick(this, EventArgs.Empty); }
        /// <summary>x軸ダブルクリックイベント。</summary>
        public event EventHandler XAxisDoubleClick {
            add { xAxisDoubleClick += value; }
            remove { xAxisDoubleClick -= value; }
        }
        private void OnXAxisDoubleClick() { xAxisDoubleClick(this, EventArgs.Empty); }
        #region canvas event handler
        /// <summary>キャンバスの再描画イベント。</summary>
        private void Canvas_Paint(object sender, PaintEventArgs e) {
            // Repaints from scratch under the mutex. FlipCanvas then takes the same mutex again,
            // which works because a Mutex can be re-entered by the thread that owns it, as long as
            // each wait is matched by a release.
            Graphics displayGraphics = e.Graphics;

            if (this.canvas != null) {
                renderMutex.WaitOne();

                try {
                    if (canvas.Target == DrawDevice.Bitmap) { //Bitmapを利用した実装
                        // With the Bitmap target, the transform is rebuilt from the clip
                        // rectangle's size before drawing.
                        UpdateTransform(new SizeF(e.ClipRectangle.Size.Width - canvas.RightOffset, e.ClipRectangle.Size.Height - canvas.BottomOffset));
                    }

                    using (Graphics backBufferGraphics = Graphics.FromImage(backBuffer))
                    using (var backBufferBackGroundBrush = new SolidBrush(canvas.BackColor))
                    {
                        // The key color is near-black (1,1,1) unless the back color equals it, in
                        // which case it becomes (254,254,254). The key therefore never matches the
                        // background, and only the graph area turns transparent.
                        Color transparentColor = Color.FromArgb(1, 1, 1);
                        if (transparentColor.ToArgb() == canvas.BackColor.ToArgb())
                        {
                            transparentColor = Color.FromArgb(254, 254, 254);
                        }

                        backBufferGraphics.FillRectangle(backBufferBackGroundBrush, new Rectangle(0, 0, backBuffer.Width, backBuffer.Height));

                        if (canvas.Transparency)
                        {
                            using (var backBufferTransBrush = new SolidBrush(transparentColor))
                            {
                                // Uses RenderRatio rather than the full graph square to choose
                                // which region becomes see-through.
                                RectangleF region = graphTransform.TransformRectangle(drawArea.RenderRatio);
                                backBufferGraphics.FillRectangle(backBufferTransBrush, region); 
                            }
                        }

                        // The clip limits this pass to the invalidated rectangle, but the whole
                        // buffer is still copied to the screen afterwards.
                        backBufferGraphics.Clip = new Region(e.ClipRectangle);
                        RenderAll(backBufferGraphics);
                        canvas.DrawLogoAndSetupSummary(backBufferGraphics);

                        if (canvas.Transparency)
                        {
                            // The transparent key is applied only after the renders have drawn, so
                            // pixels they cover keep their colors.
                            backBuffer.MakeTransparent(transparentColor);
                        }
                    }
                    FlipCanvas(displayGraphics);
                } catch {
                    // @Suppress("Empty Catch Block")
                } finally {
                    renderMutex.ReleaseMutex();
                }
            }
        }

        /// <summary>キャンバスのグラフなし領域を塗りつぶす。</summary>
        /// <param name="g">描画を行うための環境。</param>
        private void FillCanvasFrame(Graphics g) {
            // Builds the canvas unit square minus the graph area, scales it to pixels and fills it
            // with the back color. Inflate grows the excluded area by 0.05 at both top and bottom,
            // so (0.1, 0.05, 0.8, 0.85) becomes (0.1, 0.0, 0.8, 0.95).
            Region working = new Region(new RectangleF(0, 0, 1, 1));

            RectangleF exclude = drawArea.GraphRatio;
            exclude.Inflate(0, 0.05f);
            working.Exclude(exclude);

            canvasTransform.ApplyToRegion(working);

            Brush bg = new SolidBrush(this.canvas.BackColor);

            g.FillRegion(bg, working);

            bg.Dispose();
            working.Dispose();
        }

        /// <summary>キャンバスのリサイズイベント。</summary>
        private void Canvas_Resize(object sender, EventArgs e) {
            // The transform must be current before each render recomputes itself with Update and
            // then FixUp.
            UpdateTransform();

            for (int count = 0; count < renders.Count; count++) {
                IRender work = (renders[count] as IRender);

                work.Update();
                work.FixUp();
            }

            // A zero-sized canvas keeps the old buffer, because a Bitmap cannot have a zero
            // dimension.
            if (backBuffer != null && canvas.Width != 0 && canvas.Height != 0)
            {
                backBuffer.Dispose();
                backBuffer = new Bitmap(canvas.Width, canvas.Height);
            }
        }

        /// <summary>ポインター追従ハイライトを設定する。</summary>
        public Func<float, float, bool> SetPointerHighlight { get; set; }

        /// <summary>カーソルハイライトを設定する。</summary>
        public Func<bool, bool> SetCursorHighlight { get; set; }

        /// <summary>マーカーハイライトを設定する。</summary>
        public Action<float, float> SetMarkerHighlight { get; set; }

        
        /// <summary>マウスの移動。</summary>
        protected virtual void Canvas_MouseMove(object sender, MouseEventArgs e) {
            // The pixel is mapped into graph coordinates by inverting graphTransform. The renders
            // are then visited from last to first, so the one drawn on top sees the point first
            // and can set the shared flag.
            PointF[] points = new PointF[] {new PointF(e.X, e.Y)};
            bool flag = false;
            this.graphTransform.InvertPoints(points);

            // While this is set, any UpdateCanvas call only marks drawRequest, so a move that
            // touches several renders draws once at the end.
            IsFlipLimited = true;

            for (int count = renders.Count - 1; count >= 0; count--) {
                this[count].HandleMouseMoving(points[0], e, ref flag);
            }

            // グラフ内にポインターがあるとき
            if (e.Button == MouseButtons.None) {
                // GuideLineおよびCursorMarkerのハイライト処理
                bool isGuideLineHighlightExecuted = true;
                // Traced outcomes: if pointer highlight succeeds, the cursor is highlighted and
                // the marker cleared with NaN. If only cursor highlight(false) succeeds, the
                // marker is cleared. If both fail, the marker is set at the pointer.
                bool isCursorHighlightExecuted = true;
                if (!SetPointerHighlight(points[0].X, points[0].Y)) {
                    isCursorHighlightExecuted = false;
                    if (!SetCursorHighlight(false)) {
                        isGuideLineHighlightExecuted = false;
                        SetMarkerHighlight(points[0].X, points[0].Y);
                    }
                }
                if (isCursorHighlightExecuted) { SetCursorHighlight(true); }
                if (isGuideLineHighlightExecuted) { SetMarkerHighlight(float.NaN, float.NaN); }
            }

            IsFlipLimited = false;
            // Draws once for everything the renders asked for during this move.
            if (drawRequest) {
                RenderAll();
                FlipCanvas();
            }
        }
        /// <summary>キャンバスのマウスダウンクリックイベント。</summary>
        protected virtual void Canvas_MouseDown(object sender, MouseEventArgs e) {
            // Unlike the other mouse handlers, this one first works in canvas unit coordinates, so
            // the axis strips outside the graph can be hit-tested.
            PointF[] points = new PointF[] {new PointF(e.X, e.Y)};
            bool flag = false;
            IsFlipLimited = true;

            canvasTransform.InvertPoints(points);

            // The graph area is stretched by 0.05 above and below. A click inside that band, left
            // of the graph, is a left-axis click, and one right of it is a right-axis click.
            RectangleF check = drawArea.GraphRatio;
            check.Inflate(0, 0.05f);

            if (points[0].Y > check.Top && points[0].Y < check.Bottom) {
                if (points[0].X > 0 && points[0].X < check.Left) {
                    OnLeftAxisClick();
                    return;
                } else if (points[0].X > check.Right && points[0].X < 1) {
                    OnRightAxisClick();
                    return;
                }
            }

            // Clicks above or below the stretched band reach no render.
            if (points[0].Y < check.Top || points[0].Y > check.Bottom) {
                return;
            }

            // The original pixel is mapped again, this time into graph coordinates, for the
            // renders.
            points = new PointF[] { new PointF(e.X, e.Y) };
            graphTransform.InvertPoints(points);

            // Dispatch order: renders that are neither lines nor rectangles, from top to bottom,
            // then lines, then rectangles in list order. Union also drops any repeated entry.
            IEnumerable<object> plotRender = renders.ToArray().Where(r => !(r is RenderableLine || r is RenderableRect));
            IEnumerable<object> lineRender = renders.ToArray().Where(r => r is RenderableLine);
            IEnumerable<object> labelciRender = renders.ToArray().Where(r => r is RenderableRect);

            IEnumerable<object> renders_sequencial =
                plotRender.Reverse().ToArray().Union(
                        lineRender.ToArray()).Union(
                            labelciRender.ToArray());
            foreach (object render in renders_sequencial) {
                ((IRender)render).HandleMouseDown(points[0], e, ref flag);
            }
            IsFlipLimited = false;
            if (drawRequest) {
                RenderAll();
                FlipCanvas();
            }
        }
        /// <summary>キャンバスのマウスダブルクリックイベント。</summary>
        protected virtual void Canvas_MouseDoubleClick(object sender, MouseEventArgs e) {
            PointF[] points = new PointF[] { new PointF(e.X, e.Y) };
            IsFlipLimited = true;

            // Uses the same stretched band as MouseDown. A double-click below the graph, and
            // within its horizontal span, raises the x-axis event. No render receives
            // double-clicks.
            this.canvasTransform.InvertPoints(points);

            RectangleF check = drawArea.GraphRatio;
            check.Inflate(0, 0.05f);

            if (points[0].Y > check.Top && points[0].Y < check.Bottom) {
                if (points[0].X > 0 && points[0].X < check.Left) {
                    OnLeftAxisDoubleClick();
                    // Each exit path ends the flip limit, so requests made by the axis handlers
                    // are drawn.
                    EndFlipLimit();
                    return;
                } else if (points[0].X > check.Right && points[0].X < 1) {
                    OnRightAxisDoubleClick();
                    EndFlipLimit();
                    return;
                }
            }

            if (points[0].X > check.Left && points[0].X < check.Right) {
                if (points[0].Y > check.Bottom && points[0].Y < 1) {
                    OnXAxisDoubleClick();
                    EndFlipLimit();
                    return;
                }
            }
            EndFlipLimit();
        }

        /// <summary>描画抑止を解除し、要求があれば描画する。</summary>
        private void EndFlipLimit() {
            // Clears the limit before drawing, so the RenderAll and FlipCanvas below actually run
            // instead of only marking.
            IsFlipLimited = false;
            if (drawRequest) {
                RenderAll();
                FlipCanvas();
            }
        }
        /// <summary>キャンバスのマウスアップクリックイベント。</summary>
        protected virtual void Canvas_MouseUp(object sender, MouseEventArgs e) {
            PointF[] points = new PointF[] {new PointF(e.X, e.Y)};
            bool flag = false;

            IsFlipLimited = true;

            // Maps to graph coordinates and visits renders from last to first, the same order as
            // MouseMove.
            this.graphTransform.InvertPoints(points);
            for (int count = renders.Count - 1; count >= 0; count--) {
                this[count].HandleMouseUp(points[0], e, ref flag);
            }
            IsFlipLimited = false;
            if (drawRequest) {
                RenderAll();
                FlipCanvas();
            }
        }
        /// <summary>キャンバスのリフレッシュ要求イベント。</summary>
        private void Canvas_RefreshRequested(object sender, EventArgs e) {
            // Invalidate plus Update makes the control process its pending Paint now. UpdateCanvas
            // then draws the stack again.
            canvas.Invalidate();
            canvas.Update();
            UpdateCanvas();
        }
        /// <summary>キャンバスのPROPORTION変更要求イベント。</summary>
        private void Canvas_ProportionChanged(object sender, EventArgs e) {
            // Rebuilds the transform and calls Update on each render. Unlike Resize, FixUp is not
            // called and the back buffer keeps its size.
            UpdateTransform();
            for (int count = 0; count < renders.Count; count++) {
                (renders[count] as IRender).Update();
            }
            UpdateCanvas();
        }
        #endregion

        /// <summary>自動移動の処理対象に、指定したテキストを1セット追加する。</summary>
        /// <param name="textSet">対象に追加するテキスト表示セット。</param>
        public void AddAutoMoveTarget(RenderableTextGroup[] textSet) {
            // The list is created on first use. List.AddRange throws on a null array.
            if (this.textSets == null) {
                this.textSets = new List<RenderableTextGroup>();
            }

            this.textSets.AddRange(textSet);
        }

        /// <summary>自動移動の処理対象から、指定したテキストを1セット除去する。</summary>
        /// <param name="textSet">対象から除去するテキスト表示セット。</param>
        public void RemoveAutoMoveTarget(RenderableTextGroup[] textSet) {
            if (this.textSets == null) { return; }

            foreach (RenderableTextGroup target in textSet) {
                // List.Remove drops only the first match, so a group added twice needs two
                // removals.
                textSets.Remove(target);
            }
        }

        /// <summary>設定されている各テキスト表示セットの自動移動を試行する。</summary>
        public void AutoMove() {
            foreach (RenderableTextGroup textSet in this.textSets) {
                // Gives each group a snapshot of the renders as RenderableObject.
                // ArrayList.ToArray throws if any entry is not of that type.
                textSet.AutoMove(this.renders.ToArray(typeof(RenderableObject)) as RenderableObject[]);
            }
        }
        
        /// <summary>グラフの Var2 ラベル一覧を更新する。</summary>
        /// <param name="plotSet">プロット描画オブジェクト群</param>
        /// <param name="axisSetup">軸設定情報。</param>
        /// <param name="preference">グラフ表示設定情報。</param>
        /// <param name="activeYAxisIndex">有効な Y 軸の添字</param>
        /// <param name="info">DataModels.SetupInfo オブジェクト。Var2 の名称・単位を直接取得するために使用します。</param>
        public void UpdateVar2Texts(
                PlotRenderSet plotSet, IAxisSetup axisSetup, IGraphPreferenceSetup preference, int activeYAxisIndex, SetupInfo info) {
            // The wait cursor is restored in finally even if the update throws. The refresh
            // happens after that.
            Cursor oldCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;

            try {
                //Var2TextsInfo からプロパティ値を取得すると内部で pInstance.GetValue を呼び出しているが、
                //ブラウザを開いたまま(BELDEREX フロントパネルの詳細ボタンを押下した状態で) pInstance.GetValue
                //を呼び出すとブラウザが閉じられてしまいます。このため、ここでは RenderableTextCollection
                //をコレクションオブジェクトに含まれている各要素を削除・追加するのではなく、コレクションオブジェクト
                //自体を別のものに置き換えます。

                //まず、レイアウト表示中の Var2 テキストの外部コレクションへの登録を解除
                RenderableText[] oldList = this.canvas.Renders.Texts.Var2Texts;
                // The old Var2 texts leave the stack before UpdateVar2Text replaces them, because
                // the collection is swapped rather than edited. A null list means there is nothing
                // to remove.
                if (oldList != null) {
                    this.RemoveAutoMoveTarget(this.var2TextGroups.ToArray());
                    this.RemoveRenders(oldList);
                }

                //表示用テキストを更新
                this.canvas.Renders.Texts.UpdateVar2Text(plotSet, axisSetup, preference, activeYAxisIndex, info);

                //新しいテキストで外部表示用コレクションを生成
                RenderableText[] newList = this.canvas.Renders.Texts.Var2Texts;
                // New texts are appended, so they draw over everything already in the list.
                if (newList != null) {
                    this.AddRenders(newList);
                }
            }
            finally {
                Cursor.Current = oldCursor;
            }

            this.Refresh();
        }

        /// <summary>グラフの Var2 ラベル一覧を更新する。</summary>
        /// <param name="preference">グラフ表示設定情報。</param>
        public void UpdateVar2Texts(IGraphPreferenceSetup preference) {
            //全テキストを外部コレクションから削除
            this.ClearVar2Text();

            //表示プロパティに基づいて Var2 ラベルリストを生成
            this.canvas.Renders.Texts.UpdateVar2Text(preference);

            //Var2 ラベルリストを外部コレクションへ登録
            RenderableText[] list = this.canvas.Renders.Texts.Var2Texts;
            // ClearVar2Text has already refreshed once, so the graph is drawn without Var2 labels
            // and then again with the new ones.
            if (list != null) {
                this.AddRenders(list);
            }

            //グラフを更新
            this.Refresh();
        }

        /// <summary>グラフの Var2 ラベル一覧をクリアする。</summary>
        public void ClearVar2Text() {
            //Var2 ラベルリストの現在の内容を外部表示用テキストコレクションから削除
            RenderableText[] var2Texts = this.canvas.Renders.Texts.Var2Texts;
            // With no Var2 list, nothing is removed, but the graph is still refreshed.
            if (var2Texts != null) {
                this.RemoveAutoMoveTarget(this.var2TextGroups.ToArray());
                this.RemoveRenders(var2Texts);
            }

            //グラフを更新
            this.Refresh();
        }

        /// <summary>バックバッファ情報を表示しているグラフィックスオブジェクトに描画させる。</summary>
        /// <param name="g">描画対象のグラフィックスオブジェクト。</param>
        private void FlipCanvas(Graphics g) {
            renderMutex.WaitOne();

            try {
                // The lock serializes with any other code that locks the same Graphics object.
                lock (g) {
                    g.DrawImage(backBuffer, new Point(0, 0));
                }
                // drawRequest is cleared only after a successful copy. A swallowed failure leaves
                // it set for the next flush.
                drawRequest = false;
            } catch { /* @Suppress("Empty Catch Block") */ } finally { renderMutex.ReleaseMutex(); }
        }
        /// <summary>バックバッファ情報をキャンバスに反映する。</summary>
        private void FlipCanvas() {
            // Opens a short-lived Graphics on the canvas and disposes it after the copy, so a
            // canvas must be attached.
            using (Graphics g = canvas.CreateGraphics()) {
                FlipCanvas(g);
            }
        }
        /// <summary>キャンバスに管理対象の要素を更新する。</summary>
        public void UpdateCanvas() {
            // An update asked for by the reading thread is drawn on the canvas's thread, where the
            // window draws its own texts: text drawing (libgdiplus through pango under Mono) is
            // not thread-safe. One update at a time waits there; it draws the latest state.
            if (canvas != null && canvas.InvokeRequired) {
                // Only the caller that changes the flag from 0 to 1 posts. For example, three
                // calls from the reading thread before the canvas thread runs produce one
                // BeginInvoke.
                if (Interlocked.Exchange(ref updatePosted, 1) == 0) {
                    canvas.BeginInvoke(new MethodInvoker(PostedUpdateCanvas));
                }
                return;
            }
            // On the canvas thread, during a mouse handler, this only marks the request, and the
            // handler draws when it finishes.
            if (IsFlipLimited) {
                drawRequest = true;
            } else {
                RenderAll();
                FlipCanvas();
            }
        }
        /// <summary>The update that the reading thread handed to the canvas's thread.</summary>
        private void PostedUpdateCanvas() {
            // The flag is cleared before drawing, so a request that arrives during the draw posts
            // a fresh update. A detached or disposed canvas is skipped.
            updatePosted = 0;
            if (canvas != null && !canvas.IsDisposed) {
                UpdateCanvas();
            }
        }
    }
    
    /// <summary>描画する射を行うだけで操作を行わないクラス。</summary>
    public class NonOperatableRenderingStack : RenderingStack {
        /// <summary>初期化処理。</summary>
        public NonOperatableRenderingStack() : base() {}
        /// <summary>初期化時に描画対象のキャンバスを指定して初期化処理。</summary>
        public static new NonOperatableRenderingStack Create(GraphCanvas canvas) {
            // Hides the base Create, so the returned stack's own overrides ignore move, down and
            // up mouse events.
            Throw.ForNull(canvas);
            NonOperatableRenderingStack me = new NonOperatableRenderingStack();
            me.AssignCanvas(canvas);
            return me;
        }

        /// <summary>マウスの移動。何もしない。</summary>
        protected override void Canvas_MouseMove(object sender, MouseEventArgs e) {}
        
        /// <summary>マウスのクリック。何もしない。</summary>
        protected override void Canvas_MouseUp(object sender, MouseEventArgs e) {}

        /// <summary>マウスのクリック。何もしない。</summary>
        protected override void Canvas_MouseDown(object sender, MouseEventArgs e) {}
    }

    #region コントローラ置き換え用空実装
    /// <summary>表示制御空実装。</summary>
    public class NullDisplayCommander : IDisplayCommander {
        /// <summary>初期化処理。</summary>
        public NullDisplayCommander() {}

        /// <summary>表示制御要求。</summary>
        /// <param name="value">要求する表示モード</param>
        /// <returns>
        /// true: 要求を受け付け
        /// false: 今はできない。
        /// </returns>
        public bool SetDisplayMode(DataDisplayMode value) {
            // Always declines the requested mode.
            return false;
        }

        /// <summary>プレビュー表示要求。</summary>
        public void OpenPreviewMode() {}

        /// <summary>測定結果更新要求。</summary>
        public void UpdateTestResult() {}

        /// <summary>測定結果削除要求。</summary>
        public void RemoveTestResult() {}

        /// <summary>表示処理終了要求。</summary>
        public void CloseDisplay() {}

        /// <summary>データ表示終了要求。</summary>
        public void CloseAllDisplay() {}
    }

    /// <summary>表示制御空実装。</summary>
    public class NullDisplayController : IDisplayController {
        /// <summary>開始要求を受け付けます。</summary>
        void IDisplayController.Start() {}

        /// <summary>中止要求を受け付けます。</summary>
        void IDisplayController.Abort() {}

        /// <summary>完了まで待機する要求を受け付けます。</summary>
        /// <returns>常に true を返す</returns>
        bool IDisplayController.WaitForCompletion() { return true; }

        /// <summary>完了まで待機する要求を受け付けます。</summary>
        /// <param name="timeout">タイムアウト時間</param>
        /// <returns>常に true を返す</returns>
        bool IDisplayController.WaitForCompletion(TimeSpan timeout) { return true; }
    }
    #endregion
}

/*
 * Draws a set of text annotations on a canvas and lets the user pick them and drag them with the
 * mouse. Each AnnotationEntry keeps three things: its anchor in logical coordinates, which the
 * transform maps to device pixels; a text rectangle measured in device pixels; and Bounds, which
 * maps that rectangle, widened, back to logical coordinates. Hit tests, intersection checks and
 * render culling all read Bounds, and only the update methods recompute it. Those methods need a
 * canvas control, which exists only while a rendering stack is assigned. The order of the entries
 * list is the drawing order, so later entries paint over earlier ones and win hit tests. A press
 * on an entry installs drag and release handlers that raise offset-based Drag events and button
 * events, and the release puts the idle handlers back.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Agilent.BELDEREX.Analysis.Operation
{
    /// <summary>
    /// レンダリング可能な複数アノテーションオブジェクトクラス
    /// 
    /// </summary>
    public class RenderableMultiAnnotation : RenderableObject , IRender
    {

        #region Nested Types


        /// <summary>
        /// 注釈のエントリを保持するクラス
        /// 
        /// </summary>
        public class AnnotationEntry
        {
            /// <summary>
            /// Margin in device pixels added on every side of the text rectangle to form the frame
            /// rectangle; the background fill and the frame outline both use this widened
            /// rectangle.
            /// </summary>
            const float frameWidthOnDevice = 2;
            /// <summary>
            /// Margin in device pixels added on every side for the selection rectangle; while
            /// Selected, Bounds is built from this wider rectangle, so the selection frame stays
            /// inside the hit area.
            /// </summary>
            const float selectionFrameWidthOnDevice = 10;
            /// <summary>
            /// Smallest text rectangle that UpdateBounds allows, applied to each dimension
            /// separately, e.g. text measured at 18x12 becomes 30x12, so short or empty text still
            /// gets a clickable area.
            /// </summary>
            static readonly SizeF minimumSizeOnDevice = new SizeF(30, 10);

            string text;
            /// <summary>
            /// Anchor in logical coordinates; TransformPoint maps it to the device top-left corner
            /// of the text rectangle.
            /// </summary>
            PointF location;
            Color foreColor;
            Color backColor;
            Color frameColor;
            float fontSize;
            string fontName;
            bool variableFontSize;
            bool visible;
            bool frameVisible;
            bool selected;
            StringFormat format;
            /// <summary>
            /// Widened device rectangle mapped back to logical coordinates by InvertRectangle; it
            /// stays Empty until UpdateBounds or UpdateBoundsLocation runs.
            /// </summary>
            RectangleF bounds;
            /// <summary>
            /// Text rectangle in device pixels: position from the transformed location, size from
            /// MeasureString.
            /// </summary>
            RectangleF textBoundsOnDevice;

            // ReSharper disable InconsistentNaming
            public AnnotationEntry( string text ,
                PointF location ,
                Color foreColor ,
                Color backColor ,
                Color frameColor ,
                float fontSize ,
                string fontName ,
                bool variableFontSize ,
                bool frameVisible ,
                StringFormat format )
            {
                this.text = text;
                this.location = location;
                this.foreColor = foreColor;
                this.backColor = backColor;
                this.frameColor = frameColor;
                this.fontSize = fontSize;
                this.fontName = fontName;
                this.variableFontSize = variableFontSize;
                // New entries always start visible and unselected, whatever the other arguments
                // are.
                visible = true;
                this.frameVisible = frameVisible;
                selected = false;
                // The constructor keeps the StringFormat it is given, unlike the Format setter,
                // which clones; the caller and the entry therefore share this object.
                this.format = format;
                // An Empty rectangle has zero width and contains no point, so a new entry cannot
                // be picked by a click until its bounds are updated.
                bounds = RectangleF.Empty;
                textBoundsOnDevice = RectangleF.Empty;
            }
            // ReSharper restore InconsistentNaming






            #region Property Accessors

            /// <summary>
            /// 注釈で描画するテキストを取得/設定します
            /// 
            /// 
            /// </summary>
            /// 
            /// <value>
            /// 注釈で描画するテキスト
            /// </value>
            public string Text
            {
                get
                {
                    return text;
                }
                set
                {
                    text = value;
                }
            }

            /// <summary>
            /// 注釈の描画位置を取得/設定します
            /// </summary>
            /// 
            /// <value>
            /// 注釈の描画位置を示すPointF構造体
            /// </value>
            public PointF Location
            {
                get
                {
                    return location;
                }
                set
                {
                    location = value;
                }
            }

            /// <summary>
            /// 注釈の描画文字色を取得/設定します
            /// </summary>
            /// 
            /// <value>
            /// 注釈の描画文字色
            /// </value>
            public Color ForeColor
            {
                get
                {
                    return foreColor;
                }
                set
                {
                    foreColor = value;
                }
            }

            /// <summary>
            /// 注釈の背景色を取得/設定します
            /// </summary>
            /// 
            /// <value>
            /// 注釈の背景色
            /// </value>
            public Color BackColor
            {
                get
                {
                    return backColor;
                }
                set
                {
                    backColor = value;
                }
            }

            /// <summary>
            /// 注釈のフレーム色を取得/設定します
            /// </summary>
            /// 
            /// <value>
            /// 注釈のフレーム色
            /// </value>
            public Color FrameColor
            {
                get
                {
                    return frameColor;
                }
                set
                {
                    frameColor = value;
                }
            }

            /// <summary>
            /// 注釈描画フォントのサイズを取得/設定します
            /// </summary>
            /// 
            /// <value>
            /// 注釈描画フォントサイズ
            /// </value>
            public float FontSize
            {
                get
                {
                    return fontSize;
                }
                set
                {
                    fontSize = value;
                }
            }

            /// <summary>
            /// 注釈描画フォント名を取得/設定します
            /// </summary>
            /// 
            /// <value>
            /// 注釈描画フォント名
            /// </value>
            public string FontName
            {
                get
                {
                    return fontName;
                }
                set
                {
                    fontName = value;
                }
            }

            /// <summary>
            /// 描画倍率で動的にフォントサイズを変化させるかどうかを取得/設定します
            /// 
            /// </summary>
            /// 
            /// <value>
            /// 動的フォントサイズの有無
            /// </value>
            public bool VariableFontSize
            {
                get
                {
                    return variableFontSize;
                }
                set
                {
                    variableFontSize = value;
                }
            }

            /// <summary>
            /// 注釈の表示有無プロパティを取得/設定します
            /// 
            /// </summary>
            /// 
            /// <value>
            /// 表示状態
            /// </value>
            public bool Visible
            {
                get
                {
                    return visible;
                }
                set
                {
                    visible = value;
                }
            }

            /// <summary>
            /// 注釈のフレームの表示状態を取得/設定します
            /// </summary>
            /// 
            /// 
            /// <value>
            /// フレームの表示状態
            /// </value>
            public bool FrameVisible
            {
                get
                {
                    return frameVisible;
                }
                set
                {
                    frameVisible = value;
                }
            }

            /// <summary>
            /// 選択の有無プロパティを取得/設定します
            /// </summary>
            /// 
            /// <value>
            /// 選択状態
            /// </value>
            public bool Selected
            {
                get
                {
                    return selected;
                }
                set
                {
                    // Changing Selected does not recompute Bounds; the selection margin enters
                    // Bounds only on the next update call.
                    selected = value;
                }
            }

            /// <summary>
            /// StringFormatを取得/設定します
            /// </summary>
            /// 
            /// <value>
            /// StringFormatクラスのインスタンス
            /// </value>
            public StringFormat Format
            {
                get
                {
                    return format;
                }
                set
                {
                    // Stores a clone, so later changes the caller makes to the passed object do
                    // not reach the entry; a null value throws when Clone is called on it.
                    format = (StringFormat)value.Clone();
                }
            }

            /// <summary>
            /// 注釈の描画範囲プロパティを取得します
            /// </summary>
            /// 
            /// <value>
            /// 注釈の描画範囲の情報を保持するRectangleF構造体 
            /// </value>
            public RectangleF Bounds
            {
                // Read-only; changing Text, FontSize, Location or Selected leaves this value stale
                // until one of the update methods runs.
                get
                {
                    return bounds;
                }
            }
            #endregion

            /// <summary>
            /// 注釈を描画します
            /// 
            /// </summary>
            /// <param name="g">描画ターゲットとなるGraphicsオブジェクト</param>
            /// <param name="font">描画フォントの情報を保持するFontオブジェクト</param>
            /// <param name="foreBrush">描画フォントを塗りつぶすBrushオブジェクト</param>
            /// <param name="backBrush">背景を塗りつぶすBrushオブジェクト</param>
            /// <param name="framePen">フレームを描くPenオブジェクト</param>
            /// <param name="canvasBackColor">キャンバスの背景色</param>
            public void Render(Graphics g, Font font, SolidBrush foreBrush, SolidBrush backBrush, Pen framePen, Color canvasBackColor)
            {
                Throw.ForNullArgs(g, font, foreBrush, backBrush, framePen);

                // Hidden entries return before measuring, so their device rectangle is not
                // refreshed here.
                if(!visible)
                    return;

                // Re-measures the text with the actual drawing font at the stored device position.
                // Only the width is compared; when it differs, the whole size is replaced by the
                // raw measured size, without the minimum that UpdateBounds applies. Bounds is not
                // touched here.
                SizeF size = g.MeasureString(text, font, textBoundsOnDevice.Location, format);
                if(size.Width != textBoundsOnDevice.Width)
                {
                    textBoundsOnDevice = new RectangleF(textBoundsOnDevice.Location, size);
                }

                // 背景を描画
                backBrush.Color = backColor;
                // The brushes and the pen belong to the caller and are shared by all entries, so
                // each one is recolored just before use. The fill uses the frame rectangle, e.g.
                // text rect (100,50,60,14) gives (98,48,64,18), so the background reaches under
                // the frame line.
                g.FillRectangle(backBrush, FitRectToFrameOnDevice(textBoundsOnDevice));

                // 文字を描画
                foreBrush.Color = foreColor;
                // Text is drawn into the unwidened text rectangle with the entry's StringFormat.
                g.DrawString(text, font, foreBrush, textBoundsOnDevice, format);

                // フレームを描画
                if(frameVisible)
                {
                    // The pen is recolored per entry for the same reason as the brushes; the
                    // outline uses the same widened rectangle as the fill.
                    framePen.Color = frameColor;
                    g.DrawRectangles(framePen , new [] { FitRectToFrameOnDevice(textBoundsOnDevice) });

                }

                // 選択枠を描画
                if(selected)
                {
                    // Passes the rounded selection and frame rectangles, e.g. from (100,50,60,14)
                    // these are (90,40,80,34) and (98,48,64,18), along with the canvas color.
                    SelectionFrame.Draw(g , true , Rectangle.Round(FitRectToSelectionOnDevice(textBoundsOnDevice)) , Rectangle.Round(FitRectToFrameOnDevice(textBoundsOnDevice)) , canvasBackColor);
                }
            }

            /// <summary>
            /// エントリの座標を更新します
            /// 
            /// </summary>
            /// <param name="transform">変換情報</param>
            public void UpdateBoundsLocation(Transform transform)
            {
                // Moves the device rectangle to the newly transformed anchor but keeps its last
                // measured size. Before any UpdateBounds that size is 0x0, so the frame rectangle
                // is only 4x4 pixels.
                PointF locationOnDevice = transform.TransformPoint(location);
                textBoundsOnDevice = new RectangleF(locationOnDevice.X , locationOnDevice.Y , textBoundsOnDevice.Width , textBoundsOnDevice.Height);
                // Bounds follows the current Selected state: the selection margin when selected,
                // otherwise the frame margin, inverted back to logical coordinates.
                bounds = transform.InvertRectangle(selected ? FitRectToSelectionOnDevice(textBoundsOnDevice) : FitRectToFrameOnDevice(textBoundsOnDevice));
            }

            /// <summary>
            /// エントリの描画範囲を更新します
            /// 
            /// </summary>
            /// <param name="g">描画グラフィック</param>
            /// <param name="font">描画フォント</param>
            /// <param name="transform">変換情報</param>
            public void UpdateBounds(Graphics g, Font font, Transform transform)
            {
                PointF locationOnDevice = transform.TransformPoint(location);
                // Measures at the device position of the anchor, so the font and StringFormat give
                // the same layout that Render will later re-measure.
                SizeF textSize = g.MeasureString(text , font , locationOnDevice , format);
                // Applies the minimum to each dimension separately before the margin is added for
                // Bounds.
                textBoundsOnDevice = new RectangleF(locationOnDevice.X , locationOnDevice.Y , Math.Max(textSize.Width , minimumSizeOnDevice.Width) , Math.Max(textSize.Height , minimumSizeOnDevice.Height));
                bounds = transform.InvertRectangle(selected ? FitRectToSelectionOnDevice(textBoundsOnDevice) : FitRectToFrameOnDevice(textBoundsOnDevice));
            }

            /// <summary>
            /// デバイス座標系上の矩形をフレーム外枠に合わせて広げる
            /// 
            /// </summary>
            /// <param name="rect">対象の矩形</param>
            /// <returns></returns>
            RectangleF FitRectToFrameOnDevice(RectangleF rect)
            {
                // rect is a struct passed by value, so only the local copy is widened and
                // returned; the caller's rectangle is unchanged.
                rect.X -= frameWidthOnDevice;
                rect.Y -= frameWidthOnDevice;
                rect.Width += frameWidthOnDevice * 2;
                rect.Height += frameWidthOnDevice * 2;

                return rect;
            }

            /// <summary>
            /// デバイス座標系上の矩形を選択状態時の枠に合わせて広げる
            /// 
            /// </summary>
            /// <param name="rect">対象の矩形</param>
            /// <returns></returns>
            RectangleF FitRectToSelectionOnDevice(RectangleF rect)
            {
                // Same widening with the larger selection margin: 10 pixels per side, so 20 pixels
                // in total per dimension.
                rect.X -= selectionFrameWidthOnDevice;
                rect.Y -= selectionFrameWidthOnDevice;
                rect.Width += selectionFrameWidthOnDevice * 2;
                rect.Height += selectionFrameWidthOnDevice * 2;

                return rect;
            }
        }

        #endregion Nested Types



        #region Fields / Properties

        /// <summary>
        /// 保持中のアノテーションエントリ情報のコレクション 
        /// </summary>
        ArrayList entries;

        /// <summary>
        /// 描画対象となっているControl
        /// </summary>
        Control control;

        /// <summary>
        /// 現在操作対象となっている注釈エントリを取得するプロパティ
        /// 
        /// </summary>
        public AnnotationEntry OperatingEntry
        {
            get
            {
                return operatingEntry;
            }
        }

        /// <summary>
        /// 操作対象となっている注釈エントリ
        /// </summary>
        AnnotationEntry operatingEntry;

        /// <summary>
        /// 最後にクリックされた座標を保持する構造体
        /// </summary>
        PointF lastMousePoint;

        /// <summary>
        /// リソースが解放済みかどうか
        /// </summary>
        bool disposed;

        /// <summary>
        /// Reference canvas size for GetFontMagnification; the transform's scales divided by these
        /// give the font scale factor.
        /// </summary>
        const float criterionalGraphWidth = 340f;
        const float criterionalGraphHeight = 160f;

        #endregion Fields / Properties



        #region Event : MouseDown

        /// <summary>
        /// MouseDownイベント
        /// </summary>
        event EventHandler mouseDown = new EventHandler(Fallback);

        /// <summary>
        /// MouseDownイベント
        /// </summary>
        public event EventHandler MouseDown
        {
            add
            {
                // The backing delegate starts with Fallback as a handler, so raising it never
                // meets a null delegate even with no subscribers; the same holds for the other
                // events below.
                this.mouseDown += value;
            }
            remove
            {
                this.mouseDown -= value;
            }
        }

        #endregion Event : MouseDown



        #region Event : MouseUp

        /// <summary>
        /// MouseUpイベント
        /// </summary>
        event EventHandler mouseUp = new EventHandler(Fallback);

        /// <summary>
        /// MouseUpイベント
        /// </summary>
        public event EventHandler MouseUp
        {
            add
            {
                this.mouseUp += value;
            }
            remove
            {
                this.mouseUp -= value;
            }
        }

        #endregion Event : MouseUp



        #region Event : RightMouseDown

        /// <summary>
        /// RightMouseDownイベント
        /// </summary>
        event EventHandler rightMouseDown = new EventHandler(Fallback);

        /// <summary>
        /// RightMouseDownイベント
        /// </summary>
        public event EventHandler RightMouseDown
        {
            add
            {
                this.rightMouseDown += value;
            }
            remove
            {
                this.rightMouseDown -= value;
            }
        }

        #endregion Event : RightMouseDown



        #region Event : RightMouseUp

        /// <summary>
        /// RightMouseUpイベント
        /// </summary>
        event EventHandler rightMouseUp = new EventHandler(Fallback);

        /// <summary>
        /// RightMouseUpイベント
        /// </summary>
        public event EventHandler RightMouseUp
        {
            add
            {
                this.rightMouseUp += value;
            }
            remove
            {
                this.rightMouseUp -= value;
            }
        }

        #endregion Event : RightMouseUp



        #region Event : OutsideClick

        /// <summary>
        /// 注釈外でクリックが発生したときに発生するイベント
        /// </summary>
        event EventHandler outsideClick = new EventHandler(Fallback);

        /// <summary>
        /// 注釈外でクリックが発生したときに発生するイベント
        /// </summary>
        public event EventHandler OutsideClick
        {
            add
            {
                this.outsideClick += value;
            }
            remove
            {
                this.outsideClick -= value;
            }
        }

        #endregion Event : OutsideClick



        #region Event : Drag

        /// <summary>
        /// ドラッグデリゲート
        /// </summary>
        event MouseMoveOffsetHandler drag = new MouseMoveOffsetHandler(Fallback);

        /// <summary>
        /// ドラッグイベント
        /// </summary>
        public event MouseMoveOffsetHandler Drag
        {
            add
            {
                this.drag += value;
            }
            remove
            {
                this.drag -= value;
            }
        }

        #endregion Event : Drag



        #region Constructors
        /// <summary>
        /// コンストラクタ
        /// 
        /// </summary>
        public RenderableMultiAnnotation()
            : this(RenderingArea.InsideGraph)
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="area"></param>
        public RenderableMultiAnnotation(RenderingArea area)
            : base(area)
        {
            // The list order is the drawing order; the end of the list is the topmost entry.
            this.entries = new ArrayList();
            this.control = null;
            this.operatingEntry = null;
            this.lastMousePoint = PointF.Empty;
        }

        #endregion Constructors



        #region リソースの解放

        /// <summary>
        /// このインスタンスが使用したリソースを解放します。
        /// </summary>
        public override void Dispose()
        {
            // The flag makes only the first call clear the entries and drop the control, while
            // base.Dispose runs on every call.
            if(!disposed)
            {
                this.entries.Clear();
                this.control = null;

                this.disposed = true;
            }

            base.Dispose();
        }


        #endregion リソースの解放

        #region Functions : MouseEventHandler

        /// <summary>
        /// マウスイベントハンドラー
        /// </summary>
        /// <param name="point">クリックされた座標</param>
        /// <param name="e">マウスイベントの情報</param>
        /// <param name="cancel">キャンセルフラグの正否</param>
        delegate void MouseEventHandler(PointF point , MouseEventArgs e , ref bool cancel);

        #endregion Functions : MouseEventHandler

        #region Subroutines : MouseEvents

        /// <summary>
        /// マウス移動中のイベントハンドラー
        /// </summary>
        MouseEventHandler handleMouseMoving = new MouseEventHandler(Fallback);

        /// <summary>
        /// マウスアップ時のイベントハンドラー
        /// </summary>
        MouseEventHandler handleMouseUp = new MouseEventHandler(Fallback);

        #endregion Subroutines : MouseEvents



        #region Implementation of IRender

        /// <summary>
        /// 渡された描画スタックに関連付けを行います
        /// </summary>
        /// <param name="stack">主描画スタック</param>
        void IRender.AssignRenderingStack(RenderingStack stack)
        {
            // The control is taken from the stack after the base class is attached; every update
            // method checks this field before measuring.
            base.AssignRenderingStack(stack);
            this.control = stack.Canvas;
        }

        /// <summary>
        /// 関連付けされたレンダリングスタックを解除します
        /// </summary>
        void IRender.RemoveRenderingStack()
        {
            // The control is cleared before the base detaches, so from here on every update method
            // is a no-op.
            this.control = null;
            base.RemoveRenderingStack();
        }

        /// <summary>
        /// 渡された矩形に存在しているかどうかを評価する
        /// </summary>
        /// <param name="rect">評価対象の矩形</param>
        /// <returns>存在するかどうかの正否</returns>
        bool IRender.IntersectsWith(RectangleF rect)
        {
            // Hidden entries are ignored, and stored Bounds are used as they are, even if stale;
            // an empty list gives false.
            foreach(AnnotationEntry entry in entries)
            {
                if(entry.Visible)
                {
                    if(entry.Bounds.IntersectsWith(rect))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        #region Methods : RenderableAnnotationObject

        /// <summary>
        /// 描画対象の注釈情報を追加する。
        /// </summary>
        /// <param name="entry">追加対象の情報</param>
        public void Add(AnnotationEntry entry)
        {
            // Does not compute bounds; call an update method afterwards so the entry can be
            // picked. Add accepts duplicates.
            entries.Add(entry);
        }

        /// <summary>
        /// 描画対象の注釈情報の配列を追加する。
        /// 
        /// </summary>
        /// <param name="entries">追加する注釈情報の配列</param>
        public void AddRange(AnnotationEntry[] entries)
        {
            // Appends in array order, so later array elements are drawn above earlier ones.
            this.entries.AddRange(entries);
        }

        /// <summary>
        /// 描画対象の注釈情報を削除する。
        /// 
        /// </summary>
        /// <param name="entry">削除対象</param>
        public void Remove(AnnotationEntry entry)
        {
            // Removes the first matching occurrence only; an entry that is not in the list is
            // ignored. No redraw is requested.
            entries.Remove(entry);
        }

        /// <summary>
        /// 描画対象の注釈情報をすべて削除する
        /// 
        /// </summary>
        public void Clear()
        {
            entries.Clear();
        }

        #endregion Methods : RenderableAnnotationObject

        /// <summary>
        /// マウス移動のイベントを受け付けます
        /// 
        /// </summary>
        /// <param name="point">座標</param>
        /// <param name="e">マウスイベントの情報</param>
        /// <param name="cancel">キャンセルフラグの正否</param>
        void IRender.HandleMouseMoving(PointF point , MouseEventArgs e , ref bool cancel)
        {
            // An earlier object has already taken the event, so nothing is done here.
            if(cancel)
            {
                return;
            }
            // While idle this delegate is Fallback; after a press on an entry it is
            // HandleMouseDragging.
            handleMouseMoving(point , e , ref cancel);
        }

        /// <summary>
        /// マウスダウンのイベントを受け付けます
        /// </summary>
        /// <param name="point">座標</param>
        /// <param name="e">マウスイベントの情報</param>
        /// <param name="cancel">キャンセルフラグの正否</param>
        void IRender.HandleMouseDown(PointF point , MouseEventArgs e , ref bool cancel)
        {
            if(cancel)
            {
                return;
            }

            // Picks the topmost visible entry whose Bounds contains the point; point and Bounds
            // must be in the same logical space.
            AnnotationEntry entry = GetTopmostEntry(point);
            if(entry == null)
            {
                // 注釈の外部でクリック
                OnOutsideClick();
                // Leaves cancel false, so the caller can still pass the press on to other objects.
                return;
            }

            // Remembers the entry and the press point; the point is the origin for the first drag
            // offset.
            operatingEntry = entry;
            lastMousePoint = point;

            // 操作対象エントリーの描画順序を最後に移動させておく
            entries.Remove(entry);
            // Moving the entry to the end makes it draw last and win the next hit test.
            entries.Add(entry);

            // Other buttons raise neither event but still install the drag and release handlers
            // below. Setting cancel to true tells the caller that this press was consumed.
            if(e.Button.Equals(MouseButtons.Left))
            {
                OnMouseDown();
            }
            else if(e.Button.Equals(MouseButtons.Right))
            {
                OnRightMouseDown();
            }

            // ドラッグ処理を登録する
            this.handleMouseMoving = new MouseEventHandler(HandleMouseDragging);

            // マウスアップ時のイベントも登録
            this.handleMouseUp = new MouseEventHandler(HandleMouseUp);

            // キャンセルフラグをセット。このエントリーに対してのマウスダウンイベント処理はここで終了
            cancel = true;
        }

        /// <summary>
        /// マウスアップイベントを受け付けます
        /// </summary>
        /// <param name="point">座標</param>
        /// <param name="e">マウスイベントの情報</param>
        /// <param name="cancel">キャンセルフラグの正否</param>
        void IRender.HandleMouseUp(PointF point , MouseEventArgs e , ref bool cancel)
        {
            // Unlike moving and pressing, there is no cancel check, so a release always reaches
            // the installed handler; while idle that handler is Fallback.
            handleMouseUp(point , e , ref cancel);
        }

        /// <summary>
        /// アノテーションを描画します
        /// </summary>
        /// <param name="g">描画先グラフィックオブジェクト</param>
        /// <param name="bounds">描画領域</param>
        void IRender.Render(Graphics g , RectangleF bounds)
        {
            // bounds is a copy passed by value; it is narrowed to the render area before drawing.
            bounds.Intersect(this.drawArea.RenderRatio);

            Render(g , bounds);
        }

        /// <summary>
        /// このオブジェクトが持つすべてのデータを再描画します
        /// 
        /// </summary>
        public override void RenderAll(Graphics g)
        {
            // Redraws the whole render area.
            Render(g , this.drawArea.RenderRatio);
        }

        /// <summary>
        /// 描画内容を確定する
        /// </summary>
        void IRender.FixUp()
        {
        }

        /// <summary>
        /// オブジェクトの情報を更新する
        /// </summary>
        void IRender.Update()
        {
            // Without a canvas there is nothing to measure with, so the update is skipped.
            if(this.control == null)
            {
                return;
            }

            UpdateAllBounds();
        }

        #endregion Implementation of IRender

        #region Methods : Annotation

        /// <summary>
        /// 渡されたアノテーションエントリーの範囲を更新
        /// </summary>
        /// <param name="entry"></param>
        public void UpdateBounds(AnnotationEntry entry)
        {
            // Each public update method returns silently while no canvas is assigned.
            if(this.control == null)
            {
                return;
            }

            // false recomputes the bounds without raising erase or redraw requests.
            UpdateBounds(entry , false);
        }

        /// <summary>
        /// すべてのアノテーション範囲を更新
        /// </summary>
        public void UpdateBounds()
        {
            if(this.control == null)
            {
                return;
            }

            UpdateAllBounds();
        }

        /// <summary>
        /// 渡されたアノテーションエントリーの範囲を更新（描画する）
        /// </summary>
        /// <param name="entry"></param>
        public void UpdateBoundsVisibly(AnnotationEntry entry)
        {
            if(this.control == null)
            {
                return;
            }

            // true also raises erase and redraw requests for the old and new areas.
            UpdateBounds(entry , true);
        }

        /// <summary>
        /// 渡されたアノテーションエントリーの位置のみを更新
        /// </summary>
        /// <param name="entry"></param>
        public void UpdateBoundsLocation(AnnotationEntry entry)
        {
            if(this.control == null)
            {
                return;
            }

            // Only repositions the entry and keeps its last measured size; no text measurement is
            // done.
            UpdateBoundsLocation(entry , false);
        }

        /// <summary>
        /// 渡されたアノテーションエントリーの位置のみを更新（描画する）
        /// </summary>
        /// <param name="entry"></param>
        public void UpdateBoundsLocationVisibly(AnnotationEntry entry)
        {
            if(this.control == null)
            {
                return;
            }

            UpdateBoundsLocation(entry , true);
        }

        /// <summary>
        /// 指定されたAnnotationEntryの再描画要求を発行
        /// </summary>
        /// <param name="entry"></param>
        public void RedrawEntry(AnnotationEntry entry)
        {
            // Erases and redraws the same rectangle; this suits a change in colors or visibility
            // that does not move the bounds.
            OnErased(entry.Bounds);
            OnRedraw(entry.Bounds);
        }

        /// <summary>
        /// 渡されたエントリの範囲に変換情報を適用した矩形を返す
        /// </summary>
        /// <param name="entry">対象エントリ</param>
        /// <returns>デバイス上に展開される矩形</returns>
        public RectangleF GetBoundsOnDevice(AnnotationEntry entry)
        {
            // The result includes the frame or selection margin that is part of Bounds.
            return this.transform.TransformRectangle(entry.Bounds);
        }

        /// <summary>
        /// 渡されたエントリのフォントサイズを動的要素を取り入れたサイズに変換して返す
        /// </summary>
        /// <param name="entry">対象エントリ</param>
        /// <returns></returns>
        public float GetScaledFontSize(AnnotationEntry entry)
        {
            // Same size formula as rendering and CollectFont, so the result matches the font
            // actually drawn.
            return !entry.VariableFontSize ? entry.FontSize : entry.FontSize * GetFontMagnification();
        }


        /// <summary>
        /// オフセット分移動できるかどうかを評価する
        /// </summary>
        /// <param name="entry">対象となるエントリー</param>
        /// <param name="offsetX">オフセットX</param>
        /// <param name="offsetY">オフセットY</param>
        /// <returns>移動可能かどうかの正否</returns>
        public bool CanMoveOffset(AnnotationEntry entry , float offsetX , float offsetY)
        {
            // bounds is a struct copy, so shifting it does not move the entry.
            RectangleF bounds = entry.Bounds;
            bounds.X += offsetX;
            bounds.Y += offsetY;

            float centerX = bounds.X + (bounds.Width / 2);
            float centerY = bounds.Y + (bounds.Height / 2);

            // Inclusive test of the moved center against the render area, e.g. X=10, Width=20 and
            // offsetX=5 give centerX=25, which must lie within Left..Right.
            return centerX >= drawArea.RenderRatio.Left &&
                centerX <= drawArea.RenderRatio.Right &&
                centerY >= drawArea.RenderRatio.Top &&
                centerY <= drawArea.RenderRatio.Bottom;
        }

        #endregion Methods : Annotation

        #region Subroutiens : Render

        /// <summary>
        /// アノテーションを描画する
        /// </summary>
        /// <param name="g">描画先グラフィックオブジェクト</param>
        /// <param name="clipBounds">描画矩形</param>
        void Render(Graphics g , RectangleF clipBounds)
        {
            // The current clip is saved so the finally block can restore it even if drawing
            // throws.
            RectangleF clip = g.ClipBounds;

            try
            {
                // clipBounds is in logical coordinates, so it is transformed to device pixels and
                // intersected with the existing clip.
                g.SetClip(this.transform.TransformRectangle(clipBounds) , CombineMode.Intersect);

                // The fonts are built once per render for all entries and disposed at the end.
                using(FontCollection fonts = CollectFont())
                {
                    // Color.Empty is only a placeholder; each entry recolors these before use.
                    SolidBrush foreBrush = new SolidBrush(Color.Empty);
                    SolidBrush backBrush = new SolidBrush(Color.Empty);
                    Pen framePen = new Pen(Color.Empty);

                    try
                    {
                        float magnification = GetFontMagnification();

                        foreach(AnnotationEntry entry in entries)
                        {
                            if(entry.Visible)
                            {
                                // Culling tests Bounds against the whole render area, not against
                                // clipBounds; the clip set above limits the actual painting.
                                if(entry.Bounds.IntersectsWith(this.drawArea.RenderRatio))
                                {
                                    // The font key uses the same name and size formula as
                                    // CollectFont, so the lookup finds a collected font. The
                                    // canvas back color comes from control.
                                    entry.Render(g , fonts[entry.FontName , entry.VariableFontSize ? entry.FontSize * magnification : entry.FontSize] , foreBrush , backBrush , framePen , this.control.BackColor);
                                }
                            }
                        }
                    }
                    finally
                    {
                        framePen.Dispose();
                        backBrush.Dispose();
                        foreBrush.Dispose();
                    }
                }
            }
            finally
            {
                // The clip is rebuilt from the saved rectangle.
                g.Clip = new Region(clip);
            }
        }

        #endregion Subroutiens : Render

        #region Subroutines : UpdateBounds

        /// <summary>
        /// すべての範囲を更新
        /// </summary>
        void UpdateAllBounds()
        {
            // This Graphics is used only for measuring text; the control must exist, which the
            // public callers check.
            using(Graphics g = this.control.CreateGraphics())
            {
                using(FontCollection collection = CollectFont())
                {
                    float magnification = GetFontMagnification();

                    // 文字列の範囲を更新
                    foreach(AnnotationEntry entry in entries)
                    {
                        // Every entry is measured, hidden ones too, so their Bounds are current
                        // when they become visible.
                        entry.UpdateBounds(g , collection[entry.FontName , entry.VariableFontSize ? entry.FontSize * magnification : entry.FontSize] , this.transform);
                    }
                }
            }
        }

        /// <summary>
        /// 渡されたエントリーの範囲を更新
        /// </summary>
        /// <param name="entry">対象</param>
        /// <param name="render">描画する必要があるかどうかの正否</param>
        void UpdateBounds(AnnotationEntry entry , bool render)
        {
            // A fresh font is built for the single entry and disposed after measuring.
            using(Font font = new Font(entry.FontName , entry.VariableFontSize ? entry.FontSize * GetFontMagnification() : entry.FontSize))
            {
                using(Graphics g = this.control.CreateGraphics())
                {
                    if(render)
                    {
                        // The old bounds are captured first because UpdateBounds overwrites them;
                        // erasing the old area and then redrawing the new one repaints both a
                        // moved area and a shrunk one.
                        RectangleF oldBounds = entry.Bounds;

                        entry.UpdateBounds(g , font , this.transform);
                        OnErased(oldBounds);
                        OnRedraw(entry.Bounds);
                    }
                    else
                    {
                        entry.UpdateBounds(g , font , this.transform);
                    }
                }
            }
        }

        /// <summary>
        /// 渡されたエントリーの位置情報のみを更新する
        /// </summary>
        /// <param name="entry">対象</param>
        /// <param name="render">描画する必要があるかどうかの正否</param>
        void UpdateBoundsLocation(AnnotationEntry entry , bool render)
        {
            if(render)
            {
                using(Graphics g = this.control.CreateGraphics())
                {
                    // Same capture-then-update order as UpdateBounds, so the vacated area is
                    // erased.
                    RectangleF oldBounds = entry.Bounds;

                    entry.UpdateBoundsLocation(this.transform);
                    OnErased(oldBounds);
                    OnRedraw(entry.Bounds);
                }
            }
            else
            {
                entry.UpdateBoundsLocation(this.transform);
            }
        }

        #endregion Subroutines : UpdateBounds

        #region Fallback functions

        /// <summary>
        /// マウスドラッグ中のハンドラー
        /// </summary>
        /// <param name="point">マウスの座標</param>
        /// <param name="e">マウスイベントの情報</param>
        /// <param name="cancel">キャンセルフラグの正否</param>
        void HandleMouseDragging(PointF point , MouseEventArgs e , ref bool cancel)
        {
            // The offset is taken from the previous event, e.g. last (10,20) and now (13,18) give
            // OnDrag(3,-2). The entry itself is not moved here; subscribers apply the offsets.
            OnDrag(point.X - lastMousePoint.X , point.Y - lastMousePoint.Y);
            lastMousePoint = point;
            // Consumes every move while dragging, so other objects do not react to it.
            cancel = true;
        }

        /// <summary>
        /// マウスアップハンドラー
        /// </summary>
        /// <param name="point">マウスの座標</param>
        /// <param name="e">マウスイベントの情報</param>
        /// <param name="cancel">キャンセルフラグの正否</param>
        void HandleMouseUp(PointF point , MouseEventArgs e , ref bool cancel)
        {
            // The idle handlers are restored before the events are raised, so moves after the
            // release no longer produce drag offsets.
            this.handleMouseMoving = new MouseEventHandler(RenderableObject.Fallback);
            this.handleMouseUp = new MouseEventHandler(RenderableObject.Fallback);

            if(e.Button.Equals(MouseButtons.Left))
            {
                OnMouseUp();
            }
            else if(e.Button.Equals(MouseButtons.Right))
            {
                OnRightMouseUp();
            }

            // Clears the drag state, so OperatingEntry is null between operations.
            lastMousePoint = PointF.Empty;
            operatingEntry = null;
            cancel = true;
        }

        #endregion Fallback functions

        #region Subroutines : Event occurring

        /// <summary>
        /// MouseDownイベントを発生させます
        /// </summary>
        protected void OnMouseDown()
        {
            // The delegate holds at least Fallback, so no null check is needed.
            this.mouseDown(this , EventArgs.Empty);
        }

        /// <summary>
        /// MouseUpイベントを発生させます
        /// </summary>
        protected void OnMouseUp()
        {
            this.mouseUp(this , EventArgs.Empty);
        }

        /// <summary>
        /// 右クリックMouseDownイベントを発生させます
        /// </summary>
        protected void OnRightMouseDown()
        {
            this.rightMouseDown(this , EventArgs.Empty);
        }

        /// <summary>
        /// 右クリックMouseUpイベントを発生させます
        /// </summary>
        protected void OnRightMouseUp()
        {
            this.rightMouseUp(this , EventArgs.Empty);
        }

        /// <summary>
        /// 注釈外クリックイベントを発生させます
        /// </summary>
        protected void OnOutsideClick()
        {
            this.outsideClick(this , EventArgs.Empty);
        }

        /// <summary>
        /// ドラッグイベントを発生させます
        /// </summary>
        /// <param name="offsetX">オフセットX</param>
        /// <param name="offsetY">オフセットY</param>
        protected void OnDrag(float offsetX , float offsetY)
        {
            // Drag handlers receive only the two offsets, with no sender; OperatingEntry
            // identifies the dragged entry.
            this.drag(offsetX , offsetY);
        }
        #endregion Subroutines : Event occurring



        #region Functions

        /// <summary>
        /// 渡された座標上にある最も手前に存在する注釈を返す
        /// </summary>
        /// <param name="point">評価する座標</param>
        /// <returns></returns>
        AnnotationEntry GetTopmostEntry(PointF point)
        {
            // Scans from the end of the list because later entries are drawn on top.
            for(int i = entries.Count - 1 ; i >= 0 ; i--)
            {
                AnnotationEntry entry = (AnnotationEntry)entries[i];
                if(entry.Visible)
                {
                    // RectangleF.Contains excludes the right and bottom edges, so a point exactly
                    // on those edges is a miss.
                    if(entry.Bounds.Contains(point))
                    {
                        return entry;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// オブジェクトに存在しているアノテーションを描くフォントコレクションを返す
        /// </summary>
        /// <returns>集められたFont情報</returns>
        FontCollection CollectFont()
        {
            // One font request per entry, with the size scaled for variable-size entries, matching
            // the lookups in Render and UpdateAllBounds.
            FontCollection collection = new FontCollection();
            float magnification = GetFontMagnification();

            foreach(AnnotationEntry entry in entries)
            {
                collection.Add(entry.FontName , entry.VariableFontSize ? entry.FontSize * magnification : entry.FontSize);
            }

            return collection;
        }

        /// <summary>
        /// 基準画面とデバイスキャンバスを比較した結果、拡大されていた倍率を返す
        /// </summary>
        /// <returns>拡大率</returns>
        float GetFontMagnification()
        {
            // e.g. ScaleX 680 and ScaleY 240 give ratios 2.0 and 1.5; the smaller value, 1.5, is
            // returned, so a variable 10-point font draws at 15.
            float horzRatio = Math.Abs(this.transform.ScaleX) / criterionalGraphWidth;
            float vertRatio = Math.Abs(this.transform.ScaleY) / criterionalGraphHeight;

            return Math.Min(horzRatio , vertRatio);
        }

        #endregion Functions
    }

}

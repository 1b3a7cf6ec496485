/*
 * Draws and hit-tests graph pointers with their descriptions, indicators and labels, held in four
 * ArrayLists that each Add overload fills with a pointer, a description and either an indicator or
 * a label. Attaching to a rendering stack through IRender supplies the canvas control that text
 * measurement and background colour need. A mouse down on the topmost visible pointer, else
 * description, moves it to the end of its list and swaps in drag and release handlers, which
 * report incremental offsets through Drag and Grabbing and then restore the idle fallbacks. Fonts
 * scale with the graph transform against a 340 by 160 reference size.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Collections;

namespace Agilent.BELDEREX.Analysis.Operation
{
    /// <summary>
    /// グラフ上の複数ポインタのレンダリング
    /// </summary>
    public class RenderableMultiPointer : RenderableObject, IRender, IDisposable
    {
        /// <summary>
        /// マウス操作のハンドラー
        /// </summary>
        /// <param name="point"></param>
        /// <param name="e"></param>
        /// <param name="cancel"></param>
        public delegate void MouseEventHandler(PointF point, MouseEventArgs e, ref bool cancel);

        /// <summary>
        /// フォント倍率算出の基準グラフサイズ
        /// </summary>
        private const float criterionalGraphWidth = 340.0f;
        /// <summary>
        /// Font magnification is the smaller of |ScaleX|/340 and |ScaleY|/160, so a transform with
        /// scales 680 and 240 gives min(2, 1.5) = 1.5 and every description and label font is built
        /// at 1.5 times its FontSize.
        /// </summary>
        private const float criterionalGraphHeight = 160.0f;


        /// <summary>
        /// オブジェクト作成
        /// </summary>
        public RenderableMultiPointer() : this(RenderingArea.InsideGraph) { }

        /// <summary>
        /// オブジェクト破棄の要請の有無
        /// </summary>
        private bool disposed = true;

        /// <summary>
        /// オブジェクト作成
        /// </summary>
        public RenderableMultiPointer(RenderingArea area) : base(area)
        { this.pointers = new ArrayList();
          // Each list starts empty; the indicator list grows only through the Add overload taking
          // an indicator and the label list only through the one taking a label, so either may
          // stay empty while pointers and descriptions grow.
          this.descriptions = new ArrayList();
          this.indicators = new ArrayList();
          this.labels = new ArrayList();

          this.operatingPointer = null;
          this.operatingDescription = null;
          this.lastMousePoint = PointF.Empty;

          // Every event and both mouse handler fields start with RenderableObject.Fallback, so
          // raising them with no subscriber never meets a null delegate and the object starts in
          // the idle mouse state.
          this.mouseDown = new EventHandler(RenderableObject.Fallback);
          this.mouseUp = new EventHandler(RenderableObject.Fallback);
          this.rightMouseDown = new EventHandler(RenderableObject.Fallback);
          this.rightMouseUp = new EventHandler(RenderableObject.Fallback);
          this.outsideClick = new EventHandler(RenderableObject.Fallback);
          this.drag = new MouseMoveOffsetHandler(RenderableObject.Fallback);
          this.grabbing = new MouseEventHandler(RenderableObject.Fallback);

          this.handleMouseMoving = new MouseEventHandler(RenderableObject.Fallback);
          this.handleMouseUp = new MouseEventHandler(RenderableObject.Fallback);

          // While visible is false, Render, RenderAll and all three mouse handlers return without
          // acting.
          this.visible = true;
          this.highlightedPointer = null;
        }

        /// <summary>
        /// オブジェクト破棄
        /// </summary>
        public override void Dispose()
        { if (!disposed)
          { 
            indicators.Clear();
            descriptions.Clear();
            pointers.Clear();
            control = null;
            highlightedPointer = null;
            disposed = true;
          }
          base.Dispose();
        }

        /// <summary>
        /// 登録データ
        /// </summary>
        private ArrayList pointers;
        /// <summary>
        /// Every Add and Remove overload touches pointers and descriptions together, so the two
        /// lists keep equal length; GetTopmostDescriptionEntry counts with pointers.Count while
        /// indexing descriptions and depends on this.
        /// </summary>
        private ArrayList descriptions;
        private ArrayList indicators;
        private ArrayList labels;
        /// <summary>
        /// Canvas of the assigned rendering stack; null before assignment and after removal, and
        /// needed for CreateGraphics and BackColor.
        /// </summary>
        private Control control;

        /// <summary>
        /// 操作対象管理データ
        /// </summary>
        private RenderablePointerEntry operatingPointer;
        /// <summary>
        /// Entry hit by the last mouse down; at most one of this and operatingPointer is non-null,
        /// and both are cleared on mouse up.
        /// </summary>
        private RenderablePointDescriptionEntry operatingDescription;
        /// <summary>
        /// Set and cleared only by SetHighlight.
        /// </summary>
        private RenderablePointerEntry highlightedPointer;
        /// <summary>
        /// Mouse position at the previous press or drag step, used as the origin of the next drag
        /// offset.
        /// </summary>
        private PointF lastMousePoint;

        /// <summary>
        /// マウス操作関連
        /// </summary>
        
            #region デリゲート宣言

            public event EventHandler MouseDown { add { this.mouseDown += value; } remove { this.mouseDown -= value; } }
            /// <summary>
            /// Each public event forwards add and remove to a private event that already holds the
            /// fallback handler.
            /// </summary>
            public event EventHandler MouseUp { add { this.mouseUp += value; } remove { this.mouseUp -= value; } }
            public event EventHandler RightMouseDown { add { this.rightMouseDown += value; } remove { this.rightMouseDown -= value; } }
            public event EventHandler RightMouseUp { add { this.rightMouseUp += value; } remove { this.rightMouseUp -= value; } }
            public event EventHandler OutsideClick { add { this.outsideClick += value; } remove { this.outsideClick -= value; } }
            public event MouseMoveOffsetHandler Drag { add { this.drag += value; } remove { this.drag -= value; } }
            public event MouseEventHandler Grabbing { add { this.grabbing += value; } remove { this.grabbing -= value; } }
            private event EventHandler mouseDown;
            private event EventHandler mouseUp;
            private event EventHandler rightMouseDown;
            private event EventHandler rightMouseUp;
            private event EventHandler outsideClick;
            private event MouseMoveOffsetHandler drag;
            private event MouseEventHandler grabbing;
            /// <summary>
            /// Current move and release handlers: fallbacks while idle, switched to
            /// HandleMouseDragging and HandleMouseUp by a mouse down that hits an entry, and
            /// switched back by HandleMouseUp.
            /// </summary>
            private MouseEventHandler handleMouseMoving;
            private MouseEventHandler handleMouseUp;

            #endregion

        /// <summary>
        /// ハイライトされたポインタ
        /// </summary>
        public RenderablePointerEntry HighlightedPointer { get { return highlightedPointer; } }

        #region IRender メンバ

        void IRender.AssignRenderingStack(RenderingStack stack)
        {
            // The stack's canvas is kept for font measurement and background colour; until this
            // runs, the guarded UpdateBounds overloads return at once.
            base.AssignRenderingStack(stack);
            this.control = stack.Canvas;
        }

        void IRender.RemoveRenderingStack()
        {
            // The control is dropped before the base removal, so later guarded updates return
            // early.
            this.control = null;
            base.RemoveRenderingStack();
        }

        bool IRender.IntersectsWith(RectangleF rect)
        {
            // Returns true at the first visible pointer, description or label whose bounds overlap
            // rect, or the first indicator whose own test reports an overlap; false only when
            // nothing meets rect.
            foreach (RenderablePointerEntry entry in pointers)
            { 
              if ((entry.Visible) && (entry.Bounds.IntersectsWith(rect)))
                  return true;
            }
            foreach (RenderablePointDescriptionEntry entry in descriptions)
            { 
              if ((entry.Visible) && (entry.Bounds.IntersectsWith(rect)))
                  return true;
            }
            // Indicators have no Visible check here; their own IntersectsWith decides.
            foreach (RenderablePointIndicatorEntry entry in indicators)
            { if (entry.IntersectsWith(rect))
                  return true;
            }
            foreach (RenderablePointerLabelEntry entry in labels)
            { 
              if ((entry.Visible) && (entry.Bounds.IntersectsWith(rect)))
                  return true;
            }
            return false;
        }

        #endregion

        /// <summary>
        /// ヘルパー・メソッド
        /// </summary>
        public void Add(RenderablePointerEntry pointer,
                        RenderablePointDescriptionEntry description,
                        RenderablePointIndicatorEntry indicator)
        { this.pointers.Add(pointer);
          // Appending puts the new entry at the end of each list, so it is drawn last and
          // hit-tested first within its kind.
          this.descriptions.Add(description);
          this.indicators.Add(indicator);
        }

        /// <summary>
        /// ヘルパー・メソッド
        /// </summary>
        public void Add(RenderablePointerEntry pointer,
                        RenderablePointDescriptionEntry description,
                        RenderablePointerLabelEntry label)
        { this.pointers.Add(pointer);
          this.descriptions.Add(description);
          this.labels.Add(label);
        }

        /// <summary>
        /// ヘルパー・メソッド
        /// </summary>
        public void Remove(RenderablePointerEntry pointer,
                        RenderablePointDescriptionEntry description,
                        RenderablePointIndicatorEntry indicator)
        { this.pointers.Remove(pointer);
          // ArrayList.Remove drops only the first equal element and ignores a missing one, so
          // removing an entry twice or one never added changes nothing.
          this.descriptions.Remove(description);
          this.indicators.Remove(indicator);
        }

        /// <summary>
        /// ヘルパー・メソッド
        /// </summary>
        public void Remove(RenderablePointerEntry pointer,
                        RenderablePointDescriptionEntry description,
                        RenderablePointerLabelEntry label)
        { this.pointers.Remove(pointer);
          this.descriptions.Remove(description);
          this.labels.Remove(label);
        }

        /// <summary>
        /// ヘルパー・メソッド
        /// </summary>
        public void Clear()
        { this.pointers.Clear();
          // All four lists are emptied, but operatingPointer, operatingDescription and
          // highlightedPointer keep whatever they held.
          this.descriptions.Clear();
          this.indicators.Clear();
          this.labels.Clear();
        }

        /// <summary>
        /// マウス操作の処理
        /// </summary>
        void IRender.HandleMouseMoving(PointF point, MouseEventArgs e, ref bool cancel)
        { if (visible)
              this.handleMouseMoving(point, e, ref cancel);
        }

        /// <summary>
        /// マウス操作の処理
        /// </summary>
        void IRender.HandleMouseDown(PointF point, MouseEventArgs e, ref bool cancel)
        { if (!visible)
              return;
          // A pointer hit takes priority; descriptions are searched only when no visible pointer
          // contains the point.
          RenderablePointerEntry pointer = GetTopmostPointerEntry(point);
          RenderablePointDescriptionEntry description = (pointer == null) ? GetTopmostDescriptionEntry(point) : null;
          if ((pointer == null) && (description == null))
          { 
            // A miss raises OutsideClick even when an earlier renderable already set cancel,
            // because that test comes only after this branch.
            OnOutsideClick();
            return;
          }

          // If another renderable already consumed the press, the hit is ignored and no drag
          // starts.
          if (cancel)
              return;

          this.operatingPointer = pointer;
          this.operatingDescription = description;
          this.lastMousePoint = point;

          // Moving the hit entry to the end of its list makes it render last, on top, and be found
          // first by the next hit test.
          if (pointer != null)
          { pointers.Remove(pointer);
            pointers.Add(pointer);
          }
          if (description != null)
          { descriptions.Remove(description);
            descriptions.Add(description);
          }

          // Middle and other buttons raise neither event but still start a drag below.
          if (e.Button.Equals(MouseButtons.Left))
              OnMouseDown();
          else if (e.Button.Equals(MouseButtons.Right))
              OnRightMouseDown();

          // From here on, moves go to HandleMouseDragging and the next release to HandleMouseUp;
          // cancel tells later renderables the press is taken.
          this.handleMouseMoving = new MouseEventHandler(HandleMouseDragging);
          this.handleMouseUp = new MouseEventHandler(HandleMouseUp);
          cancel = true;
        }

        /// <summary>
        /// マウス操作の処理
        /// </summary>
        void IRender.HandleMouseUp(PointF point, MouseEventArgs e, ref bool cancel)
        { if (visible)
              this.handleMouseUp(point, e, ref cancel);
        }

        /// <summary>
        /// レンダリングの処理
        /// </summary>
        void IRender.Render(Graphics g, RectangleF bounds)
        { if (!visible)
              return;
          // Layers are drawn indicators first and pointers last, so pointers appear over labels,
          // labels over descriptions and descriptions over indicators.
          RenderIndicator(g, bounds);
          RectangleF drawBounds = bounds;
          // Descriptions are clipped to the requested bounds intersected with the graph area;
          // bounds (0,0,50,50) and area (10,10,100,100) leave (10,10,40,40).
          drawBounds.Intersect(drawArea.RenderRatio);
          RenderDescription(g, drawBounds);
          RenderLabel(g, bounds);
          RenderPointer(g, bounds);
        }

        /// <summary>
        /// 全体のレンダリング
        /// </summary>
        public override void RenderAll(Graphics g)
        { if (!visible)
              return;
          // Every layer is drawn against the whole graph area instead of a damaged region, in the
          // same order as Render.
          RenderIndicator(g, drawArea.RenderRatio);
          RenderDescription(g, drawArea.RenderRatio);
          RenderLabel(g, drawArea.RenderRatio);
          RenderPointer(g, drawArea.RenderRatio);
        }

        #region IRender メンバ

        void IRender.FixUp()
        { // 処理なし
        }

        /// <summary>
        /// 枠の座標の更新
        /// </summary>
        void IRender.Update()
        { if (control == null) return;
          // Recomputes every entry's bounds from the current transform; skipped without a control
          // because text measuring needs its Graphics.
          UpdateAllBounds();
        }

        /// <summary>
        /// ヘルパー・メソッド
        /// </summary>
        public void UpdateBounds()
        { if (control == null) return;
          UpdateAllBounds();
        }

        /// <summary>
        /// ヘルパー・メソッド
        /// </summary>
        public void UpdateBounds(RenderablePointerEntry entry)
        { if (control == null) return;
          // Recomputes this entry's bounds without repainting; the Visibly overloads also erase
          // the old area and redraw the new one.
          UpdateBounds(entry, false);
        }

        /// <summary>
        /// ヘルパー・メソッド
        /// </summary>
        public void UpdateBounds(RenderablePointDescriptionEntry entry)
        { if (control == null) return;
          UpdateBounds(entry, false);
        }

        /// <summary>
        /// ヘルパー・メソッド
        /// </summary>
        public void UpdateBounds(RenderablePointIndicatorEntry entry)
        { if (control == null) return;
          UpdateBounds(entry, false);
        }

        /// <summary>
        /// ヘルパー・メソッド
        /// </summary>
        public void UpdateBounds(RenderablePointerLabelEntry entry)
        { if (control == null) return;
          UpdateBounds(entry, false);
        }

        /// <summary>
        /// ヘルパー・メソッド
        /// </summary>
        public void UpdateBoundsVisibly(RenderablePointerEntry entry)
        { if (control == null) return;
          // Same update as UpdateBounds(entry), followed by invalidation of the old and new
          // bounds.
          UpdateBounds(entry, true);
        }

        /// <summary>
        /// ヘルパー・メソッド
        /// </summary>
        public void UpdateBoundsVisibly(RenderablePointDescriptionEntry entry)
        { if (control == null) return;
          UpdateBounds(entry, true);
        }

        /// <summary>
        /// ヘルパー・メソッド
        /// </summary>
        public void UpdateBoundsVisibly(RenderablePointIndicatorEntry entry)
        { if (control == null) return;
          UpdateBounds(entry, true);
        }

        /// <summary>
        /// ヘルパー・メソッド
        /// </summary>
        public void UpdateBoundsVisibly(RenderablePointerLabelEntry entry)
        { if (control == null) return;
          UpdateBounds(entry, true);
        }

        /// <summary>
        /// ヘルパー・メソッド
        /// </summary>
        public void UpdateBoundsLocation(RenderablePointDescriptionEntry entry)
        { if (control == null) return;
          // Calls only the entry's UpdateBoundsLocation with the transform, so no Font or Graphics
          // is created here, unlike UpdateBounds.
          UpdateBoundsLocation(entry, false);
        }

        /// <summary>
        /// ヘルパー・メソッド
        /// </summary>
        public void UpdateBoundsLocation(RenderablePointerLabelEntry entry)
        { if (control == null) return;
          UpdateBoundsLocation(entry, false);
        }

        /// <summary>
        /// ヘルパー・メソッド
        /// </summary>
        public void UpdateBoundsLocationVisibly(RenderablePointDescriptionEntry entry)
        { if (control == null) return;
          // Captures the bounds held before the move so both the vacated and the new area are
          // repainted.
          UpdateBoundsLocation(entry, true);
        }

        /// <summary>
        /// ヘルパー・メソッド
        /// </summary>
        public void UpdateBoundsLocationVisibly(RenderablePointerLabelEntry entry)
        { if (control == null) return;
          UpdateBoundsLocation(entry, true);
        }

        /// <summary>
        /// 再レンダリングの要請
        /// </summary>
        public void RedrawEntry(RenderablePointDescriptionEntry entry)
        { OnErased(entry.Bounds);
          OnRedraw(entry.Bounds);
        }

        /// <summary>
        /// 再レンダリングの要請
        /// </summary>
        public void RedrawEntry(RenderablePointerLabelEntry entry)
        { OnErased(entry.Bounds);
          OnRedraw(entry.Bounds);
        }

        #endregion
        /// <summary>
        /// ヘルパー・メソッド
        /// </summary>
        public bool CanMoveOffset(RenderablePointDescriptionEntry entry,
                                  float offsetX, float offsetY)
        { RectangleF bounds = entry.Bounds;
          // The shifted rectangle passes if its centre lies inside the graph area, edges included;
          // bounds (10,20,40,10) moved by (5,0) have centre (35,25), which the area must contain,
          // so up to half of a description may hang outside.
          bounds.X += offsetX;
          bounds.Y += offsetY;
          float centerX = bounds.X + bounds.Width / 2, centerY = bounds.Y + bounds.Height / 2;
          return ((centerX >= drawArea.RenderRatio.Left) && (centerX <= drawArea.RenderRatio.Right)
                  && (centerY >= drawArea.RenderRatio.Top) && (centerY <= drawArea.RenderRatio.Bottom));
        }

        /// <summary>
        /// ヘルパー・メソッド
        /// </summary>
        public void OptimizeDescriptionLocation(RenderablePointerEntry pointer,
                                                RenderablePointDescriptionEntry description)
        { description.Location = pointer.Location;
          using (Font font = new Font(description.FontName,
                                      description.FontSize * GetFontMagnification()))
          { 
            using (Graphics graphics = control.CreateGraphics())
            { 
              RectangleF descRect = description.GetBounds(graphics, font, transform);
              PointF location = description.Location;
              // Only right and top overflow are corrected: a right edge of 120 against an area
              // right of 100 moves X by -20, and a top of 5 against an area top of 10 gives
              // offsetY -5, which adds 5 to Y.
              float offsetX = descRect.Right - drawArea.RenderRatio.Right;
              if (offsetX > 0)
                  location.X -= offsetX;
              float offsetY = descRect.Top - drawArea.RenderRatio.Top;
              if (offsetY < 0)
                  location.Y -= offsetY;
              description.Location = location;
            }
          }
        }

        /// <summary>
        /// ヘルパー・メソッド
        /// </summary>
        public void Connect(RenderablePointerEntry pointer,
                            RenderablePointDescriptionEntry description,
                            RenderablePointIndicatorEntry connector)
        { if ((!pointer.Visible ||
               !pointer.Bounds.IntersectsWith(drawArea.RenderRatio))
           || (!description.Visible ||
               !description.Bounds.IntersectsWith(drawArea.RenderRatio)))
          { connector.Point1 = connector.Point2 = PointF.Empty;
            return;
          }

          // Each coordinate of the far end snaps to the description edge facing the pointer when
          // the pointer lies beyond it, else to the centre; pointer (5,50) with left 10, right 30,
          // top 40, bottom 60 gives (10,50).
          float x = (pointer.Location.X < description.Bounds.Left)
                  ? description.Bounds.Left
                  : ((pointer.Location.X > description.Bounds.Right)
                     ? description.Bounds.Right
                     : (description.Bounds.Left + description.Bounds.Right) / 2);
          float y = (pointer.Location.Y < description.Bounds.Top)
                  ? description.Bounds.Top
                  : ((pointer.Location.Y > description.Bounds.Bottom)
                     ? description.Bounds.Bottom
                     : (description.Bounds.Top + description.Bounds.Bottom) / 2);
          // Point1 is the pointer's own location, so the connector runs from the pointer to that
          // edge or centre point.
          connector.Point1 = pointer.Location;
          connector.Point2 = new PointF(x, y);
        }

        /// <summary>
        /// ヘルパー・メソッド
        /// </summary>
        public void RefineLabelDisplay(RenderablePointDescriptionEntry description,
                                       RenderablePointerLabelEntry label)
        { label.Visible = !(description.Visible && description.Bounds.IntersectsWith(label.Bounds));
        }

        /// <summary>
        /// ヘルパー・メソッド
        /// </summary>
        public void LocatePointerLabel(RenderablePointerEntry pointer, RenderablePointerLabelEntry label)
        { using (Font font = new Font(label.FontName, label.FontSize * GetFontMagnification()))
          { 
            // The label is measured with the scaled font only for its size, then placed relative
            // to the pointer's bounds by GetPreferredLabelX and GetPreferredLabelY; control must
            // be assigned.
            using (Graphics graphics = control.CreateGraphics())
            { 
              RectangleF pntRect = pointer.Bounds;
              SizeF labelSize = label.GetBounds(graphics, font, transform).Size;
              label.Location = new PointF(GetPreferredLabelX(pntRect, labelSize),
                                          GetPreferredLabelY(pntRect, labelSize));
            }
          }
        }

        /// <summary>
        /// 操作対象取得
        /// </summary>
        public RenderablePointerEntry OperatingPointer { get { return operatingPointer; }}

        /// <summary>
        /// 操作対象取得
        /// </summary>
        public RenderablePointDescriptionEntry OperatingPointDescription { get { return operatingDescription; }}

        /// <summary>
        /// グラフ上ポインタのレンダリング
        /// </summary>
        private void RenderPointer(Graphics g, RectangleF clipBounds)
        { using (SolidBrush brush = new SolidBrush(Color.Empty))
          { 
            // One brush and one pen are shared by all pointer entries and disposed after the loop.
            using (Pen pen = new Pen(Color.Empty))
            { 
              // A pointer is drawn only if its bounds meet both the clip rectangle and the graph
              // area; Visible is not checked in this loop.
              foreach (RenderablePointerEntry entry in pointers)
              { if (entry.Bounds.IntersectsWith(clipBounds))
                { if (entry.Bounds.IntersectsWith(drawArea.RenderRatio))
                      entry.Render(g, brush, pen, control.BackColor);
                }
              }
            }
          }
        }

        /// <summary>
        /// グラフ上属性のレンダリング
        /// </summary>
        private void RenderDescription(Graphics g, RectangleF clipBounds)
        { RectangleF saveRegion = g.ClipBounds;
          // The clip held before is saved and restored in finally, so an exception while drawing
          // cannot leave the narrower clip on the caller's Graphics; clipBounds is in graph
          // coordinates and is transformed before intersecting.
          try
          { g.SetClip(transform.TransformRectangle(clipBounds), CombineMode.Intersect);
            using (FontCollection fontTable = CollectFont())
            { 
              using (SolidBrush brush = new SolidBrush(Color.Empty))
              { float fontMagnification = GetFontMagnification();
                // Descriptions outside the graph area are skipped; fonts come from the table built
                // once for this pass at the current magnification.
                foreach (RenderablePointDescriptionEntry entry in descriptions)
                { if (entry.Bounds.IntersectsWith(drawArea.RenderRatio))
                      entry.Render(g, fontTable[entry.FontName, entry.FontSize * fontMagnification],
                                   brush, control.BackColor);
                }
              }
            }
          }
          finally
          { g.Clip = new Region(saveRegion);
          }
        }

        /// <summary>
        /// グラフ上指示子のレンダリング
        /// </summary>
        private void RenderIndicator(Graphics g, RectangleF clipBounds)
        { RectangleF saveRegion = g.ClipBounds;
          // Same clip save and restore as the description pass; indicators are drawn with no
          // bounds or Visible test, limited only by this clip.
          try
          { g.SetClip(transform.TransformRectangle(clipBounds), CombineMode.Intersect);
            using (Pen pen = new Pen(Color.Empty))
            { 
              foreach (RenderablePointIndicatorEntry entry in indicators)
                  entry.Render(g, pen, control);
            }
          }
          finally
          { g.Clip = new Region(saveRegion);
          }
        }

        /// <summary>
        /// グラフ上ラベルのレンダリング
        /// </summary>
        private void RenderLabel(Graphics g, RectangleF clipBounds)
        { RectangleF saveRegion = g.ClipBounds;
          try
          { g.SetClip(transform.TransformRectangle(clipBounds), CombineMode.Intersect);
            using (FontCollection fontTable = CollectFont())
            { 
              using (SolidBrush brush = new SolidBrush(Color.Empty))
              { float fontMagnification = GetFontMagnification();
                // Labels are drawn without a bounds or Visible test, limited only by the clip set
                // above.
                foreach (RenderablePointerLabelEntry entry in labels)
                { 
                    entry.Render(g, fontTable[entry.FontName, entry.FontSize * fontMagnification], brush);
                }
              }
            }
          }
          finally
          { g.Clip = new Region(saveRegion);
          }
        }

        /// <summary>
        /// 描画更新
        /// </summary>
        private void UpdateAllBounds()
        { foreach (RenderablePointerEntry entry in pointers)
              entry.UpdateBounds(transform);
          // One Graphics and one font table serve all text measurements in this pass, whereas the
          // single-entry overloads create a Font and Graphics per call.
          using (Graphics graphics = control.CreateGraphics())
          { 
            using (FontCollection fontTable = CollectFont())
            { float fontMagnification = GetFontMagnification();
              foreach (RenderablePointDescriptionEntry entry in descriptions)
                  entry.UpdateBounds(graphics,
                                     fontTable[entry.FontName, entry.FontSize * fontMagnification],
                                     transform);
              foreach (RenderablePointerLabelEntry entry in labels)
                  entry.UpdateBounds(graphics,
                                     fontTable[entry.FontName, entry.FontSize * fontMagnification],
                                     transform);
            }
          }
          // Indicators are refreshed last, after pointers, descriptions and labels.
          foreach (RenderablePointIndicatorEntry entry in indicators)
              entry.UpdateBounds(transform);
        }

        /// <summary>
        /// 枠の座標の更新
        /// </summary>
        private void UpdateBounds(RenderablePointerEntry entry, bool render)
        { if (render)
          { RectangleF bounds = entry.Bounds;
            // The old bounds are captured before the update and passed to OnErased, the new ones
            // to OnRedraw; a move from (0,0,10,10) to (20,0,10,10) invalidates both rectangles.
            entry.UpdateBounds(transform);
            OnErased(bounds);
            OnRedraw(entry.Bounds);
          }
          else
              entry.UpdateBounds(transform);
        }

        /// <summary>
        /// 枠の座標の更新
        /// </summary>
        private void UpdateBounds(RenderablePointDescriptionEntry entry, bool render)
        { using (Font font = new Font(entry.FontName, entry.FontSize * GetFontMagnification()))
          { 
            // A fresh Font at the scaled size and a Graphics from the control are created and
            // disposed for this one measurement.
            using (Graphics graphics = control.CreateGraphics())
            { 
              if (render)
              { RectangleF rect = entry.Bounds;
                entry.UpdateBounds(graphics, font, transform);
                OnErased(rect);
                OnRedraw(entry.Bounds);
              }
              else
                  entry.UpdateBounds(graphics, font, transform);
            }
          }
        }

        /// <summary>
        /// 枠の座標の更新
        /// </summary>
        private void UpdateBounds(RenderablePointIndicatorEntry entry, bool render)
        { if (render)
          { RectangleF[] bounds = entry.Bounds;
            // Indicator bounds are an array, erased and redrawn as a set.
            entry.UpdateBounds(transform);
            OnErased(bounds);
            OnRedraw(entry.Bounds);
          }
          else
              entry.UpdateBounds(transform);
        }

        /// <summary>
        /// 枠の座標の更新
        /// </summary>
        private void UpdateBounds(RenderablePointerLabelEntry entry, bool render)
        { using (Font font = new Font(entry.FontName, entry.FontSize * GetFontMagnification()))
          { 
            using (Graphics graphics = control.CreateGraphics())
            { 
              if (render)
              { RectangleF rect = entry.Bounds;
                entry.UpdateBounds(graphics, font, transform);
                OnErased(rect);
                OnRedraw(entry.Bounds);
              }
              else
                  entry.UpdateBounds(graphics, font, transform);
            }
          }
        }

        /// <summary>
        /// 枠の座標の更新
        /// </summary>
        private void UpdateBoundsLocation(RenderablePointDescriptionEntry entry, bool render)
        { if (render)
          { RectangleF rect = entry.Bounds;
            entry.UpdateBoundsLocation(transform);
            OnErased(rect);
            OnRedraw(entry.Bounds);
          }
          else
              entry.UpdateBoundsLocation(transform);
        }

        /// <summary>
        /// 枠の座標の更新
        /// </summary>
        private void UpdateBoundsLocation(RenderablePointerLabelEntry entry, bool render)
        { if (render)
          { RectangleF rect = entry.Bounds;
            entry.UpdateBoundsLocation(transform);
            OnErased(rect);
            OnRedraw(entry.Bounds);
          }
          else
              entry.UpdateBoundsLocation(transform);
        }

        /// <summary>
        /// マウス操作の処理
        /// </summary>
        private void HandleMouseDragging(PointF point, MouseEventArgs e, ref bool cancel)
        { OnDrag(point.X - lastMousePoint.X, point.Y - lastMousePoint.Y);
          // Drag receives the offset from the previous position, e.g. last (10,10) and now (13,8)
          // gives (3,-2); Grabbing then gets the absolute point and may set cancel, but cancel is
          // forced true afterwards.
          this.grabbing(point, e, ref cancel);
          // Advancing lastMousePoint after each move makes the offsets incremental rather than
          // totals since the press.
          this.lastMousePoint = point;
          cancel = true;
        }

        /// <summary>
        /// マウス操作の処理
        /// </summary>
        private void HandleMouseUp(PointF point, MouseEventArgs e, ref bool cancel)
        { this.handleMouseMoving = new MouseEventHandler(RenderableObject.Fallback);
          // Handlers return to the idle fallbacks before the events fire, so moves after release
          // no longer drag.
          this.handleMouseUp = new MouseEventHandler(RenderableObject.Fallback);
          if (e.Button.Equals(MouseButtons.Left))
              OnMouseUp();
          else if (e.Button.Equals(MouseButtons.Right))
              OnRightMouseUp();
          // Operating entries are cleared only after MouseUp or RightMouseUp has been raised, so
          // their handlers can still read OperatingPointer and OperatingPointDescription.
          this.lastMousePoint = PointF.Empty;
          this.operatingPointer = null;
          this.operatingDescription = null;
          cancel = true;
        }

        /// <summary>
        /// ハンドラー
        /// </summary>
        protected void OnMouseDown()
        { this.mouseDown(this, EventArgs.Empty);
        }

        /// <summary>
        /// ハンドラー
        /// </summary>
        protected void OnMouseUp()
        { this.mouseUp(this, EventArgs.Empty);
        }

        /// <summary>
        /// ハンドラー
        /// </summary>
        protected void OnRightMouseDown()
        { this.rightMouseDown(this, EventArgs.Empty);
        }

        /// <summary>
        /// ハンドラー
        /// </summary>
        protected void OnRightMouseUp()
        { this.rightMouseUp(this, EventArgs.Empty);
        }

        /// <summary>
        /// ハンドラー
        /// </summary>
        protected void OnOutsideClick()
        { this.outsideClick(this, EventArgs.Empty);
        }

        /// <summary>
        /// ハンドラー
        /// </summary>
        protected void OnDrag(float offsetX, float offsetY)
        { this.drag.Invoke(offsetX, offsetY);
        }

        /// <summary>
        /// マウス操作のヘルパー・メソッド
        /// </summary>
        private RenderablePointerEntry GetTopmostPointerEntry(PointF point)
        { for (int count = pointers.Count - 1; count >= 0; --count)
          { RenderablePointerEntry entry = (RenderablePointerEntry)pointers[count];
            // Searches from the end of the list, the last drawn and so the topmost entry; hidden
            // pointers never match, and null is returned when none contains the point.
            if (entry.Visible && entry.Bounds.Contains(point))
                return entry;
          }
          return null;
        }

        /// <summary>
        /// マウス操作のヘルパー・メソッド
        /// </summary>
        private RenderablePointDescriptionEntry GetTopmostDescriptionEntry(PointF point)
        { for (int count = pointers.Count - 1; count >= 0; --count)
          { RenderablePointDescriptionEntry entry = (RenderablePointDescriptionEntry)descriptions[count];
            // The loop bound comes from pointers.Count while entries come from descriptions, which
            // holds as long as both lists keep equal length.
            if (entry.Visible && entry.Bounds.Contains(point))
                return entry;
          }
          return null;
        }

        /// <summary>
        /// フォントの取得
        /// </summary>
        private FontCollection CollectFont()
        { FontCollection fontTable = new FontCollection();
          // One name and scaled size is added per description entry, using the same magnification
          // that the render and update passes compute.
          float fontMagnification = GetFontMagnification();
          foreach (RenderablePointDescriptionEntry entry in descriptions)
              fontTable.Add(entry.FontName, entry.FontSize * fontMagnification);
          return fontTable;
        }

        /// <summary>
        /// フォント倍率の取得
        /// </summary>
        private float GetFontMagnification()
        { float ratio1 = Math.Abs(transform.ScaleX) / criterionalGraphWidth;
          // Magnification follows the tighter of the two axes; the absolute values let an axis
          // with negative scale still give a positive font size.
          float ratio2 = Math.Abs(transform.ScaleY) / criterionalGraphHeight;
          return Math.Min(ratio1, ratio2);
        }

        /// <summary>
        /// ラベル位置の取得
        /// </summary>
        private float GetPreferredLabelX(RectangleF pointerRect, SizeF labelSize)
        { float left = (pointerRect.Left + pointerRect.Right) / 2 - labelSize.Width / 2;
          // The label is centred under the pointer, pushed right to the area's left edge, then
          // pulled back if it overflows the right edge; pointer 90..100, width 30 and area 0..100
          // give 80, then 80+30-100 = 10 over, so 70. A label wider than the area ends aligned by
          // its right edge.
          left = Math.Max(left, drawArea.RenderRatio.Left);
          float offsetX = left + labelSize.Width - drawArea.RenderRatio.Right;
          if (offsetX > 0)
              left -= offsetX;
          return left;
        }

        /// <summary>
        /// ラベル位置の取得
        /// </summary>
        private float GetPreferredLabelY(RectangleF pointerRect, SizeF labelSize)
        { float top = pointerRect.Bottom + labelSize.Height;
          // The candidate Y is the pointer bottom plus the label height; if that passes the area's
          // bottom, the pointer's top is used instead, e.g. bottom 50 and height 8 give 58, and
          // with an area bottom of 55 the result is pointerRect.Top.
          return (top > drawArea.RenderRatio.Bottom) ? pointerRect.Top : top;
        }

        /// <summary>
        /// ヘルパー・メソッド
        /// </summary>
        public bool SetHighlight(float x, float y)
        { foreach (RenderablePointerEntry entry in pointers)
              entry.Highlight = false;

          // Every pointer loses its highlight first; NaN in either coordinate clears
          // highlightedPointer and returns false without a hit test.
          if (!float.IsNaN(x) && !float.IsNaN(y))
          { 
            // The topmost visible pointer containing the point becomes the only highlighted one
            // and true is returned; a miss clears highlightedPointer and returns false.
            RenderablePointerEntry pointer = GetTopmostPointerEntry(new PointF(x, y));
            if (pointer != null)
            { pointer.Highlight = true;
              if (highlightedPointer != pointer)
                  highlightedPointer = pointer;
              return true;
            }
          }
          highlightedPointer = null;
          return false;
        }
    }
}

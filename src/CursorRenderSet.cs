/*
 * Bundles a renderable cursor with an info text and the draw area the cursor works in, so the
 * cursor can be driven from outside. A draw area assigned here is also passed on to the cursor,
 * and preference colors are pushed to the cursor. Only the cursor is exposed as a render and
 * released on disposal.
 */
namespace Agilent.BELDEREX.Analysis.Operation {
  using System;
  using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;


  /// <summary>
  /// カーソルを外部から操作するためのおもちゃ。
  /// </summary>
  public class CursorRenderSet : IDisposable {

    /// <summary>
    /// 空の CursorRenderSet。
    /// </summary>
    public static readonly CursorRenderSet Empty = new CursorRenderSet();

    /// <summary>
    /// Builds the shared Empty instance around RenderableCursor.Empty instead of a new cursor.
    /// </summary>
    private CursorRenderSet() {
      this.cursor = RenderableCursor.Empty;
      this.infoText = new RenderableText();
      this.drawArea = DrawAreaInformers.Empty;
    }

    /// <summary>
    /// 新しいインスタンスを初期化します。
    /// </summary>
    public CursorRenderSet(RenderableText argInfoText) {
      Throw.ForNull(argInfoText);
      // Each public instance owns a new cursor, while the info text is kept exactly as the caller
      // passed it.
      this.cursor = new RenderableCursor();
      this.infoText = argInfoText;
      this.drawArea = DrawAreaInformers.Empty;
    }


    /// <summary>
    /// リソースを解放する。
    /// </summary>
    public void Dispose() {
      // The flag turns repeated Dispose calls into no-ops; only the cursor is disposed, never the
      // info text.
      if (!this.disposed) {
        this.cursor.Dispose();
        this.disposed = true;
      }
    }

    /// <summary>
    /// 別のカーソルを模倣(見た目のみコピー)します。
    /// </summary>
    public void Imitate(CursorRenderSet org) {
      Throw.ForNull(org);
      this.cursor.Imitate(org.cursor);
    }

    /// <summary>
    /// カーソルの色を設定する。
    /// </summary>
    public void ApplyPreviewPreferences(IPreviewPreferenceSuite preferences, IGraphAnalysisSetup graphSetup) {
      Throw.ForNullArgs(preferences, graphSetup);
      // When graph analysis is disabled, the cursor keeps whatever colors it already had.
      if (graphSetup.Enabled) {
        var graph = preferences.Graph;
        this.cursor.SetColor(graph.InactiveCursorColor);
        this.cursor.SetActiveColor(graph.CursorColor);
      }
    }

    /// <summary>
    /// カーソルが対象とする領域が変わった時に呼び出す。
    /// </summary>
    public void RefreshBounds() {
      this.cursor.FixUp();
    }


    /// <summary>
    /// 描画領域を取得・設定する。
    /// </summary>
    public IDrawAreaInformer DrawArea {
      get {
        return drawArea;
      }
      set {
        // A null value is replaced with DrawAreaInformers.Empty, and the cursor always receives
        // the same informer this set stores.
        this.drawArea = value != null ? value : DrawAreaInformers.Empty;
        this.cursor.DrawArea = this.drawArea;
      }
    }

    public IRender[] OwnRenders {
      get {
        // A new one-element array is built on each call, and the info text is not part of it.
        return new IRender[] { this.cursor };
      }
    }

    public RenderableCursor Cursor {
      get {
        return this.cursor;
      }
    }

    public RenderableText InfoText {
      get {
        return this.infoText;
      }
    }




    private RenderableCursor cursor;
    private RenderableText infoText;
    private IDrawAreaInformer drawArea;
    private bool disposed;
  }


}

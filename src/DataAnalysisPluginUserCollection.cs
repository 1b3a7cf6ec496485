/*
 * Moves a group of texts in fixed steps until no other render overlaps them. AutoMoveIndicator
 * turns a direction and a step size into an x/y offset. RenderableTextGroup first backs up the
 * texts' locations, then takes each indicator in turn and shifts the whole group until no outside
 * render overlaps it. If the step budget runs out first, the locations are restored and the next
 * indicator is tried. The first indicator that leaves no overlap ends the search, and each text
 * then has its changes applied.
 */
namespace Agilent.BELDEREX.Analysis.Operation {
  using System;
  using System.Collections.Generic;
  using System.Drawing;
  using System.Linq;
  using Agilent.BELDEREX.GuiModels;
  using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;


  /// <summary>
  /// 描画されるテキストの移動指示を格納する構造体
  /// </summary>
  public struct AutoMoveIndicator {

    /// <summary>
    /// 移動方向
    /// </summary>
    public enum MoveDirection {
      /// <summary>
      /// 上方向
      /// </summary>
      Up,

      /// <summary>
      /// 下方向
      /// </summary>
      Down,

      /// <summary>
      /// 左方向
      /// </summary>
      Left,

      /// <summary>
      /// 右方向
      /// </summary>
      Right
    }


    /// <summary>
    /// 移動方向取得
    /// </summary>
    public MoveDirection Direction { get { return direction; } }

    /// <summary>
    /// 移動量取得
    /// </summary>
    public float MoveUnit { get { return moveUnit; } }

    /// <summary>
    /// 移動距離取得
    /// </summary>
    public float MoveLimit { get { return moveLimit; } }

    private MoveDirection direction;
    private float moveUnit;
    private float moveLimit;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public AutoMoveIndicator(MoveDirection direction, float moveUnit, float moveLimit) {
      this.direction = direction;
      this.moveUnit = moveUnit;
      this.moveLimit = moveLimit;
    }

    /// <summary>
    /// 移動単位を引数に入れて、座標の値を取得する
    /// </summary>
    public void GetMoveValueByDirection(out float x, out float y) {

      // 規定は移動無し
      x = 0;
      y = 0;

      // Up gives a positive y and Down a negative y, while Left and Right act on x the same way;
      // for example, Down with MoveUnit 0.02 yields (0, -0.02).
      switch (Direction) {
        case MoveDirection.Up:
          y = MoveUnit;
          break;
        case MoveDirection.Down:
          y = -MoveUnit;
          break;
        case MoveDirection.Left:
          x = -MoveUnit;
          break;
        case MoveDirection.Right:
          x = MoveUnit;
          break;
      }
    }
  }

  /// <summary>
  /// テキストのグループクラス
  /// </summary>
  public class RenderableTextGroup {

    /// <summary>
    /// スケーリング済矩形値
    /// </summary>
    public RectangleF ScaledBounds { get; set; }


    private List<RenderableText> list;
    /// <summary>
    /// Sized once from the initial text count, and the list is never changed afterwards, so backup
    /// slots match list indexes.
    /// </summary>
    private PointF[] locationBackups;

    // 移動の指示
    private AutoMoveIndicator[] indicators;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public RenderableTextGroup(RenderableText[] texts) {
      list = new List<RenderableText>();
      list.AddRange(texts);
      locationBackups = new PointF[list.Count];
      indicators = new AutoMoveIndicator[] {
        new AutoMoveIndicator(AutoMoveIndicator.MoveDirection.Down, 0.02F, 0.2F)
      };
    }

    /// <summary>
    /// 移動指示を設定する
    /// </summary>
    public void SetAutoMoveIndicators(AutoMoveIndicator[] values) {
      // Replaces the default; with an empty array, AutoMove moves nothing and only applies
      // changes.
      indicators = values;
    }

    /// <summary>
    /// Boundsの更新
    /// </summary>
    public void UpdateBounds() {

      // Starting from the infinities lets the first text set every edge, and with an empty list
      // the width and height end up infinite rather than zero.
      float left = float.PositiveInfinity;
      float right = float.NegativeInfinity;
      float top = float.PositiveInfinity;
      float bottom = float.NegativeInfinity;

      foreach (var t in list) {
        var bound = t.ScaledBounds;
        left = Math.Min(left, bound.Left);
        right = Math.Max(right, bound.Right);
        top = Math.Min(top, bound.Top);
        bottom = Math.Max(bottom, bound.Bottom);
      }

      // グループの外の枠をスケーリング座標で定義する
      ScaledBounds = new RectangleF(left, top, right - left, bottom - top);

    }

    /// <summary>
    /// Renderとグループ内のテキストが重なるかどうかを
    /// 判定する
    /// </summary>
    private bool IsOverlap(RenderableObject render) {
      foreach (var t in list) {
        // The test uses each text's Bounds, not ScaledBounds.
        if (render.IsOverlap(t.Bounds) == true) return true;
      }

      return false;
    }

    /// <summary>
    /// テキストの位置を移動指令に応じて自動更新
    /// </summary>
    public void AutoMove(RenderableObject[] renders) {
      // Backed up once before all indicators, so a restore always returns to the positions held
      // when AutoMove was called.
      BackupLocations();

      bool looping;
      bool found;
      int index;
      float xValue;
      float yValue;
      int check;

      foreach (var indicator in indicators) {

        // 移動量が0以下の時は、処理をしない
        if (indicator.MoveUnit <= 0) continue;

        // 回転数計算(小数点以下切り捨て)
        check = (int)(indicator.MoveLimit / indicator.MoveUnit);

        // 少なくとも1回は移動を行う
        if (check < 1) continue;

        // 各Indicatorに応じて、移動値(X, Y)を決める
        indicator.GetMoveValueByDirection(out xValue, out yValue);

        // 移動ループ
        looping = true;
        found = false;
        // Counts the shifts made for the current indicator.
        index = 0;

        // フィールド変数にセット済のテキストの境界線を再計算
        foreach (var t in list) { 
          // Recomputed once per indicator, before the group bounds are taken from these values.
          t.UpdateScaledBounds();
        }

        // Each pass rebuilds the group bounds and rescans all renders from the start, and a pass
        // that shifts the group sets looping again; a zero-width or zero-height group returns at
        // once, skipping both the restore and ApplyChanges.
        while (looping == true) {

          // 位置修正後の結果を反映させる
          UpdateBounds();

          // 範囲が定義されていない場合は終了
          // 範囲定義が不明なので、そのままでは処理が回らないため、ループを抜ける
          if (ScaledBounds.Width == 0 || ScaledBounds.Height == 0) return;

          // ループフラグを折る
          // このフラグが立っている間、ループは継続する
          looping = false;

          // search
          found = false;
          // The group's own texts are skipped by reference, so only outside renders can force a
          // move.
          foreach (var render in renders) {

            // リスト内の物であればパス
            if (IsContainedInList(render) == true) continue;

            // グループと重なっているかどうか
            if (IsOverlap(render) == true) {

              // In the case of overlap

              // found
              found = true;

              // Infoの回転数がindicator.MoveLimitを超えたら、もとの位置に戻し、ループを抜ける
              if (index > check) {

                // Reached once index exceeds check, so up to check + 1 shifts are made: with
                // MoveLimit 1 and MoveUnit 0.25, check is 4 and the group moves five times before
                // it is put back. Here looping stays false, so the while ends and the next
                // indicator starts from the backed-up positions.
                RestoreLocations();
                break;

              }

              // 新規の位置を決定させる
              ShiftLocations(xValue, yValue);

              // インデックスのインクリメント
              index++;

              // 移動したので、再度ループさせる
              looping = true;

              // 最初から再検索する
              break;

            }
          }
        }

        // 重なりが無ければ、処理を終了する
        if (found == false) break;
      }

      // Final apply
      foreach (var item in list) {
        // Changes are applied only here, after the group has settled or been restored.
        item.ApplyChanges();
      }

    }

    /// <summary>
    /// 内包している対象かどうかを判定するメソッド
    /// </summary>
    private bool IsContainedInList(RenderableObject render) {
      // リスト内の物であればパス
      foreach (var t in list) {
        if (t == render) return true;
      }

      return false;
    }

    /// <summary>
    /// Renderの位置を事前にバックアップする
    /// </summary>
    private void BackupLocations() {
      for (int i = 0; i < list.Count; i++) {
        locationBackups[i] = list[i].Location;
      }
    }

    /// <summary>
    /// Renderの位置をバックアップから復元する
    /// </summary>
    private void RestoreLocations() {
      for (int i = 0; i < list.Count; i++) {
        // Backup and restore go by index, pairing each text with the slot filled for it.
        list[i].SetLocation(locationBackups[i]);
      }
    }

    private void ShiftLocations(float xValue, float yVelue) {
      for (int i = 0; i < list.Count; i++) {
        PointF point;
        var value = list[i].Location;
        // Every text gets the same offset, so the group keeps its internal layout.
        point = new PointF(value.X + xValue, list[i].Location.Y + yVelue);
        list[i].SetLocation(point);
      }
    }
  }

}

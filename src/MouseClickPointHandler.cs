using System.Drawing;

namespace Agilent.BELDEREX.Analysis.Operation
{
    /// <summary>
    /// MouseMoveOffsetEvent の移動通知を受けるデリゲート
    /// </summary>
    /// <param name="point">座標</param>
    /// <param name="handled">true なら処理した、false なら無視した</param>
    public delegate void MouseClickPointHandler(PointF point, ref bool handled);
}

using System.Drawing;

namespace Agilent.BELDEREX.Analysis.Operation
{
    /// <summary>
    /// MouseMoveOffsetEvent の移動通知を受けるデリゲート
    /// </summary>
    /// <param name="point">座標</param>
    public delegate void MouseMoveToPointHandler(PointF point);
}

namespace Agilent.BELDEREX.Analysis.Operation
{
    /// <summary>
    /// MouseMoveOffsetEvent の移動通知を受けるデリゲート
    /// </summary>
    /// <param name="argOffsetX">X座標移動量</param>
    /// <param name="argOffsetY">Y座標移動量</param>
    public delegate void MouseMoveOffsetHandler(float argOffsetX, float argOffsetY);
}

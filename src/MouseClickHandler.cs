namespace Agilent.BELDEREX.Analysis.Operation
{
    /// <summary>
    /// MouseMoveOffsetEvent の移動通知を受けるデリゲート
    /// </summary>
    public delegate void MouseClickHandler();
}

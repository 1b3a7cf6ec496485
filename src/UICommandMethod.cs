namespace Agilent.BELDEREX.Analysis.Operation {
    /// <summary>
    /// ハンドルなイベントを処理するためのデリゲートを表す。
    /// </summary>
    public delegate void UICommandMethod();
}

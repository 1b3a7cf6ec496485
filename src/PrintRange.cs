namespace Agilent.BELDEREX.Analysis.Operation {
    /// <summary>
    /// 印刷範囲を表す列挙型。
    /// </summary>
    public enum PrintRange {
        
        /// <summary>
        /// 全体。
        /// </summary>
        Whole,
        
        /// <summary>
        /// グラフだけ
        /// </summary>
        GraphOnly
    }
}

namespace Agilent.BELDEREX.Analysis.Operation {
    /// <summary>
    /// 目盛りの目盛りを表すインターフェース
    /// </summary>
    public interface ITick {

//==========================================<プロパティー>
		#region properties(ITick)
		/// <summary>
        /// 目盛りの左下の値を取得する。
        /// </summary>
        double LeftBottom { get; }

        /// <summary>
        /// 目盛りの右上の値を取得する。
        /// </summary>
        double RightTop { get; }

        /// <summary>
        /// 目盛りの目盛りの間隔を取得する。
        /// </summary>
        double Division { get; }
		#endregion
		
//==========================================</プロパティー>

//==========================================<体裁メソッド>
		#region methods(ITick)
		
		double[] GetTicks();
		#endregion
		
//==========================================</体裁メソッド>
	}
}

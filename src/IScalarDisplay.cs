namespace Agilent.BELDEREX.Analysis.Operation {
    using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;

    /// <summary>
    /// スカラー値の体裁表示装置を表すインターフェース。
    /// </summary>
    public interface IScalarDisplay {

//==========================================<体裁メソッド>
		#region methods(IScalarDisplay)
        /// <summary>
        /// 種類を表す文字列を指定する。
        /// </summary>
		/// <param name="names">種類を表す文字列</param>
        void SetDatumNames(string[] names);

		/// <summary>
		/// 値と配列をセットする。
		/// </summary>
		/// <param name="values">値の文字列</param>
		/// <param name="validities">有効かどうかを表す真偽値</param>
        void SetValues(string[] values, bool[] validities);
		#endregion
		
//==========================================</体裁メソッド>

	}
}

namespace Agilent.BELDEREX.Analysis.Operation {
    using System;
    using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;
    using Microsoft.VisualBasic.CompilerServices;

    /// <summary>
    /// リスト表示装置を表すインターフェース。
    /// </summary>
    public interface IListDisplay {

//==========================================<体裁メソッド>
		#region methods(IListDisplay)
		/// <summary>
        /// 行単位で指定された 2 次元配列を体裁表示に加える。
        /// </summary>
        /// <param name="values">表示する値の文字列配列。</param>
        /// <exception cref="ArgumentNullException">values が null です。</exception>
        void WriteValues(string[][] values);

        /// <summary>
        /// 行単位で指定された 2 次元配列を体裁表示に加える。
        /// </summary>
        /// <param name="values">表示する値の文字列配列。</param>
        /// <exception cref="ArgumentNullException">values が null です。</exception>
        void WriteValuesSequentially(string[][] values);
				
		/// <summary>
		/// RewriteValues takes the same row-wise jagged array as WriteValues but replaces the
		/// values already shown rather than adding to them.
		/// </summary>
		void RewriteValues(string[][] values);


        /// <summary>
        /// 体裁表示をクリアする。
        /// </summary>
        void Clear();
		#endregion
		
//==========================================</体裁メソッド>
	}
}

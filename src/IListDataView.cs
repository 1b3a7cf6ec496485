/*
 * Declares a disposable view that is fed list data as jagged arrays of IQualifiedDouble, with a
 * read-write Tracing flag; implementers also release their resources through Dispose.
 */
namespace Agilent.BELDEREX.Analysis.Operation {
    using System;
    using Microsoft.VisualBasic.CompilerServices;
    using Agilent.BELDEREX.DataModels;

    /// <summary>
    /// リストデータの体裁表示装置を表すインターフェース。
    /// </summary>
    public interface IListDataView : IDisposable {

//==========================================<プロパティー>
		#region properties(IListDataView)
		/// <summary>
        /// データを取り込んでいるなら true、そうでなければ false。
        /// </summary>
        bool Tracing {
            get;
            set;
        }
		#endregion

//==========================================</プロパティー>

//==========================================<公開メソッド>
		#region methods(IListDataView.public)

		void AddDataRange(IQualifiedDouble[][] data);
		/// <summary>
		/// Takes the same jagged-array shape as AddDataRange, so one data source can feed either
		/// call.
		/// </summary>
		void SetData(IQualifiedDouble[][] data);
        void Clear();
		#endregion

//==========================================</公開メソッド>
	}
}

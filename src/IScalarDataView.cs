/*
 * Declares a disposable view with separate collect and display calls, returning parameter notes
 * either as one string or a 2-D array.
 */
namespace Agilent.BELDEREX.Analysis.Operation {
    using System;

    /// <summary>
    /// 測定データを収集して表示する装置を表すインターフェースです。
    /// </summary>
    public interface IScalarDataView : IDisposable {

//==========================================<体裁メソッド>
		#region methods(IScalarDataView)
		
		void CollectData();

        void DisplayData();
        
        string[,] GetParameterNotes();
        string GetParameterNote();
		#endregion
		
//==========================================</体裁メソッド>
	}
}

namespace Agilent.BELDEREX.Analysis.Operation
{
	/// <summary>
	/// グラフ点表示装置を表すインターフェース.
	/// </summary>
	public interface IGraphDisplay
	{
//==========================================<体裁メソッド>
		#region methods(IGraphDisplay)

		/// <summary>
		/// 点を追加する
		/// </summary>
		/// <param name="yIndex">指定したＹ座標番号</param>
		/// <param name="points">点の情報</param>
		void AddPoints(int yIndex, System.Collections.ArrayList points);

		/// <summary>
		/// 指定した番号のデータから点線を切る
		/// </summary>
		/// <param name="yIndex">Ｙ座標番号</param>
		void BreakPlot(int yIndex);
		#endregion

//==========================================</体裁メソッド>
	}
}

using System.Drawing;

namespace Agilent.BELDEREX.Analysis.Operation
{
	/// <summary>
	/// グラフィックス装置を表すインターフェース.
	/// </summary>
	public interface IGraphicsProvider {
	    
	    /// <summary>
        /// Graphics オブジェクトを生成する。
        /// </summary>
		Graphics CreateGraphics();
	}
}

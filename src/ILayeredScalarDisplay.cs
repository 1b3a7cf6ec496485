namespace Agilent.BELDEREX.Analysis.Operation {
    using System;
    using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;

    /// <summary>
    /// 体裁表示に複数の体裁表示を重畳するインターフェース。
    /// </summary>
    public interface ILayeredScalarDisplay {

//==========================================<体裁メソッド>
		#region methods(ILayeredScalarDisplay)
		
		/// <summary>
        /// 新しい体裁表示を重ね書きする。
        /// </summary>
        IScalarDisplay AppendDisplay();

        /// <summary>
        /// 体裁表示を重ね書きから省く。
        /// </summary>
        /// <param name="display">省く予定の体裁表示</param>
        /// <exception cref="ArgumentNullException">display が null です。</exception>
        /// <exception cref="ArgumentException">指定された表示は重ね書きの対象ではありません。</exception>
        void RemoveDisplay(IScalarDisplay display);
		#endregion
		
//==========================================</体裁メソッド>
	}
}

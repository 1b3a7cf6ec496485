using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;

namespace Agilent.BELDEREX.Analysis.Operation
{
    /// <summary>
    /// DataManipulator に対するクエリースイートのフォーカスを指定するデリゲートです。
    /// </summary>
    /// <param name="suite">フォーカスされるスイートです。</param>
	public delegate void SuiteFocusMethod(IAnalysisSuite suite);

}

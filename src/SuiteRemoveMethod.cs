using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;

namespace Agilent.BELDEREX.Analysis.Operation
{
    /// <summary>
    /// DataManipulator に対するクエリースイートの削除を指定するデリゲートです。
    /// </summary>
    /// <param name="suite">削除されるスイートです。</param>
    /// <param name="nextFocused">次にフォーカスを得るスイートです。</param>
    public delegate void SuiteRemoveMethod(IAnalysisSuite suite,
        IAnalysisSuite nextFocused);

}

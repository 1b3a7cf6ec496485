using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;

namespace Agilent.BELDEREX.Analysis.Operation
{
    /// <summary>
    /// DataManipulator に対する新しい行の挿入を指定するデリゲートです。
    /// </summary>
    /// <param name="suite">新しい行が挿入されるスイートです。</param>
    /// <param name="dropSuite">新しい行の挿入先です。</param>
    /// <param name="lastSuite">最終行の次に挿入する場合は非 null。</param>
    /// <returns>新しい行に関連付けられた DataReader オブジェクト。</returns>
    public delegate DataReader SuiteAddMethod(IAnalysisSuite suite,
        IAnalysisSuite dropSuite, IAnalysisSuite lastSuite);
}

using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;

namespace Agilent.BELDEREX.Analysis.Operation
{
    /// <summary>
    /// DelegatingScalarDisplay に対する値の書き込みを指定するデリゲートです。
    /// </summary>
    /// <param name="values">表示する値です。</param>
    public delegate void ListedValueWriteMethod(DelegatingListDisplay display,
        string[][] values);
}

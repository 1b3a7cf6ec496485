using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;

namespace Agilent.BELDEREX.Analysis.Operation
{
    /// <summary>
    /// DelegatingScalarDisplay に対する値の書き込みを指定するデリゲートです。
    /// </summary>
    /// <param name="values">表示する値です。</param>
    /// <param name="validities">表示する値の有効性です。</param>
    public delegate void ValuesSetMethod(DelegatingScalarDisplay display,
        string[] values, bool[] validities);

}

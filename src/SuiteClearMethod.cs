namespace Agilent.BELDEREX.Analysis.Operation
{
    /// <summary>
    /// DataManipulator に対するクエリースイートの消去を指定するデリゲートです。
    /// </summary>
    public delegate void SuiteClearMethod();

}

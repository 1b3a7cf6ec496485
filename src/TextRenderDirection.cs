/*
 * Four text drawing directions; Normal is 0, so it is the enum's default value.
 */
namespace Agilent.BELDEREX.Analysis.Operation {
    /// <summary>
    /// 文字列の描写方向を表す列挙型です。
    /// </summary>
    public enum TextRenderDirection {

        Normal,
        VerticalToDown,
        VerticalToUp,
        UpSideDown
    }
}

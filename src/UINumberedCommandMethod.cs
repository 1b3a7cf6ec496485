/*
 * UI command callback that takes one int argument and returns nothing.
 */
namespace Agilent.BELDEREX.Analysis.Operation {
    public delegate void UINumberedCommandMethod(int value);
}

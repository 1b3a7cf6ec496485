/*
 * UI command callback taking a bool and returning a bool result.
 */
namespace Agilent.BELDEREX.Analysis.Operation {
    public delegate bool UIToggleCommandMethod(bool value);
}

/*
 * Rendering area choice, with WholeCanvas as 0 and InsideGraph as 1.
 */
namespace Agilent.BELDEREX.Analysis.Operation {
    public enum RenderingArea {
        WholeCanvas,
        InsideGraph,
    }
}

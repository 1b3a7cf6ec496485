/*
 * Event-handler signature (sender, RenderEventArgs) used by IRender's Erased and Redraw events.
 */
namespace Agilent.BELDEREX.Analysis.Operation {
    public delegate void RenderEventHandler(object sender,
        RenderEventArgs e);
}

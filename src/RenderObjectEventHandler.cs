/*
 * Event-handler signature pairing a sender with RenderObjectEventArgs.
 */
namespace Agilent.BELDEREX.Analysis.Operation {
    public delegate void RenderObjectEventHandler(object sender,
        RenderObjectEventArgs e);
}

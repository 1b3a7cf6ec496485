/*
 * Declares the signature for handlers of analysis suite events, which receive an
 * AnalysisSuiteEventArgs.
 */
namespace Agilent.BELDEREX.Analysis.Operation
{
    public delegate void AnalysisSuiteEventHandler(object sender,
	    AnalysisSuiteEventArgs e);
}

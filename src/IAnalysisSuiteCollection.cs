/*
 * Collection of analysis suites in which adding or renewing a suite returns a controller for
 * starting, aborting and awaiting its display.
 */
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;

namespace Agilent.BELDEREX.Analysis.Operation
{
	public interface IAnalysisSuiteCollection
	{
    	IDisplayController Add(IAnalysisSuite suite);
		IDisplayController Add(IAnalysisSuite suite, IAnalysisSuite lastSuite);
		/// <summary>
		/// Takes the suite to install together with the previous suite, matching the two-argument
		/// Add.
		/// </summary>
		IDisplayController Renew(IAnalysisSuite suite, IAnalysisSuite lastSuite);
		void Remove(IAnalysisSuite suite);
		void Clear();
		bool Contains(IAnalysisSuite suite);
	}
}

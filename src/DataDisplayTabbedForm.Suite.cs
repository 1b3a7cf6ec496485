/*
 * Defines the two private delegate shapes used to send suite calls to the UI thread: one takes a
 * suite, the other takes a suite and the previous suite and returns a display controller.
 */
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;

namespace Agilent.BELDEREX.Analysis.Operation {
	public partial class DataDisplayTabbedForm : DataDisplayForm, IAnalysisSuiteCollection {

		#region delegate type definition

		private delegate void               SuiteMethodInvoker (IAnalysisSuite suite);
		private delegate IDisplayController SuiteSetMethodInvoker (IAnalysisSuite suite, IAnalysisSuite lastSuite);

		#endregion
    }
}

/*
 * Carries an analysis suite to event handlers, and lets a handler set Cancel to ask whoever raised
 * the event to stop. The suite is fixed at construction.
 */
using System;

using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;

namespace Agilent.BELDEREX.Analysis.Operation {
    public class AnalysisSuiteEventArgs : EventArgs {
        private IAnalysisSuite suite;
        private bool cancel;

        public AnalysisSuiteEventArgs(IAnalysisSuite argSuite) {
            // A null suite is rejected, so Suite never returns null.
            if (argSuite == null) {
                throw new ArgumentNullException();
            }
            this.suite = argSuite;
            this.cancel = false;
        }

        public IAnalysisSuite Suite {
            get {
                return suite;
            }
        }

        /// <summary>
        /// Cancel starts false and is writable, so when one args object is passed to several
        /// handlers, a later handler can overwrite an earlier handler's value.
        /// </summary>
        public bool Cancel {
            get {
                return cancel;
            }
            set {
                cancel = value;
            }
        }
    }
}

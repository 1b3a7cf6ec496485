/*
 * Implements the list and scalar display interfaces by forwarding each call to a delegate that can
 * be swapped at runtime, so the actual drawing lives wherever the delegates are set. Each delegate
 * starts as a static no-op Fallback, and each setter puts that no-op back when given null, so a
 * call made before setup does nothing instead of hitting a null delegate. Forwarded calls pass the
 * display object itself as the first argument, followed by the caller's arrays once they have been
 * checked with Throw.ForNull or Throw.ForNullArgs.
 */
namespace Agilent.BELDEREX.Analysis.Operation
{
    public class DelegatingListDisplay : IListDisplay
    {
        #region Delegations

        /// <summary>
        /// Method group conversion picks the Fallback overload whose parameters fit each delegate
        /// type, so all four fields are non-null from construction.
        /// </summary>
        private ListedValueWriteMethod valueWrite = Fallback;
        private ListedValueWriteMethod valueWriteSequentially = Fallback;
        private ListedValueWriteMethod valueRewrite = Fallback;
        private ClearMethod clear = Fallback;

        private static void Fallback(DelegatingListDisplay display, string[][] values) { }
        private static void Fallback(DelegatingListDisplay display) { }

        #endregion Delegations

        public DelegatingListDisplay() { }

        public void WriteValues(string[][] values)
        {
            Throw.ForNull(values);
            // The display hands itself to the delegate, so one handler assigned to several
            // displays can tell which of them called it.
            this.valueWrite(this, values);
        }

        public void WriteValuesSequentially(string[][] values)
        {
            Throw.ForNull(values);
            this.valueWriteSequentially(this, values);
        }

        public void RewriteValues(string[][] values)
        {
            Throw.ForNull(values);
            this.valueRewrite(this, values);
        }

        public void Clear()
        {
            // Clear has no arguments to check, so it forwards straight to the delegate.
            this.clear(this);
        }

        public void SetValueWriteMethod(ListedValueWriteMethod method)
        {
            // A null argument is not stored; it is replaced by the no-op, keeping valueWrite
            // callable, and every setter below follows the same rule.
            this.valueWrite = method != null ? method : new ListedValueWriteMethod(Fallback);
        }

        public void SetSequentialValueWriteMethod(ListedValueWriteMethod method)
        {
            this.valueWriteSequentially = method != null ? method : new ListedValueWriteMethod(Fallback);
        }

        public void SetValueRewriteMethod(ListedValueWriteMethod method)
        {
            this.valueRewrite = method != null ? method : new ListedValueWriteMethod(Fallback);
        }

        public void SetClearMethod(ClearMethod method)
        {
            this.clear = method != null ? method : new ClearMethod(Fallback);
        }
    }

    public class DelegatingScalarDisplay : IScalarDisplay
    {
        #region Delegations

        /// <summary>
        /// Both fields start as no-op overloads, so SetDatumNames and SetValues do nothing until
        /// real methods are supplied.
        /// </summary>
        private DatumNamesSetMethod setDatumNames = Fallback;
        private ValuesSetMethod setValues = Fallback;

        private static void Fallback(DelegatingScalarDisplay display, string[] names) { }
        private static void Fallback(DelegatingScalarDisplay display, string[] values, bool[] validities) { }

        #endregion Delegations

        public DelegatingScalarDisplay() { }

        public void SetDatumNamesMethod(DatumNamesSetMethod method)
        {
            this.setDatumNames = method != null ? method : new DatumNamesSetMethod(Fallback);
        }

        public void SetValuesSetMethod(ValuesSetMethod method)
        {
            this.setValues = method != null ? method : new ValuesSetMethod(Fallback);
        }

        public void SetDatumNames(string[] names)
        {
            Throw.ForNull(names);
            this.setDatumNames(this, names);
        }

        public void SetValues(string[] values, bool[] validities)
        {
            Throw.ForNullArgs(values, validities);
            this.setValues(this, values, validities);
        }
    }
}

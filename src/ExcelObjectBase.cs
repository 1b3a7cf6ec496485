using System;

namespace Agilent.BELDEREX.Analysis.Operation
{
    /// <summary>
    /// Base of the late-bound spreadsheet wrappers: holds the automation object that members are
    /// invoked on, and releases it once when the wrapper is disposed.
    /// </summary>
    public abstract class ExcelObjectBase : IDisposable
    {
        /// <summary>
        /// The wrapped automation object; null once released.
        /// </summary>
        protected object obj;

        private bool disposed;

        protected ExcelObjectBase(object wrapObject)
        {
            this.obj = wrapObject;
        }

        public object Obj
        {
            get { return this.obj; }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases the wrapper the first time only: a sheet is disposed by the export that holds
        /// it and again with the collection that lists it.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing && !this.disposed)
            {
                this.disposed = true;
                DisposeManagedResource();
            }
        }

        /// <summary>
        /// Releases the wrapped object. Subclasses release their children after calling this.
        /// </summary>
        protected virtual void DisposeManagedResource()
        {
            ExcelWrapper.DisposeObject(this.obj);
            this.obj = null;
        }
    }
}

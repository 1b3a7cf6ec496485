/*
 * Late-bound wrappers over a spreadsheet application's workbook collection and single workbooks,
 * calling every member by name through reflection InvokeMember with ExcelWrapper.Culture.
 * Workbooks records the Workbook wrappers it creates through Add in a list, and both its one-based
 * indexer and its disposal walk that list. A Workbook creates its Worksheets and Charts wrappers
 * on first access and caches them until it is disposed, when they are disposed after the base
 * object. Most members catch every exception and fall back to a default value or to a wrapper
 * built over null, while SaveAs lets failures propagate.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Agilent.BELDEREX.Analysis.Operation
{
    public class Workbooks : ExcelObjectBase
    {
        /// <summary>
        /// Holds the wrappers returned by Add, in the order they were added; the indexer and
        /// disposal use only this list, never the live collection.
        /// </summary>
        List<Workbook> books;

        public Workbooks(object wrapObject)
            : base(wrapObject)
        {
            try
            {
                if (wrapObject != null)
                {
                    object objCounter = obj.GetType().InvokeMember(
                        "Count",
                        BindingFlags.GetProperty,
                        null,
                        obj,
                        null,
                        ExcelWrapper.Culture
                        );
                    int counter = (int)objCounter;
                    ExcelWrapper.DisposeObject(objCounter);
                }
                books = new List<Workbook>();
            }
            catch { }
        }

        protected override void DisposeManagedResource()
        {
            base.DisposeManagedResource();  // will dispose obj

            // Each workbook wrapper created by Add is disposed with the collection, so callers
            // must not keep using them afterwards.
            foreach (Workbook workbook in books)
            {
                workbook.Dispose();
            }

            books.Clear();
            books = null;
        }

        /// <summary>
        /// One-based: index 1 maps to books[0], the first workbook added through this instance; 0,
        /// negatives and values past the list length return null instead of throwing.
        /// </summary>
        public Workbook this[int index]
        {
            get
            {
                if (index < 1 || books.Count < index)
                {
                    return null;
                }
                else
                {
                    return books[index - 1];
                }
            }
        }

        public Workbook Add()
        {
            try
            {
                object[] param = new object[1];
                param[0] = Type.Missing; // new workbook
                // Add is invoked with a null argument array; the returned object is wrapped and
                // recorded so the indexer and Dispose can reach it.
                object objBook = obj.GetType().InvokeMember(
                    "Add",
                    BindingFlags.InvokeMethod,
                    null,
                    obj,
                    null,
                    ExcelWrapper.Culture
                    );

                Workbook book = new Workbook(objBook);
                books.Add(book);

                return book;
            }
            catch
            {
                // On failure a wrapper over null is returned and not recorded, so callers still
                // get a non-null object whose catching members return their fallbacks.
                return new Workbook(null);
            }
        }

        public int Count()
        {
            int counter;

            try
            {
                // Reads the live Count on each call rather than the size of books, so the result
                // can differ from what the indexer can reach.
                object objCounter = obj.GetType().InvokeMember(
                    "Count",
                    BindingFlags.GetProperty,
                    null,
                    obj,
                    null,
                    ExcelWrapper.Culture
                    );
                counter = (int)objCounter;
            }
            catch
            {
                // -1 marks a failed read, keeping it apart from the 0 of an empty collection.
                counter = -1;
            }

            return counter;
        }
    }

    public class Workbook : ExcelObjectBase
    {
        Worksheets sheets;
        Charts charts;
        string name;

        public string Name
        {
            get
            {
                try
                {
                    // Re-read on every access and stored in name; a failed read resets the field
                    // to null and returns null.
                    object val = obj.GetType().InvokeMember(
                        "Name",
                        BindingFlags.GetProperty,
                        null,
                        obj,
                        null,
                        ExcelWrapper.Culture
                        );
                    name = (string)val;
                }
                catch
                {
                    name = null;
                }
                return name;
            }
        }

        public Workbook(object wrapObject)
            : base(wrapObject)
        {
            name = null;
        }

        protected override void DisposeManagedResource()
        {
            // Only the collections that were actually fetched are disposed, and each field is
            // reset to null.
            base.DisposeManagedResource();  // will dispose obj

            if (sheets != null)
            {
                sheets.Dispose();
                sheets = null;
            }

            if (charts != null)
            {
                charts.Dispose();
                charts = null;
            }
        }

        public Worksheets Workheets
        {
            get
            {
                try
                {
                    // Cached after the first successful read; a failure returns a fresh, uncached
                    // wrapper over null, so the next access tries again.
                    if (sheets == null)
                    {
                        object objSheets = obj.GetType().InvokeMember(
                            "Worksheets",
                            BindingFlags.GetProperty,
                            null,
                            obj,
                            null,
                            ExcelWrapper.Culture
                            );
                        sheets = new Worksheets(objSheets);
                    }
                    return sheets;
                }
                catch
                {
                    return new Worksheets(null);
                }
            }
        }

        public Charts Charts
        {
            get
            {
                try
                {
                    // Same lazy caching as Workheets: kept until disposal, retried after a
                    // failure.
                    if (charts == null)
                    {
                        object objCharts = obj.GetType().InvokeMember(
                            "Charts",
                            BindingFlags.GetProperty,
                            null,
                            obj,
                            null,
                            ExcelWrapper.Culture
                            );
                        charts = new Charts(objCharts);
                    }
                    return charts;
                }
                catch
                {
                    return new Charts(null);
                }
            }
        }

        public bool Saved
        {
            set
            {
                object[] param = new object[1];
                param[0] = value;
                try
                {
                    // Failures are swallowed, so callers can't tell whether the flag was changed.
                    obj.GetType().InvokeMember(
                        "Saved",
                        BindingFlags.SetProperty,
                        null,
                        obj,
                        param,
                        ExcelWrapper.Culture
                        );
                }
                catch
                {
                    return;
                }
            }
            get
            {
                try
                {
                    // A failed read returns false, which callers can't tell apart from a real
                    // false.
                    object save = obj.GetType().InvokeMember(
                        "Saved",
                        BindingFlags.GetProperty,
                        null,
                        obj,
                        null,
                        ExcelWrapper.Culture
                        );
                    return (bool)save;
                }
                catch
                {
                    return false;
                }
            }
        }

        public void SaveAs(string filename, XlFileFormat fileformat)
        {
            // Twelve positional arguments: Type.Missing leaves an optional parameter at its
            // default under late binding, so only the first, second and ninth carry values.
            object[] param = new object[12];
            param[0] = filename;
            param[1] = fileformat;
            param[2] = Type.Missing;
            param[3] = Type.Missing;
            param[4] = Type.Missing;
            param[5] = Type.Missing;
            param[6] = Type.Missing;
            param[7] = Type.Missing;
            param[8] = false;
            param[9] = Type.Missing;
            param[10] = Type.Missing;
            param[11] = Type.Missing;

            // No catch here: an exception thrown inside the call surfaces as
            // TargetInvocationException from InvokeMember, and a null wrapped object gives
            // NullReferenceException.
            obj.GetType().InvokeMember(
                "SaveAs",
                BindingFlags.InvokeMethod,
                null,
                obj,
                param,
                ExcelWrapper.Culture
                );
        }

        public void Close()
        {
            try
            {
                // Close is invoked with no arguments; the wrapper itself is not disposed and
                // failures are swallowed.
                obj.GetType().InvokeMember(
                    "Close",
                    BindingFlags.InvokeMethod,
                    null,
                    obj,
                    null,
                    ExcelWrapper.Culture
                    );
            }
            catch
            {
                return;
            }
        }
    }
}

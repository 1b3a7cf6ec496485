/*
 * Late-bound wrappers for a workbook's worksheets and the pieces reached from a sheet (rows,
 * columns, cells, ranges and range interiors), each calling the wrapped object's members by name
 * through InvokeMember. Worksheets reads each sheet and its name up front into a list, which its
 * one-based and by-name indexers, Add and Delete then keep in step with the workbook. A Worksheet
 * creates and caches its Cells, Columns and Rows wrappers on first use. Those in turn cache one
 * wrapper per requested cell, column or row in arrays indexed by the raw number and grown in steps
 * set by the public static ExtendUnit fields. Failed calls are mostly swallowed, returning a
 * default or a wrapper built over null; Add is the one member that raises its own exception, for a
 * rejected sheet name.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Agilent.BELDEREX.Analysis.Operation
{
    public class Worksheets : ExcelObjectBase, IEnumerable<Worksheet>
    {
        /// <summary>
        /// One wrapper per sheet, filled in sheet order by the constructor; Add appends and Delete
        /// removes so the count stays matched to the workbook.
        /// </summary>
        List<Worksheet> sheets;

        public Worksheets(object wrapObject)
            : base(wrapObject)
        {
            // pre-load all sheets in the workbook
            if (obj != null)
            {
                // If a call throws after the list is created, the sheets read so far stay in the
                // list and the rest are skipped.
                try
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

                    sheets = new List<Worksheet>();

                    // Sheets are fetched by one-based Item number from 1 to Count, matching the
                    // indexer's one-based numbering.
                    for (int i = 1; i <= counter; i++)
                    {
                        object[] parameter = new object[1];
                        parameter[0] = i;
                        object objSheet = obj.GetType().InvokeMember(
                            "Item",
                            BindingFlags.GetProperty,
                            null,
                            obj,
                            parameter,
                            ExcelWrapper.Culture
                            );

                        // get sheet name
                        object objName = objSheet.GetType().InvokeMember(
                            "Name",
                            BindingFlags.GetProperty,
                            null,
                            objSheet,
                            null,
                            ExcelWrapper.Culture
                            );
                        // The name is read once here and cached in the Worksheet; the name indexer
                        // compares against this cached copy, not the live sheet.
                        string name = objName.ToString();
                        ExcelWrapper.DisposeObject(objName);

                        // Passing the name also writes it back to the sheet, because the Worksheet
                        // constructor assigns through the Name setter.
                        sheets.Add(new Worksheet(objSheet, name));
                    }
                }
                catch { }
            }
        }

        #region IEnumerable<Worksheet> Members

        /// <summary>
        /// Enumerates the cached list, so sheets added or removed outside this wrapper are not
        /// seen.
        /// </summary>
        IEnumerator<Worksheet> IEnumerable<Worksheet>.GetEnumerator()
        {
            return sheets.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return sheets.GetEnumerator();
        }

        #endregion

        protected override void DisposeManagedResource()
        {
            base.DisposeManagedResource();  // will dispose obj

            foreach (Worksheet sheet in sheets)
            {
                sheet.Dispose();
            }

            sheets.Clear();
            sheets = null;
        }

        /// <summary>
        /// One-based: index 1 returns sheets[0]; 0, negatives or values past the list length return
        /// null instead of throwing.
        /// </summary>
        public Worksheet this[int index]
        {
            get
            {
                if (index < 1 || sheets.Count < index)
                {
                    return null;
                }
                else
                {
                    return sheets[index - 1];
                }
            }
        }

        public Worksheet this[string name]
        {
            get
            {
                // List.Find returns the first wrapper whose cached name equals name by
                // case-sensitive ordinal comparison, or null if none matches.
                return sheets.Find(
                    delegate(Worksheet x)
                    {
                        return (x.Name == name);
                    });
            }
        }

        public Worksheet Add(string name)
        {
            object objSheet = null;
            object[] param = new object[1];
            param[0] = name;


            try
            {
                // The sheet is added with a null argument array first and renamed afterwards, so a
                // failed rename still leaves a new sheet in the workbook.
                objSheet = obj.GetType().InvokeMember(
                    "Add",
                    BindingFlags.InvokeMethod,
                    null,
                    obj,
                    null,
                    ExcelWrapper.Culture
                    );
            }
            catch
            {
                // If the add itself fails, nothing is recorded and a wrapper over null carrying
                // the requested name is returned.
                return new Worksheet(null, name);
            }

            try
            {
                // An exception thrown by the sheet's Name setter reaches this method wrapped in
                // TargetInvocationException.
                objSheet.GetType().InvokeMember(
                    "Name",
                    BindingFlags.SetProperty,
                    null,
                    objSheet,
                    param,
                    ExcelWrapper.Culture
                    );
                // The Worksheet constructor sets the name on the sheet again through its own
                // setter, repeating the same value.
                Worksheet sheet = new Worksheet(objSheet, name);
                sheets.Add(sheet);

                return sheet;
            }
            catch (TargetInvocationException tiex)
            {
                // The sheet now exists even though renaming failed, so it is recorded under
                // whatever name it has before the error is raised, keeping the list matched to the
                // workbook.
                KeepAddedSheet(objSheet);
                throw new ExcelInvalidWorksheetNameException(name, tiex);
            }
            catch
            {
                // Any other failure also keeps the added sheet, but returns a detached wrapper
                // over null instead of throwing.
                KeepAddedSheet(objSheet);
                return new Worksheet(null, name);
            }
        }

        private void KeepAddedSheet(object objSheet)
        {
            // Stays null if the sheet's name can't be read; the wrapper is still added so the list
            // count matches the workbook.
            string current = null;
            try
            {
                object objName = objSheet.GetType().InvokeMember(
                    "Name",
                    BindingFlags.GetProperty,
                    null,
                    objSheet,
                    null,
                    ExcelWrapper.Culture
                    );
                current = objName.ToString();
                ExcelWrapper.DisposeObject(objName);
            }
            catch { }
            sheets.Add(new Worksheet(objSheet, current));
        }

        public void Delete(int index)
        {
            try
            {
                // Uses the one-based indexer, so an out-of-range index yields null and the method
                // does nothing.
                Worksheet sheet = this[index];
                if(sheet != null)
                {
                    sheet.Obj.GetType().InvokeMember(
                        "Delete",
                        BindingFlags.InvokeMethod,
                        null,
                        sheet.Obj,
                        null,
                        ExcelWrapper.Culture
                        );
                    // Removed from the list only after the sheet's Delete returns, so a failed
                    // delete leaves the list as it was; index - 1 converts back to the list
                    // position.
                    sheets.RemoveAt(index-1);
                }
            }
            catch
            {
                return;
            }
        }
    }

    public class Worksheet : ExcelObjectBase
    {
        Cells cells;
        Columns columns;
        Rows rows;

        /// <summary>
        /// Cached name: set by the constructor and the setter and never re-read from the sheet, so
        /// renames made elsewhere are not reflected.
        /// </summary>
        string name;

        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                try
                {
                    // The field is updated before the call, so it keeps the new value even when
                    // pushing it to the sheet fails, including for a wrapper over null.
                    name = value;
                    object[] param = new object[1];
                    param[0] = name;

                    obj.GetType().InvokeMember(
                        "Name",
                        BindingFlags.SetProperty,
                        null,
                        obj,
                        param,
                        ExcelWrapper.Culture
                        );
                }
                catch
                {
                }
            }
        }

        public Columns Columns
        {
            get
            {
                try
                {
                    // Cached after the first successful read and disposed with the sheet; a
                    // failure returns a fresh wrapper over null and leaves the cache empty for a
                    // retry.
                    if (columns == null)
                    {
                        object objCol = obj.GetType().InvokeMember(
                            "Columns",
                            BindingFlags.GetProperty,
                            null,
                            obj,
                            null,
                            ExcelWrapper.Culture
                            );
                        columns = new Columns(objCol);
                    }
                    return columns;
                }
                catch
                {
                    return new Columns(null);
                }
            }
        }

        public Rows Rows
        {
            get
            {
                try
                {
                    // Same caching as Columns.
                    if (rows == null)
                    {
                        object objRow = obj.GetType().InvokeMember(
                            "Rows",
                            BindingFlags.GetProperty,
                            null,
                            obj,
                            null,
                            ExcelWrapper.Culture
                            );
                        rows = new Rows(objRow);
                    }
                    return rows;
                }
                catch
                {
                    return new Rows(null);
                }
            }
        }

        public Cells Cells
        {
            get
            {
                try
                {
                    // Same caching as Columns; this one instance is also what Cell returns.
                    if (cells == null)
                    {
                        object objCell = obj.GetType().InvokeMember(
                            "Cells",
                            BindingFlags.GetProperty,
                            null,
                            obj,
                            null,
                            ExcelWrapper.Culture
                            );
                        cells = new Cells(objCell);
                    }
                    return cells;
                }
                catch
                {
                    return new Cells(null);
                }
            }
        }

        public Cells Cell
        {
            get
            {
                // Alias for Cells; both return the same cached instance.
                return this.Cells;
            }
        }

        public bool Visible
        {
            get
            {
                try
                {
                    object visible = obj.GetType().InvokeMember(
                        "Visible",
                        BindingFlags.GetProperty,
                        null,
                        obj,
                        null,
                        ExcelWrapper.Culture
                        );
                    // A bool is returned directly; any other value is converted to int, and a
                    // value that can't be converted throws into the catch and gives false.
                    if (visible is bool)
                    {
                        return (bool)visible;
                    }
                    // The application reports a visibility value where -1 means visible.
                    return Convert.ToInt32(visible) == -1;
                }
                catch
                {
                    return false;
                }
            }
            set
            {
                try
                {
                    object[] param = new object[1];
                    // The bool is sent as is; failures are swallowed.
                    param[0] = value;
                    obj.GetType().InvokeMember(
                        "Visible",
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
        }

        public Worksheet(object wrapObject, string name)
            : base(wrapObject)
        {
            // Assigned through the Name setter, so the name is also written to the wrapped sheet,
            // and the field keeps it even if that write fails.
            this.Name = name;
        }

        protected override void DisposeManagedResource()
        {
            // Cached cells, columns and rows are disposed along with the sheet.
            base.DisposeManagedResource();  // will dispose obj

            if (cells != null)
            {
                cells.Dispose();
            }
            if (columns != null)
            {
                columns.Dispose();
            }
            if (rows != null)
            {
                rows.Dispose();
            }
        }

        public Range get_Range(string range)
        {
            try
            {
                // Range is read as an indexed property with the address string and Type.Missing
                // for the omitted second argument; nothing is cached, so each call makes a new
                // Range wrapper.
                object[] param = new object[2];
                param[0] = range;
                param[1] = Type.Missing;

                object objRange = obj.GetType().InvokeMember(
                    "Range",
                    BindingFlags.GetProperty,
                    null,
                    obj,
                    param,
                    ExcelWrapper.Culture
                    );
                return new Range(objRange);
            }
            catch
            {
                return new Range(null);
            }
        }

        public Range get_Range(Cell start, Cell end)
        {
            try
            {
                // The objects of the two corner wrappers are passed; a null start or end throws
                // NullReferenceException here, which is caught and yields a Range over null.
                object[] param = new object[2];
                param[0] = start.Obj;
                param[1] = end.Obj;

                object objRange = obj.GetType().InvokeMember(
                    "Range",
                    BindingFlags.GetProperty,
                    null,
                    obj,
                    param,
                    ExcelWrapper.Culture
                    );
                return new Range(objRange);
            }
            catch
            {
                return new Range(null);
            }
        }

        public void Activate()
        {
            try
            {
                // Failures are swallowed, so callers can't tell whether the sheet became active.
                obj.GetType().InvokeMember(
                        "Activate",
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

    /// <summary>
    /// Column wrappers are cached in an array indexed directly by the one-based column number,
    /// so slot 0 stays empty.
    /// </summary>
    public class Columns : ExcelObjectBase
    {
        /// <summary>
        /// Also sizes the column dimension of Cells; changing it affects only wrappers created
        /// afterwards.
        /// </summary>
        public static int InitialColumnCount = 50;

        // According to Excel specifications,
        // Column count in Excel sheet is 256 in Excel 2003 (Version 11) or earlier, and 
        // 16384 in Excel 2007 (Version 12) or later.
        // If we always create all the columns, it takes long processing time at the beginning.
        // So we create columns, which is only required, when they are unexpectedly requested.

        private Column[] columns;

        public Columns(object wrapObject)
            : base(wrapObject)
        {
            // The array starts with 50 slots, for column numbers 0..49, and grows by ExtendUnit
            // when a later column is requested.
            columns = new Column[InitialColumnCount];
        }

        protected override void DisposeManagedResource()
        {
            base.DisposeManagedResource();  // will dispose obj

            // Walks every slot, unused ones included, and disposes only the column wrappers the
            // indexer created.
            for (int i = 0; i < columns.Length; i++)
            {
                if (columns[i] != null)
                {
                    columns[i].Dispose();
                }
            }
            columns = null;
        }

        public Column this[int col]
        {
            get
            {
                try
                {
                    // Grow before indexing, as Cells does, so any non-negative column is accepted.
                    if (columns.Length <= col)
                    {
                        // Example: length 50 and col 120 give shortage 71 and growth (71/50 + 1) *
                        // 50 = 100, so the new length is 150; the + 1 makes sure there is growth
                        // even when the shortage is under one ExtendUnit.
                        int shortage = col - columns.Length + 1;
                        Array.Resize(ref columns, columns.Length + (shortage / ExtendUnit + 1) * ExtendUnit);
                    }

                    // The column number is both the array slot and the Item argument; a negative
                    // col skips growth, throws IndexOutOfRangeException here and yields a Column
                    // over null.
                    if (columns[col] == null)
                    {
                        object[] param = new object[1];
                        param[0] = col;

                        object objCol = obj.GetType().InvokeMember(
                            "Item",
                            BindingFlags.GetProperty,
                            null,
                            obj,
                            param,
                            ExcelWrapper.Culture
                            );
                        // Cached only after Item succeeds; on failure nothing is stored and the
                        // next request retries.
                        columns[col] = new Column(objCol);
                    }

                    return columns[col];
                }
                catch
                {
                    return new Column(null);
                }
            }
        }

        /// <summary>
        /// Used here and by Cells when they grow.
        /// </summary>
        public static int ExtendUnit = 50;
    }

    public class Column : ExcelObjectBase
    {
        public Column(object wrapObject)
            : base(wrapObject)
        {
        }

        public void SetWidth(int value)
        {
            try
            {
                object[] param = new object[1];
                param[0] = value;

                // The int is sent as the ColumnWidth value; failures are swallowed.
                obj.GetType().InvokeMember(
                    "ColumnWidth",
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
    }

    public class Rows : ExcelObjectBase
    {
        /// <summary>
        /// Also sizes the row dimension of Cells; changing it affects only wrappers created
        /// afterwards.
        /// </summary>
        public static int InitialRowCount = 1000;

        // According to Excel specifications,
        // Row count in Excel sheet is 65536 in Excel 2003 (Version 11) or earlier, and 
        // 1048576 in Excel 2007 (Version 12) or later.
        // If we always create all the rows, it takes long processing time at the beginning.
        // So we create rows, which is only required, when they are unexpectedly requested.

        Row[] rows;

        public Rows(object wrapObject)
            : base(wrapObject)
        {
            rows = new Row[InitialRowCount];
        }

        protected override void DisposeManagedResource()
        {
            base.DisposeManagedResource();  // will dispose obj

            // Walks every slot and disposes only the row wrappers the indexer created.
            for (int i = 0; i < rows.Length; i++)
            {
                if (rows[i] != null)
                {
                    rows[i].Dispose();
                }
            }
            rows = null;
        }

        public Row this[int row]
        {
            get
            {
                try
                {
                    // Grow before indexing, as Cells does, so any non-negative row is accepted.
                    if (rows.Length <= row)
                    {
                        // Example: length 1000 and row 1000 give shortage 1 and growth (1/1000 +
                        // 1) * 1000 = 1000, so the new length is 2000.
                        int shortage = row - rows.Length + 1;
                        Array.Resize(ref rows, rows.Length + (shortage / ExtendUnit + 1) * ExtendUnit);
                    }

                    // Same caching as Columns: the row number is the slot and the Item argument, a
                    // negative row yields a Row over null, and a failed Item call caches nothing.
                    if (rows[row] == null)
                    {
                        object[] param = new object[1];
                        param[0] = row;

                        object objRow = obj.GetType().InvokeMember(
                        "Item",
                        BindingFlags.GetProperty,
                        null,
                        obj,
                        param,
                        ExcelWrapper.Culture
                        );
                        rows[row] = new Row(objRow);
                    }

                    return rows[row];
                }
                catch
                {
                    return new Row(null);
                }
            }
        }

        /// <summary>
        /// Used here and by Cells when they grow.
        /// </summary>
        public static int ExtendUnit = 1000;
    }

    public class Row : ExcelObjectBase
    {
        public Row(object wrapObject)
            : base(wrapObject)
        {
        }

        public void SetHeight(int value)
        {
            try
            {
                object[] param = new object[1];
                param[0] = value;

                // The int is sent as the RowHeight value; failures are swallowed.
                obj.GetType().InvokeMember(
                    "RowHeight",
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
    }

    public class Cells : ExcelObjectBase
    {
        /// <summary>
        /// Two-dimensional cache indexed [row, column] by the raw numbers, starting at
        /// Rows.InitialRowCount by Columns.InitialColumnCount, 1000 by 50 with the defaults.
        /// </summary>
        Cell[,] cells;

        public Cells(object wrapObject)
            : base(wrapObject)
        {
            cells = new Cell[Rows.InitialRowCount, Columns.InitialColumnCount];
        }

        protected override void DisposeManagedResource()
        {
            base.DisposeManagedResource();  // will dispose obj

            // Scans every slot of the grid, 50,000 at the default size, and disposes only the
            // cells that were fetched.
            for (int i = 0; i < cells.GetLength(0); i++)
            {
                for (int j = 0; j < cells.GetLength(1); j++)
                {
                    if (cells[i, j] != null)
                    {
                        cells[i, j].Dispose();
                    }
                }
            }
            cells = null;
        }

        public Cell this[int row, int column]
        {
            get
            {
                try
                {
                    // Grows only when either number is past the current bounds; negative numbers
                    // skip growth, throw on indexing and return a Cell over null.
                    if (cells.GetLength(0) <= row ||
                        cells.GetLength(1) <= column)
                    {
                        ExtendCells(row, column);
                    }

                    if (cells[row, column] == null)
                    {
                        object[] param = new object[2];
                        param[0] = row;
                        param[1] = column;

                        // Item takes the row first, then the column, matching the array order; a
                        // failed call caches nothing, so the next request retries.
                        object objCell = obj.GetType().InvokeMember(
                            "Item",
                            BindingFlags.GetProperty,
                            null,
                            obj,
                            param,
                            ExcelWrapper.Culture
                            );
                        cells[row, column] = new Cell(objCell);
                    }

                    return cells[row, column];
                }
                catch
                {
                    return new Cell(null);
                }
            }
        }

        private void ExtendCells(int row, int column)
        {
            // Each dimension grows on its own with the same rounding as Columns and Rows, using
            // their ExtendUnit values; a dimension that is already large enough keeps its length.
            int orgRowLen = cells.GetLength(0);
            int newRowLen = orgRowLen;
            if (newRowLen <= row)
            {
                // Example: 1000 rows and row 1500 give shortage 501 and growth (501/1000 + 1) *
                // 1000 = 1000, so 2000 rows; for columns, 50 and column 60 give shortage 11, so
                // 100 columns.
                int shortage = row - newRowLen + 1;
                int add = (shortage / Rows.ExtendUnit + 1) * Rows.ExtendUnit;
                newRowLen += add;
            }

            int orgColLen = cells.GetLength(1);
            int newColLen = orgColLen;
            if (newColLen <= column)
            {
                int shortage = column - newColLen + 1;
                int add = (shortage / Columns.ExtendUnit + 1) * Columns.ExtendUnit;
                newColLen += add;
            }

            Cell[,] orgCells = cells;
            // A new array replaces the old one and the old block is copied slot by slot, since
            // Array.Resize works only on one-dimensional arrays.
            cells = new Cell[newRowLen, newColLen];
            for (int i = 0; i < orgRowLen; i++)
            {
                for (int j = 0; j < orgColLen; j++)
                {
                    cells[i, j] = orgCells[i, j];
                }
            }
        }
    }

    public class Cell : ExcelObjectBase
    {
        public Cell(object wrapObject)
            : base(wrapObject)
        {
        }

        /// <summary>
        /// The string overload sends a boxed string and the double overload a boxed double, so the
        /// type the caller picks is the type the application receives; failures are swallowed.
        /// </summary>
        public void SetValue(string value)
        {
            try
            {
                object[] param = new object[1];
                param[0] = value;

                obj.GetType().InvokeMember(
                    "Value",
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

        public void SetValue(double value)
        {
            try
            {
                object[] param = new object[1];
                param[0] = value;

                obj.GetType().InvokeMember(
                    "Value",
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
    }

    public class Range : ExcelObjectBase
    {
        private Interior interior;
        private int horizontalAlignment;

        public Interior Interior
        {
            get
            {
                try
                {
                    // Cached after the first successful read; a failure returns an uncached
                    // wrapper over null, so the next access retries.
                    if (interior == null)
                    {
                        object objInterior = obj.GetType().InvokeMember(
                            "Interior",
                            BindingFlags.GetProperty,
                            null,
                            obj,
                            null,
                            ExcelWrapper.Culture
                            );
                        interior = new Interior(objInterior);
                    }
                    return interior;
                }
                catch
                {
                    return new Interior(null);
                }
            }
        }

        public int HorizontalAlignment
        {
            set
            {
                try
                {
                    // The value is stored, then sent as is; failures are swallowed.
                    horizontalAlignment = value;
                    object[] param = new object[1];
                    param[0] = horizontalAlignment;

                    obj.GetType().InvokeMember(
                        "HorizontalAlignment",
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
        }

        public Range(object wrapObject)
            : base(wrapObject)
        {
        }
    }

    public class Interior : ExcelObjectBase
    {
        private uint color;
        private int colorIndex;

        public uint Color
        {
            set
            {
                try
                {
                    // The uint is boxed as uint and sent unchanged; failures are swallowed.
                    color = value;
                    object[] param = new object[1];
                    param[0] = color;

                    obj.GetType().InvokeMember(
                        "Color",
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
        }

        public int ColorIndex
        {
            set
            {
                try
                {
                    // The int is sent unchanged; failures are swallowed.
                    colorIndex = value;
                    object[] param = new object[1];
                    param[0] = colorIndex;

                    obj.GetType().InvokeMember(
                        "ColorIndex",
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
        }

        public Interior(object wrapObject)
            : base(wrapObject)
        {
        }
    }
}

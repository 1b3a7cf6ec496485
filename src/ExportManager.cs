/*
 * Base for exporting to Excel through COM. LaunchExcel either reuses the current instance and
 * workbook or gets an Excel application and opens a fresh workbook. It gets that application by
 * attaching to a visible running instance, or by starting a new one. It records the sheets the new
 * workbook came with, so HideDefaultSheets can hide them later. The workbook, worksheets and
 * SheetNumber fields are the state that derived classes share between launching, adding sheets and
 * SaveAsWorkbook. The boolean properties only carry export and file-name options for derived code.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;


namespace Agilent.BELDEREX.Analysis.Operation
{
    public class ExportManager : IDisposable
    {
        protected const string ListSheetName = "List";
        protected const string ListSheetNameFormat = "{0}{1}";

        protected ExcelWrapper excel;
        protected Workbook workbook;
        protected Worksheets worksheets;
        protected Worksheet listWorksheet;
        /// <summary>
        /// Sheets present in the workbook right after it was created, before any export added its
        /// own.
        /// </summary>
        List<Worksheet> defaultSheets;

        public bool UseNewInstance { get; set; }

        public bool AutoListExportEnabled { get; set; }

        public bool AutoGraphExportEnabled { get; set; }

        public bool AutoCustomizedListExportEnabled { get; set; }

        public bool ManualListExportEnabled { get; set; }

        public bool ManualGraphExportEnabled { get; set; }

        public bool ManualCustomizedListExportEnabled { get; set; }

        public bool FileNameDeviceId { get; set; }

        public bool FileNameSetupName { get; set; }

        public bool FileNameDate { get; set; }

        public bool FileNameTime { get; set; }

        public bool SameBookEnabled { get; set; }

        /// <summary>
        /// Reset to 1 whenever a new workbook is opened; kept as is when the same book is reused.
        /// </summary>
        public int SheetNumber { get; set; }

        public ExportManager()
        {
            defaultSheets = new List<Worksheet>();
        }

        /// <summary>
        /// Releases the wrapper only; workbook and worksheet fields keep their last references.
        /// </summary>
        public void Dispose()
        {
            if (excel != null)
            {
                excel.Dispose();
                excel = null;
            }
        }

        /// <summary>
        /// Returns true when an Excel instance with a workbook is ready, and false when starting
        /// Excel or adding the workbook failed.
        /// </summary>
        protected bool LaunchExcel()
        {
            if (excel != null)
            {
                // With SameBookEnabled the existing instance is kept as long as its workbook
                // reports a name. Otherwise it is released so a new workbook is opened below.
                string bookName = SameBookEnabled ? workbook.Name : null;
                if (bookName == null)
                {
                    excel.Dispose();
                    excel = null;
                }
            }

            if (excel == null)
            {
                //Attach to active Excel instance when it is visible if required
                if (!UseNewInstance)
                {
                    try
                    {
                        string appName = "Excel.Application";
                        // Looks up a running Excel registered under this ProgID; the call throws
                        // when none is running, which the catch turns into "start a new one".
                        Object activeObj = Marshal.GetActiveObject(appName);
                        excel = new ExcelWrapper(activeObj);
                        // An instance that is running but hidden is not used, so exports never
                        // land in an invisible Excel.
                        if (excel.Visible == false)
                        {
                            excel = null;
                        }
                    }
                    catch
                    {
                        excel = null;
                    }
                }

                try
                {
                    if (excel == null)
                    {
                        excel = new ExcelWrapper();
                        if (excel == null)
                        {
                            return false;
                        }
                    }

                    excel.Visible = true;

                    // Every successful launch adds a new workbook, even when attached to a running
                    // instance that already has others open.
                    workbook = excel.Workbooks.Add();

                    if (workbook == null)
                    {
                        excel.Quit();
                        return false;
                    }

                    worksheets = workbook.Workheets;
                    // Cleared first so sheets from an earlier workbook are not hidden by
                    // HideDefaultSheets.
                    defaultSheets.Clear();

                    foreach (Worksheet sheet in worksheets)
                    {
                        defaultSheets.Add(sheet);
                    }

                    SheetNumber = 1;

                    return true;
                }
                catch
                {
                    // Any COM failure during setup releases the wrapper, so the next call starts
                    // over from scratch.
                    if (excel != null)
                    {
                        excel.Dispose();
                        excel = null;
                    }

                    return false;
                }
            }
            else
            {
                // Reuse path: workbook, worksheets and SheetNumber keep their current values, so
                // later exports continue in the same book.
                return true;
            }
        }

        /// <summary>
        /// Meant to run after export sheets were added, so the new workbook shows only exported
        /// content.
        /// </summary>
        protected void HideDefaultSheets()
        {
            foreach (Worksheet sheet in defaultSheets)
            {
                if (sheet != null)
                    sheet.Visible = false;
            }
        }

        protected void SaveAsWorkbook(string filename, XlFileFormat fileformat)
        {
            workbook.SaveAs(filename, fileformat);
        }
    }
}

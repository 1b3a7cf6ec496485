namespace Agilent.BELDEREX.Analysis.Operation
{
#region using directives

using System;
using System.IO;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Windows.Forms;

#endregion

    /// <summary>
    /// Manager class for managing Excel exports
    /// </summary>
    public class ExcelExportManager : ExportManager
    {
        #region Static members

#region ExportExcel
        /// <summary>
        /// This sequence is shared across instances. It is used only when the measurement count is
        /// 0 and is never reset.
        /// </summary>
        private static int sequenceNumber = 0;
        private const string GraphSheetName = "Graph";
        private const string SetupSheetName = "Setup";
        #endregion ExportExcel

        // Workaround for Tasks taking seemingly more threads than allocated
        public static int ProcessCount = 0;

        #region MeasureSetup

        #region TSV
        /// <summary>
        /// Sheet name
        /// </summary>
        private const string TsvSheetName = "Setup";
        /// <summary>
        /// Sheet name format
        /// </summary>
        private const string TsvSheetNameFormat = "{0}{1}";

        /// <summary>
        /// number of columns to be offset
        /// </summary>
        private const int OffSetColumns = 1;
        /// <summary>
        /// number of rows to be offset
        /// </summary>
        private const int OffsetRows = 3;
        #endregion TSV

        #region SMU/AD/DIO
        /// <summary>
        /// the number of row where axis title is
        /// </summary>
        private const int AxisTitleRowIndex = 4;

        /// <summary>
        /// the number of row where first value is
        /// </summary>
        private const int FirstValueRowIndex = 5;

        /// <summary>
        /// the number of column where x-axis value is
        /// </summary>
        private const int XAxisColumnIndex = 1;

        /// <summary>
        /// the number of first column where Y-axis value is
        /// </summary>
        private const int FirstYAxisColumnIndex = 2;
        #endregion SMU/AD/DIO
        #endregion MeasureSetupWithResult
        #endregion Static members

        #region Fields

        /// <summary>
        /// Worksheet holding the customized list
        /// </summary>
        private Worksheet tsvWorksheet;

        /// <summary>
        /// Setup texts
        /// </summary>
        private string[] setupTexts;

        /// <summary>
        /// Time when the data was recorded
        /// </summary>
        private DateTime recordTime;

        /// <summary>
        /// Number of steps
        /// </summary>
        private int step;

        /// <summary>
        /// Number of steps in one sweep cycle
        /// </summary>
        private int stepInCycle;

        /// <summary>
        /// Number of Y axes
        /// </summary>
        private int yAxesCount;

        /// <summary>
        /// X-axis values
        /// </summary>
        private double[] xValues;

        /// <summary>
        /// Y-axis values
        /// </summary>
        private double[,] yValues;

        /// <summary>
        /// Setup name
        /// </summary>
        private string setupName;

        /// <summary>
        /// Device tag
        /// </summary>
        private string deviceTag;

        /// <summary>
        /// Count of measurement
        /// </summary>
        private int count;

        /// <summary>
        /// X-axis name
        /// </summary>
        private string xName;

        /// <summary>
        /// Y-axis names
        /// </summary>
        private string[] yNames;

        private double xMinRange;
        private double xMaxRange;
        private double yMinRange;
        private double yMaxRange;

        /// <summary>
        /// Grid line style
        /// </summary>
        private MsoLineDashStyle gridStyle;

        private XlScaleType xScaleType;
        private XlScaleType yScaleType;
        private XlChartType chartType;

        /// <summary>
        /// Customized list split into cells
        /// </summary>
        private string[][] tsv;

        /// <summary>
        /// Whether no graph is created
        /// </summary>
        private bool noGraph;

        /// <summary>
        /// Object for locking exports
        /// </summary>
        private object lockObject;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Gets or sets whether an error has occurred while exporting.
        /// </summary>
        public bool HasErrorOccurred { get; set; }

        /// <summary>
        /// Gets or sets whether the workbook is saved after automatic export.
        /// </summary>
        public bool SaveAsEnabled { get; set; }

        /// <summary>
        /// Gets or sets the full path of the saved workbook.
        /// </summary>
        public string SaveFullPath { get; set; }

        /// <summary>
        /// Gets or sets the format (extension) of the saved workbook.
        /// </summary>
        public string SaveFormat { get; set; }

        #endregion Properties

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public ExcelExportManager()
        {
            this.lockObject = new Object();
            // The finalizer stays suppressed until changeJumpListAttribute(true) re-registers it,
            // so an instance that never saved does not run the destructor.
            GC.SuppressFinalize(this);
        }
#endregion Constructor

#region Sheet name validation
#region SAVE_SHEET_NAME_CHANGES
        /// <summary>
        /// Lists the invalid sheet name characters.
        /// </summary>
        public const string InvalidCharsForWorksheetName = ":\\?[]/*：￥？［］／＊";
#endregion SAVE_SHEET_NAME_CHANGES

#endregion Sheet name validation

        #region ExportExcel
        #region Manual export

        #region Export
        /// <summary>
        /// Export DisplayArea data to Excel once from Data Display.
        /// </summary>
        /// <remarks>This method must be invoked by UI thread.</remarks>
        public void ExportToExcelOnce(ExcelExportParameters parameters)
        {
            // A manual export clears the error flag first, so it can recover after a failed auto
            // export. The later HasErrorOccurred check therefore returns only if something in
            // between sets the flag.
            this.HasErrorOccurred = false;
            if (!this.ManualCustomizedListExportEnabled
                && !this.ManualListExportEnabled)
            {
                MessageBox.Show(
                          "Because target sheets is not selected, can not export."
                        , "EasyEXPERT"
                        , MessageBoxButtons.OK);
                return;
            }

            if (this.HasErrorOccurred)
            {
                return;
            }

            lock (this.lockObject)
            {
                try
                {
                    ExportExcel_Common(
                        parameters
                        , () =>
                        {
                            if (this.LaunchExcel())
                            {
                                // Excel is made non-interactive during the writes so that user
                                // input cannot change the active sheet. The finally block always
                                // restores it.
                                this.excel.Interactive = false;
                                this.excel.StatusBar = "Exporting by EasyEXPERT...";

                                // A graph is built only together with the list sheet, because it
                                // reads its data from listWorksheet.
                                if (this.ManualListExportEnabled)
                                {
                                    this.OutputList();
                                    if (this.ManualGraphExportEnabled)
                                    {
                                        this.CreateGraph();
                                    }
                                }

                                if (this.ManualCustomizedListExportEnabled)
                                {
                                    this.OutputTsv();
                                }
                            }
                            else
                            {
                                MessageBox.Show("Failed to execute Excel. "
                                        + "Please check software installation.");
                                return;
                            }
                        }
                    );
                }
                catch (ExcelWrapperException)
                {
                    // Exceptions of this type are intentially thrown by this program.
                    // And users of Data Display have already noticed this incident from other error messages.
                    // So Data Display tells the fact by flagging instance variable "HasErrorOccurred".
                    this.HasErrorOccurred = true;
                }
                catch (Exception e)
                {
                    // Other exceptions are unexpected and has been already non-handled. Rethrow it.
                    this.HasErrorOccurred = true;
                    throw e;
                }
                finally
                {
                    // Marking the workbook saved prevents Excel's save prompt when it quits. The
                    // manual export leaves the workbook open.
                    if (this.workbook != null)
                    {
                        // To avoid MessageBox prompts to save the workbook or not when quitting EXCEL.
                        this.workbook.Saved = true;
                    }

                    if (this.excel != null)
                    {
                        this.excel.StatusBar = string.Empty;
                        this.excel.Interactive = true;
                        this.excel.Dispose();
                    }
                }
            }
        }
#endregion Export

#endregion Manual export

#region Auto export
        /// <summary>
        /// Exports this data to Excel for automatic export.
        /// </summary>
        /// <remarks>
        /// This method is free-threaded.
        /// </remarks>
        public void ExportToExcelPerMeasuring(object parameters)
        {
            if (!this.AutoCustomizedListExportEnabled
                && !this.AutoListExportEnabled)
            {
                return;
            }

            if (this.HasErrorOccurred)
            {
                return;
            }

            // Workaround for Tasks taking seemingly more threads than allocated
            ProcessCount++;

            // The lock serializes exports on this instance, because all per-export state lives in
            // fields.
            lock (this.lockObject)
            {
                // The argument is typed object so the method can be passed to thread or task APIs.
                // Anything that is not ExcelExportParameters throws an invalid cast here, which
                // happens outside the try block.
                var exportParameters = (ExcelExportParameters)parameters;

                // This is set only after a successful save-as. It is the only case in which the
                // workbook is closed and the COM wrappers are released.
                bool closing = false;

                try
                {
                    ExportExcel_Common(
                        exportParameters
                        , () =>
                        {
                            if (this.LaunchExcel())
                            {
                                this.excel.Interactive = false;

                                // Screen updating stays on while a graph is drawn. It is turned
                                // off only for list- or setup-only exports and restored in the
                                // finally block under the same condition.
                                if (!this.AutoGraphExportEnabled)
                                {
                                    this.excel.ScreenUpdating = false;
                                }

                                this.excel.StatusBar = "Exporting by EasyEXPERT...";

                                if (this.AutoListExportEnabled)
                                {
                                    this.OutputList();
                                    if (this.AutoGraphExportEnabled)
                                    {
                                        this.CreateGraph();
                                    }
                                }

                                if (this.AutoCustomizedListExportEnabled)
                                {
                                    this.OutputTsv();
                                }

                                if (this.SaveAsEnabled)
                                {
                                    this.changeJumpListAttribute(true);
                                    // Any format other than ".xls" is saved as an xlsx workbook. A
                                    // null SaveFormat throws here and is caught by the catch-all
                                    // below.
                                    XlFileFormat fileFormat = (this.SaveFormat.Equals(".xls") ?
                                                            XlFileFormat.xlWorkbookNormal : XlFileFormat.xlOpenXMLWorkbook);

                                    this.SaveAsWorkbook(this.SaveFullPath , fileFormat);
                                    closing = true;
                                }
                            }
                            else
                            {
                                MessageBox.Show("Failed to execute Excel. "
                                          + "Please check software installation.");
                            }
                        }
                    );
                }
                catch (ExcelWrapperException)
                {
                    this.HasErrorOccurred = true;

                }
                catch
                {
                    // Catch all exception!  Auto-export must NOT stop interrupting client's measurement.
                    this.HasErrorOccurred = true;
                }
                finally
                {
                    if (this.workbook != null)
                    {
                        // To avoid MessageBox prompts to save the workbook or not when quitting EXCEL.
                        this.workbook.Saved = true;
                    }

                    if (this.excel != null)
                    {
                        if (!this.AutoGraphExportEnabled)
                        {
                            this.excel.ScreenUpdating = true;
                        }

                        this.excel.StatusBar = string.Empty;
                        this.excel.Interactive = true;
                        
                        // The release runs in order: close the workbook, quit Excel only if no
                        // other workbooks are open, then dispose the sheet wrappers before the
                        // workbook and the application. Each field is set to null so that a later
                        // export starts fresh.
                        if (closing)
                        {
                            try
                            {
                                this.workbook.Close();
                                if (this.excel.Workbooks.Count() == 0)
                                {
                                    this.excel.Quit();
                                }
                                if (this.listWorksheet != null)
                                {
                                    this.listWorksheet.Dispose();
                                    this.listWorksheet = null;
                                }
                                if (this.tsvWorksheet != null)
                                {
                                    this.tsvWorksheet.Dispose();
                                    this.tsvWorksheet = null;
                                }
                                this.worksheets.Dispose();
                                this.worksheets = null;
                                this.workbook.Dispose();
                                this.workbook = null;
                                this.excel.Dispose();
                                this.excel = null;
                            }
                            catch
                            {
                                //Nothing to do even if failed to release them
                            }
                        }
                    }

                    // Read-only flags are always cleared when save-as is enabled, even if the save
                    // failed before they were set.
                    if (this.SaveAsEnabled)
                    {
                        this.changeJumpListAttribute(false);
                    }

                    // Workaround for Tasks taking seemingly more threads than allocated
                    ProcessCount--;
                }
            }
        }
#endregion Auto export
        /// <summary>
        /// This copies the parameters into fields before running the export body. Null setup name
        /// and device tag become empty so that GetSheetName can read their Length. YNames and
        /// XValues must not be null, because their lengths are taken directly.
        /// </summary>
        private void ExportExcel_Common(ExcelExportParameters parameters, Action method)
        {
            this.setupName = parameters.SetupName;
            if (this.setupName == null)
            {
                this.setupName = string.Empty;
            }

            this.deviceTag = parameters.DeviceTag;
            if (this.deviceTag == null)
            {
                this.deviceTag = string.Empty;
            }

            this.xValues = parameters.XValues;
            this.yValues = parameters.YValues;
            this.xName = parameters.XName;
            this.yNames = parameters.YNames;
            this.xMinRange = parameters.XMinRange;
            this.xMaxRange = parameters.XMaxRange;
            this.yMinRange = parameters.YMinRange;
            this.yMaxRange = parameters.YMaxRange;
            DashStyle gridLineStyle = parameters.GridStyle;
            // Dot maps to square dots. Solid and any other style map to a solid grid line.
            switch (gridLineStyle)
            {
                case DashStyle.Dash:
                    this.gridStyle = MsoLineDashStyle.msoLineDash;
                        break;
                case DashStyle.Dot:
                    this.gridStyle = MsoLineDashStyle.msoLineSquareDot;
                    break;
                case DashStyle.DashDot:
                    this.gridStyle = MsoLineDashStyle.msoLineDashDot;
                    break;
                default:
                    this.gridStyle = MsoLineDashStyle.msoLineSolid;
                    break;
            }
            this.xScaleType = parameters.XScaleType;
            this.yScaleType = parameters.YScaleType;
            this.chartType = parameters.ChartType;
            this.count = parameters.Count;
            this.noGraph = parameters.NoGraph;

            // One column per Y name is assumed. YValues is indexed as [yAxis, xPoint], so it must
            // be at least yAxesCount by step.
            this.yAxesCount = this.yNames.Length;
            this.step = this.xValues.Length;
            this.stepInCycle = 0;
            this.recordTime = parameters.RecordTime;

            // SetupText is copied so later changes by the caller do not affect the export. When it
            // is null, the previous export's value is kept.
            if(parameters.SetupText != null)
            {
                this.setupTexts = (string[])parameters.SetupText.Clone();
            }
            if (parameters.TsvTexts != null)
            {
                // Each customized-list line becomes one worksheet row, and each tab-separated
                // field becomes a cell. An empty line gives a single empty cell.
                this.tsv = new string[parameters.TsvTexts.Length][];
                for (int i = 0; i < parameters.TsvTexts.Length; i++)
                {
                    string[] buf = parameters.TsvTexts[i].Split('\t');
                    this.tsv[i] = new string[buf.Length];
                    for (int j = 0; j < buf.Length; j++)
                    {
                        this.tsv[i][j] = buf[j];
                    }
                }
            }
            else
            {
                this.tsv = null;
            }

            // The body runs inside the caller's lock and try block, after all fields are set.
            method();

        }

        /// <summary>
        /// Adds new worksheet and hide default worksheet for removing side effect caused by 
        /// displaying worksheet that has no contents.
        /// </summary>
        /// <param name="sheetName">Specifies the name of worksheet.</param>
        /// <returns>Returns the new worksheet.</returns>
        private Worksheet AddWorksheetAndHideDefault(string sheetName)
        {
            Worksheet worksheet = null;
            try
            {
                // The name is checked before anything else, so an invalid name stops the export
                // before any cells are written. The exception is rethrown after the warning so
                // that the caller's ExcelWrapperException handler sets the flag.
                worksheet = this.worksheets.Add(sheetName);
            }
            catch (ExcelInvalidWorksheetNameException exception)
            {
                this.HasErrorOccurred = true;
                MessageBox.Show(exception.Message, "Warning",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                throw exception;
            }
            // Default sheets are hidden only after a new sheet exists, so the workbook always
            // keeps a visible sheet.
            this.HideDefaultSheets();
            return worksheet;
        }

        #region ListSheet
        /// <summary>
        /// Writes X-axis values and Y-Axis values and so forth to worksheet of XLS file.
        /// </summary>
        protected void OutputList()
        {
            // add worksheet and hide default worksheets.
            this.listWorksheet = AddWorksheetAndHideDefault(GetSheetName(ListSheetName));
            if (this.listWorksheet == null)
            {
                return;
            }

            ///
            /// set header cells
            ///

            // set device tag
            this.listWorksheet.Cells[3, 1].SetValue(this.deviceTag);
            {
                // set timestamp
                this.listWorksheet.Cells[1, 1].SetValue("Setup Name:");
                this.listWorksheet.Cells[1, 2].SetValue(this.setupName);
                this.listWorksheet.Cells[2, 1].SetValue("Date:");
                // A default DateTime means no record time, so the date cell is left blank.
                this.listWorksheet.Cells[2, 2].SetValue(
                    recordTime.CompareTo(new DateTime())==0?"":recordTime.ToString());
            }

            // set X axis header
            this.listWorksheet.Cells[4, 1].SetValue(this.xName);

            // set Y axis header
            int yAxisIndex;
            for (yAxisIndex = 0; yAxisIndex < this.yAxesCount; yAxisIndex++)
            {
                this.listWorksheet.Cells[4, FirstYAxisColumnIndex + yAxisIndex].SetValue(yNames[yAxisIndex]);
            }

            ///
            /// set data cells
            ///

            // set X and Y axis datas
            double initialXValue = double.NaN;
            int sweepDirection = 0;
            int xAxisIndex;
            for (xAxisIndex = 0; xAxisIndex < this.step; xAxisIndex++)
            {
                // set X axis data
                if (double.IsNaN(this.xValues[xAxisIndex]))
                {
                    // don't output if value is NaN.
                    this.listWorksheet.Cells[FirstValueRowIndex + xAxisIndex, XAxisColumnIndex].SetValue("");
                }
                else if (xScaleType == XlScaleType.xlScaleLogarithmic
                    && this.xValues[xAxisIndex] <= 0)
                {
                    // don't output if value is <= 0 with log scale.
                    this.listWorksheet.Cells[FirstValueRowIndex + xAxisIndex, XAxisColumnIndex].SetValue("");
                }
                else
                {
                    this.listWorksheet.Cells[FirstValueRowIndex + xAxisIndex, XAxisColumnIndex].SetValue(this.xValues[xAxisIndex]);

                    // check sweep direction
                    if (this.stepInCycle == 0)
                    {
                        if (sweepDirection == 0)
                        {
                            if (!double.IsNaN(initialXValue))
                            {
                                sweepDirection = initialXValue > this.xValues[xAxisIndex] ? -1 : 1;
                            }
                            initialXValue = this.xValues[xAxisIndex];
                        }
                        else
                        {
                            if (sweepDirection == 1 && initialXValue > this.xValues[xAxisIndex])
                            {
                                this.stepInCycle = xAxisIndex;
                            }
                            else if (sweepDirection == -1 && initialXValue < this.xValues[xAxisIndex])
                            {
                                this.stepInCycle = xAxisIndex;
                            }
                        }
                    }
                }

                // set Y axis datas
                for (yAxisIndex = 0; yAxisIndex < this.yAxesCount; yAxisIndex++)
                {
                    if (double.IsNaN(this.yValues[yAxisIndex, xAxisIndex]))
                    {
                        // don't output if value is NaN.
                        this.listWorksheet.Cells[FirstValueRowIndex + xAxisIndex, FirstYAxisColumnIndex + yAxisIndex].SetValue("");
                    }
                    else if (yScaleType == XlScaleType.xlScaleLogarithmic 
                        && this.yValues[yAxisIndex, xAxisIndex] <= 0)
                    {
                        // don't output if value is <= 0 with log scale.
                        this.listWorksheet.Cells[FirstValueRowIndex + xAxisIndex, FirstYAxisColumnIndex + yAxisIndex].SetValue("");                    
                    }
                    else
                    {
                        this.listWorksheet.Cells[FirstValueRowIndex + xAxisIndex, FirstYAxisColumnIndex + yAxisIndex].SetValue(this.yValues[yAxisIndex, xAxisIndex]);
                    }
                }
            }
            // If X never reverses, or has fewer than two valid points, the whole series counts as
            // one cycle.
            if (this.stepInCycle == 0)
            {
                this.stepInCycle = this.step;
            }

            //
            // Color and align headers of X and Y axes.
            //
            using(Range xAxisHeader
                        = this.listWorksheet.get_Range(
                                  this.listWorksheet.Cells[AxisTitleRowIndex, XAxisColumnIndex]
                                , this.listWorksheet.Cells[AxisTitleRowIndex, XAxisColumnIndex]))
            using(Range yAxisHeaders
                        = this.listWorksheet.get_Range(
                                    this.listWorksheet.Cells[AxisTitleRowIndex, FirstYAxisColumnIndex]
                                , this.listWorksheet.Cells[AxisTitleRowIndex, FirstYAxisColumnIndex + this.yAxesCount - 1]))
            {
                Range[] headers = new Range[]{ xAxisHeader, yAxisHeaders };
                foreach (Range header in headers)
                {
                    // 15 is the palette index used for the header fill.
                    header.Interior.ColorIndex = 15;
                    header.HorizontalAlignment = (int)XlHAlign.xlHAlignCenter;
                }
            }


            //
            // Adjust column width.
            //
            this.listWorksheet.Columns[XAxisColumnIndex].SetWidth(15);
            for(int yAxisIndex2 = 0; yAxisIndex2 < this.yAxesCount; yAxisIndex2++)
            {
                this.listWorksheet.Columns[FirstYAxisColumnIndex + yAxisIndex2].SetWidth(15);
            }
            // SheetNumber counts the list sheets written.
            this.SheetNumber++;
        }
        #endregion ListSheet

        #region GraphSheet

        /// <summary>
        /// Create line graph chart.
        /// </summary>
        protected void CreateGraph()
        {
            // A chart needs at least one Y column. NoGraph from the caller also skips it.
            if (this.yAxesCount <= 0 || this.noGraph)
            {
                return;
            }

            // create chart sheet at last of worksheets
            this.listWorksheet.Activate();
            Chart chart
                = this.workbook.Charts.Add(
                            System.Reflection.Missing.Value,
                            System.Reflection.Missing.Value,
                            System.Reflection.Missing.Value,
                            System.Reflection.Missing.Value);

            // set chart type
            chart.ChartType = this.chartType;

            // set data source for chart

            Range dataRange
                        = this.listWorksheet.get_Range(
                                this.listWorksheet.Cells[AxisTitleRowIndex, XAxisColumnIndex]
                                , this.listWorksheet.Cells[AxisTitleRowIndex + this.stepInCycle, FirstYAxisColumnIndex]);
            chart.SetSourceData(dataRange);
            // Series must follow columns so that column 1 is read as X and column 2 as the Y
            // series.
            if (chart.PlotBy == XlRowCol.xlRows)
            {
                chart.PlotBy = XlRowCol.xlColumns;
            }

            // Chart sheets share the worksheet namespace, so the same naming rules apply. An
            // invalid name stops the export after the list sheet has already been written.
            try
            {
                // Rename sheet with valid file name. Because chart can be sheet too.
                chart.Name = GetSheetName(GraphSheetName);
            }
            catch (ExcelInvalidWorksheetNameException exception)
            {
                MessageBox.Show(exception.Message, "Warning",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // propagate the error that worksheet name is invalid.
                // consequently we can output only list-sheet and never attention to chart name ever
                // because chart name is the same as worksheet name basically
                throw exception;
            }

            // add chart title
            chart.HasTitle = true;
            chart.ChartTitle.Text = this.deviceTag;

            // configure axes
            this.ConfigureXAxis(chart);
            this.ConfigureYAxis(chart);
            this.ConfigureAxesDirection(chart);

            // others
            chart.Legend.Position = XlLegendPosition.xlLegendPositionBottom;
        }

        /// <summary>
        /// Configures the x-axis.
        /// </summary>
        /// <param name="chart">The chart.</param>
        protected void ConfigureXAxis(Chart chart)
        {
            // x-axis(category axis) setting
            Axis xAxis
                = chart.Axes(XlAxisType.xlCategory, XlAxisGroup.xlPrimary);
            xAxis.CategoryType = XlCategoryType.xlCategoryScale;
            xAxis.HasTitle = true;
            xAxis.AxisTitle.Text = this.xName;
            double xMin = Math.Min(this.xMinRange, this.xMaxRange);
            xAxis.MinimumScale = xMin;
            double xMax = Math.Max(this.xMinRange, this.xMaxRange);
            xAxis.MaximumScale = xMax;
            // There are always ten major divisions across the span. Example: 0 to 5 gives a unit
            // of 0.5.
            xAxis.MajorUnit = (xMax - xMin) / 10.0;
            xAxis.ScaleType = this.xScaleType;
            // This picks a power-of-1000 display unit so that labels show the larger end as a
            // number of at least 1. Example: xMax = 0.005 gives 5 after one pass, so the unit is
            // 1e-3. Zero is replaced by the other end first.
            double xdispUnit = 1.0;
            double x0 = ((xMax != 0) ? xMax : xMin);
            while (x0 != 0 && Math.Abs(x0) < 1.0)
            {
                x0 *= 1e3;
                xdispUnit /= 1e3;
            }
            xAxis.DisplayUnitCustom
                = xdispUnit;
            xAxis.HasDisplayUnitLabel = true;
            xAxis.HasMajorGridlines = true;     // show gridline
            xAxis.HasMinorGridlines = false;
            xAxis.MajorGridlines.Format.Line.DashStyle = this.gridStyle;    // decide grid line style from option
         }

        /// <summary>
        /// Configures the y-axis.
        /// </summary>
        /// <param name="chart">The chart.</param>
        protected void ConfigureYAxis(Chart chart)
        {
            // y-axis(value axis) setting
            Axis yAxis
                = chart.Axes(XlAxisType.xlValue, XlAxisGroup.xlPrimary);
            yAxis.HasTitle = true;
            // Only the first Y name becomes the axis title, which matches the single Y column in
            // the source range.
            yAxis.AxisTitle.Text = this.yNames[0];
            double yMin = Math.Min(this.yMinRange, this.yMaxRange);
            yAxis.MinimumScale = yMin;
            double yMax = Math.Max(this.yMinRange, this.yMaxRange);
            yAxis.MaximumScale = yMax;
            yAxis.MajorUnit = (yMax - yMin) / 10.0;
            yAxis.ScaleType = this.yScaleType;
            // This uses the same power-of-1000 unit rule as the X axis. Example: yMax = 2e-7 needs
            // three passes (0.2, then 200), giving a unit of 1e-9.
            double ydispUnit = 1.0;
            double y0 = ((yMax != 0) ? yMax : yMin);
            while (y0 != 0 && Math.Abs(y0) < 1.0)
            {
                y0 *= 1e3;
                ydispUnit /= 1e3;
            }
            yAxis.DisplayUnitCustom
                = ydispUnit;
            yAxis.HasDisplayUnitLabel = true;
            yAxis.HasMajorGridlines = true;     // show grid line
            yAxis.HasMinorGridlines = false;
            yAxis.MajorGridlines.Format.Line.DashStyle = this.gridStyle;    // decide gridline style from option
        }

        /// <summary>
        /// Configures the direction of the axes.
        /// </summary>
        /// <param name="chart">The chart.</param>
        protected void ConfigureAxesDirection(Chart chart)
        {
            Axis xAxis
                = chart.Axes(XlAxisType.xlCategory, XlAxisGroup.xlPrimary);
            Axis yAxis
                = chart.Axes(XlAxisType.xlValue, XlAxisGroup.xlPrimary);
            // The range is reversed when the caller gives min greater than max. The scale itself
            // always uses the smaller value as its minimum, and the reversal is shown through
            // ReversePlotOrder.
            bool xReversed = (this.xMinRange > this.xMaxRange);
            bool yReversed = (this.yMinRange > this.yMaxRange);

            // The version stays 0 when Excel's version string does not parse.
            double version = 0; // default
            double.TryParse(this.excel.Version, out version);

            chart.PlotArea.Position = XlChartElementPosition.xlChartElementPositionCustom;
            xAxis.AxisTitle.Position = XlChartElementPosition.xlChartElementPositionCustom;
            yAxis.AxisTitle.Position = XlChartElementPosition.xlChartElementPositionCustom;

            yAxis.ReversePlotOrder = yReversed;
            // When one axis is reversed, the other axis's tick labels move to the High side so
            // they stay at the visual bottom or left edge.
            if (yReversed)
            {
                xAxis.TickLabelPosition = XlTickLabelPosition.xlTickLabelPositionHigh;
            }
            else
            {
                xAxis.TickLabelPosition = XlTickLabelPosition.xlTickLabelPositionLow;
            }

            xAxis.ReversePlotOrder = xReversed;
            if (xReversed)
            {
                yAxis.TickLabelPosition = XlTickLabelPosition.xlTickLabelPositionHigh;
            }
            else
            {
                yAxis.TickLabelPosition = XlTickLabelPosition.xlTickLabelPositionLow;
            }
        }

        #endregion GraphSheet

        #region MeasureSetupSheet
        private void OutputTsv()
        {
            // With no customized list, no setup sheet is added.
            if (this.tsv == null)
            {
                return;
            }

            // add worksheet and hide default worksheets.
            this.tsvWorksheet = AddWorksheetAndHideDefault(GetSheetName(TsvSheetName));
            if (this.tsvWorksheet == null)
            {
                return;
            }

            for (int i = 0; i < this.tsv.Length; i++)
            {
                for (int j = 0; j < this.tsv[i].Length; j++)
                {
                    // Cells are 1-based, so tsv[0][0] goes to A1. This sheet has no header offset.
                    this.tsvWorksheet.Cell[1 + i, 1 + j].SetValue(this.tsv[i][j]);
                }
            }
        }

        #endregion

        #region NameValidation

        /// <summary>
        /// Gets sheet name with date and count.
        /// </summary>
        /// <param name="prefix">Specifies the sheet name.</param>
        /// <returns>Returns the sheet name with date and count.</returns>
        private string GetSheetName(string prefix)
        {
            // Example: prefix "Setup", device tag "D1" with FileNameDeviceId on, count 2, and no
            // date or time gives "Setup_D1(2)".
            string sheetName = "";

            if (this.FileNameDeviceId && this.deviceTag.Length > 0)
            {
                sheetName += "_" + this.deviceTag;
            }

            if (this.FileNameSetupName && this.setupName.Length > 0)
            {
                sheetName += "_" + this.setupName;
            }
            
            // A count of 0 means no measurement count was supplied, so the static sequenceNumber
            // is used instead. It increases on every call and is shared by all instances, and it
            // is written with a leading 0, as in "(01)", so it differs from a real count such as
            // "(1)".
            if (this.count == 0)
            {
                sequenceNumber++;
                sheetName += String.Format("(0{0})",sequenceNumber);
            }
            else
            {
                // NOTE: when first set is measured, count = 1. 
                sheetName += String.Format("({0})", this.count);
            }

            // When no record time was set (the default DateTime), the current time is used for the
            // date and time parts.
            DateTime now = DateTime.Now;
            if (this.FileNameDate)
            {
                sheetName += recordTime.CompareTo(new DateTime()) == 0 ? now.ToShortDateString() : recordTime.ToShortDateString();
            }

            if (this.FileNameTime)
            {
                if (this.FileNameDate)
                {
                    sheetName += "_";
                }
                sheetName += recordTime.CompareTo(new DateTime()) == 0 ? now.ToLongTimeString() : recordTime.ToLongTimeString();
            }

            // Invalid characters are removed only from the generated suffix. The prefix constants
            // are added afterwards and never contain any.
            foreach (char invalidChar in InvalidCharsForWorksheetName)
            {
                sheetName = sheetName.Replace(string.Format("{0}",invalidChar), "");
            }

            string newName = prefix + sheetName;
            // Excel sheet names are limited to 31 characters. A longer name falls back to the
            // prefix plus count, for example "Graph(2)". With a count of 0 this gives "(0)".
            if (31 < newName.Length)
            {
                // replace the sheet name with one that has only defaults and count
                newName = prefix + string.Format("({0})",this.count);
            }

            return newName;
        }

        #endregion NameValidation

        #region OpenStateManagement

        /// <summary>
        /// Change file's attribute to readOnly or not
        /// </summary>
        /// <param name="isReadOnly">flag read only or not</param>
        private void changeJumpListAttribute(bool isReadOnly)
        {
            // The jump-list files under the user's Recent\AutomaticDestinations folder are marked
            // read-only before a save-as and cleared again afterwards. Every error, including a
            // missing folder, is swallowed, so this never interrupts an export.
            string path = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData)
                                    + @"\Microsoft\Windows\Recent\AutomaticDestinations";
            try
            {
                string[] filePaths
                        = Directory.GetFiles(path, "*", SearchOption.AllDirectories);
                for(int iMsg = 0; iMsg < filePaths.Length; iMsg++)
                {
                    string buf = filePaths[iMsg];
                    FileInfo fileInfo = new FileInfo(buf);
                    if(isReadOnly)
                    {
                        if(iMsg == 0)
                        {
                            // The finalizer is re-registered when the first file is made
                            // read-only, so the destructor can clear the flags if the matching
                            // reset call never happens. It is suppressed again only after the last
                            // file is cleared. With no files found, neither call happens.
                            GC.ReRegisterForFinalize(this);
                        }
                        fileInfo.IsReadOnly = true;
                    }
                    else
                    {
                        fileInfo.IsReadOnly = false;
                        if(iMsg + 1 == filePaths.Length)
                        {
                            GC.SuppressFinalize(this);
                        }
                    }
                }
            }
            catch
            {
            }
        }
        #endregion

        #endregion ExportExcel

        /// <summary>
        /// Destructor
        /// </summary>
        ~ExcelExportManager()
        {
            // This clears any read-only flags that are still set when the object is collected
            // without a reset.
            this.changeJumpListAttribute(false);
        }

        #region Nested types

        /// <summary>
        /// Parameters for exporting to Excel
        /// </summary>
        public struct ExcelExportParameters
        {
            /// <summary>
            /// These are copied into the manager's fields by ExportExcel_Common on every export.
            /// </summary>
            public string SetupName;
            public string DeviceTag;
            public string XName;
            public string[] YNames;
            public double[] XValues;
            public double[,] YValues;
            public double XMinRange;
            public double XMaxRange;
            public double YMinRange;
            public double YMaxRange;
            public DashStyle GridStyle;
            public XlScaleType XScaleType;
            public XlScaleType YScaleType;
            public XlChartType ChartType;
            /// <summary>
            /// This is the 1-based measurement number. A value of 0 switches sheet names to the
            /// shared sequence number.
            /// </summary>
            public int Count;
            public string[] SetupText;
            /// <summary>
            /// Leave this at the default DateTime to mean unknown. The list date is then blank and
            /// sheet names use the current time.
            /// </summary>
            public DateTime RecordTime;
            public bool NoGraph;
            /// <summary>
            /// Each string is one line of tab-separated fields. A null value skips the setup sheet.
            /// </summary>
            public string[] TsvTexts;
        }

        /// <summary>
        /// Setup data with its items
        /// </summary>
        protected struct SetupData
        {
            public string Name;
            public KeyValuePair<string, string>[] Items;
        }

        #endregion Nested types
    }
}

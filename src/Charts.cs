/*
 * Wraps a late-bound chart collection and its charts, axes, titles, gridlines, plot area and
 * legend, calling every member through reflection's InvokeMember with ExcelWrapper.Culture. Charts
 * reads each item into a list once in its constructor. Its indexers, enumeration, Add and Delete
 * then work on that cached list, and Add and Delete keep it in step with the collection. Chart,
 * Axis and GridLines fetch child wrappers on first access and cache them. Most setters store the
 * value in a field before pushing it to the wrapped object, and most child getters return a
 * wrapper around null on failure so chained calls don't throw. Dispose passes from Charts to each
 * Chart and from Chart to its cached axes and plot area.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Collections;
using System.Collections.Generic;

namespace Agilent.BELDEREX.Analysis.Operation
{
    /// <summary>
    /// Chartsコレクションを管理する
    /// </summary>
    public class Charts : ExcelObjectBase, IEnumerable<Chart>
    {
        #region private fields
        /// <summary>
        /// Cached wrappers in collection order, with item 1 at position 0. The field stays null
        /// when no object was wrapped or when reading Count failed, and it is set to null again on
        /// dispose.
        /// </summary>
        private List<Chart> charts;
        #endregion // private fields

        #region constructor
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="wrapObject">Excel Charts COMオブジェクト</param>
        public Charts(object wrapObject)
            : base(wrapObject)
        {
            if (obj != null)
            {
                // Any failure while reading is swallowed. If Count itself fails, charts stays
                // null; if a later item fails, the list keeps only the charts read before it.
                try
                {
                    object countObj = obj.GetType().InvokeMember(
                        "Count",
                        BindingFlags.GetProperty,
                        null,
                        obj,
                        null,
                        ExcelWrapper.Culture);

                    // Count is unboxed straight to int, so a boxed value of any other type throws
                    // here and ends in the catch below.
                    int count = (int)countObj;
                    ExcelWrapper.DisposeObject(countObj);

                    charts = new List<Chart>();

                    // The collection's items are 1-based, so i runs from 1 to count inclusive.
                    // With count 3, items 1, 2 and 3 land at list positions 0, 1 and 2, which is
                    // the mapping the int indexer reverses.
                    for (int i = 1; i <= count; i++)
                    {
                        object[] param = new object[1];
                        param[0] = i;
                        object chartObj = obj.GetType().InvokeMember(
                            "Item",
                            BindingFlags.GetProperty,
                            null,
                            obj,
                            param,
                            ExcelWrapper.Culture);

                        // The name is read once here and cached in the wrapper. Renames made
                        // outside this wrapper are not seen by the name indexer.
                        object nameObj = chartObj.GetType().InvokeMember(
                            "Name",
                            BindingFlags.GetProperty,
                            null,
                            chartObj,
                            null,
                            ExcelWrapper.Culture);
                        string name = nameObj.ToString();

                        ExcelWrapper.DisposeObject(nameObj);

                        // The Chart constructor assigns the name through its Name setter, so the
                        // same name is written back to the object. If that write fails, the catch
                        // above stops the loop.
                        charts.Add(new Chart(chartObj, name));
                    }
                }
                catch
                {
                }
            }
        }

        #endregion // constructor

        #region interface IEnumarable

        /// <summary>
        /// IEnumarable.GetEnumerator
        /// </summary>
        /// <returns>反復子</returns>
        IEnumerator<Chart> IEnumerable<Chart>.GetEnumerator()
        {
            // Enumerates the cached list, not the live collection, so charts added or removed
            // outside Add and Delete are not seen.
            return charts.GetEnumerator();
        }

        /// <summary>
        /// IEnumarable.GetEnumerator
        /// </summary>
        /// <returns>反復子</returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return charts.GetEnumerator();
        }
        #endregion

        #region override ExcelObjectBase
        /// <summary>
        /// The base releases its own object first, then each cached Chart is disposed. The list is
        /// left null, so the indexers and enumeration cannot be used after dispose.
        /// </summary>
        protected override void DisposeManagedResource()
        {
            base.DisposeManagedResource();
            foreach (Chart chart in charts)
            {
                chart.Dispose();
            }
            charts.Clear();
            charts = null;
        }
        #endregion // override ExcelObjectBase

        #region public props
        /// <summary>
        /// インデクサ
        /// </summary>
        /// <param name="index">インデクス</param>
        /// <returns>Chartコレクション要素</returns>
        public Chart this[int index]
        {
            get
            {
                // Items(index)が機能しない。標準と異なる。
                if ((index < 1) || (charts.Count < index))
                {
                    // An out-of-range index returns null instead of throwing. With 3 cached
                    // charts, index 0 or 4 gives null.
                    return null;
                }
                else
                {
                    // Converts the 1-based index to a list position, so index 3 returns charts[2].
                    return charts[index - 1];
                }
            }
        }

        /// <summary>
        /// インデクサ
        /// </summary>
        /// <param name="name">Name</param>
        /// <returns>Chartコレクション要素</returns>
        public Chart this[string name]
        {
            get
            {
                // Matches the cached names with ordinal string equality, so the match is
                // case-sensitive. With duplicate names the first in list order wins.
                Chart chart = charts.Find(
                    delegate(Chart x) { return x.Name == name; });
                // Debug.Assert only runs in debug builds. In release builds a missing name simply
                // returns null.
                System.Diagnostics.Debug.Assert(chart != null);
                return chart;
            }
        }
        #endregion // public props

        #region public methods
        /// <summary>
        /// Chart.Add
        /// </summary>
        /// <param name="arg1">arg1</param>
        /// <param name="arg2">arg2</param>
        /// <param name="arg3">arg3</param>
        /// <param name="arg4">arg4</param>
        public Chart Add(
            object arg1,
            object arg2,
            object arg3,
            object arg4)
        {
            try
            {
                // The four arguments go to the collection's Add method positionally and unchanged,
                // so callers pass Missing.Value for any they want defaulted.
                object[] param = new object[4];
                param[0] = arg1;
                param[1] = arg2;
                param[2] = arg3;
                param[3] = arg4;

                object chartObj = obj.GetType().InvokeMember(
                    "Add",
                    BindingFlags.InvokeMethod,
                    null,
                    obj,
                    param,
                    ExcelWrapper.Culture);


                object tmpObj = chartObj.GetType().InvokeMember(
                    "Name",
                    BindingFlags.GetProperty,
                    null,
                    chartObj,
                    null,
                    ExcelWrapper.Culture);

                // Name is cast directly to string. A non-string result throws and falls into the
                // catch, which returns the placeholder wrapper.
                string name = (string)tmpObj;
                ExcelWrapper.DisposeObject(tmpObj);

                Chart chart = new Chart(chartObj, name);
                // Appended to the cache so the indexers, Delete and enumeration see the new chart
                // without the list being rebuilt.
                charts.Add(chart);
                return chart;
            }
            catch
            {
                // On any failure, a wrapper around no object is returned instead of null, so
                // callers can chain setters and have them fail silently. Its name setter only
                // caches the name when no object is wrapped.
                return new Chart(null, "dummy");
            }
        }

        public void Delete(int index)
        {
            try
            {
                // Goes through the 1-based indexer, so an out-of-range index returns null and
                // nothing is deleted. Any failure is swallowed; if the COM Delete throws, the
                // steps after it don't run and the cache keeps the chart.
                Chart chart = this[index];
                if (chart != null)
                {
                    // The application object is deleted, then the cached wrapper is removed from
                    // the list and released.
                    chart.Obj.GetType().InvokeMember(
                        "Delete",
                        BindingFlags.InvokeMethod,
                        null,
                        chart.Obj,
                        null,
                        ExcelWrapper.Culture);
                    charts.Remove(chart);
                    chart.Dispose();
                }
            }
            catch
            {
            }
        }
        #endregion // public methods

    } // End of Charts

    /// <summary>
    /// Chartを管理する
    /// </summary>
    public class Chart : ExcelObjectBase
    {
        /// <summary>
        /// Cached name. The getter returns this field rather than reading the object, so it
        /// reflects only names set through this wrapper or read when it was built.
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
                // The name is cached before the null check, so a wrapper around no object still
                // reports the name it was given.
                name = value;
                if (obj == null)
                {
                    return;
                }
                object[] param = new object[1];
                param[0] = name;
                try
                {
                    obj.GetType().InvokeMember(
                        "Name",
                        BindingFlags.SetProperty,
                        null,
                        obj,
                        param,
                        ExcelWrapper.Culture);
                }
                catch (TargetInvocationException e)
                {
                    // InvokeMember wraps any error raised by the target member in
                    // TargetInvocationException. That case is reported as
                    // ExcelInvalidWorksheetNameException carrying the requested name.
                    throw new ExcelInvalidWorksheetNameException(name, e);
                }
                catch (Exception e)
                {
                    // Unlike most setters in this file, this one passes failures on to the caller.
                    // The Chart constructor and Charts.Add both run it inside their own try
                    // blocks.
                    throw e;
                }
            }
        }

        /// <summary>
        /// The getter returns the last value set through this wrapper, or the enum's default if
        /// none was set; it never reads the chart.
        /// </summary>
        XlChartType chartType;
        public XlChartType ChartType
        {
            get
            {
                return chartType;
            }
            set
            {
                try
                {
                    // The field is updated before the call, so a failed set still changes what the
                    // getter returns.
                    chartType = value;
                    object[] param = new object[1];
                    // Passed as its integer value rather than as the managed enum.
                    param[0] = (int)chartType;
                    obj.GetType().InvokeMember(
                        "ChartType",
                        BindingFlags.SetProperty,
                        null,
                        obj,
                        param,
                        ExcelWrapper.Culture);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Same pattern as ChartType: the getter returns only what was last assigned here, and set
        /// failures are swallowed after the field changes.
        /// </summary>
        bool hasTitle;
        public bool HasTitle
        {
            get
            {
                return hasTitle;
            }
            set
            {
                try
                {
                    hasTitle = value;
                    object[] param = new object[1];
                    param[0] = hasTitle;
                    obj.GetType().InvokeMember(
                        "HasTitle",
                        BindingFlags.SetProperty,
                        null,
                        obj,
                        param,
                        ExcelWrapper.Culture);
                }
                catch
                {
                }
            }
        }

        ChartTitle chartTitle;
        public ChartTitle ChartTitle
        {
            get
            {
                try
                {
                    // Fetched from the chart on first access and cached. A failure is not cached:
                    // each failing call returns a fresh wrapper around null and the next call
                    // tries again.
                    if (chartTitle == null)
                    {
                        object tmpObj = obj.GetType().InvokeMember(
                            "ChartTitle",
                            BindingFlags.GetProperty,
                            null,
                            obj,
                            null,
                            ExcelWrapper.Culture);

                        chartTitle = new ChartTitle(tmpObj);
                    }
                    return chartTitle;
                }
                catch
                {
                    return new ChartTitle(null);
                }
            }
        }

        PlotArea plotArea;
        public PlotArea PlotArea
        {
            get
            {
                try
                {
                    // Same lazy fetch as ChartTitle. This cached instance is released in
                    // DisposeManagedResource.
                    if (plotArea == null)
                    {
                        object tmpObj = obj.GetType().InvokeMember(
                            "PlotArea",
                            BindingFlags.GetProperty,
                            null,
                            obj,
                            null,
                            ExcelWrapper.Culture);

                        plotArea = new PlotArea(tmpObj);
                    }
                    return plotArea;
                }
                catch
                {
                    return new PlotArea(null);
                }
            }
        }

        Legend legend;
        public Legend Legend
        {
            get
            {
                try
                {
                    // Same lazy fetch and failure handling as ChartTitle and PlotArea.
                    if (legend == null)
                    {
                        object tmpObj = obj.GetType().InvokeMember(
                            "Legend",
                            BindingFlags.GetProperty,
                            null,
                            obj,
                            null,
                            ExcelWrapper.Culture);

                        legend = new Legend(tmpObj);
                    }
                    return legend;
                }
                catch
                {
                    return new Legend(null);
                }
            }
        }

        /// <summary>
        /// Each array holds two cached axes per axis type, at index group minus 1, so group values
        /// 1 and 2 use slots 0 and 1. A slot stays null until Axes is first called for that type
        /// and group.
        /// </summary>
        Axis[] categoryAxes;
        Axis[] valueAxes;
        Axis[] seriesAxes;

        XlRowCol plotBy;
        public XlRowCol PlotBy
        {
            get
            {
                try
                {
                    // Unlike the other getters here, this one reads the live value on every call
                    // and refreshes the field. On failure it returns xlRows and leaves the field
                    // unchanged.
                    object tmpObj = obj.GetType().InvokeMember(
                    "PlotBy",
                    BindingFlags.GetProperty,
                    null,
                    obj,
                    null,
                    ExcelWrapper.Culture);
                    plotBy = (XlRowCol)tmpObj;

                    return plotBy;
                }
                catch
                {
                    return XlRowCol.xlRows;
                }
            }
            set
            {
                try
                {
                    // The field is updated first, so the next get overwrites it with the live
                    // value whether or not this set succeeded.
                    plotBy = value;
                    object[] param = new object[1];
                    param[0] = plotBy;
                    obj.GetType().InvokeMember(
                        "PlotBy",
                        BindingFlags.SetProperty,
                        null,
                        obj,
                        param,
                        ExcelWrapper.Culture);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// 構築
        /// </summary>
        /// <param name="wrapObject">Excel Chart COMオブジェクト</param>
        /// <param name="name">シート名</param>
        public Chart(object wrapObject, string name)
            : base(wrapObject)
        {
            // Assigning through the Name setter writes the name back to the object. The setter can
            // throw ExcelInvalidWorksheetNameException, in which case construction fails before
            // the axis arrays exist. With a null wrapObject, the setter only caches the name.
            Name = name;
            categoryAxes = new Axis[2];
            valueAxes = new Axis[2];
            seriesAxes = new Axis[2];
        }

        protected override void DisposeManagedResource()
        {
            base.DisposeManagedResource();
            // Slots are null for any axis that Axes was never asked for, so each slot is checked
            // before disposing.
            foreach (Axis axis in categoryAxes)
            {
                if (axis != null)
                {
                    axis.Dispose();
                }
            }
            categoryAxes = null;

            foreach (Axis axis in valueAxes)
            {
                if (axis != null)
                {
                    axis.Dispose();
                }
            }
            categoryAxes = null;

            foreach (Axis axis in seriesAxes)
            {
                if (axis != null)
                {
                    axis.Dispose();
                }
            }
            categoryAxes = null;

            // The plot area is only non-null if PlotArea was read successfully at least once.
            if (plotArea != null)
            {
                plotArea.Dispose();
                plotArea = null;
            }
        }

        public void SetSourceData(
            object arg1,
            object arg2)
        {
            // Arguments are passed positionally as given, and failures are swallowed, so a
            // rejected range leaves the chart's data unchanged with no signal to the caller.
            try
            {
                object[] param = new object[2];
                param[0] = arg1;
                param[1] = arg2;
                obj.GetType().InvokeMember(
                    "SetSourceData",
                    BindingFlags.InvokeMethod,
                    null,
                    obj,
                    param,
                    ExcelWrapper.Culture);
            }
            catch
            {
            }
        }

        /// <summary>
        /// SetSourceData
        /// </summary>
        public void SetSourceData(
            Range range1,
            Range range2)
        {
            // Both ranges must be non-null: their Obj is read here, outside any try block.
            SetSourceData(range1.Obj, range2.Obj);
        }

        /// <summary>
        /// SetSourceData
        /// </summary>
        public void SetSourceData(Range range)
        {
            // Missing.Value fills the second parameter, so the COM method uses its own default for
            // that argument.
            SetSourceData(range.Obj, Missing.Value);
        }

        public Axis Axes(XlAxisType type, XlAxisGroup group)
        {
            try
            {
                Axis[] axis;
                // A group value outside 1..2 gives an index outside the two-slot arrays. That
                // throws in the access below and ends in the catch, which returns a wrapper around
                // null.
                int index = (int)group - 1;

                switch (type)
                {
                case XlAxisType.xlCategory:
                    axis = categoryAxes;
                    break;
                case XlAxisType.xlValue:
                    axis = valueAxes;
                    break;
                case XlAxisType.xlSeriesAxis:
                    axis = seriesAxes;
                    break;
                default:
                    // An unsupported axis type returns null itself, not a wrapper around null, so
                    // callers must check before chaining.
                    return null;
                }

                // The axis is fetched once per type and group with both enums passed as integers.
                // Later calls return the same cached instance, which DisposeManagedResource
                // releases.
                if (axis[index] == null)
                {
                    object[] param = new object[2];
                    param[0] = (int)type;
                    param[1] = (int)group;
                    object axisObj = obj.GetType().InvokeMember(
                        "Axes",
                        BindingFlags.InvokeMethod,
                        null,
                        obj,
                        param,
                        ExcelWrapper.Culture);
                    axis[index] = new Axis(axisObj);
                }
                return axis[index];
            }
            catch
            {
                // A failed fetch is not cached, so a later call with the same type and group tries
                // again.
                return new Axis(null);
            }
        }
    } // End of Chart

    /// <summary>
    /// ChartTitleを管理する
    /// </summary>
    public class ChartTitle : ExcelObjectBase
    {
        /// <summary>
        /// The title text is write-only here. The field only records the last value assigned,
        /// whether or not the call succeeded.
        /// </summary>
        string text;
        public string Text
        {
            set
            {
                try
                {
                    text = value;
                    object[] param = new object[1];
                    param[0] = text;
                    obj.GetType().InvokeMember(
                        "Text",
                        BindingFlags.SetProperty,
                        null,
                        obj,
                        param,
                        ExcelWrapper.Culture);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// 構築
        /// </summary>
        /// <param name="wrapObject">Excel ChartTitle COMオブジェクト</param>
        public ChartTitle(object wrapObject)
            : base(wrapObject)
        {
        }
    } // End of ChartTitle

    /// <summary>
    /// Axisを管理する
    /// </summary>
    public class Axis : ExcelObjectBase
    {
        XlCategoryType categoryType;
        public XlCategoryType CategoryType
        {
            set
            {
                // The field and parameter are set before the try block, and the enum is passed
                // boxed as its own type rather than as an integer.
                categoryType = value;
                object[] param = new object[1];
                param[0] = categoryType;
                try
                {
                    obj.GetType().InvokeMember(
                        "CategoryType",
                        BindingFlags.SetProperty,
                        null,
                        obj,
                        param,
                        ExcelWrapper.Culture);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Like the Chart setters, each Axis setter below stores the value first and swallows any
        /// failure, so its getter returns the last requested value even if the axis rejected it.
        /// </summary>
        bool hasTitle;
        public bool HasTitle
        {
            get
            {
                return hasTitle;
            }
            set
            {
                try
                {
                    hasTitle = value;
                    object[] param = new object[1];
                    param[0] = hasTitle;
                    obj.GetType().InvokeMember(
                        "HasTitle",
                        BindingFlags.SetProperty,
                        null,
                        obj,
                        param,
                        ExcelWrapper.Culture);
                }
                catch
                {
                }
            }
        }

        AxisTitle axisTitle;
        public AxisTitle AxisTitle
        {
            get
            {
                try
                {
                    // Fetched on first access and cached. A failure returns a new wrapper around
                    // null that is not cached, so the next access retries.
                    if (axisTitle == null)
                    {
                        object tmpObj = obj.GetType().InvokeMember(
                            "AxisTitle",
                            BindingFlags.GetProperty,
                            null,
                            obj,
                            null,
                            ExcelWrapper.Culture);

                        axisTitle = new AxisTitle(tmpObj);

                    }
                    return axisTitle;
                }
                catch
                {
                    return new AxisTitle(null);
                }
            }
        }

        /// <summary>
        /// The scale and unit setters that follow pass the double directly. Values are not checked
        /// against each other; for example, a minimum above the maximum is sent as given.
        /// </summary>
        double minimumScale;
        public double MinimumScale
        {
            get
            {
                return minimumScale;
            }
            set
            {
                try
                {
                    minimumScale = value;
                    object[] param = new object[1];
                    param[0] = minimumScale;
                    obj.GetType().InvokeMember(
                        "MinimumScale",
                        BindingFlags.SetProperty,
                        null,
                        obj,
                        param,
                        ExcelWrapper.Culture);
                }
                catch
                {
                }
            }
        }

        double maximumScale;
        public double MaximumScale
        {
            get
            {
                return maximumScale;
            }
            set
            {
                try
                {
                    maximumScale = value;
                    object[] param = new object[1];
                    param[0] = maximumScale;
                    obj.GetType().InvokeMember(
                        "MaximumScale",
                        BindingFlags.SetProperty,
                        null,
                        obj,
                        param,
                        ExcelWrapper.Culture);
                }
                catch
                {
                }
            }
        }

        double majorUnit;
        public double MajorUnit
        {
            get
            {
                return majorUnit;
            }
            set
            {
                try
                {
                    majorUnit = value;
                    object[] param = new object[1];
                    param[0] = majorUnit;
                    obj.GetType().InvokeMember(
                        "MajorUnit",
                        BindingFlags.SetProperty,
                        null,
                        obj,
                        param,
                        ExcelWrapper.Culture);
                }
                catch
                {
                }
            }
        }

        XlScaleType scaleType;
        public XlScaleType ScaleType
        {
            get
            {
                return scaleType;
            }
            set
            {
                try
                {
                    scaleType = value;
                    object[] param = new object[1];
                    param[0] = scaleType;
                    obj.GetType().InvokeMember(
                        "ScaleType",
                        BindingFlags.SetProperty,
                        null,
                        obj,
                        param,
                        ExcelWrapper.Culture);
                }
                catch
                {
                }
            }
        }

        double displayUnitCustom;
        public double DisplayUnitCustom
        {
            get
            {
                return displayUnitCustom;
            }
            set
            {
                try
                {
                    displayUnitCustom = value;
                    object[] param = new object[1];
                    param[0] = displayUnitCustom;
                    obj.GetType().InvokeMember(
                        "DisplayUnitCustom",
                        BindingFlags.SetProperty,
                        null,
                        obj,
                        param,
                        ExcelWrapper.Culture);
                }
                catch
                {
                }
            }
        }

        bool hasDisplayUnitLabel;
        public bool HasDisplayUnitLabel
        {
            get
            {
                return hasDisplayUnitLabel;
            }
            set
            {
                try
                {
                    hasDisplayUnitLabel = value;
                    object[] param = new object[1];
                    param[0] = hasDisplayUnitLabel;
                    obj.GetType().InvokeMember(
                        "HasDisplayUnitLabel",
                        BindingFlags.SetProperty,
                        null,
                        obj,
                        param,
                        ExcelWrapper.Culture);
                }
                catch
                {
                }
            }
        }

        bool hasMajorGridlines;
        public bool HasMajorGridlines
        {
            get
            {
                return hasMajorGridlines;
            }
            set
            {
                try
                {
                    hasMajorGridlines = value;
                    object[] param = new object[1];
                    param[0] = hasMajorGridlines;
                    obj.GetType().InvokeMember(
                        "HasMajorGridlines",
                        BindingFlags.SetProperty,
                        null,
                        obj,
                        param,
                        ExcelWrapper.Culture);
                }
                catch
                {
                }
            }
        }

        bool hasMinorGridlines;
        public bool HasMinorGridlines
        {
            get
            {
                return hasMinorGridlines;
            }
            set
            {
                try
                {
                    hasMinorGridlines = value;
                    object[] param = new object[1];
                    param[0] = hasMinorGridlines;
                    obj.GetType().InvokeMember(
                        "HasMinorGridlines",
                        BindingFlags.SetProperty,
                        null,
                        obj,
                        param,
                        ExcelWrapper.Culture);
                }
                catch
                {
                }
            }
        }

        GridLines majorGridlines;
        public GridLines MajorGridlines
        {
            get
            {
                try
                {
                    // Fetched once and cached, using the same failure handling as AxisTitle.
                    if (majorGridlines == null)
                    {
                        object tmpObj = obj.GetType().InvokeMember(
                            "MajorGridlines",
                            BindingFlags.GetProperty,
                            null,
                            obj,
                            null,
                            ExcelWrapper.Culture);

                        majorGridlines = new GridLines(tmpObj);

                    }
                    return majorGridlines;
                }
                catch
                {
                    return new GridLines(null);
                }
            }
        }

        bool reversePlotOrder;
        public bool ReversePlotOrder
        {
            get
            {
                return reversePlotOrder;
            }
            set
            {
                try
                {
                    reversePlotOrder = value;
                    object[] param = new object[1];
                    param[0] = reversePlotOrder;
                    obj.GetType().InvokeMember(
                        "ReversePlotOrder",
                        BindingFlags.SetProperty,
                        null,
                        obj,
                        param,
                        ExcelWrapper.Culture);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Passed to the axis as the boxed enum value. The getter returns the last value assigned
        /// here.
        /// </summary>
        XlTickLabelPosition tickLabelPosition;
        public XlTickLabelPosition TickLabelPosition
        {
            get
            {
                return tickLabelPosition;
            }
            set
            {
                try
                {
                    tickLabelPosition = value;
                    object[] param = new object[1];
                    param[0] = tickLabelPosition;
                    obj.GetType().InvokeMember(
                        "TickLabelPosition",
                        BindingFlags.SetProperty,
                        null,
                        obj,
                        param,
                        ExcelWrapper.Culture);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// 構築
        /// </summary>
        /// <param name="wrapObject">Excel Aixs COMオブジェクト</param>
        public Axis(object wrapObject)
            : base(wrapObject)
        {
        }
    } // End of Axis

    /// <summary>
    /// AxisTitleを管理する
    /// </summary>
    public class AxisTitle : ExcelObjectBase
    {
        string text;
        public string Text
        {
            set
            {
                try
                {
                    text = value;
                    object[] param = new object[1];
                    param[0] = text;
                    obj.GetType().InvokeMember(
                        "Text",
                        BindingFlags.SetProperty,
                        null,
                        obj,
                        param,
                        ExcelWrapper.Culture);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Starts at the automatic position. That value is not sent to the object until the setter
        /// runs.
        /// </summary>
        XlChartElementPosition position =
            XlChartElementPosition.xlChartElementPositionAutomatic;
        public XlChartElementPosition Position
        {
            set
            {
                // Stored before the try block, so the field changes even when the call fails.
                position = value;
                try
                {
                    object[] param = new object[1];
                    param[0] = position;
                    obj.GetType().InvokeMember(
                        "Position",
                        BindingFlags.SetProperty,
                        null,
                        obj,
                        param,
                        ExcelWrapper.Culture);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// 構築
        /// </summary>
        /// <param name="wrapObject">Excel AxisTitle COMオブジェクト</param>
        public AxisTitle(object wrapObject)
            : base(wrapObject)
        {
        }
    } // End of AxisTitle

    /// <summary>
    /// GridLinesを管理する
    /// </summary>
    public class GridLines : ExcelObjectBase
    {
        GridLinesFormat format;
        public GridLinesFormat Format
        {
            get
            {
                // Unlike the Chart and Axis getters, this one caches the failure result too. Once
                // a fetch has failed, later calls return the same wrapper around null and never
                // retry.
                if (format == null)
                {
                    try
                    {
                        object tmpObj = obj.GetType().InvokeMember(
                            "Format",
                            BindingFlags.GetProperty,
                            null,
                            obj,
                            null,
                            ExcelWrapper.Culture);

                        format = new GridLinesFormat(tmpObj);

                    }
                    catch
                    {
                        format = new GridLinesFormat(null);
                    }
                }
                return format;
            }
        }

        /// <summary>
        /// 構築
        /// </summary>
        /// <param name="wrapObject">Excel GridLines COMオブジェクト</param>
        public GridLines(object wrapObject)
            : base(wrapObject)
        {
        }

        /// <summary>
        /// The base releases its own object first, then the cached format, which in turn releases
        /// its cached line.
        /// </summary>
        protected override void DisposeManagedResource()
        {
            base.DisposeManagedResource();
            if (format != null)
            {
                format.Dispose();
                format = null;
            }
        }
    } // End of GridLines

    /// <summary>
    /// GridLinesFormatを管理する
    /// </summary>
    public class GridLinesFormat: ExcelObjectBase
    {
        LineFormat line;
        public LineFormat Line
        {
            get
            {
                try
                {
                    // The object is checked first so a wrapper around null does not try to call
                    // through it. In that case a null-object line wrapper is created once and
                    // cached.
                    if ((line == null) && (obj != null))
                    {
                        object tmpObj = obj.GetType().InvokeMember(
                            "Line",
                            BindingFlags.GetProperty,
                            null,
                            obj,
                            null,
                            ExcelWrapper.Culture);

                        line = new LineFormat(tmpObj);
                    }
                    else if (line == null)
                    {
                        line = new LineFormat(null);
                    }

                    
                    return line;
                }
                catch
                {
                    // Reached only if the fetch throws. The result is not cached, so the next
                    // access retries.
                    return new LineFormat(null);
                }
            }
        }

        /// <summary>
        /// 構築
        /// </summary>
        /// <param name="wrapObject">Excel GridLinesFormat COMオブジェクト</param>
        public GridLinesFormat(object wrapObject)
            : base(wrapObject)
        {
        }

        /// <summary>
        /// Releases the cached line after the base, then clears the field so a repeated dispose
        /// skips it.
        /// </summary>
        protected override void DisposeManagedResource()
        {
            base.DisposeManagedResource();
            if (line != null)
            {
                line.Dispose();
                line = null;
            }
        }
    } // End of GridLinesFormat

    /// <summary>
    /// LineFormatを管理する
    /// </summary>
    public class LineFormat : ExcelObjectBase
    {
        MsoLineDashStyle dashStyle;
        public MsoLineDashStyle DashStyle
        {
            set
            {
                try
                {
                    // Without an object, the value is not even recorded. The field changes only
                    // when the set is attempted, and is sent as an integer.
                    if (obj != null)
                    {
                        dashStyle = value;
                        object[] param = new object[1];
                        param[0] = (int)dashStyle;
                        obj.GetType().InvokeMember(
                            "DashStyle",
                            BindingFlags.SetProperty,
                            null,
                            obj,
                            param,
                            ExcelWrapper.Culture);
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// 構築
        /// </summary>
        /// <param name="wrapObject">Excel LineFormat COMオブジェクト</param>
        public LineFormat(object wrapObject)
            : base(wrapObject)
        {
        }
    }


    /// <summary>
    /// PlotAreaを管理する
    /// </summary>
    public class PlotArea : ExcelObjectBase
    {
        /// <summary>
        /// Starts at the automatic position. That value is only a field default and is not sent
        /// until Position is assigned.
        /// </summary>
        XlChartElementPosition position = 
            XlChartElementPosition.xlChartElementPositionAutomatic;
        public XlChartElementPosition Position
        {
            set
            {
                position = value;
                try
                {
                    object[] param = new object[1];
                    param[0] = position;
                    obj.GetType().InvokeMember(
                        "Position",
                        BindingFlags.SetProperty,
                        null,
                        obj,
                        param,
                        ExcelWrapper.Culture);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// 構築
        /// </summary>
        /// <param name="wrapObject">Excel PlotArea COMオブジェクト</param>
        public PlotArea(object wrapObject)
            : base(wrapObject)
        {
        }
    } // End of PlotArea

    /// <summary>
    /// Legendを管理する
    /// </summary>
    public class Legend : ExcelObjectBase
    {
        /// <summary>
        /// The right-hand default only initialises the field. It is not sent to the legend unless
        /// Position is assigned.
        /// </summary>
        XlLegendPosition position = XlLegendPosition.xlLegendPositionRight;
        public XlLegendPosition Position
        {
            set
            {
                try
                {
                    position = value;
                    object[] param = new object[1];
                    param[0] = position;
                    obj.GetType().InvokeMember(
                        "Position",
                        BindingFlags.SetProperty,
                        null,
                        obj,
                        param,
                        ExcelWrapper.Culture);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// 構築
        /// </summary>
        /// <param name="wrapObject">Excel Legend COMオブジェクト</param>
        public Legend(object wrapObject)
            : base(wrapObject)
        {
        }
    } // End of Legend
}

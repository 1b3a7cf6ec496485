using System;
using System.Collections;

using Agilent.BELDEREX.InterOpModels;
using Agilent.BELDEREX.GuiModels;
using Agilent.BELDEREX.Scripting.Operation;
using Agilent.BELDEREX.DataModels;
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;

namespace Agilent.BELDEREX.Analysis.Operation
{
    /// <summary>
    /// Proxy class that is bridge between GraphSearchDialog and GraphSearchAction IPresentable class.
    /// </summary>
    public class GraphSearchProxy : MultiAutoRefHolder
    {
        /// <summary>
        /// 생성자
        /// </summary>
        /// <param name="argSetup"></param>
        /// <param name="initialMarkerEnabled"></param>
        /// <param name="initialCursorEnabled"></param>
        public GraphSearchProxy(IGraphAnalysisSetup argSetup, bool initialMarkerEnabled, bool initialCursorEnabled)
            : base(argSetup)
        {
            //가져온 셋업을 체크하여 대입한다.
            if (argSetup == null)
            {
                throw new ArgumentNullException();
            }
            this.setup = argSetup;


            //프록시들 널로 초기화
            this.markerAxisProxy = null;
            this.cursorAxisProxy = null;
            this.markerDataProxy = null;
            this.cursorXProxy = null;
            this.cursorYProxy = null;


            // The Y axis count is read once; arrays and descriptor sets below are sized from it,
            // e.g. 2 Y axes give 3 marker entries (X, Y1, Y2) and 2 cursor entries.
            int fYAxisCount = this.setup.YAxes.Count;
            //IAxisSetup x축
            IAxisSetup fXAxisS = this.setup.XAxis;

            IAnalysisMarker marker = this.setup.Operation.Marker;
            IAnalysisCursor cursor = this.setup.Operation.ActiveCursor;

            //Descriptor형 셋 새로할당
            this.markerAxesDescriptors = new DescriptorSet();
            this.cursorAxesDescriptors = new DescriptorSet();

            //ArrayList형 새로할당
            this.markerAxes = new ArrayList();
            this.cursorYAxes = new ArrayList();

            // When the setup is disabled, no axes are tracked and both functions are reported
            // unavailable.
            if (this.setup.Enabled)
            {
                //fXAxisS객체를 현재 proxy객체에 셋팅
                this.AddAutoRef(fXAxisS);

                //반복문으로 설정된 y축의 so를 현 proxy에 셋팅 
                for (int j = 0; j < fYAxisCount; ++j) this.AddAutoRef(this.setup.YAxes[j]);

                //설정값을 다 가져오면 우선 X축 관련 부분 초기화 일단 Descriptors와 markerAxes
                this.markerAxesDescriptors.Add(new Descriptor("X"));
                this.markerAxes.Add(fXAxisS);
                try
                {
                    //마커의 데이터의 값 갯수는 y축의 갯수 +1이므로 초기화

                    this.markerData = new IQualifiedDouble[fYAxisCount + 1];
                    //x축 값을 markerData 0요소에 대입
                    this.markerData[0] = marker.GetXValue();

                    // Any failure in this block, such as fewer Y values than axes, disables the
                    // marker instead of failing construction.
                    IQualifiedDouble[] fFakeData = marker.GetYValues();

                    //Y축 관련 IQualifiedDouble값들 초기화
                    for (int j = 0; j < fYAxisCount; ++j)
                    {
                        //Descriptors
                        this.markerAxesDescriptors.Add(new Descriptor("Y" + (j + 1).ToString()));
                        //markerAxes
                        this.markerAxes.Add(this.setup.YAxes[j]);
                        //markerData
                        this.markerData[j + 1] = fFakeData[j];
                    }

                    // The marker starts on the X axis.
                    markerAxisIndex = 0;
                    this.markerEnabled = initialMarkerEnabled;
                }
                catch
                {
                    markerAxisIndex = -1;
                    this.markerEnabled = false;
                }
                //커서의 데이터의 값 갯수는 y축의 갯수 인덱스가 0부터 시작이므로 초기화
                try
                {
                    // Cursor arrays hold Y axes only; the cursor X value is kept separately, so
                    // cursor index j is Y axis j with no offset.
                    cursorY = new IQualifiedDouble[this.setup.YAxes.Count];

                    //cursorX = 메소드 뽑아오기
                    this.cursorX = cursor.GetXValue();

                    //Y축 관련 IQualifiedDouble값들 초기화
                    for (int j = 0; j < fYAxisCount; ++j)
                    {
                        //Descriptors
                        this.cursorAxesDescriptors.Add(new Descriptor("Y" + (j + 1).ToString()));

                        //cursorYAxes
                        this.cursorYAxes.Add(this.setup.YAxes[j]);

                        //cursorY
                        this.cursorY[j] = cursor.GetYValue(j);
                    }
                    // The cursor starts on the setup's active Y axis; an out-of-range index is not
                    // caught here but makes the data getters fall back to invalidValue.
                    cursorYAxisIndex = this.setup.ActiveYAxisIndex;

                    this.cursorEnabled = initialCursorEnabled;
                }
                catch
                {
                    // A failure while reading the cursor disables only the cursor; marker state
                    // set above is kept.
                    cursorYAxisIndex = -1;
                    this.cursorEnabled = false;
                }
            }
            // Not enabled.
            else
            {
                // -1 is the "no axis" index, which the axis getters map to null and the data
                // getters map to invalidValue.
                this.markerAxisIndex =
                this.cursorYAxisIndex =
                -1;

                this.markerEnabled =
                this.cursorEnabled =
                false;

                this.markerData =
                null;
                this.cursorX =
                null;
                this.cursorY =
                null;
            }

        }

        #region Public Properties

        /// <summary>
        /// Whether the marker is enabled or not.  
        /// </summary>
        public bool MarkerEnabled
        {
            get { return markerEnabled; }
        }

        /// <summary>
        /// Whether the cursor is enabled or not.  
        /// </summary>
        public bool CursorEnabled
        {
            get { return cursorEnabled; }
        }

        #endregion Public Properties

        #region Marker Axis

        /// <summary>
        /// Get the marker axis.  
        /// </summary>
        internal IAxisSetup MarkerAxis
        {
            get
            {
                // A negative index means the marker was never initialised or failed to read.
                if (markerAxisIndex < 0)
                {
                    return null;
                }
                else
                {
                    return markerAxes[markerAxisIndex] as IAxisSetup;
                }
            }
        }
        #endregion Marker Axis

        #region Cursor Axis

        /// <summary>
        /// Get the cursor-x axis.  
        /// </summary>
        internal IAxisSetup CursorXAxis
        {
            get
            {
                return setup.XAxis;
            }
        }

        /// <summary>
        /// Get the cursor-y axis.  
        /// </summary>
        internal IAxisSetup CursorYAxis
        {
            get
            {
                if (cursorYAxisIndex < 0)
                {
                    return null;
                }
                else
                {
                    return cursorYAxes[cursorYAxisIndex] as IAxisSetup;
                }
            }
        }
        #endregion Cursor Axis

        #region Marker Data From Model

        /// <summary>
        /// Get the marker data.  
        /// </summary>
        internal IQualifiedDouble MarkerData
        {
            get
            {
                try
                {
                    // A -1 index or null array raises here and is caught, so callers get
                    // invalidValue rather than an exception.
                    return markerData[markerAxisIndex];
                }
                catch
                {
                    return invalidValue;
                }
            }
        }
        #endregion

        #region Cursor Data From Model

        /// <summary>
        /// Get the cursor-x data.  
        /// </summary>
        internal IQualifiedDouble CursorX
        {
            get
            {
                return cursorX;
            }
        }

        /// <summary>
        /// Get the cursor-y data.  
        /// </summary>
        internal IQualifiedDouble CursorY
        {
            get
            {
                try
                {
                    return cursorY[cursorYAxisIndex];
                }
                catch
                {
                    return invalidValue;
                }
            }
        }
        #endregion

        #region For Accessing from GUI Proxy

        /// <summary>
        /// Method called from action when the checking Marker axis.
        /// </summary>
        /// <returns></returns>
        private IDescriptor GetMarkerAxis()
        {
            try
            {
                return markerAxesDescriptors[markerAxisIndex];
            }
            catch
            {
                return invalidDescriptor;
            }
        }

        /// <summary>
        /// Method called from action.
        /// 
        /// Method executed whenever the marker axis index changed.  
        /// </summary>
        /// <param name="value">Changed marker index.</param>
        private void SetMarkerAxis(IDescriptor value)
        {
            // Ignored while disabled, so the index stays -1 and the proxies keep reporting invalid
            // values.
            if (!markerEnabled || value == null) return;
            int fAxisIndex = markerAxesDescriptors.IndexOf(value);
            // IndexOf returns -1 for a descriptor not in the set, which leaves the current axis
            // unchanged.
            if (fAxisIndex >= 0 && fAxisIndex < markerAxesDescriptors.Count)
            {
                markerAxisIndex = fAxisIndex;
                // After an axis switch, the data field must be re-read, because its value and unit
                // depend on markerAxisIndex.
                this.markerDataProxy.AssertValueChange();
            }

        }

        /// <summary>
        /// Method called from GUI proxy.
        /// </summary>
        /// <returns></returns>
        private IDescriptorSet EnumMarkerAxes() { return this.markerAxesDescriptors; }

        /// <summary>
        /// Proxy object for the marker axis.
        /// </summary>
        internal IDescriptorProxy MarkerAxisProxy
        {
            get
            {
                // Created lazily and cached, so the dialog and any other caller bind to the same
                // proxy instance.
                if (this.markerAxisProxy == null)
                {
                    markerAxisProxy = new DescriptorProxy(
                        new DescriptorProxy.SetValueMethod(SetMarkerAxis),
                        new DescriptorProxy.GetValueMethod(GetMarkerAxis),
                        null,
                        null,
                        new DescriptorProxy.EnumeratingMethod(EnumMarkerAxes));
                }
                return this.markerAxisProxy;
            }
        }

        /// <summary>
        /// Method called from action.
        /// 
        /// Get method of the cursor axis.  
        /// </summary>
        private IDescriptor GetCursorAxis()
        {
            try
            {
                return cursorAxesDescriptors[cursorYAxisIndex];
            }
            catch
            {
                return invalidDescriptor;
            }
        }

        /// <summary>
        /// Method called from action.
        /// 
        /// Method executed whenever the cursor axis index changed.  
        /// </summary>
        private void SetCursorAxis(IDescriptor value)
        {
            if (!cursorEnabled || value == null) return;
            int fAxisIndex = cursorAxesDescriptors.IndexOf(value);
            if (fAxisIndex >= 0 && fAxisIndex < cursorAxesDescriptors.Count)
            {
                cursorYAxisIndex = fAxisIndex;
                // After a cursor axis switch, the Y data field must refresh to the newly selected
                // axis's value and unit.
                this.cursorYProxy.AssertValueChange();
            }
        }

        /// <summary>
        /// Method called from GUI proxy.
        /// </summary>
        /// <returns></returns>
        private IDescriptorSet EnumCursorAxes() { return this.cursorAxesDescriptors; }

        /// <summary>
        /// Proxy object for the cursor axis.
        /// </summary>
        internal IDescriptorProxy CursorAxisProxy
        {
            get
            {
                if (this.cursorAxisProxy == null)
                {
                    cursorAxisProxy = new DescriptorProxy(
                        new DescriptorProxy.SetValueMethod(SetCursorAxis),
                        new DescriptorProxy.GetValueMethod(GetCursorAxis),
                        null,
                        null,
                        new DescriptorProxy.EnumeratingMethod(EnumCursorAxes));
                }
                return this.cursorAxisProxy;
            }
        }

        /// <summary>
        /// Method called from action.
        /// 
        /// get method of the marker data.  
        /// </summary>
        private IQualifiedDouble GetMarkerData()
        {
            try
            {
                return markerData[markerAxisIndex];
            }
            catch
            {
                return invalidValue;
            }
        }

        /// <summary>
        /// Method called from action.
        /// 
        /// Set method of the marker data.  
        /// </summary>
        private void SetMarkerData(IQualifiedDouble value)
        {
            if (!markerEnabled) return;
            try
            {
                // Writes into the value object held for the current axis, not a replacement;
                // failures such as a null value or invalid index are swallowed.
                markerData[markerAxisIndex].Value = value.Value;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Method called from action.
        /// 
        /// Get the value unit of marker data.  
        /// </summary>
        /// <returns></returns>
        private string GetMarkerDataUnit()
        {
            try
            {
                // The unit comes from the currently selected axis, so it changes with
                // markerAxisIndex; a missing unit gives an empty string.
                return
                   //주의
                   //ArrayList markerAxes에 등록된 것이 IAxisSetup 인터페이스임으로
                   //markerAxisIndex 값으로 적용해서 IAxisSetup 타입으로 DataModels에서 
                   //Descriptor를 가져와 그 Unit을 string타입으로 리턴하는 돌아가는 구조
                   ((markerAxes[markerAxisIndex] as IAxisSetup).Descriptor.Unit == null ?
                   string.Empty : ((markerAxes[markerAxisIndex] as IAxisSetup).Descriptor.Unit.ToString()));

            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Proxy object for the marker data.
        /// </summary>
        internal INumericProxy MarkerDataProxy
        {
            get
            {
                if (this.markerDataProxy == null)
                {
                    markerDataProxy = new NumericProxy(
                        new NumericProxy.SetValueMethod(SetMarkerData),
                        new NumericProxy.GetValueMethod(GetMarkerData),
                        null, null, null,
                        new NumericProxy.GettingUnitMethod(GetMarkerDataUnit)
                    );
                }
                return this.markerDataProxy;
            }
        }

        /// <summary>
        /// Method called from action.
        /// 
        /// get method of the cursor-x data.  
        /// </summary>
        private IQualifiedDouble GetCursorX()
        {
            if (cursorX == null)
            {
                return invalidValue;
            }
            else
            {
                return cursorX;
            }
        }

        /// <summary>
        /// Method called from action.
        /// 
        /// Set method of the cursor-x data.  
        /// </summary>
        private void SetCursorX(IQualifiedDouble value)
        {
            // Writes are dropped when the cursor is disabled or was never read.
            if (cursorEnabled && value != null && cursorX != null)
            {
                cursorX.Value = value.Value;
            }
        }

        /// <summary>
        /// Method called from action.
        /// 
        /// Get the value unit of cursorX data.  
        /// </summary>
        /// <returns></returns>
        private string GetCursorXUnit()
        {
            try
            {
                return (setup.XAxis.Descriptor.Unit == null
                    ? string.Empty : (setup.XAxis.Descriptor.Unit.ToString()));
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Proxy object for the cursor-x data.
        /// </summary>
        internal INumericProxy CursorXProxy
        {
            get
            {
                if (this.cursorXProxy == null)
                {
                    cursorXProxy = new NumericProxy(
                        new NumericProxy.SetValueMethod(SetCursorX),
                        new NumericProxy.GetValueMethod(GetCursorX),
                        null, null, null,
                        new NumericProxy.GettingUnitMethod(GetCursorXUnit)
                    );
                }
                return this.cursorXProxy;
            }
        }

        /// <summary>
        /// Method called from action.
        /// 
        /// get method of the cursor-y data.  
        /// </summary>
        private IQualifiedDouble GetCursorY()
        {
            try
            {
                return cursorY[cursorYAxisIndex];
            }
            catch
            {
                return invalidValue;
            }
        }

        /// <summary>
        /// Method called from action.
        /// 
        /// Set method of the cursor-y data.  
        /// </summary>
        private void SetCursorY(IQualifiedDouble value)
        {
            if (!cursorEnabled) return;
            try
            {
                // Index -1 or a null value throws and is silently ignored.
                cursorY[cursorYAxisIndex].Value = value.Value;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Method called from action.
        /// 
        /// Get the value unit of cursorY data.  
        /// </summary>
        /// <returns></returns>
        private string GetCursorYUnit()
        {
            try
            {
                return
                //IAxisSetup.Descriptor->IDescriptor
                ((cursorYAxes[cursorYAxisIndex] as IAxisSetup).Descriptor.Unit == null ?
                string.Empty : ((cursorYAxes[cursorYAxisIndex] as IAxisSetup).Descriptor.Unit.ToString()));
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Proxy object for the cursor-y data.
        /// </summary>
        internal INumericProxy CursorYProxy
        {
            get
            {
                if (this.cursorYProxy == null)
                {
                    cursorYProxy = new NumericProxy(
                        new NumericProxy.SetValueMethod(SetCursorY),
                        new NumericProxy.GetValueMethod(GetCursorY),
                        null, null, null,
                        new NumericProxy.GettingUnitMethod(GetCursorYUnit)
                    );
                }
                return this.cursorYProxy;
            }
        }

        #endregion

        #region Proxy Objects

        DescriptorProxy markerAxisProxy;

        DescriptorProxy cursorAxisProxy;

        NumericProxy markerDataProxy;

        NumericProxy cursorXProxy;

        NumericProxy cursorYProxy;

        #endregion Proxy Objects

        #region Properties

        IGraphAnalysisSetup setup;

        bool markerEnabled;

        bool cursorEnabled;

        ArrayList markerAxes;

        ArrayList cursorYAxes;

        int markerAxisIndex;

        int cursorYAxisIndex;

        IQualifiedDouble[] markerData;

        IQualifiedDouble[] cursorY;

        IQualifiedDouble cursorX;


        DescriptorSet markerAxesDescriptors;

        DescriptorSet cursorAxesDescriptors;
        #endregion Properties

        #region Private Constant Variable
        /// <summary>
        /// Returned whenever data is unavailable: NaN with an invalid-validity qualifier, so the
        /// value is never mistaken for a measured 0.
        /// </summary>
        readonly IQualifiedDouble invalidValue =
                new QualifiedDouble(
                    double.NaN, /* value */
                    Constants.QualifiedValueType.MethodOutput, /* type */
                    0, /* error */
                    new InvalidValidityQualifier() /* qualifier */
                );

        /// <summary>
        /// Returned by the axis getters when no axis is selected.
        /// </summary>
        readonly IDescriptor invalidDescriptor = new Descriptor();
        #endregion Private Constant Variable 
    }//GraphSearchProxy
}//Agilent.BELDEREX.Analysis.Operation

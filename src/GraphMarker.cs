/*
 * Drives the single marker of an analysis: it moves the marker data on request and mirrors its
 * position onto per-Y-axis marker drawings and an info text. SetUp takes the marker data from the
 * analysis operation, then applies preferences and refreshes; assigning Renders re-applies both to
 * the new drawing objects. Each navigation method changes the marker data, then calls
 * PresetRendering, which re-reads the enabled state and values, normalizes them onto the axes and
 * rebuilds the text, and then raises Moved. A change in the enabled state seen during that refresh
 * raises EnabledChanged.
 */
using System;
using System.Drawing;
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;
using Agilent.BELDEREX.InterOpModels;
using Agilent.BELDEREX.DataModels;

namespace Agilent.BELDEREX.Analysis.Operation
{
    /// <summary>
    /// マーカーの実体データを保持します。
    /// 入力されるマーカーの実体データはNULLを受け取らないようにしてください。
    /// </summary>
    public class GraphMarker : MultiAutoRefHolder
    {
        public bool Highlight
        {
            set
            {
                // Markers are touched only when the value actually changes, and each one applies
                // the change at once.
                if (this.highlight != value)
                {
                    this.highlight = value;

                    foreach (RenderableMarker marker in this.renders.Markers)
                    {
                        marker.Highlight = value;
                        marker.ApplyChanges();
                    }
                }
            }
            get
            {
                return this.highlight;
            }
        }

        public GraphMarker()
        {
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The references are cleared without disposing them.
                analysis = null;
                preferenceSnapshot = null;
                renders = null;
                markerData = null;
            }
            base.Dispose(disposing);
        }

        public void SetUp(IGraphAnalysisSetup analysis, GraphPreferenceSnapshot preferenceSnapshot)
        {
            this.analysis = analysis;
            this.preferenceSnapshot = preferenceSnapshot;

            // With no analysis the marker data is null, and the navigation methods below then do
            // nothing.
            markerData = (this.analysis != null ? this.analysis.Operation.Marker : null);

            //------------------------------
            // AutoRef
            //
            RenewAutoRefs(markerData);
            //
            //------------------------------

            ApplyPreferences(this.preferenceSnapshot);
            // Preferences are applied before the refresh so the info text uses the snapshot's
            // format and digits.
            PresetRendering();
        }

        #region == プロパティ ==
        public MarkerRenderSet Renders
        {
            set
            {
                // A null value becomes MarkerRenderSet.Empty so later code can index
                // renders.Markers without a null check.
                this.renders = (value != null ? value : MarkerRenderSet.Empty);
                ApplyPreferences(preferenceSnapshot);
                PresetRendering();
            }
            get
            {
                return renders;
            }
        }

        public bool Enabled
        {
            get
            {
                return this.enabled;
            }
            set
            {
                // The cached enabled flag changes only in PresetRendering, which also raises
                // EnabledChanged when the flag flips.
                if (this.markerData != null)
                {
                    this.markerData.Enabled = value;
                    PresetRendering();
                }
            }
        }

        public bool Interpolation
        {
            get
            {
                if (this.markerData == null)
                {
                    return false;
                }
                return this.markerData.Interpolation;
            }
            set
            {
                // Ignored unless the marker is currently enabled; Moved is raised before
                // InterpolationChanged.
                if (this.markerData != null && this.enabled)
                {
                    this.markerData.Interpolation = value;
                    PresetRendering();

                    //------------------------------
                    // Events
                    //
                    OnMoved();
                    OnInterpolationChanged();
                    //
                    //------------------------------ 
                }
            }
        }

        public double AbsoluteIndex
        {
            get
            {
                if (this.markerData != null)
                {
                    // Gives -1 when there is no marker data or the data throws EmptyDataException.
                    try
                    {
                        return this.markerData.AbsoluteIndex;
                    }
                    catch (EmptyDataException)
                    {
                    }
                }

                return -1;
            }
        }
        #endregion


        #region == メソッド ==
        public void ImportListIndex(ListAnalysisCoordinator list)
        {
            // インデクスをセットする
            Throw.ForNull(list);

            if (this.markerData != null)
            {
                // The list's selected index becomes the absolute index; unlike SetIndex, this path
                // does not require the marker to be enabled.
                var index = list.SelectedIndex;

                markerData.AbsoluteIndex = index;
                PresetRendering();

                //------------------------------
                // イベント発行
                //
                OnMoved();
                //
                //------------------------------
            }
        }

        public void SetIndex(float index)
        {
            // Requests while disabled or outside 0..CurrentMaxIndex are dropped with no refresh or
            // Moved; with a maximum of 99, SetIndex(120) changes nothing.
            if (this.markerData != null && this.enabled &&
                0 <= index && index <= this.markerData.CurrentMaxIndex)
            {
                this.markerData.CurrentIndex = (double)index;
                PresetRendering();

                //------------------------------
                // イベント発行
                //
                OnMoved();
                //
                //------------------------------
            }
        }

        public void MoveOffset(float offset)
        {
            if (this.markerData != null)
            {
                if (offset > 0)
                {
                    // Forward moves are clamped at CurrentMaxIndex: from 95 with a maximum of 99,
                    // an offset of 10 lands on 99.
                    markerData.CurrentIndex = Math.Min(markerData.CurrentIndex + offset, (double)markerData.CurrentMaxIndex);
                }
                else if (offset < 0)
                {
                    // Backward moves are clamped at 0: from 3, an offset of -5 lands on 0. An
                    // offset of zero leaves the index alone but still refreshes and raises Moved.
                    markerData.CurrentIndex = Math.Max(markerData.CurrentIndex + offset, 0);
                }
                PresetRendering();

                //------------------------------
                // イベント発行
                //
                OnMoved();
                //
                //------------------------------
            }
        }

        public void Skip(int step)
        {
            if (this.markerData != null)
            {
                // The step is added with no clamping in this method.
                markerData.CurrentStep = markerData.CurrentStep + step;
                PresetRendering();

                //------------------------------
                // イベント発行
                //
                OnMoved();
                //
                //------------------------------
            }
        }

        public void GoToMaximum()
        {
            if (this.markerData != null)
            {
                // The marker data locates the maximum itself; this class only refreshes and
                // notifies.
                markerData.GoToMaxValue();
                PresetRendering();

                //------------------------------
                // イベント発行
                //
                OnMoved();
                //
                //------------------------------
            }
        }

        public void GoToMinimum()
        {
            if (this.markerData != null)
            {
                markerData.GoToMinValue();
                PresetRendering();

                //------------------------------
                // イベント発行
                //
                OnMoved();
                //
                //------------------------------
            }
        }

        public void Search(IAxisSetup axis, double value)
        {
            if (this.markerData != null && axis != null)
            {
                // Positions the marker by a value on one axis; the search itself is done by the
                // marker data.
                this.markerData.SetValue(axis, value);
                PresetRendering();

                //------------------------------
                // イベント発行
                //
                OnMoved();
                //
                //------------------------------
            }
        }

        public void Search(IAxisSetup axisX, double valueX, IAxisSetup axisY, double valueY)
        {
            if (markerData != null && axisX != null && axisY != null)
            {
                // Same as the one-axis search, but it positions by a value on each of two axes.
                this.markerData.SetValue(axisX, valueX, axisY, valueY);
                PresetRendering();

                //------------------------------
                // イベント発行
                //
                OnMoved();
                //
                //------------------------------
            }
        }

        public void ApplyPreferences(GraphPreferenceSnapshot preferenceSnapshot)
        {
            // The snapshot is stored even when null; only a non-null one changes colors, guide
            // lines and number format.
            if ((this.preferenceSnapshot = preferenceSnapshot) != null)
            {
                // Apply preferences.
                var plotPref = this.preferenceSnapshot.Plot.Y;

                // Exactly eight markers are styled, each with the plot color of the Y preference
                // at the same index, so the marker array and the Y plot preferences need at least
                // eight entries.
                for (var i = 0; i < 8; ++i)
                {
                    this.renders.Markers[i].SetColor(plotPref[i].PlotColor);
                    this.renders.Markers[i].MarkerGuideLineVisibility = preferenceSnapshot.MarkerGuideLineVisible;
                }

                // Marker format and digits replace the defaults used in the info text.
                this.valueFormat = (NumberDisplayFormat)preferenceSnapshot.MarkerFormat;
                this.valueDigits = preferenceSnapshot.MarkerDigits;
            }
        }

        public void Render()
        {
            // Nothing is drawn until an analysis has been set up.
            if (analysis == null)
            {
                return;
            }

            renders.Render(analysis.YAxes.Count);
        }

        public void PresetRendering()
        {
            bool newEnabled = false;
            IQualifiedDouble xValue = null;
            IQualifiedDouble[] yValues = null;
            // Any exception while reading state counts as disabled; xValue and yValues may then be
            // partly filled but are not used.
            try
            {
                if (this.markerData != null)
                {
                    newEnabled = this.markerData.Enabled;
                    xValue = this.markerData.GetXValue();
                    yValues = this.markerData.GetYValues();
                }
            }
            catch
            {
                newEnabled = false;
            }

            // EnabledChanged is raised only on a real transition of the cached flag.
            if (this.enabled != newEnabled)
            {
                this.enabled = newEnabled;
                OnEnabledChanged();
            }

            // With no analysis the Y axis count is 0, so every marker is hidden.
            int axliSizeY = analysis != null ? analysis.YAxes.Count : 0;

            // Markers
            for (int index = 0; index < this.renders.Markers.Length; ++index)
            {
                // A marker can show only for an existing Y axis: with three Y axes, markers 0 to 2
                // may show and the rest are hidden.
                this.renders.Markers[index].Visible = enabled && index < axliSizeY;
            }

            // InfoText
            this.renders.InfoText.Visible = enabled;

            // Enabled implies marker data, which only comes from the analysis, so analysis is
            // non-null here.
            if (enabled)
            {
                // Normalize the values.
                double xCoordNormalized, yCoordNormalized;

                IAxisSetup xAxis = analysis.XAxis;
                IAxisSetupCollection yAxliSet = analysis.YAxes;
                try
                {
                    // If normalization throws, the marker is placed at the axis center, 0.5.
                    xCoordNormalized = xAxis.Normalizer.Normalize(xValue.Value);
                }
                catch
                {
                    xCoordNormalized = 0.5;
                }

                for (int i = 0; i < axliSizeY; ++i)
                {
                    try
                    {
                        yCoordNormalized = yAxliSet[i].Normalizer.Normalize(yValues[i].Value);
                    }
                    catch
                    {
                        yCoordNormalized = 0.5;
                    }
                    // A marker is also hidden when its X or Y value is invalid, even though its
                    // location is still set.
                    renders.Markers[i].Visible = xValue.Validity.Valid && yValues[i].Validity.Valid;
                    renders.Markers[i].SetLocation(new PointF((float)xCoordNormalized, (float)yCoordNormalized));

                }

                string xString, y1String, y2String;
                int indexX, indexY1, indexY2;
                // Only the two displayed Y indices feed the text; a negative index prints dashes
                // instead.
                analysis.GetAxisIndex(out indexX, out indexY1, out indexY2);

                // Each value is prefixed by its validity description and a space, then formatted
                // with the axis unit in fixed or scientific notation.
                xString = xValue.Validity.Description + " ";
                if (this.valueFormat == NumberDisplayFormat.Fixed)
                {
                    xString += Utility.GetFixedValueString(xValue, this.valueDigits, xAxis.Descriptor.Unit);
                }
                else
                {
                    xString += Utility.GetValueString(xValue, xAxis.Descriptor.Unit, true, NumberDisplayFormat.Scientific);
                }

                if (indexY1 >= 0)
                {
                    y1String = yValues[indexY1].Validity.Description + " ";
                    if (this.valueFormat == NumberDisplayFormat.Fixed)
                    {
                        y1String += Utility.GetFixedValueString(yValues[indexY1], this.valueDigits, yAxliSet[indexY1].Descriptor.Unit);
                    }
                    else
                    {
                        y1String += Utility.GetValueString(yValues[indexY1], yAxliSet[indexY1].Descriptor.Unit, true, NumberDisplayFormat.Scientific);
                    }
                }
                else
                {
                    y1String = "------";
                }

                if (indexY2 >= 0)
                {
                    y2String = yValues[indexY2].Validity.Description + " ";
                    if (this.valueFormat == NumberDisplayFormat.Fixed)
                    {
                        y2String += Utility.GetFixedValueString(yValues[indexY2], this.valueDigits, yAxliSet[indexY2].Descriptor.Unit);
                    }
                    else
                    {
                        y2String += Utility.GetValueString(yValues[indexY2], yAxliSet[indexY2].Descriptor.Unit, true, NumberDisplayFormat.Scientific);
                    }
                }
                else
                {
                    y2String = "------";
                }

                // The text reads MARKER( x  y1  y2 ), with two spaces between the parts.
                this.renders.InfoText.SetText(
                    string.Format(
                        INFOTEXTFORMAT,
                        xString,
                        y1String,
                        y2String
                    )
                );
            }
        }

        #endregion

        // FIELD
        private const string INFOTEXTFORMAT = "MARKER( {0:s}  {1:s}  {2:s} )";
        /// <summary>
        /// Default digit count, used until ApplyPreferences supplies MarkerDigits.
        /// </summary>
        private const int DIGITS_MARKERVALUE = 4;

        // 実体データ
        private IGraphAnalysisSetup analysis = null;
        private GraphPreferenceSnapshot preferenceSnapshot = null;
        /// <summary>
        /// Taken from analysis.Operation.Marker in SetUp, so it is non-null only when analysis is.
        /// </summary>
        private IAnalysisMarker markerData = null;

        // 表現領域
        private MarkerRenderSet renders = MarkerRenderSet.Empty;

        // === 内部状態 ===
        private bool enabled = false;

        // プロパティ値
        private NumberDisplayFormat valueFormat = NumberDisplayFormat.Fixed;
        private int valueDigits = DIGITS_MARKERVALUE;

        // ハイライト状態
        private bool highlight = false;

        #region == イベント ==
        // Xマーカー値が変わったときに発行されます。
        private event EventHandler moved = Fallback;
        /// <summary>
        /// Each event starts with the no-op Fallback subscribed, so raising needs no null check.
        /// </summary>
        public event EventHandler Moved
        {
            add { moved += value; }
            remove { moved -= value; }
        }
        protected void OnMoved()
        {
            moved(this, EventArgs.Empty);
        }

        // Xマーカー値による有効状態が変わったときに発行されます。
        private event EventHandler enabledChanged = Fallback;
        public event EventHandler EnabledChanged
        {
            add { enabledChanged += value; }
            remove { enabledChanged -= value; }
        }
        protected void OnEnabledChanged()
        {
            enabledChanged(this, EventArgs.Empty);
        }

        // IV[V]曲線補間変更したときに発行されます。
        private event EventHandler interpolationChanged = Fallback;
        public event EventHandler InterpolationChanged
        {
            add { interpolationChanged += value; }
            remove { interpolationChanged -= value; }
        }
        protected void OnInterpolationChanged()
        {
            interpolationChanged(this, EventArgs.Empty);
        }

        // 都合の良いデフォルトイベントハンドラ
        private static void Fallback(object sender, EventArgs e)
        {
        }
        #endregion
    }
}

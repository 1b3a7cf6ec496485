/*
 * Prepares a graph's grid, axis texts and active-side bars from an analysis setup and a preference
 * snapshot, or, for a preview copy, from a preview preference suite. SetUp and the Renders setter
 * each push their half into the three axis text formatters, reapply the snapshot and preset
 * rendering again, so the two can be called in either order. Presetting takes ticks from each
 * axis's tick provider in normalized coordinates, adds zero lines for linear scales and shows a
 * bar only on the side whose Y axis is active. An unusable setup leaves the grid in the disabled
 * color.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;

namespace Agilent.BELDEREX.Analysis.Operation
{
    public class GraphPlane : IDisposable
    {
        /// <summary>
        /// Normalized Y positions of the outer horizon lines; these are always highlighted in
        /// GetHighlightedHorizons.
        /// </summary>
        private const float topHorizonYPosition = 1f;
        private const float bottomHorizonYPosition = 0f;

        private IGraphAnalysisSetup analysis;
        private GraphPreferenceSnapshot preferenceSnapshot;
        private IPreviewPreferenceSuite prevPrefSuite;
        private PlaneRenderSet renders;
        private LeftAxisTextFormatter leftAxisText;
        private RightAxisTextFormatter rightAxisText;
        private BottomAxisTextFormatter bottomAxisText;

        public GraphPlane() {
            analysis = null;
            preferenceSnapshot = null;
            prevPrefSuite = null;
            // Starts as Empty rather than null, so SetUp can preset rendering before any render
            // set is assigned.
            renders = PlaneRenderSet.Empty;
            leftAxisText = new LeftAxisTextFormatter();
            rightAxisText = new RightAxisTextFormatter();
            bottomAxisText = new BottomAxisTextFormatter();
        }

        public void SetUp(IGraphAnalysisSetup analysis, GraphPreferenceSnapshot preferenceSnapshot) {
            this.analysis = analysis;
            this.preferenceSnapshot = preferenceSnapshot;
            leftAxisText.SetAnalysisSetup(analysis, this.preferenceSnapshot);
            rightAxisText.SetAnalysisSetup(analysis, this.preferenceSnapshot);
            bottomAxisText.SetAnalysisSetup(analysis, this.preferenceSnapshot);
            if (this.preferenceSnapshot != null) {
                ApplyPreferences(this.preferenceSnapshot);
            }
            // Runs after the preferences are applied, so the grid color and ticks come from the
            // snapshot just stored.
            PresetRendering(IsSetupEnabled());
        }

        public PlaneRenderSet Renders {
            get { return renders; }
            set {
                // Null is replaced by Empty so later members never dereference a null set; the
                // grid thickness is reset to 0.2 on every assignment.
                renders = (value != null ? value : PlaneRenderSet.Empty);
                this.renders.Grid.SetThickness(0.2f);
                leftAxisText.SetRenders(renders.AxesText);
                rightAxisText.SetRenders(renders.AxesText);
                bottomAxisText.SetRenders(renders.AxesText);
                if (preferenceSnapshot != null) {
                    ApplyPreferences(preferenceSnapshot);
                }
                PresetRendering(IsSetupEnabled());
            }
        }

        /// <summary>
        /// Clones the original plane's formatters so that preview preferences change only the
        /// copies, not the texts of the plane being previewed. The copies then draw into this
        /// plane's own render set.
        /// </summary>
        public void SetUpForPreview(IPreviewPreferenceSuite prevPrefSuite, GraphPlane org) {
            leftAxisText = (LeftAxisTextFormatter)org.leftAxisText.Clone();
            rightAxisText = (RightAxisTextFormatter)org.rightAxisText.Clone();
            bottomAxisText = (BottomAxisTextFormatter)org.bottomAxisText.Clone();
            leftAxisText.SetPreviewPreferences(prevPrefSuite);
            rightAxisText.SetPreviewPreferences(prevPrefSuite);
            bottomAxisText.SetPreviewPreferences(prevPrefSuite);
            leftAxisText.SetRenders(renders.AxesText);
            rightAxisText.SetRenders(renders.AxesText);
            bottomAxisText.SetRenders(renders.AxesText);
            this.prevPrefSuite = prevPrefSuite;
            this.analysis = org.analysis; // for checking graph enable/disable status.
        }
        #region IDisposable メンバ

        /// <summary>
        /// Only drops the analysis and render set references; nothing is disposed here.
        /// </summary>
        public void Dispose() {
            analysis = null;
            renders = null;
        }

        #endregion

        public void ApplyPreferences(GraphPreferenceSnapshot preferenceSnapshot) {
            this.preferenceSnapshot = preferenceSnapshot;
            // A null snapshot is still stored, but it leaves the current render settings
            // untouched.
            if (this.preferenceSnapshot == null) { return; }
            Renders.Grid.SetGridDraw(this.preferenceSnapshot.GridVisible);
            Renders.Grid.SetColor(this.preferenceSnapshot.GridColor);
            Renders.Grid.SetStyle(this.preferenceSnapshot.GridStyle);
            // Both bars follow the flag here; PresetVerticalBar later narrows this to the active
            // side only.
            Renders.LeftBar.Visible = this.preferenceSnapshot.ActiveSideIndicatorVisible;
            Renders.RightBar.Visible = this.preferenceSnapshot.ActiveSideIndicatorVisible;
            leftAxisText.ApplyPreferences(this.preferenceSnapshot);
            rightAxisText.ApplyPreferences(this.preferenceSnapshot);
            bottomAxisText.ApplyPreferences(this.preferenceSnapshot);
        }

        /// <summary>
        /// SetUpForPreview must have run first, because the preview suite is read without a null
        /// check. In preview, both bars are always hidden.
        /// </summary>
        public void ApplyPreviewPreferences() {
            Renders.Grid.SetGridDraw(prevPrefSuite.Graph.GridVisible);
            Renders.Grid.SetColor(prevPrefSuite.Graph.GridColor);
            Renders.Grid.SetStyle(prevPrefSuite.Graph.GridStyle);
            Renders.LeftBar.Visible = false;
            Renders.RightBar.Visible = false;
            leftAxisText.ApplyPreviewPreferences();
            rightAxisText.ApplyPreviewPreferences();
            bottomAxisText.ApplyPreviewPreferences();
        }

        public void PresetRendering() {
            PresetRendering(IsSetupEnabled());
        }

        public void PresetPreviewRendering() {
            // Does nothing before SetUpForPreview. Unlike PresetRendering, it leaves the bars
            // alone, and it never hides the grid.
            if (prevPrefSuite == null) { return; }
            PresetPreviewAxesText();
            PresetGrid(IsSetupEnabled(), prevPrefSuite.Graph.Snapshot());
        }

        private bool IsSetupEnabled() {
            // PresetGrid and PresetVerticalBar read the analysis only when this is true: it needs
            // a setup that is enabled, has at least one Y axis and has an active Y axis.
            return (analysis != null && analysis.Enabled && analysis.YAxes.Count > 0 && analysis.ActiveYAxis != null);
        }

        private void PresetRendering(bool setupEnabled) {
            // Without a snapshot, the grid is hidden, but the axis texts and bars are still
            // preset.
            if (preferenceSnapshot == null) {
                PresetInvisibleGrid();
            } else {
                PresetGrid(setupEnabled, preferenceSnapshot);
            }
            PresetAxesText();
            PresetVerticalBar(setupEnabled);
        }

        private void PresetGrid(bool enabled, GraphPreferenceSnapshot preferenceSnapshot) {
            renders.Grid.Visible = true;
            if (enabled) {
                renders.Grid.SetColor(preferenceSnapshot.GridColor);
                IAxisSetup xAxis = analysis.XAxis;
                IAxisSetup yAxis = analysis.ActiveYAxis;
                double[] xTicks = GetTicks(xAxis, preferenceSnapshot);
                double[] yTicks = GetTicksWithMargin(yAxis, preferenceSnapshot);
                renders.Grid.SetXTicks(xTicks);
                renders.Grid.SetYTicks(yTicks);
                float[] highlightedV = GetHighlightedVerticals(xAxis);
                float[] highlightedH = GetHighlightedHorizons(yAxis);
                // With fixed grid numbering, only highlighted lines that fall on a tick are kept,
                // compared after a cast to float. For example, ticks {0, 0.25, 0.5} and highlights
                // {1, 0.5, 0} reduce to {0.5, 0}.
                if (preferenceSnapshot.GridNumberFixity) {
                    Func<double[], float[], float[]> TickReduction = delegate(double[] normal, float[] highlighted) {
                        var normalList = new List<double>(normal);
                        var highlightList = new List<float>(highlighted);
                        // The index advances only when nothing is removed, because RemoveAt shifts
                        // the next item into position i.
                        for (int i = 0; i < highlightList.Count; ) {
                            if (!normalList.Exists(x => (float)x == highlightList[i])) {
                                highlightList.RemoveAt(i);
                            } else {
                                i++;
                            }
                        }
                        return highlightList.ToArray();
                    };
                    highlightedV = TickReduction(xTicks, highlightedV);
                    highlightedH = TickReduction(yTicks, highlightedH);
                }
                renders.Grid.SetHighlightedVerticalsXPosition(highlightedV);
                renders.Grid.SetHighlightedHorizonsYPosition(highlightedH);
            } else {
                // A disabled setup changes only the color; the ticks and highlights from the last
                // enabled preset stay as they were.
                renders.Grid.SetColor(preferenceSnapshot.DisabledGridColor);
            }
        }

        private void PresetInvisibleGrid() {
            renders.Grid.Visible = false;
        }

        private void PresetAxesText() {
            RenderableMultiText axesText = renders.AxesText;
            // Text layout needs a Graphics from the text render. When none can be created, the
            // formatters are not preset and keep their previous layout.
            if (!axesText.CanCreateGraphics()) { return; }
            using (System.Drawing.Graphics gr = axesText.CreateGraphics()) {
                Transform t = axesText.Transform;
                leftAxisText.PresetRendering(gr, t);
                rightAxisText.PresetRendering(gr, t);
                bottomAxisText.PresetRendering(gr, t);
            }
        }

        private void PresetPreviewAxesText() {
            RenderableMultiText axesText = renders.AxesText;
            if (!axesText.CanCreateGraphics()) { return; }
            using (System.Drawing.Graphics gr = axesText.CreateGraphics()) {
                Transform t = axesText.Transform;
                leftAxisText.PresetPreviewRendering(gr, t);
                rightAxisText.PresetPreviewRendering(gr, t);
                bottomAxisText.PresetPreviewRendering(gr, t);
            }
        }

        private void PresetVerticalBar(bool enabled) {
            if (enabled) {
                int lai, lyi, ryi;
                // The left bar is shown only when lai equals lyi, and the right bar only when lai
                // equals ryi. Both also need the snapshot's indicator flag, which is false when
                // there is no snapshot.
                analysis.GetAxisIndex(out lai, out lyi, out ryi);
                bool barVisible = (preferenceSnapshot == null ? false : preferenceSnapshot.ActiveSideIndicatorVisible);
                renders.LeftBar.Visible = (lai == lyi && barVisible);
                renders.RightBar.Visible = (lai == ryi && barVisible);
            } else {
                renders.LeftBar.Visible = false;
                renders.RightBar.Visible = false;
            }
        }

        private double[] GetTicks(IAxisSetup axis, GraphPreferenceSnapshot preferenceSnapshot) {
            if (axis != null) {
                var axisTick = TickProviderSet.Create(axis, preferenceSnapshot.Scale, preferenceSnapshot.GridNumberFixity);
                double[] ticks = axisTick.GetTicks();
                // When there are no ticks, the fallback {0, 1} is used as-is, as normalized end
                // positions; otherwise the ticks are normalized in place.
                if (ticks.Length == 0) {
                    ticks = new double[] { 0.0, 1.0 };
                } else {
                    axis.Normalizer.NormalizeOn(ticks);
                }
                return ticks;
            } else {
                // A missing axis yields no ticks.
                return new double[] { };
            }
        }

        private double[] GetTicksWithMargin(IAxisSetup axis, GraphPreferenceSnapshot preferenceSnapshot) {
            if (axis != null) {
                double[] normalTicks = GetTicks(axis, preferenceSnapshot);
                double zero = axis.Normalizer.Normalize(0.0);
                System.Drawing.RectangleF arrayExpandedRenderArea = renders.DrawArea.RenderRatio;
                ScaleDescriptorBase scale = axis.ScaleType;
                
                // The order is area Top, zero if it lies between Top and 0, the normal ticks, zero
                // if it lies between 1 and Bottom, then area Bottom. For example, with Top -0.1,
                // Bottom 1.1, a linear scale and zero at -0.05, the result is {-0.1, -0.05,
                // ticks..., 1.1}.
                ArrayList withMargin = new ArrayList();
                withMargin.Add((double)arrayExpandedRenderArea.Top);
                if (scale.IsLinear() && zero > arrayExpandedRenderArea.Top && zero < bottomHorizonYPosition) {
                    withMargin.Add(zero);
                }
                withMargin.AddRange(normalTicks);
                if (scale.IsLinear() && zero > topHorizonYPosition && zero < arrayExpandedRenderArea.Bottom) {
                    withMargin.Add(zero);
                }
                withMargin.Add((double)arrayExpandedRenderArea.Bottom);
                
                return (double[])withMargin.ToArray(typeof(double));
            } else {
                return new double[] { };
            }
        }

        private float[] GetHighlightedVerticals(IAxisSetup axis) {
            if (axis == null) {
                return new float[]{};
            }
            if (axis.ScaleType.IsLinear()) {
                float zero = (float)axis.Normalizer.Normalize(0.0);
                System.Drawing.RectangleF renderArea = renders.DrawArea.RenderRatio;
                // A vertical zero line is used only for linear scales, and only when it falls
                // inside the render area's left and right bounds, edges included.
                if (zero >= renderArea.Left && zero <= renderArea.Right) {
                    return new float[] { zero };
                }
                return new float[] { };
            } else {
                return new float[] { };
            }
        }

        private float[] GetHighlightedHorizons(IAxisSetup axis) {
            if (axis == null) {
                return new float[] { };
            }
            if (axis.ScaleType.IsLinear()) {
                float zero = (float)axis.Normalizer.Normalize(0.0);
                System.Drawing.RectangleF renderArea = renders.DrawArea.RenderRatio;
                // The 1 and 0 horizons are always returned; zero goes between them when it lies
                // within the area's vertical bounds. For example, zero at 0.4 in an area spanning
                // 0 to 1 gives {1, 0.4, 0}.
                if (zero >= renderArea.Top && zero <= renderArea.Bottom) {
                    return new float[] { topHorizonYPosition, zero, bottomHorizonYPosition };
                }
                return new float[] { topHorizonYPosition, bottomHorizonYPosition };
            } else {
                return new float[] { topHorizonYPosition, bottomHorizonYPosition };
            }
        }
    }
}

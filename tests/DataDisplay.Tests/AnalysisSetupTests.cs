/*
 * Tests the graph setup's scaling (zoom, zoom to a rectangle, undo and redo, auto-scale, polarity
 * and scale switches, dialog axes, coercion by data) and the suite, scalar and list setups built
 * over the same graph. Each test starts from a fresh LineGraph, whose axes AnalysisTestData sets
 * to X 0..10 and both Y axes 0..100, linear, and reads the results back through Min and Max. The
 * scaling calls return true only when a range changed, so several tests repeat a call and expect
 * false the second time.
 */
using System;
using System.Drawing;
using System.Threading;
using Agilent.BELDEREX.Analysis.Methods;
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;
using Agilent.BELDEREX.DataModels;
using Agilent.BELDEREX.InterOpModels;
using Xunit;
using static Agilent.BELDEREX.Analysis.Operation.Tests.AnalysisTestData;

namespace Agilent.BELDEREX.Analysis.Operation.Tests
{
    /// <summary>The scaling rules of the graph setup, and the suite, list and scalar setups around it.</summary>
    public class AnalysisSetupTests
    {
        private static GraphAnalysisSetup LineGraph()
        {
            // Eleven rows for x = 0..10: Y1 = 10x runs 0..100 and Y2 = x - 5 runs -5..5.
            return Graph(Stream(Curve(11, x => 10 * x, x => x - 5)));
        }

        [Fact]
        public void ZoomHalvesOrDoublesEveryRangeAboutItsCentreByDecadesOnALogAxis()
        {
            GraphAnalysisSetup graph = LineGraph();
            graph.YAxes[1].ScaleType = ScaleTypeSet.Log;
            graph.YAxes[1].Range = new QualifiedDoubleRange(1, 1e4);

            // Zoom in halves each span about its centre: X 0..10 (centre 5) becomes 2.5..7.5. The
            // log axis spans decades 0..4 (centre 2), which become 1..3, so 10..1000.
            Assert.True(graph.ZoomIn());
            Assert.Equal(2.5, Min(graph.XAxis), 9);
            Assert.Equal(7.5, Max(graph.XAxis), 9);
            Assert.Equal(10, Min(graph.YAxes[1]), 9);
            Assert.Equal(1000, Max(graph.YAxes[1]), 9);

            // Zoom out doubles the spans again, so X returns to 0..10 and Y0, which went to
            // 25..75, returns to 0..100.
            Assert.True(graph.ZoomOut());
            Assert.Equal(0, Min(graph.XAxis), 9);
            Assert.Equal(100, Max(graph.YAxes[0]), 9);
        }

        [Fact]
        public void ZoomToRectTakesTheSidesOfTheRectangleOnTheActiveYAxisOrAll()
        {
            GraphAnalysisSetup graph = LineGraph();
            graph.ActiveYAxisIndex = 1;
            // The rectangle is in normalized axis units. X 0.2..0.6 of 0..10 gives 2..6, and Y
            // 0.5..0.75 of 0..100 gives 50..75.
            graph.SelectedRect = new RectangleF(0.2f, 0.5f, 0.4f, 0.25f);

            // False limits the vertical zoom to the active axis, Y1 at index 1, so Y0 keeps
            // 0..100.
            Assert.True(graph.ZoomToRect(false));
            Assert.Equal(2, Min(graph.XAxis), 5);
            Assert.Equal(6, Max(graph.XAxis), 5);
            Assert.Equal(50, Min(graph.YAxes[1]), 4);
            Assert.Equal(75, Max(graph.YAxes[1]), 4);
            Assert.Equal(100, Max(graph.YAxes[0]));
            Assert.False(graph.ZoomToRect(true));

            // Full width over the lower half: with true every Y axis is zoomed, so Y0 0..100
            // becomes 0..50.
            graph.SelectedRect = new RectangleF(0, 0, 1, 0.5f);
            Assert.True(graph.ZoomToRect(true));
            Assert.Equal(50, Max(graph.YAxes[0]), 4);
        }

        [Fact]
        public void UndoAndRedoStepThroughTheScalingsAndRestoreTakesTheSetupsRanges()
        {
            GraphAnalysisSetup graph = LineGraph();
            // Two zoom-ins take X from 0..10 to 2.5..7.5 and then to 3.75..6.25.
            graph.ZoomIn();
            graph.ZoomIn();

            Assert.True(graph.UndoScaling());
            Assert.Equal(2.5, Min(graph.XAxis), 9);
            Assert.True(graph.CanRedoScaling);
            Assert.True(graph.RedoScaling());
            Assert.Equal(3.75, Min(graph.XAxis), 9);

            // A new scaling after an undo drops the redo step.
            graph.UndoScaling();
            graph.ZoomOut();
            Assert.False(graph.CanRedoScaling);

            // Restores the ranges last given by UpdateAxesSetup, here the 0..10 set in Graph.
            graph.RestoreAxesSet();
            Assert.Equal(0, Min(graph.XAxis));
            Assert.Equal(10, Max(graph.XAxis));
        }

        [Fact]
        public void AutoScaleFitsTheBandWithAMarginKeepingDirectionAndLogAxesTakeThePositiveBand()
        {
            GraphAnalysisSetup graph = LineGraph();
            // X runs 10..0 from here on, and auto-scale keeps that direction.
            graph.ReverseHorizontalAxisRange();
            graph.YAxes[1].ScaleType = ScaleTypeSet.Log;
            graph.YAxes[1].Range = new QualifiedDoubleRange(1, 10);
            DataBandSet x = DataBandSet.Empty, y = DataBandSet.Empty;
            x.Include(0);
            x.Include(10);
            y.Include(-5);
            y.Include(1e-3);
            y.Include(1e-1);

            // The X band 0..10 gets a margin of 5% of its span, giving -0.5..10.5, stored
            // reversed. Y0's band is empty, so Y0 keeps its range. The log axis ignores -5 and
            // scales the positive 1e-3..1e-1, decades -3..-1, with a 0.1-decade margin.
            Assert.True(graph.OptimizeScales(x, new[] { DataBandSet.Empty, y }));
            Assert.Equal(10.5, Min(graph.XAxis), 9);
            Assert.Equal(-0.5, Max(graph.XAxis), 9);
            Assert.Equal(100, Max(graph.YAxes[0]));
            // 10^-3.1 and 10^-0.9, rounded outward to three significant digits.
            Assert.Equal(7.94e-4, Min(graph.YAxes[1]), 12);
            Assert.Equal(0.126, Max(graph.YAxes[1]), 12);
            // The same bands again leave every range unchanged, so the call reports false.
            Assert.False(graph.OptimizeScales(x, new[] { DataBandSet.Empty, y }));
        }

        [Fact]
        public void AutoScaleGivesTheAxesOfAScaleGroupTheirUnitedBand()
        {
            GraphAnalysisSetup graph = LineGraph();
            graph.YAxes[0].GroupName = "A";
            graph.YAxes[1].GroupName = "A";
            DataBandSet y1 = DataBandSet.Empty, y2 = DataBandSet.Empty;
            y1.Include(0);
            y1.Include(100);
            y2.Include(-100);
            y2.Include(0);

            // Both axes are in group A, so each takes the union -100..100 plus a 10% margin,
            // giving -110..110.
            graph.OptimizeScales(DataBandSet.Empty, new[] { y1, y2 });

            Assert.Equal(-110, Min(graph.YAxes[0]), 9);
            Assert.Equal(Max(graph.YAxes[0]), Max(graph.YAxes[1]));
        }

        [Fact]
        public void PolaritySwitchFlipsTheSignOfTheRangeAndALogAxisOfNegativeValuesMapsTheirMagnitudes()
        {
            GraphAnalysisSetup graph = LineGraph();
            graph.YAxes[0].ScaleType = ScaleTypeSet.Log;
            graph.YAxes[0].Range = new QualifiedDoubleRange(1e-3, 1);

            // The second call expects false, because the range is already negative.
            Assert.True(graph.SwitchVerticalAxisPolarity(false, AxisPolarity.Negative));
            Assert.False(graph.SwitchVerticalAxisPolarity(false, AxisPolarity.Negative));
            Assert.Equal(AxisPolarity.Negative, graph.GetVerticalPolarityByRange());
            Assert.Equal(-1e-3, Min(graph.YAxes[0]));
            // The magnitude √1e-3 is 10^-1.5, the middle of the decades -3..0, so it normalizes to
            // 0.5. A positive value maps to NaN.
            Assert.Equal(0.5, graph.YAxes[0].Normalizer.Normalize(-Math.Sqrt(1e-3)), 9);
            Assert.True(double.IsNaN(graph.YAxes[0].Normalizer.Normalize(1e-2)));
            graph.YAxes[0].Verify();
        }

        [Fact]
        public void ALinearRangeThroughZeroTurnsLogarithmicOverThePositiveData()
        {
            // Y1 holds -1, 1e-2 and 1 at x = 0, 1 and 2.
            GraphAnalysisSetup graph = Graph(Stream(new[] { new double[] { 0, -1, 0 }, new double[] { 1, 1e-2, 0 }, new double[] { 2, 1, 0 } }));
            graph.YAxes[0].Range = new QualifiedDoubleRange(-2, 2);

            // The range -2..2 passes through zero, so the log axis is fitted to the positive data
            // 1e-2..1. Decades -2..0 with a 0.1 margin give -2.1..0.1, which round outward to
            // 7.94e-3 and 1.26.
            Assert.True(graph.SwitchVerticalAxisScale(false));

            Assert.True(graph.YAxes[0].ScaleType.IsLog());
            Assert.Equal(7.94e-3, Min(graph.YAxes[0]), 12);
            Assert.Equal(1.26, Max(graph.YAxes[0]), 12);
        }

        [Fact]
        public void TheDialogsAxesAreVerifiedAndBecomeTheSetupsOwnRanges()
        {
            GraphAnalysisSetup graph = LineGraph();
            IAxisSetup x;
            IAxisSetup[] ys;
            // The clones are edited without touching the setup until they are passed back.
            graph.CloneAxesSetup(out x, out ys);
            ys[0].ScaleType = ScaleTypeSet.Log;
            ys[0].Range = new QualifiedDoubleRange(0, 10);
            x.Range = new QualifiedDoubleRange(5, 5);

            // A log axis starting at 0 and the empty X range 5..5 are both rejected, and the
            // setup's Y0 stays linear.
            Assert.Throws<InvalidAxisValueRangeException>(() => graph.UpdateAxesSetup(graph.XAxis, ys));
            Assert.Throws<InvalidAxisValueRangeException>(() => graph.VerifyAxesSetup(x, new IAxisSetup[0]));
            Assert.False(graph.YAxes[0].ScaleType.IsLog());

            ys[0].Range = new QualifiedDoubleRange(1, 10);
            // Only one Y axis is passed back. It becomes the setup's own range, so after a zoom
            // RestoreAxesSet returns to 1..10, and no right Y axis remains.
            graph.UpdateAxesSetup(graph.XAxis, new[] { ys[0] });
            graph.ZoomIn();
            graph.RestoreAxesSet();
            Assert.Equal(1, graph.YAxes.Count);
            Assert.Equal(1, Min(graph.YAxes[0]));
            Assert.Equal(-1, graph.RightYAxisIndex);
        }

        [Fact]
        public void CoercingByDataTakesTheScalesOfTheAxesShowingTheSameDatum()
        {
            GraphAnalysisSetup graph = LineGraph();
            GraphAnalysisSetup other = LineGraph();
            // The other graph's X has a different descriptor ("Time"), so X is not taken. Its
            // single Y axis carries graph's Y1 descriptor with -7..7.
            other.UpdateAxesSetup(Axis(new Descriptor("Time"), 0, 1), new[] { Axis(graph.YAxes[1].Descriptor, -7, 7) });

            // Only Y1 matches a datum, so only Y1 changes. The repeated call finds nothing new and
            // returns false.
            Assert.True(graph.CoerceScaleByData(other.XAxis, other.YAxes.ToArray()));
            Assert.False(graph.CoerceScaleByData(other.XAxis, other.YAxes.ToArray()));

            Assert.Equal(10, Max(graph.XAxis));
            Assert.Equal(100, Max(graph.YAxes[0]));
            Assert.Equal(-7, Min(graph.YAxes[1]));
        }

        [Fact]
        public void TheSuiteInheritsTheLastLayersScalesOrRestoresItsOwnAndSignalsTheDisplayOfItsAutoAnalysis()
        {
            GraphAnalysisSetup graph = LineGraph(), lastGraph = LineGraph();
            AnalysisSuite suite = Suite(graph), last = Suite(lastGraph);
            lastGraph.ZoomIn();

            // False takes the last layer's zoomed scale (X from 2.5), and true puts back the
            // suite's own 0..10.
            suite.InheritAxesSetup(last, false);
            Assert.Equal(2.5, Min(graph.XAxis), 9);
            suite.InheritAxesSetup(last, true);
            Assert.Equal(0, Min(graph.XAxis));

            graph.OperationSetup.PlaceMarker(3, false);
            suite.AttachDisplay();
            using (SyncEvent display = new SyncEvent(suite.AutoAnalysisCompleted, suite.AutoAnalysisCompletedSyncer))
            {
                int shown = 0;
                // The handler counts with Interlocked, so the count stays exact even if the event
                // is raised off the test thread.
                display.Asserted += delegate { Interlocked.Increment(ref shown); };
                // The display is signalled exactly once, and the marker placed at 3 is still there
                // afterwards.
                Assert.True(suite.CompleteAutoAnalysis(TimeSpan.FromSeconds(10)));
                Assert.Equal(1, shown);
            }
            Assert.Equal(3, graph.Operation.Marker.AbsoluteIndex);
        }

        private static AnalysisSuite Suite(GraphAnalysisSetup graph)
        {
            // The vector part and the scalar setup share the one graph, so changes made through
            // the graph show in both.
            return new AnalysisSuite(new AnalysisSetup("title", "setup", "device", new Vector(graph), new ScalarAnalysisSetup(graph)), Guid.Empty);
        }

        /// <summary>The vector part of a suite without a graph preference, which the suite does not use.</summary>
        private sealed class Vector : AutoReferable, IVectorAnalysisSetup
        {
            private readonly GraphAnalysisSetup graph;

            public Vector(GraphAnalysisSetup graph)
            {
                this.graph = graph;
            }

            public IGraphAnalysisSetup Graph { get { return this.graph; } }
            /// <summary>
            /// A new list over the graph's current descriptors is built on every get.
            /// </summary>
            public IListAnalysisSetup List { get { return new ListAnalysisSetup(this.graph.Descriptors); } }
            /// <summary>
            /// Both the graph preference and the stream are null here.
            /// </summary>
            public IGraphPreferenceSetup GraphPreference { get { return null; } }
            public INamedDataStream GetStream() { return null; }
        }

        [Fact]
        public void ScalarParametersAreTheGraphsAnalysisValuesTakenByCollectData()
        {
            GraphAnalysisSetup graph = LineGraph();
            ScalarAnalysisSetup scalar = new ScalarAnalysisSetup(graph);
            // A new scalar setup holds no parameters until SetValues picks from the offered
            // descriptors.
            Assert.Equal(0, scalar.Count);
            IDatumDescriptorSet offered = scalar.GetDataSetDescriptors();
            scalar.SetValues(new IDatumDescriptor[] { offered[1], offered[4] });
            Assert.Equal("Marker Y1", scalar[0].Descriptor.Name);
            Assert.Equal("Line1 Y Intercept", scalar[1].Descriptor.Name);

            // At index 4, Y1 = 10 · 4 = 40, the value the marker parameter must report.
            graph.OperationSetup.PlaceMarker(4, false);
            graph.OperationSetup.PlaceLine(0, LineType.Normal, 0, 10, 5, 20, 0);
            graph.Operation.ApplyGraphSetup();
            // Applying the graph setup alone does not fill the parameters; only CollectData takes
            // the values.
            Assert.False(scalar[0].GetData().Validity.Valid);
            scalar.CollectData();

            Assert.Equal(40, scalar[0].GetData().Value);
            Assert.Equal(10, scalar[1].GetData().Value, 6);
        }

        [Fact]
        public void ListsAreEquivalentWhenTheyShowTheSameColumnsOfTheSameRows()
        {
            // With no curves, the stream still has the columns X, Y1 and Y2.
            IDatumDescriptorSet columns = Stream().Descriptors;
            ListAnalysisSetup list = new ListAnalysisSetup(columns), other = new ListAnalysisSetup(columns);
            Assert.True(list.IsEquivalentDescriptors(other));

            // Reordered to Y2, X, the list no longer shows the same columns, and its first column
            // is now Y2.
            other.SetValues(new[] { new DatumDescriptor(columns[2]), new DatumDescriptor(columns[0]) });

            Assert.False(list.IsEquivalentDescriptors(other));
            Assert.Equal("Y2", other.Descriptors[0].Name);
        }
    }
}

/*
 * Drives the graph analysis operation on a fixture of two five-point curves and checks its results
 * against worked values. It covers the marker's step and index arithmetic and its interpolation in
 * linear and log scale, and the cursor's mapping between normal and axis values. It also covers
 * line gradients and intercepts, tangent and regression lines, and the limits of annotations and
 * pointers. Absolute indices run across the curves in order, so absolute index 5·step + index
 * names a point and curve 1 starts at 5. Order matters in places: a placed line is enabled only
 * after ApplyGraphSetup, and a tangent needs the marker enabled first.
 */
using System;
using Agilent.BELDEREX.Analysis.Methods;
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;
using Agilent.BELDEREX.DataModels;
using Xunit;
using static Agilent.BELDEREX.Analysis.Operation.Tests.AnalysisTestData;

namespace Agilent.BELDEREX.Analysis.Operation.Tests
{
    /// <summary>The marker, cursor and line computations, and the limits of annotations and pointers.</summary>
    public class GraphOperationTests
    {
        /// <summary>Two curves of x = 0..4: Y1 = x² (+10 on the second), Y2 = 3x + 2 (invalid at x = 2 on the second).</summary>
        private static GraphAnalysisSetup TwoCurves()
        {
            // Curve 1 adds 10 to Y1 so its extremes and nearest points differ from curve 0's. Its
            // NaN at x = 2 gives one invalid Y2 value, at absolute index 7.
            return Graph(Stream(
                Curve(5, x => x * x, x => 3 * x + 2),
                Curve(5, x => x * x + 10, x => x == 2 ? double.NaN : 3 * x + 2)));
        }

        [Fact]
        public void TheMarkerMovesWithinOneCurveAndInterpolatesInTheAxisScale()
        {
            GraphAnalysisSetup graph = TwoCurves();
            IAnalysisMarker marker = graph.Operation.Marker;

            // With five points per curve, absolute index 7 splits as step 1, index 2 (7 = 5·1 +
            // 2), and the last index of a curve is 4.
            marker.AbsoluteIndex = 7;
            Assert.Equal(1, marker.CurrentStep);
            Assert.Equal(2, marker.CurrentIndex);
            Assert.Equal(4, marker.CurrentMaxIndex);
            // Changing the step keeps index 2, so the absolute index becomes 5·0 + 2.
            marker.CurrentStep = 0;
            Assert.Equal(2, marker.AbsoluteIndex);
            // An index past the curve's end is expected to stop at its last point, 4, rather than
            // spill into curve 1.
            marker.CurrentIndex = 9;
            Assert.Equal(4, marker.AbsoluteIndex);

            marker.Interpolation = true;
            // With interpolation on, a fractional index is kept: 2.5 lies between x = 2 and x = 3,
            // so Y1 is interpolated between 4 and 9 to 6.5 on a linear axis.
            marker.AbsoluteIndex = 2.5;
            Assert.Equal(6.5, marker.GetYValues()[0].Value, 9);
            // On a log axis the interpolation is expected in log space, giving the geometric mean
            // of 4 and 9, √36 = 6.
            graph.YAxes[0].ScaleType = ScaleTypeSet.Log;
            graph.YAxes[0].Range = new QualifiedDoubleRange(1, 100);
            Assert.Equal(6, marker.GetYValues()[0].Value, 9);

            // Turning interpolation off is expected to bring index 2.5 to the point index 3.
            marker.Interpolation = false;
            Assert.Equal(3, marker.AbsoluteIndex);
        }

        [Fact]
        public void TheMarkerFindsExtremesValuesAndTheNearestPoint()
        {
            GraphAnalysisSetup graph = TwoCurves();
            IAnalysisMarker marker = graph.Operation.Marker;
            marker.CurrentStep = 1;

            // On step 1, Y1 = x² + 10 is largest at index 4 and smallest at index 0, which are
            // absolute 9 and 5.
            marker.GoToMaxValue();
            Assert.Equal(9, marker.AbsoluteIndex);
            marker.GoToMinValue();
            Assert.Equal(5, marker.AbsoluteIndex);

            marker.CurrentStep = 0;
            marker.Interpolation = true;
            // Y1 = 2.5 on curve 0 lies halfway between 1 at x = 1 and 4 at x = 2, so the
            // interpolated index is 1.5.
            marker.SetValue(graph.YAxes[0], 2.5);
            Assert.Equal(1.5, marker.AbsoluteIndex, 9);
            // A value above the curve's largest Y1, 16, is expected to put the marker on the last
            // point.
            marker.SetValue(graph.YAxes[0], 100);
            Assert.Equal(4, marker.AbsoluteIndex);

            // Placing by an x and y pair finds the nearest point over both curves. At x = 3, curve
            // 1 gives 19, nearer to 18 than curve 0's 9, so the index is 5 + 3 = 8.
            marker.SetValue(graph.XAxis, 3, graph.YAxes[0], 18);
            Assert.Equal(8, marker.AbsoluteIndex);
        }

        [Fact]
        public void TheCursorShowsTheAxisValuesAtItsPointAndKeepsAPointPlacedByValue()
        {
            GraphAnalysisSetup graph = TwoCurves();
            IAnalysisCursor cursor = graph.Operation.PureCursor;

            // Normal coordinates are fractions of the plot. The point (0.5, 0.25) is expected to
            // read 5 on the X axis and 25 on Y axis 1, while Y index 2 reads as invalid.
            cursor.SetNormalPoint(0.5, 0.25);
            Assert.Equal(5, cursor.GetXValue().Value);
            Assert.Equal(25, cursor.GetYValue(1).Value);
            Assert.False(cursor.GetYValue(2).Validity.Valid);

            // SetPoint fixes the cursor by axis values. After the zoom out and ApplyGraphSetup its
            // Y axis 0 value is still 40, while its normal x has moved to 0.35.
            cursor.SetPoint(2, 40, graph.YAxes[0]);
            graph.ZoomOut();
            graph.Operation.ApplyGraphSetup();
            double x, y;
            cursor.GetNormalPoint(out x, out y);
            Assert.Equal(0.35, x, 9);
            Assert.Equal(40, cursor.GetYValue(0).Value, 9);

            // Absolute index 3 is x = 3 on curve 0, so moving the cursor to the marker gives X 3
            // and Y1 = 3² = 9.
            graph.Operation.Marker.AbsoluteIndex = 3;
            cursor.GoToMarker();
            Assert.Equal(3, cursor.GetXValue().Value, 9);
            Assert.Equal(9, cursor.GetYValue(0).Value, 9);
        }

        [Fact]
        public void ALineHasItsGradientAndInterceptsInTheScaleOfEachAxis()
        {
            GraphAnalysisSetup graph = TwoCurves();
            graph.YAxes[1].Range = new QualifiedDoubleRange(0, 50);
            // Cursors at (0, 10) and (5, 20) give gradient (20 − 10) / 5 = 2, intercept 10 at x =
            // 0, and x intercept −5, where 10 + 2x = 0.
            IAnalysisLine line = graph.Operation.Lines[0];
            line.Enabled = true;
            line.Cursor1.SetPoint(0, 10, graph.YAxes[0]);
            line.Cursor2.SetPoint(5, 20, graph.YAxes[0]);
            double ix, g1, i1, g2, i2;

            // The second axis index reads the same screen line on Y axis 1, whose values come out
            // at half those of axis 0 here, hence gradient 1 and intercept 5.
            line.GetProperties(0, 1, out ix, out g1, out i1, out g2, out i2);
            Assert.Equal(-5, ix, 9);
            Assert.Equal(2, g1, 9);
            Assert.Equal(10, i1, 9);
            Assert.Equal(1, g2, 9);
            Assert.Equal(5, i2, 9);

            graph.YAxes[0].ScaleType = ScaleTypeSet.Log;
            graph.YAxes[0].Range = new QualifiedDoubleRange(1, 1e4);
            graph.Operation.ApplyGraphSetup();
            // Cursor 1 keeps its value 10 across the scale change. From 10 to 1000 is 2 decades
            // over 5, so the log gradient is 0.4, and the value reaches 1 at x = −1 / 0.4 = −2.5.
            // A second index of −1 yields NaN.
            line.Cursor2.SetPoint(5, 1000, graph.YAxes[0]);
            line.GetProperties(0, -1, out ix, out g1, out i1, out g2, out i2);
            Assert.Equal(0.4, g1, 9);
            Assert.Equal(10, i1, 9);
            Assert.Equal(-2.5, ix, 9);
            Assert.True(double.IsNaN(g2));
        }

        [Fact]
        public void AGradientLineTakesItsGradientTurnsByStepsAndAFixedLineStays()
        {
            GraphAnalysisSetup graph = TwoCurves();
            IAnalysisLine line = graph.Operation.Lines[0];
            line.Enabled = true;
            // The default line type is expected to take a set gradient as well.
            line.SetGradient(-1);
            Assert.Equal(-1, line.GetGradient(), 9);

            line.Type = LineType.Gradient;
            line.SetGradient(3);
            Assert.Equal(3, line.GetGradient(), 9);
            // IncrementGradient turns the line by steps; only a rise above 3 after 10 steps is
            // checked.
            line.IncrementGradient(10);
            double turned = line.GetGradient();
            Assert.True(turned > 3);

            // A fixed line is expected to ignore both a new gradient and a cursor move, keeping
            // the turned gradient and its cursor position.
            line.Fix = true;
            line.SetGradient(1);
            line.Cursor1.SetNormalPoint(0.9, 0.9);
            double x, y;
            line.Cursor1.GetNormalPoint(out x, out y);
            Assert.Equal(turned, line.GetGradient(), 9);
            Assert.NotEqual(0.9, x);
        }

        [Fact]
        public void ATangentFollowsTheMarkerUntilFixedAndNeedsTheMarker()
        {
            GraphAnalysisSetup graph = TwoCurves();
            IAnalysisLine line = graph.Operation.Lines[1];
            line.Enabled = true;
            // The tangent type is refused while the marker is disabled, and None is refused as a
            // type.
            Assert.Throws<InvalidOperationException>(() => line.Type = LineType.Tangent);
            Assert.Throws<ArgumentException>(() => line.Type = LineType.None);

            graph.Operation.Marker.Enabled = true;
            graph.Operation.Marker.AbsoluteIndex = 2;
            // The tangent on Y1 = x² matches the slope 2x: 4 at x = 2, and 6 at x = 3 after the
            // marker moves.
            line.Type = LineType.Tangent;
            Assert.Equal(4, line.GetGradient(), 9);
            graph.Operation.Marker.AbsoluteIndex = 3;
            Assert.Equal(6, line.GetGradient(), 9);

            // Once fixed, the tangent is expected to keep gradient 6 when the marker moves.
            line.Fix = true;
            graph.Operation.Marker.AbsoluteIndex = 1;
            Assert.Equal(6, line.GetGradient(), 9);
        }

        [Fact]
        public void ARegressionLineFitsTheMarkersCurveBetweenTheCursorsAcrossThePlot()
        {
            GraphAnalysisSetup graph = TwoCurves();
            // The fit uses the active Y axis 1 on the marker's curve, Y2 = 3x + 2, whose points
            // lie exactly on a line, so gradient 3 and intercept 2 come out exactly.
            graph.ActiveYAxisIndex = 1;
            IAnalysisLine line = graph.Operation.Lines[0];
            line.Enabled = true;
            line.Type = LineType.Regression;
            line.Cursor1.SetNormalPoint(0.05, 0.9);
            line.Cursor2.SetNormalPoint(0.35, 0.1);
            double ix, g, i, g2, i2, x1, y1, x2, y2;

            line.GetProperties(1, -1, out ix, out g, out i, out g2, out i2);
            // The line's normal end points are expected at the plot edges x = 0 and 1, beyond the
            // cursors at 0.05 and 0.35.
            line.GetNormalPoints(out x1, out y1, out x2, out y2);

            Assert.Equal(3, g, 9);
            Assert.Equal(2, i, 9);
            Assert.Equal(0, x1, 9);
            Assert.Equal(0.02, y1, 9);
            Assert.Equal(1, x2, 9);
            Assert.Equal(0.32, y2, 9);
        }

        [Fact]
        public void TheAutoAnalysisResultWaitsForApplyGraphSetupAndKeepsItsValuesAcrossScalings()
        {
            GraphAnalysisSetup graph = TwoCurves();
            GraphOperationSetup operation = graph.OperationSetup;
            // PlaceLine only records the line: it stays disabled until ApplyGraphSetup enables it
            // and makes its first cursor active.
            operation.PlaceLine(1, LineType.Normal, 0, 10, 5, 20, 0);
            Assert.False(operation.Lines[1].Enabled);

            operation.ApplyGraphSetup();
            Assert.True(operation.Lines[1].Enabled);
            Assert.Same(operation.Lines[1].Cursor1, operation.ActiveCursor);
            // The intercept stays 10 across the zoom in, as the line keeps its values rather than
            // its normal positions.
            graph.ZoomIn();
            operation.ApplyGraphSetup();
            double ix, g, i, g2, i2;
            operation.Lines[1].GetProperties(0, -1, out ix, out g, out i, out g2, out i2);
            Assert.Equal(10, i, 9);

            operation.CursorEnabled = true;
            operation.PureCursor.Activate();
            Assert.Same(operation.PureCursor, operation.ActiveCursor);
            operation.Lines[0].Enabled = true;
            operation.Lines[0].Enabled = false;
            Assert.Same(operation.Lines[1].Cursor1, operation.ActiveCursor);
        }

        [Fact]
        public void AnnotationsStopAtTheirLimitSortByAxisAndReportChangesSincePreserve()
        {
            GraphAnnotationSetup annotations = new GraphAnnotationSetup();
            // The first annotation goes on axis 1 and the rest on axis 0, up to MaxCount, so one
            // more is refused.
            IPointAnnotation first = annotations.Add(1);
            for (int i = 1; i < GraphAnnotationSetup.MaxCount; i++) annotations.Add(0);
            Assert.Throws<TooManyAnnotationsException>(() => annotations.Add(0));

            IPointAnnotation[] others;
            // Annotate splits by axis: the single annotation on axis 1 is returned, and the
            // MaxCount − 1 on other axes come out through others.
            Assert.Same(first, Assert.Single(annotations.Annotate(1, out others)));
            Assert.Equal(GraphAnnotationSetup.MaxCount - 1, others.Length);

            // Adding marks the set modified. Preserve clears the flag, and a change through an
            // annotation's font sets it again.
            Assert.True(annotations.Modified);
            annotations.Preserve();
            Assert.False(annotations.Modified);
            first.Font.FontName = "Courier";
            Assert.True(annotations.Modified);
        }

        [Fact]
        public void PointersAreLabelledByTheLeastFreeNumberStopAtTheirLimitAndNeedAValidMarkerValue()
        {
            GraphAnalysisSetup graph = TwoCurves();
            IGraphPointerSetup pointers = graph.Pointers;
            // Absolute 7 is curve 1 at x = 2, where Y2 is NaN, so a pointer on axis 1 is refused;
            // Y1 there is valid, 2² + 10 = 14.
            graph.Operation.Marker.AbsoluteIndex = 7;
            Assert.Throws<InvalidValuePointingException>(() => pointers.Add(1));

            IPointer p1 = pointers.Add(0);
            IPointer p2 = pointers.Add(0);
            // After P1 is removed, P2 keeps its label and the next pointer takes the least free
            // number, P1.
            pointers.Remove(p1);
            Assert.Equal("P2", p2.Label);
            Assert.Equal("P1", pointers.Add(0).Label);
            while (pointers.Point(0, out _).Length < GraphPointerSetup.MaxCount) pointers.Add(0);
            // The loop fills the set until Point reports MaxCount pointers, so one more is
            // refused.
            Assert.Throws<TooManyPointersException>(() => pointers.Add(0));

            // p2 sits at absolute 7, curve 1 index 2. Moving 5 on would pass the curve's end, so
            // it stops at absolute 9, x = 4, where Y1 = 16 + 10 = 26.
            p2.MoveOffset(5);
            IQualifiedDouble x, y;
            p2.GetData(out x, out y);
            Assert.Equal(9, p2.Index);
            Assert.Equal(26, y.Value);
            // The point nearest (1.1, 11) is curve 1 at x = 1 with Y1 = 11, which is absolute 5 +
            // 1 = 6.
            Assert.Equal(6, pointers.GetNearestIndex(graph.XAxis, 1.1, graph.YAxes[0], 11));
        }
    }
}

/*
 * Checks the automatic marker and line placement by building an analysis suite from literal
 * curves, filling an AutoAnalysisSetup, applying it through a PrimitiveTestSetup and reading the
 * result back from the graph's marker and lines. Suite supplies the data and the graph, and
 * GraphOf reaches that same graph, whose Operation the analysis writes to. SetData, SetXY and
 * Properties shorten the setup and the readback. The first test changes one setup step by step and
 * reapplies it to the same suite, so each assertion sees only the latest apply.
 */
using System;
using System.Threading;
using Agilent.BELDEREX.Analysis.Methods;
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;
using Agilent.BELDEREX.DataModels;
using Agilent.BELDEREX.InterOpModels;
using Agilent.BELDEREX.Test.Methods;
using Xunit;
using static Agilent.BELDEREX.Analysis.Operation.Tests.AnalysisTestData;

namespace Agilent.BELDEREX.Analysis.Operation.Tests
{
    /// <summary>The auto-analysis worked out on a result's data and applied through the program's test setup.</summary>
    public class AutoAnalysisTests
    {
        /// <summary>The suite of a sealed stream of the curves (columns X, Y1, Y2), over the default graph (X 0..10, Y 0..100).</summary>
        private static AnalysisSuite Suite(params double[][][] curves)
        {
            NamedDataStream stream = Stream(curves);
            GraphAnalysisSetup graph = Graph(stream);
            // The one GraphAnalysisSetup is handed to both the vector and the scalar setup, so
            // GraphOf, reading it back through Setup.Vector, sees the graph the analysis acts on.
            VectorAnalysisSetup vector = new VectorAnalysisSetup(stream, graph, new ListAnalysisSetup(stream.Descriptors), new GraphPreferenceSetup());
            return new AnalysisSuite(new AnalysisSetup("title", "setup", "device", vector, new ScalarAnalysisSetup(graph)), Guid.Empty);
        }

        private static GraphAnalysisSetup GraphOf(IAnalysisSuite suite)
        {
            // The cast holds because Suite always stores a GraphAnalysisSetup here.
            return (GraphAnalysisSetup)suite.Setup.Vector.Graph;
        }

        /// <summary>Rows (x, y1(x), y1(x)) for the given x.</summary>
        private static double[][] Rows(double[] xs, Func<double, double> y1)
        {
            // Y2 repeats Y1, so every row has the three columns X, Y1 and Y2 that Suite's stream
            // is built on.
            return Array.ConvertAll(xs, x => new[] { x, y1(x), y1(x) });
        }

        private static void Apply(AutoAnalysisSetup setup, IAnalysisSuite suite)
        {
            // Passes false, unlike the last test, which passes true and counts the display's
            // completion signal.
            new PrimitiveTestSetup("test", setup, suite).ApplyAutoAnalysis(false);
        }

        private static void SetData(IAutoAnalysisPointByData data, string datum, string value)
        {
            data.Datum = datum;
            data.Value = value;
        }

        private static void SetXY(IAutoAnalysisLinePoint point, string x, string y)
        {
            point.Type = AutoAnalysisPointType.XY;
            point.XY.X = x;
            point.XY.Y = y;
        }

        /// <summary>The gradient and the Y intercept of a line on Y1.</summary>
        private static double[] Properties(IAnalysisLine line)
        {
            double ix, g1, i1, g2, i2;
            // The first argument picks the Y axis the line is read on (the regression test passes
            // 1 for Y2); of the outputs only the first gradient and intercept are kept.
            line.GetProperties(0, -1, out ix, out g1, out i1, out g2, out i2);
            return new[] { g1, i1 };
        }

        [Fact]
        public void ADataConditionFindsTheFirstPlaceOfTheChosenCurveWhereTheDatumReachesTheValue()
        {
            // A double sweep X 0..4..0; Y1 = 2X + 1 on the first curve, 2X + 11 on the second.
            double[] sweep = { 0, 1, 2, 3, 4, 3, 2, 1, 0 };
            // Each curve has 9 rows, so the second curve starts at absolute index 9; its Y1 runs
            // 11, 13, 15, 17, 19, 17, 15, 13, 11.
            AnalysisSuite suite = Suite(Rows(sweep, x => 2 * x + 1), Rows(sweep, x => 2 * x + 11));
            IAnalysisMarker marker = GraphOf(suite).Operation.Marker;
            AutoAnalysisSetup setup = new AutoAnalysisSetup(true);
            setup.Marker.Enabled = true;
            // Step count 2 makes the search run on the second curve, as the 9 + offsets asserted
            // below show.
            setup.Var2StepCount = 2;
            SetData(setup.Marker.Data, "Y1", "14");

            Apply(setup, suite);
            // Without interpolation the marker lands on the first row reaching 14: index 1 holds
            // 13 and index 2 holds 15, so 9 + 2.
            Assert.Equal(9 + 2, marker.AbsoluteIndex);

            setup.Interpolation = true;
            Apply(setup, suite);
            // With interpolation, 14 lies halfway between 13 and 15, giving a fractional index of
            // 1.5.
            Assert.Equal(9 + 1.5, marker.AbsoluteIndex, 9);

            setup.Marker.Data.StartAt = true;
            setup.Marker.Data.StartAtDatum = "X";
            setup.Marker.Data.StartAtValue = "4";
            Apply(setup, suite);
            // Searching from X = 4 (index 4, Y1 19) along the falling half, 14 lies between index
            // 6 (15) and index 7 (13), so 6.5; X there is halfway between 2 and 1, which is 1.5.
            Assert.Equal(9 + 6.5, marker.AbsoluteIndex, 9);
            Assert.Equal(1.5, marker.GetXValue().Value, 9);

            setup.Var2StepCount = 1;
            // The script stands in for the step count and evaluates to 2, so the marker stays
            // where step count 2 put it.
            setup.Var2StepScript = "1 + 1";
            Apply(setup, suite);
            Assert.Equal(9 + 6.5, marker.AbsoluteIndex, 9);

            SetData(setup.Marker.Data, "Y1", "50");
            Apply(setup, suite);
            // No row reaches 50, so the marker is disabled rather than left at its last place.
            Assert.False(marker.Enabled);
        }

        [Fact]
        public void AConditionOnAnExponentialCurveIsFoundInTheScaleOfItsLogarithmicAxis()
        {
            // Id = 1e-9 .. 1e-4 A over Vg = 0 .. 0.5 V: ten decades per volt.
            double[] vg = { 0, 0.1, 0.2, 0.3, 0.4, 0.5 };
            double[] id = { 1e-9, 1e-8, 1e-7, 1e-6, 1e-5, 1e-4 };
            // Rounding 10 * v turns each Vg of 0, 0.1 .. 0.5 back into the index of its current.
            AnalysisSuite suite = Suite(Rows(vg, v => id[(int)Math.Round(10 * v)]));
            GraphAnalysisSetup graph = GraphOf(suite);
            graph.YAxes[0].ScaleType = ScaleTypeSet.Log;
            graph.YAxes[0].Range = new QualifiedDoubleRange(1e-10, 1e-3);
            AutoAnalysisSetup setup = new AutoAnalysisSetup();
            setup.Interpolation = true;
            setup.Marker.Enabled = true;
            SetData(setup.Marker.Data, "Y1", "2uA");
            setup.Line1.Enabled = true;
            setup.Line1.Type = LineType.Tangent;
            setup.Line1.Point1.Type = AutoAnalysisPointType.Data;
            SetData(setup.Line1.Point1.Data, "Y1", "1u");

            Apply(setup, suite);

            // On the log axis, 2 uA lies between 1e-6 at Vg 0.3 and 1e-5 at Vg 0.4 at log10(2) of
            // the decade, so Vg = 0.3 + 0.1 * 0.301.
            Assert.Equal(0.3 + 0.1 * Math.Log10(2), graph.Operation.Marker.GetXValue().Value, 9);
            Assert.Equal(2e-6, graph.Operation.Marker.GetYValues()[0].Value, 15);
            double[] tangent = Properties(graph.Operation.Lines[0]);
            // The tangent at 1 uA (Vg 0.3) follows log10(Id) = -9 + 10 Vg: the gradient is 10
            // decades per volt, and the intercept is given as the current 1e-9 A at Vg 0.
            Assert.Equal(10, tangent[0], 6);
            Assert.Equal(1e-9, tangent[1], 15);
        }

        [Fact]
        public void NormalAndGradientLinesGoThroughTheirPointsAndKeepTheirFix()
        {
            AnalysisSuite suite = Suite(Curve(5, x => 2 * x + 1, x => 0));
            IAnalysisLine[] lines = GraphOf(suite).Operation.Lines;
            AutoAnalysisSetup setup = new AutoAnalysisSetup();
            setup.Line1.Enabled = setup.Line2.Enabled = true;
            setup.Line1.Type = LineType.Normal;
            SetXY(setup.Line1.Point1, "1", "3");
            // "4000m" and "9A" are read with their SI prefix and unit, so the second point is (4,
            // 9).
            SetXY(setup.Line1.Point2, "4000m", "9A");
            setup.Line1.Fix = true;
            setup.Line2.Type = LineType.Gradient;
            setup.Line2.Point1.Type = AutoAnalysisPointType.Data;
            SetData(setup.Line2.Point1.Data, "X", "2");
            setup.Line2.GradientExpr = "-1/2";

            Apply(setup, suite);

            Assert.Equal(4, lines[0].Cursor2.GetXValue().Value, 9);
            // The line through (1, 3) and (4, 9) has gradient 6 / 3 = 2 and Y intercept 3 - 2 = 1.
            Assert.Equal(new[] { 2.0, 1.0 }, Properties(lines[0]), new Precision(9));
            Assert.True(lines[0].Fix);
            // Line2 passes through the data point X = 2, where Y1 = 5, with gradient -1/2, so its
            // intercept is 5 + 1 = 6; its Fix was never set and stays false.
            Assert.Equal(new[] { -0.5, 6.0 }, Properties(lines[1]), new Precision(9));
            Assert.False(lines[1].Fix);
        }

        [Fact]
        public void TangentAndRegressionLinesFollowTheDataAndArePlacedFixed()
        {
            // Y1 = x² for the tangent; Y2 is (0,0) (1,1) (2,1) (3,3) between X 0 and 3 and far off outside.
            double[] xs = { -2, -1, 0, 1, 2, 3, 4, 5 };
            double[] y2 = { 50, 50, 0, 1, 1, 3, 50, 50 };
            // The index (int)x + 2 maps X from -2 .. 5 onto the eight y2 entries.
            double[][] rows = Array.ConvertAll(xs, x => new[] { x, x * x, y2[(int)x + 2] });
            AnalysisSuite suite = Suite(rows);
            IAnalysisLine[] lines = GraphOf(suite).Operation.Lines;
            AutoAnalysisSetup setup = new AutoAnalysisSetup();
            setup.Line1.Enabled = setup.Line2.Enabled = true;
            setup.Line1.Type = LineType.Tangent;
            setup.Line1.Point1.Type = AutoAnalysisPointType.Data;
            SetData(setup.Line1.Point1.Data, "X", "2");
            setup.Line2.Type = LineType.Regression;
            setup.Line2.TargetYAxis = 1;
            SetXY(setup.Line2.Point1, "0", "0");
            // Only the X of these points matters to the fit asserted below: they bound it to X 0
            // .. 3, which leaves out the 50s.
            SetXY(setup.Line2.Point2, "3", "0");

            Apply(setup, suite);

            // Tangent to x² at X = 2: gradient 2 * 2 = 4, intercept 4 - 4 * 2 = -4.
            Assert.Equal(new[] { 4.0, -4.0 }, Properties(lines[0]), new Precision(9));
            double ix, g1, i1, g2, i2;
            lines[1].GetProperties(1, -1, out ix, out g1, out i1, out g2, out i2);
            // Least squares over (0,0) (1,1) (2,1) (3,3): means 1.5 and 1.25, Sxy 4.5 and Sxx 5,
            // so the gradient is 0.9 and the intercept is 1.25 - 0.9 * 1.5 = -0.1.
            Assert.Equal(0.9, g1, 9);
            Assert.Equal(-0.1, i1, 9);
            // Both lines come out fixed, although Fix was never set in the setup.
            Assert.True(lines[0].Fix && lines[1].Fix);
            Assert.Equal(LineType.Regression, lines[1].Type);
        }

        [Fact]
        public void TheTestSetupAppliesItsAnalysisToItsSuiteAndSignalsTheDisplay()
        {
            AnalysisSuite suite = Suite(Curve(5, x => 2 * x + 1, x => 0));
            GraphAnalysisSetup graph = GraphOf(suite);
            graph.Operation.Lines[1].Enabled = true;
            PrimitiveTestSetup test = new PrimitiveTestSetup("Id-Vg", suite);
            test.AutoAnalysis.Marker.Enabled = true;
            SetData(test.AutoAnalysis.Marker.Data, "Y1", "7");
            test.AutoAnalysis.Line1.Enabled = true;
            SetXY(test.AutoAnalysis.Line1.Point1, "0", "1");
            SetXY(test.AutoAnalysis.Line1.Point2, "1", "3");
            suite.AttachDisplay();
            int shown = 0;
            using (SyncEvent display = new SyncEvent(suite.AutoAnalysisCompleted, suite.AutoAnalysisCompletedSyncer))
            {
                // Interlocked keeps the count exact whichever thread raises Asserted.
                display.Asserted += delegate { Interlocked.Increment(ref shown); };

                test.ApplyAutoAnalysis(true);
            }

            // One apply gives exactly one completion signal.
            Assert.Equal(1, shown);
            Assert.Equal("Id-Vg", test.Profile.Name);
            // Y1 = 2X + 1 reaches 7 at X = 3, asserted as index 3.
            Assert.Equal(3, graph.Operation.Marker.AbsoluteIndex);
            Assert.True(graph.Operation.Marker.Enabled);
            Assert.Equal(new[] { 2.0, 1.0 }, Properties(graph.Operation.Lines[0]), new Precision(9));
            Assert.False(graph.Operation.Lines[1].Enabled);
        }

        /// <summary>Compares doubles to a number of decimals.</summary>
        private sealed class Precision : System.Collections.Generic.IEqualityComparer<double>
        {
            private readonly int decimals;

            public Precision(int decimals)
            {
                this.decimals = decimals;
            }

            public bool Equals(double a, double b)
            {
                // Rounds the difference: with 9 decimals, 2.0000000001 and 2 differ by 1e-10,
                // which rounds to 0 and counts as equal.
                return Math.Round(a - b, this.decimals) == 0;
            }

            public int GetHashCode(double value)
            {
                // A constant hash keeps values that Equals treats as equal from hashing apart, so
                // only Equals decides.
                return 0;
            }
        }
    }
}

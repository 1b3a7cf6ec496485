using System;
using Agilent.BELDEREX.Analysis.Methods;
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;
using Agilent.BELDEREX.DataModels;

namespace Agilent.BELDEREX.Analysis.Operation.Tests
{
    /// <summary>Builds graphs as the program does: a data stream filled curve by curve and sealed, and the default graph over it.</summary>
    internal static class AnalysisTestData
    {
        /// <summary>A sealed stream of the columns X[V], Y1[A], Y2[A]; each curve is a block of rows, a NaN is an invalid value.</summary>
        public static NamedDataStream Stream(params double[][][] curves)
        {
            DatumDescriptorSet columns = new DatumDescriptorSet();
            columns.Add(new DatumDescriptor("X", new PhysicalUnit("V")));
            columns.Add(new DatumDescriptor("Y1", new PhysicalUnit("A")));
            columns.Add(new DatumDescriptor("Y2", new PhysicalUnit("A")));
            NamedDataStream stream = new NamedDataStream("data", columns);
            foreach (double[][] curve in curves)
            {
                stream.Append(Array.ConvertAll(curve, row => Array.ConvertAll(row, Value)), true);
            }
            stream.Seal();
            return stream;
        }

        private static IQualifiedDouble Value(double v)
        {
            return double.IsNaN(v) ? new QualifiedDouble(v, int.MaxValue, 0, new InvalidValidityQualifier()) : new QualifiedDouble(v);
        }

        /// <summary>The rows (x, y1(x), y2(x)) for x = 0..count-1.</summary>
        public static double[][] Curve(int count, Func<double, double> y1, Func<double, double> y2)
        {
            double[][] rows = new double[count][];
            for (int x = 0; x < count; x++)
            {
                rows[x] = new double[] { x, y1(x), y2(x) };
            }
            return rows;
        }

        /// <summary>The default graph of the stream with X 0..10, Y1 and Y2 0..100, linear.</summary>
        public static GraphAnalysisSetup Graph(NamedDataStream stream)
        {
            GraphAnalysisSetup graph = GraphAnalysisSetup.CreateDefault("graph", stream);
            graph.UpdateAxesSetup(Axis(graph.XAxis.Descriptor, 0, 10), new[] { Axis(graph.YAxes[0].Descriptor, 0, 100), Axis(graph.YAxes[1].Descriptor, 0, 100) });
            return graph;
        }

        public static AxisSetup Axis(IDescriptor descriptor, double min, double max)
        {
            return new AxisSetup(descriptor, ScaleTypeSet.Linear, min, max);
        }

        public static double Min(IAxisSetup axis)
        {
            return axis.Range.MinValue.Value;
        }

        public static double Max(IAxisSetup axis)
        {
            return axis.Range.MaxValue.Value;
        }
    }
}

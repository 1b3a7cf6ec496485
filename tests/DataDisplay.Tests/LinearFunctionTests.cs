/*
 * Checks LinearFunction on the line y = 0 through (0, 0) and (10, 0): a point on it evaluates to
 * 0, points on either side get opposite signs, and a parallel at distance 2 passes through (3,
 * −2).
 */
using System.Drawing;
using Xunit;

namespace Agilent.BELDEREX.Analysis.Operation.Tests
{
    public class LinearFunctionTests
    {
        [Fact]
        public void TwoPointFunctionIsZeroOnTheLineAndSignedOnEachSide()
        {
            LinearFunction f = new LinearFunction(new PointF(0, 0), new PointF(10, 0));

            Assert.Equal(0f, f.Evaluate(new PointF(5, 0)));
            Assert.True(f.Evaluate(new PointF(5, 1)) * f.Evaluate(new PointF(5, -1)) < 0);
        }

        [Fact]
        public void ParallelFunctionIsShiftedByTheDistance()
        {
            LinearFunction f = new LinearFunction(new PointF(0, 0), new PointF(10, 0));

            LinearFunction g = f.CreateParallel(2);

            Assert.Equal(0f, g.Evaluate(new PointF(3, -2)), 3);
        }
    }
}

using System;
using System.Drawing;

namespace Agilent.BELDEREX.Analysis.Operation
{
    /// <summary>Represents a mathematical function of linear.</summary>
    public class LinearFunction
    {
        private IDefinition definition;

        /// <summary>Constructs a function which will have zero at both point specified.</summary>
        public LinearFunction(PointF p, PointF q)
            : this(new BasedOnZeroAt2Points(p, q))
        {
        }
        /// <summary>Constructs a function which will be of ax + by + c.</summary>
        public LinearFunction(float a, float b, float c)
            : this(new BasedOn3Coeffs(a, b, c))
        {
        }
        private LinearFunction(IDefinition definition)
        {
            this.definition = definition;
        }

        /// <summary>Evaluates the function for the specified point.</summary>
        public float Evaluate(PointF v)
        {
            return this.definition.Evaluate(v);
        }
        /// <summary>Creates a linear function parallel to this one.</summary>
        /// <param name="d">The distance in coordinate dimension.</param>
        public LinearFunction CreateParallel(float d)
        {
            // Returns a new function and leaves this one unchanged.
            return new LinearFunction(this.definition.DefineParallel(d));
        }

        private class BasedOnZeroAt2Points : IDefinition
        {
            private PointF p, q;

            public BasedOnZeroAt2Points(PointF p, PointF q)
            {
                this.p = p;
                this.q = q;
            }

            #region IDefinition ÉÅÉìÉo

            public float Evaluate(PointF v)
            {
                // Cross product of (p - v) and (p - q): zero on the line through p and q, with
                // opposite signs on its two sides.
                return (p.X - v.X) * (p.Y - q.Y) - (p.X - q.X) * (p.Y - v.Y);
            }

            public IDefinition DefineParallel(float d)
            {
                // (q.Y - p.Y, p.X - q.X) is a normal of the line; dividing by its length gives a
                // unit normal, so both points move exactly d along it.
                double denominator = this.q.Y - this.p.Y;
                double numerator = this.p.X - this.q.X;
                double hypotenuse = Math.Sqrt(denominator * denominator + numerator * numerator);
                // If p equals q no direction exists, so an unshifted copy is returned.
                if (hypotenuse == 0) return new BasedOnZeroAt2Points(this.p, this.q);

                double x = d * (denominator / hypotenuse);
                double y = d * (numerator / hypotenuse);
                return new BasedOnZeroAt2Points(new PointF(
                    Convert.ToSingle(this.p.X + x),
                    Convert.ToSingle(this.p.Y + y)),
                    new PointF(
                    Convert.ToSingle(this.q.X + x),
                    Convert.ToSingle(this.q.Y + y)));
            }

            #endregion
        }
        private class BasedOn3Coeffs : IDefinition
        {
            private float a, b, c;

            public BasedOn3Coeffs(float a, float b, float c)
            {
                this.a = a;
                this.b = b;
                this.c = c;
            }

            #region IDefinition ÉÅÉìÉo

            public float Evaluate(PointF v)
            {
                return this.a * v.X + this.b * v.Y + this.c;
            }

            public IDefinition DefineParallel(float d)
            {
                // Subtracting d times the length of (a, b) from c shifts the zero line by d along the
                // normal; for example a=3, b=4 and d=1 subtract 5 from c.
                return new BasedOn3Coeffs(this.a, this.b, Convert.ToSingle(
                    this.c - d * Math.Sqrt(a * a + b * b)));
            }

            #endregion
        }

        private interface IDefinition
        {
            float Evaluate(PointF v);
            IDefinition DefineParallel(float d);
        }
    }
}

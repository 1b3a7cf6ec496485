/*
 * Maps each of the five RelativeTextSize values to a caller-supplied delegate and runs the
 * delegate for a requested size. The abstract base stores the delegates in a Hashtable keyed by
 * size. The float, PointF and RectangleF subclasses cast the stored entry back to their own
 * delegate type and invoke it, so the value is computed on each call rather than fixed at
 * construction.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;

using Agilent.BELDEREX.Nls;
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;

namespace Agilent.BELDEREX.Analysis.Operation
{
	public class RelativeTextSizeTransform 
	{
        #region -- Classes
        public abstract class Predicate : IDisposable
        {
            private Hashtable table;

            protected Predicate(
                object largest, object large, object medium,
                object small, object smallest)
            {
                // The five keys are distinct, so Add cannot collide. A null delegate is stored as
                // given, and invoking it later throws NullReferenceException.
                table = new Hashtable();
                table.Add(RelativeTextSize.Largest, largest);
                table.Add(RelativeTextSize.Large, large);
                table.Add(RelativeTextSize.Medium, medium);
                table.Add(RelativeTextSize.Small, small);
                table.Add(RelativeTextSize.Smallest, smallest);
            }

            ~Predicate()
            {
                Dispose(false);
            }

            protected virtual void Dispose(bool disposing)
            {
                // The table is cleared only on an explicit Dispose. After that, GetPredicate
                // throws ArgumentException for every size.
                if (disposing)
                {
                    table.Clear();
                }
            }

            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            protected object GetPredicate(RelativeTextSize size)
            {
                // A size outside the five stored keys, such as an integer cast to the enum, gives
                // ArgumentException instead of a null lookup.
                if (!table.ContainsKey(size)) throw new ArgumentException();
                return table[size];
            }
        }

        public class FloatPredicate : Predicate
        {
            public delegate float Method();

            public FloatPredicate(
                Method largest, Method large, Method medium,
                Method small, Method smallest) :
                base(largest, large, medium, small, smallest)
            {
            }

            public float Predicate(RelativeTextSize size)
            {
                Throw.ForNull(size);
                // The stored object is cast to this class's delegate type and invoked, so the
                // delegate runs each time a value is requested.
                return (float)((Method)GetPredicate(size))();
            }
        }

        public class PointPredicate : Predicate
        {
            public delegate PointF Method();

            public PointPredicate(
                Method largest, Method large, Method medium,
                Method small, Method smallest) :
                base(largest, large, medium, small, smallest)
            {
            }

            public PointF Predicate(RelativeTextSize size)
            {
                Throw.ForNull(size);
                return ((Method)GetPredicate(size))();
            }
        }

        public class RectanglePredicate : Predicate
        {
            public delegate RectangleF Method();

            public RectanglePredicate(
                Method largest, Method large, Method medium,
                Method small, Method smallest) :
                base(largest, large, medium, small, smallest)
            {
            }

            public RectangleF Predicate(RelativeTextSize size)
            {
                Throw.ForNull(size);
                return ((Method)GetPredicate(size))();
            }
        }
        #endregion -- Classes
    }
}

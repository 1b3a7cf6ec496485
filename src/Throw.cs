/*
 * Argument guards that throw ArgumentNullException or ArgumentOutOfRangeException with no message
 * and no parameter name.
 */
using System;

namespace Agilent.BELDEREX.Analysis.Operation
{
    class Throw
    {
        public static void ForNull(object x)
        {
            if (x == null)
            {
                throw new ArgumentNullException();
            }
        }
        /// <summary>
        /// The params array itself is checked first, then each element; an empty argument list
        /// passes.
        /// </summary>
        public static void ForNullArgs(params object[] args)
        {
            ForNull(args);
            foreach (object arg in args)
            {
                if (arg == null)
                {
                    throw new ArgumentNullException();
                }
            }
        }
        public static void ForOutOfRange(int value, int min, int max)
        {
            // Both bounds are inclusive; for example, value 5 with min 0 and max 5 passes.
            if ((value < min) || (value > max))
            {
                throw new ArgumentOutOfRangeException();
            }
        }
    }
}

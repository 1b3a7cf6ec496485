using System;
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;

namespace Agilent.BELDEREX.Analysis.Operation
{
    /// <summary>Defines a class to provide a tick calibration set.</summary>
    public class LinearTickProvider : ITickProvider
    {
        /// <summary>Evaluates whether or not this provider can be used for the specified scale type.</summary>
        /// <param name="descriptor">The information which indicates the type of the scale.</param>
        /// <returns><c>true</c> iff this provider can be used for the scale of <paramref name="descriptor"/>.</returns>
        public bool Test(ScaleDescriptorBase descriptor)
        {
            // Only linear scale descriptors are accepted; any other scale type makes Create return
            // null.
            return descriptor is LinearScaleDescriptor;
        }

        /// <summary>Creates a tick provider based on this provider and with the given setup parameter.</summary>
        /// <param name="setup">The axis setup from which to determine maximum and minimum values.</param>
        /// <param name="scaleSetup">The scale preference.</param>
        /// <param name="fixNumber">The value indicating whether or not the number of delimiters is to be fixed.</param>
        /// <returns></returns>
        public ITick Create(IAxisSetup setup, IGraphScalePreferenceSetup scaleSetup, bool fixNumber)
        {
            if (this.Test(setup.ScaleType))
            {
                var range = setup.Range;
                // Reads .Value directly, so a range missing its minimum or maximum is not handled
                // here.
                return new LinearTick(range.MinValue.Value, range.MaxValue.Value, scaleSetup, fixNumber);
            }
            return null;
        }
    }
}

/*
 * Recognises common-log scale descriptors and creates a CommonLogTick over the axis range; Create
 * returns null for any other scale type.
 */
using System;
using Agilent.BELDEREX.DataModels;
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;

namespace Agilent.BELDEREX.Analysis.Operation
{
	using Math = System.Math;

	public class CommonLogTickProvider : ITickProvider
	{
		public bool Test(ScaleDescriptorBase descriptor)
		{
			return descriptor is CommonLogScaleDescriptor;
		}

		public ITick Create(IAxisSetup setup, IGraphScalePreferenceSetup scaleSetup, bool fixNumber)
		{
			if (this.Test(setup.ScaleType))
			{
				IQualifiedDoubleRange range = setup.Range;
				// A range that touches or crosses zero makes the CommonLogTick constructor throw.
				return new CommonLogTick(range.MinValue.Value, range.MaxValue.Value, scaleSetup);
			}
			return null;
		}
	}
}

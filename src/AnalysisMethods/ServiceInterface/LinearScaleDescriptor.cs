/*
 * Names the linear axis scale, which ScaleDescriptorBase.IsLinear recognises by this type.
 */
using System;

namespace Agilent.BELDEREX.Analysis.Methods.ServiceInterface
{
	/// <summary>The linear scale.</summary>
	[Serializable]
	public class LinearScaleDescriptor : ScaleDescriptorBase
	{
		public LinearScaleDescriptor()
			: base("Linear")
		{
		}
	}
}

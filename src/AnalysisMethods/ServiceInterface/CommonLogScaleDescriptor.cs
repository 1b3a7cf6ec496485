/*
 * Passes the name "Log" to ScaleDescriptorBase and keeps no state of its own.
 */
using System;

namespace Agilent.BELDEREX.Analysis.Methods.ServiceInterface
{
	/// <summary>The common (base 10) logarithmic scale.</summary>
	[Serializable]
	public class CommonLogScaleDescriptor : ScaleDescriptorBase
	{
		public CommonLogScaleDescriptor()
			: base("Log")
		{
		}
	}
}

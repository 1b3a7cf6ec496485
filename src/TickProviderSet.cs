/*
 * Picks a tick generator for an axis by asking a fixed, ordered list of providers, linear first
 * and common log second, and returning the first non-null result. If no provider accepts the axis,
 * Create returns null. The list is built once in the static constructor and shared by all callers.
 */
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;
using System.Collections;

namespace Agilent.BELDEREX.Analysis.Operation
{
	public class TickProviderSet
	{
		private static ArrayList	providers;

		static TickProviderSet()
		{
			providers = new ArrayList();

			providers.Add(new LinearTickProvider());
			providers.Add(new CommonLogTickProvider());
		}

		public static ITick Create(IAxisSetup axis, IGraphScalePreferenceSetup scaleSetup, bool fixNumber)
		{
			ITick	result = null;
			
			foreach (ITickProvider provider in providers)
			{
				if ((result = provider.Create(axis, scaleSetup, fixNumber)) != null) { break; }
			}

			return result;
		}
	}
}

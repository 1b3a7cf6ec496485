/*
 * Event data carrying the PreferenceEditCoordinator being edited. The constructor rejects null, so
 * Target is never null.
 */
using System;

namespace Agilent.BELDEREX.Analysis.Operation
{
	public class PreferenceEditEventArgs : EventArgs
	{
		private PreferenceEditCoordinator target;
		
		public PreferenceEditEventArgs(PreferenceEditCoordinator argTarget) {
			if (argTarget == null)
				throw new ArgumentNullException();
			this.target = argTarget;
		}
		
		public PreferenceEditCoordinator Target { get { return this.target; } }
	}
}

/*
 * Contracts for a visible display bound to an analysis suite, which exposes visibility, busy state
 * and an Unvisualized event, and for a controller of a running display.
 */
using System;
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;

namespace Agilent.BELDEREX.Analysis.Operation
{
    public interface IDataDisplay
    {
		IAnalysisSuite AnalysisSuite
		{ get; set; }
		
		bool Visible
		{ get; set; }
		bool Busy
		{ get; }
        
        void Start();
        void Abort();
		/// <summary>
		/// Returns a bool, so callers learn whether the wait completed.
		/// </summary>
		bool WaitForCompletion();

	    event EventHandler Unvisualized;
	}
	
	public interface IDisplayController
	{
		void Start();
		void Abort();
		bool WaitForCompletion();
		/// <summary>
		/// The TimeSpan overload bounds how long the caller blocks.
		/// </summary>
		bool WaitForCompletion(TimeSpan timeout);
	}
}

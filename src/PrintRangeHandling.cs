using System;

namespace Agilent.BELDEREX.Analysis.Operation
{
	/// <summary>
	/// Summary description for PrintRangeHandling.
	/// </summary>
	public class PrintRangeHandling
	{
		/// <summary>
		/// Each handling pairs one print range with the page handler that prints it.
		/// </summary>
		private PrintRange rangeId;
		private System.Drawing.Printing.PrintPageEventHandler handler;

		#region Construction
		/// <summary>
		/// Construct
		/// </summary>
		/// <param name="argRangeId">Print range ID</param>
		/// <param name="argHandler">Print handler</param>
		public PrintRangeHandling(PrintRange argRangeId, System.Drawing.Printing.PrintPageEventHandler argHandler)
		{
			// The handler must not be null; the range ID is taken as given.
			if(argHandler == null) { throw new System.ArgumentNullException(); }
			this.rangeId	= argRangeId;
			this.handler	= argHandler;

		}
		#endregion

		#region Property Handling
		/// <summary>
		/// Print range ID
		/// </summary>
		public PrintRange RangeId 
		{
			get { return this.rangeId; }
		}


		/// <summary>
		/// Print hander
		/// </summary>
		public System.Drawing.Printing.PrintPageEventHandler Handler
		{
			get { return this.handler; }
		}

		#endregion
	
	}
}

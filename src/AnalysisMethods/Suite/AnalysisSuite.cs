using System;
using System.Diagnostics;
using System.Threading;
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;
using Agilent.BELDEREX.InterOpModels;

namespace Agilent.BELDEREX.Analysis.Methods
{
	/// <summary>
	/// A measured result as the displays see it: its setup and the state it shares with the
	/// measurement. When the auto-analysis has placed its result on the graph's operation setup,
	/// the measurement calls CompleteAutoAnalysis: the result is applied, AutoAnalysisCompleted is
	/// set, and the display that shows the suite sets AutoAnalysisCompletedSyncer once it has shown
	/// it. The suite is a key of the displays' lists, by reference.
	/// </summary>
	public class AnalysisSuite : AutoReferable, IAnalysisSuite
	{
		private readonly IAnalysisSetup setup;
		private readonly Guid storeKey;
		private readonly AutoResetEvent autoAnalysisCompleted = new AutoResetEvent(false);
		private readonly AutoResetEvent autoAnalysisCompletedSyncer = new AutoResetEvent(false);
		private volatile bool operating;
		private int displayCount;
		private volatile Exception lastDisplayException;

		/// <summary>A suite of the setup; <paramref name="storeKey"/> is Guid.Empty for a result that is not stored.</summary>
		public AnalysisSuite(IAnalysisSetup setup, Guid storeKey)
		{
			if (setup == null) throw new ArgumentNullException("setup");
			this.setup = setup;
			this.storeKey = storeKey;
		}

		public IAnalysisSetup Setup
		{
			get { return this.setup; }
		}

		public Guid StoreKey
		{
			get { return this.storeKey; }
		}

		/// <summary>True while a display reads the result or applies its auto-analysis.</summary>
		public bool Operating
		{
			get { return this.operating; }
			set { this.operating = value; }
		}

		/// <summary>True while a display has the suite as its focused layer.</summary>
		public bool DisplayAttached
		{
			get { return Volatile.Read(ref this.displayCount) > 0; }
		}

		public void AttachDisplay()
		{
			Interlocked.Increment(ref this.displayCount);
		}

		public void DetachDisplay()
		{
			int count;
			do
			{
				count = Volatile.Read(ref this.displayCount);
			}
			while (count > 0 && Interlocked.CompareExchange(ref this.displayCount, count - 1, count) != count);
		}

		/// <summary>
		/// With <paramref name="reset"/> the graph takes back the ranges of its own setup; else
		/// its axes that show the data of an axis of <paramref name="last"/>'s graph take that
		/// axis' scale.
		/// </summary>
		public void InheritAxesSetup(IAnalysisSuite last, bool reset)
		{
			IGraphAnalysisSetup graph = this.setup.Vector.Graph;
			if (reset)
			{
				graph.RestoreAxesSet();
			}
			else if (last != null && last != this)
			{
				IGraphAnalysisSetup lastGraph = last.Setup.Vector.Graph;
				graph.CoerceScaleByData(lastGraph.XAxis, lastGraph.YAxes.ToArray());
			}
		}

		public WaitHandle AutoAnalysisCompleted
		{
			get { return this.autoAnalysisCompleted; }
		}

		public EventWaitHandle AutoAnalysisCompletedSyncer
		{
			get { return this.autoAnalysisCompletedSyncer; }
		}

		/// <summary>
		/// Applies the auto-analysis result placed on the graph and, if a display shows the suite,
		/// signals it and waits up to <paramref name="timeout"/> until it has shown the result;
		/// false if it has not by then.
		/// </summary>
		public bool CompleteAutoAnalysis(TimeSpan timeout)
		{
			this.setup.Vector.Graph.Operation.ApplyGraphSetup();
			if (!this.DisplayAttached) return true;
			this.autoAnalysisCompletedSyncer.Reset();
			this.autoAnalysisCompleted.Set();
			return this.autoAnalysisCompletedSyncer.WaitOne(timeout);
		}

		/// <summary>The last failure a display reported; null if none.</summary>
		public Exception LastDisplayException
		{
			get { return this.lastDisplayException; }
		}

		public void AssertDisplayException(Exception exception)
		{
			this.lastDisplayException = exception;
			Trace.WriteLine("Data display failure on " + this.setup.Title + ": " + exception);
		}
	}
}

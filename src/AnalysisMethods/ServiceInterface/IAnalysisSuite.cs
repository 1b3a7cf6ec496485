using System;
using System.Threading;
using Agilent.BELDEREX.InterOpModels;

namespace Agilent.BELDEREX.Analysis.Methods.ServiceInterface
{
	/// <summary>A measured result shown by a data display: its analysis setup and the state the display shares with the measurement.</summary>
	public interface IAnalysisSuite : IAutoReferable
	{
		IAnalysisSetup Setup { get; }
		/// <summary>The key the result is stored under; Guid.Empty for a result that is not stored.</summary>
		Guid StoreKey { get; }
		/// <summary>True while a display reads the result or applies its auto-analysis.</summary>
		bool Operating { get; set; }
		/// <summary>The suite became the focused layer of a display.</summary>
		void AttachDisplay();
		/// <summary>The suite is no longer the focused layer of a display.</summary>
		void DetachDisplay();
		/// <summary>Takes the axis scales of <paramref name="last"/>; <paramref name="reset"/> restores the setup's own scales instead.</summary>
		void InheritAxesSetup(IAnalysisSuite last, bool reset);
		/// <summary>Set each time the auto-analysis of the result has completed.</summary>
		WaitHandle AutoAnalysisCompleted { get; }
		/// <summary>Set by the display once it has shown the auto-analysis result.</summary>
		EventWaitHandle AutoAnalysisCompletedSyncer { get; }
		/// <summary>Reports a failure of the display to the suite's owner.</summary>
		void AssertDisplayException(Exception exception);
	}
}

using System.Drawing;
using Agilent.BELDEREX.InterOpModels;
using Agilent.BELDEREX.Analysis.Operation;

namespace Agilent.BELDEREX.Analysis.Methods.ServiceInterface
{
	/// <summary>The application's preferences of the data display: the defaults of the graph, the list, the panes and the window; every setter stores them.</summary>
	public interface IAnalysisPreferenceSuite : IAutoReferable
	{
		IAnalysisPreferenceSetup AnalysisPreference { get; set; }
		IGraphPreferenceSetup GraphPreference { get; set; }
		IDisplayPreferenceSetup DisplayPreference { get; set; }
		void SetDisplayPreference(IDisplayPreferenceSetup value);
		/// <summary>The stored default of the list.</summary>
		IListPreferenceSetup ListPreference { get; }
		// The list settings in use, stored as the default by SaveAppliedListPreference.
		ListDisplayPosition ListDisplayPosition { get; set; }
		Size ListDisplaySizeAtBottom { get; set; }
		Size ListDisplaySizeAtRight { get; set; }
		bool ListDisplayDataStatusVisible { get; set; }
		ListDisplayUnitDisplayStyle ListDisplayUnitDisplayStyle { get; set; }
		NumberDisplayFormat ListDisplayNumberDisplayFormat { get; set; }
		/// <summary>Stores the list settings in use as the list's default.</summary>
		void SaveAppliedListPreference();
	}
}

/*
 * Exposes the list pane's stored default read-only; the preference suite's
 * SaveAppliedListPreference fills it.
 */
using System.Drawing;
using Agilent.BELDEREX.Analysis.Operation;

namespace Agilent.BELDEREX.Analysis.Methods.ServiceInterface
{
	/// <summary>The stored default of the list pane.</summary>
	public interface IListPreferenceSetup
	{
		ListDisplayPosition DisplayPosition { get; }
		/// <summary>
		/// The bottom and right placements each keep their own size.
		/// </summary>
		Size DisplaySizeAtBottom { get; }
		Size DisplaySizeAtRight { get; }
		bool DataStatusVisible { get; }
		ListDisplayUnitDisplayStyle UnitDisplayStyle { get; }
		NumberDisplayFormat NumberFormat { get; }
	}
}

using System.Collections.Generic;
using System.Drawing;
using Agilent.BELDEREX.InterOpModels;

namespace Agilent.BELDEREX.Analysis.Methods.ServiceInterface
{
	/// <summary>The size and place of the data display window and its tool strips.</summary>
	public interface IDisplayPreferenceSetup : IAutoReferable
	{
		/// <summary>The window size; NaN when not set.</summary>
		SizeF Size { get; set; }
		/// <summary>The window location; NaN when not set.</summary>
		PointF Location { get; set; }
		/// <summary>The tool strips, row by row.</summary>
		List<List<ToolStripSetting>> ToolStripRows { get; set; }
		void SetToolStripRows(List<List<ToolStripSetting>> rows);
		/// <summary>True while nothing is set.</summary>
		bool IsDefaultSetup { get; }
		void Reset();
	}
}

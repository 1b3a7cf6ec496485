/*
 * Commands sent to displays: set the display mode, open a preview, update or remove test results,
 * and close one or all displays.
 */
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;

namespace Agilent.BELDEREX.Analysis.Operation
{
	public interface IDisplayCommander
	{
		/// <summary>
		/// Returns a bool reporting whether the requested mode was applied.
		/// </summary>
		bool SetDisplayMode(DataDisplayMode value);
		void OpenPreviewMode();
		void UpdateTestResult();		
		void RemoveTestResult();
		void CloseDisplay();
		void CloseAllDisplay();
	} 
}

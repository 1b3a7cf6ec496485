/*
 * Lets a display allocation UI expose a Multiple flag and raise an event when that flag changes.
 */
using System;
using System.Windows.Forms;
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;

namespace Agilent.BELDEREX.Analysis.Operation
{
	public interface IDataDisplayAllocationUI
	{
		event EventHandler MultipleChanged;
		bool Multiple{ get; set;}
	}

}

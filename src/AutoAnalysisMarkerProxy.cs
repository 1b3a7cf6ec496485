/*
 * Wraps a marker setup from the service interface, exposing Enabled as a pass-through and its Data
 * part as a point-by-data proxy that is built in the constructor and disposed with this object.
 */
using System;
using System.Windows.Forms;
using Agilent.BELDEREX.InterOpModels;
using Agilent.BELDEREX.InterOpModels.DataModels;
using Agilent.BELDEREX.InterOpModels.Forms;
using Agilent.BELDEREX.InterOpModels.Operation.Actions;
using Agilent.BELDEREX.InterOpModels.Details;
using Agilent.BELDEREX.GuiModels;

namespace Agilent.BELDEREX.Analysis.Operation
{
	internal class AutoAnalysisMarkerProxy : SingleAutoRefHolder
	{
		private Agilent.BELDEREX.Analysis.Methods.ServiceInterface.IAutoAnalysisMarker setup;

		private AutoAnalysisPointByDataProxy    data;
		
		internal AutoAnalysisMarkerProxy(Agilent.BELDEREX.Analysis.Methods.ServiceInterface.IAutoAnalysisMarker argSetup):
			base(argSetup)
		{
			// A null setup throws before setup.Data is read, so the child proxy never receives a
			// null.
			if(argSetup == null)
			{
				throw new ArgumentNullException();
			}

			setup = argSetup;

			data = new AutoAnalysisPointByDataProxy( setup.Data );
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				data.Dispose();
			}

			base.Dispose(disposing);
		}

		internal AutoAnalysisPointByDataProxy Data{get{return data;}}

		internal bool Enabled
		{
			get
			{
				return(setup.Enabled);
			}
			set
			{
				setup.Enabled = value;
			}
		}
	}
}

/*
 * Wraps a line-point setup object from the service interface. It builds child proxies for the
 * setup's XY and Data parts and passes Type reads and writes straight through to the setup. Both
 * child proxies are created once in the constructor and disposed together with this object.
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
	internal class AutoAnalysisLinePointProxy : SingleAutoRefHolder
	{
		private Agilent.BELDEREX.Analysis.Methods.ServiceInterface.IAutoAnalysisLinePoint setup;

		private AutoAnalysisPointByXYProxy xy;
		private AutoAnalysisPointByDataProxy data;
		
		internal AutoAnalysisLinePointProxy(Agilent.BELDEREX.Analysis.Methods.ServiceInterface.IAutoAnalysisLinePoint argSetup):
			base(argSetup)
		{
			// The base constructor has already received argSetup, but a null here throws before
			// setup.XY or setup.Data is read.
			if(argSetup == null)
			{
				throw new ArgumentNullException();
			}

			setup = argSetup;

			xy             =  new  AutoAnalysisPointByXYProxy( setup.XY );
			data           =  new  AutoAnalysisPointByDataProxy(  setup.Data );
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				// Children are released only on the explicit disposing path, data before xy, and
				// before the base class gets its turn.
				data.Dispose();
				xy.Dispose();
			}

			base.Dispose(disposing);
		}


		internal AutoAnalysisPointByXYProxy XY{get{return xy;}}
		internal AutoAnalysisPointByDataProxy Data{get{return data;}}

		internal Agilent.BELDEREX.Analysis.Methods.ServiceInterface.AutoAnalysisPointType Type
		{
			get
			{
				return(setup.Type);
			}
			set
			{
				setup.Type = value;
			}
		}
	}
}

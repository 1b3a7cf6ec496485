/*
 * Wraps a point-by-data setup from the service interface, exposing StartAt as a pass-through flag
 * and four string fields as lazily created StringProxy objects. Each proxy holds delegates to a
 * protected getter and setter pair here, so edits made through it go straight to the setup. Every
 * setter turns null into an empty string.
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
	internal class AutoAnalysisPointByDataProxy : SingleAutoRefHolder
	{
		private Agilent.BELDEREX.Analysis.Methods.ServiceInterface.IAutoAnalysisPointByData setup;

		// CondDatum
		private Agilent.BELDEREX.GuiModels.StringProxy    condDatumProxy;
		// CondValue
		private Agilent.BELDEREX.GuiModels.StringProxy    condValueProxy;
		// StartAtDatum
		private Agilent.BELDEREX.GuiModels.StringProxy    startAtDatumProxy;
		// StartAtValue
		private Agilent.BELDEREX.GuiModels.StringProxy    startAtValueProxy ;

		internal AutoAnalysisPointByDataProxy(Agilent.BELDEREX.Analysis.Methods.ServiceInterface.IAutoAnalysisPointByData argSetup):
			base(argSetup)
		{
			if(argSetup == null)
			{
				throw new ArgumentNullException();
			}

			setup = argSetup;

			// All four proxies start unset and are created only when their property is first read.
			condDatumProxy               =  condValueProxy     =  startAtDatumProxy       =  startAtValueProxy =  null;
		}

		internal bool StartAt
		{
			get
			{
				return(setup.StartAt);
			}
			set
			{
				setup.StartAt = value;
			}
		}

		// Datum
		protected string GetCondDatum()
		{
			return(setup.Datum);
		}
		protected void SetCondDatum( string  value )
		{
			// Null becomes string.Empty, so this path never stores null in Datum; an empty string
			// is stored unchanged.
			setup.Datum = value != null  ?  value : string.Empty ;
		}

		internal IStringProxy    DatumProxy
		{
			get
			{
				// Built on the first read of DatumProxy and cached, so later reads return the same
				// instance bound to this object's setup.
				if(condDatumProxy == null)
				{
					condDatumProxy =  new Agilent.BELDEREX.GuiModels.StringProxy(
																new Agilent.BELDEREX.GuiModels.StringProxy.SetValueMethod(this.SetCondDatum),
																new Agilent.BELDEREX.GuiModels.StringProxy.GetValueMethod(this.GetCondDatum),
																null,
																null,
																null
														);
				}
				return(condDatumProxy);
			}
		}

		// CondValue
		protected string GetCondValue()
		{
			return(setup.Value);
		}
		protected void SetCondValue( string  value )
		{
			// Same null handling as SetCondDatum, applied to setup.Value.
			setup.Value = value != null  ?  value : string.Empty ;
		}

		internal IStringProxy    ValueProxy
		{
			get
			{
				if(condValueProxy == null)
				{
					condValueProxy =  new Agilent.BELDEREX.GuiModels.StringProxy(
																new Agilent.BELDEREX.GuiModels.StringProxy.SetValueMethod(this.SetCondValue),
																new Agilent.BELDEREX.GuiModels.StringProxy.GetValueMethod(this.GetCondValue),
																null,
																null,
																null
														);
				}
				return(condValueProxy);
			}
		}

		// SearchStartDatum
		protected string GetStartAtDatum()
		{
			return(setup.StartAtDatum);
		}
		protected void SetStartAtDatum( string  value )
		{
			// Stored independently of the StartAt flag; nothing here clears the start-at text when
			// StartAt is false.
			setup.StartAtDatum = value != null  ?  value : string.Empty ;
		}

		internal IStringProxy    StartAtDatumProxy
		{
			get
			{
				if(startAtDatumProxy == null)
				{
					// Same lazy, cached construction as DatumProxy, bound to the start-at datum
					// accessors.
					startAtDatumProxy =  new Agilent.BELDEREX.GuiModels.StringProxy(
																new Agilent.BELDEREX.GuiModels.StringProxy.SetValueMethod(this.SetStartAtDatum),
																new Agilent.BELDEREX.GuiModels.StringProxy.GetValueMethod(this.GetStartAtDatum),
																null,
																null,
																null
														);
				}
				return(startAtDatumProxy);
			}
		}

		// SearchStartValue
		protected string GetStartAtValue()
		{
			return(setup.StartAtValue);
		}
		protected void SetStartAtValue( string  value )
		{
			// Null becomes string.Empty, as in the other three setters.
			setup.StartAtValue = value != null  ?  value : string.Empty ;
		}

		internal IStringProxy    StartAtValueProxy
		{
			get
			{
				if(startAtValueProxy == null)
				{
					// Same lazy, cached construction, bound to the start-at value accessors.
					startAtValueProxy =  new Agilent.BELDEREX.GuiModels.StringProxy(
																new Agilent.BELDEREX.GuiModels.StringProxy.SetValueMethod(this.SetStartAtValue),
																new Agilent.BELDEREX.GuiModels.StringProxy.GetValueMethod(this.GetStartAtValue),
																null,
																null,
																null
														);
				}
				return(startAtValueProxy);
			}
		}
	}
}

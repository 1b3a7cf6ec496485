/*
 * Wraps a line setup from the service interface: two endpoint proxies, pass-through Enabled, Fix
 * and Type flags, and lazily built proxies for the gradient expression and the target Y axis. The
 * setup stores the target axis as an integer index. Here it is exposed as a descriptor picked from
 * a fixed set of eight named axes that the constructor builds. SetTargetAxis keeps the cached
 * descriptor and the stored index in step. The GUI proxies call back into the protected get, set
 * and enumerate methods through delegates bound to this instance.
 */
using System;
using System.Windows.Forms;
using Agilent.BELDEREX.InterOpModels;
using Agilent.BELDEREX.InterOpModels.DataModels;
using Agilent.BELDEREX.InterOpModels.Forms;
using Agilent.BELDEREX.InterOpModels.Operation.Actions;
using Agilent.BELDEREX.InterOpModels.Details;
using Agilent.BELDEREX.GuiModels;

using IDescriptorSet = Agilent.BELDEREX.DataModels.IDescriptorSet;
using IDescriptorProxy = Agilent.BELDEREX.GuiModels.IDescriptorProxy;

namespace Agilent.BELDEREX.Analysis.Operation
{
	internal class AutoAnalysisLineProxy : SingleAutoRefHolder
	{
		private Agilent.BELDEREX.Analysis.Methods.ServiceInterface.IAutoAnalysisLine    setup;

		private AutoAnalysisLinePointProxy  point1;
		private AutoAnalysisLinePointProxy  point2;

		// Gradient
		private Agilent.BELDEREX.GuiModels.StringProxy               gradientProxy;

		// TargetAxis
		private DescriptorProxy                      targetAxisProxy;
		/// <summary>
		/// Position in this array becomes the index stored in setup.TargetYAxis, so "Y1" maps to 0
		/// and "Y8" to 7; reordering it changes which axis saved setups refer to.
		/// </summary>
		private readonly string[]                    yAxesText      = new string[]{ "Y1", "Y2", "Y3", "Y4", "Y5", "Y6", "Y7", "Y8" };
		/// <summary>
		/// Shared placeholder used when the stored index does not fit the set; it is never added to
		/// axesSet.
		/// </summary>
		private static readonly Agilent.BELDEREX.DataModels.Descriptor            NullAxis       = new Agilent.BELDEREX.DataModels.Descriptor();
		private Agilent.BELDEREX.DataModels.IDescriptor                            targetAxis;
		private Agilent.BELDEREX.DataModels.DescriptorSet                          axesSet;
		
		internal AutoAnalysisLineProxy(Agilent.BELDEREX.Analysis.Methods.ServiceInterface.IAutoAnalysisLine argSetup):
			base(argSetup)
		{
			if(argSetup == null)
				throw new ArgumentNullException();

			setup              =  argSetup;

			point1             =  new  AutoAnalysisLinePointProxy( setup.Point1 );
			point2             =  new  AutoAnalysisLinePointProxy( setup.Point2 );

			gradientProxy      =  null;
			targetAxisProxy    =  null;

			axesSet            =  new Agilent.BELDEREX.DataModels.DescriptorSet();
			for ( int i = 0;  i < yAxesText.Length;  i++ )
			{
				axesSet.Add( new Agilent.BELDEREX.DataModels.Descriptor( yAxesText[i] ) );
			}
			// Maps the stored index to a descriptor, e.g. TargetYAxis 2 gives "Y3", while 8 or
			// more gives NullAxis because Count is 8.
			targetAxis         =  axesSet.Count > setup.TargetYAxis  ? axesSet[ setup.TargetYAxis ] : NullAxis;
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				// Endpoints are released in reverse order of their creation.
				point2.Dispose();
				point1.Dispose();
			}

			base.Dispose(disposing);
		}

		internal AutoAnalysisLinePointProxy    Point1{get{return(point1);}}
		internal AutoAnalysisLinePointProxy    Point2{get{return(point2);}}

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

		internal bool Fix
		{
			get
			{
				return(setup.Fix);
			}
			set
			{
				setup.Fix = value;
			}
		}

		internal Agilent.BELDEREX.Analysis.Methods.ServiceInterface.LineType Type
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

		protected Agilent.BELDEREX.DataModels.IDescriptor GetTargetAxis()
		{
			return(targetAxis);
		}

		protected void SetTargetAxis( Agilent.BELDEREX.DataModels.IDescriptor  value )
		{
			// IndexOf decides membership, so NullAxis or any descriptor not in axesSet is rejected
			// with ArgumentException and the setup is left unchanged.
			int  index   = axesSet.IndexOf( value );
			if ( index < 0  ||  index >= axesSet.Count )
			{
				throw new ArgumentException();
			}

			// The cached descriptor is taken from the set rather than from the argument, and the
			// same index is written to the setup so the two agree.
			targetAxis         =  axesSet[ index ];
			setup.TargetYAxis  =  index;
		}

		protected Agilent.BELDEREX.DataModels.IDescriptorSet EnumAxes()
		{
			return(axesSet);
		}

		internal IDescriptorProxy    TargetAxisProxy
		{
			get
			{
				// Created on first access and reused afterwards; its delegates point at this
				// instance's axis methods, and EnumAxes supplies the eight choices.
				if(targetAxisProxy == null)
				{
					targetAxisProxy = new DescriptorProxy(
									new DescriptorProxy.SetValueMethod(this.SetTargetAxis),
									new DescriptorProxy.GetValueMethod(this.GetTargetAxis),
									null,
									null,
									new DescriptorProxy.EnumeratingMethod(this.EnumAxes)
									);
				}
				return(targetAxisProxy);
			}
		}

		protected string GetGradient()
		{
			return(setup.GradientExpr);
		}

		protected void SetGradient( string  value )
		{
			// Checked with Throw.ForNull before assignment, whereas the point-by-data setters
			// replace null with an empty string.
			Throw.ForNull( value );
			setup.GradientExpr = value;
		}

		internal IStringProxy    GradientProxy
		{
			get
			{
				// Built once on first use, with only the set and get delegates supplied.
				if(gradientProxy == null)
				{
					gradientProxy =  new Agilent.BELDEREX.GuiModels.StringProxy(
											new Agilent.BELDEREX.GuiModels.StringProxy.SetValueMethod(this.SetGradient),
											new Agilent.BELDEREX.GuiModels.StringProxy.GetValueMethod(this.GetGradient),
											null,
											null,
											null
									  );
				}
				return(gradientProxy);
			}
		}
	}
}

/*
 * Pairs one selected datum descriptor with the set of descriptors it may be chosen from. The
 * choice is exposed through a DescriptorProxy, created on first use, whose get, set and enumerate
 * callbacks are GetDatum, SetDatum and EnumDatum. Undefine clears both references, so Defined
 * becomes false and the callbacks fall back to empty values.
 */
namespace Agilent.BELDEREX.Analysis.Operation
{
using System;
using System.Windows.Forms;
using Agilent.BELDEREX.DataModels;
using Agilent.BELDEREX.GuiModels;
using Agilent.BELDEREX.GuiModels.Applications;
using Agilent.BELDEREX.GuiModels.Composition;

/// <summary>
/// ListSetupProxy
/// </summary>
///
public class ListSetupProxy : ParamProxy, IVectorOutputParamProxy
{
	// Standard Fields
	IDatumDescriptor      datum= null;
	IDatumDescriptorSet   descriptors= null;
	DescriptorProxy       datumProxy= null;

	// Constructor
	public ListSetupProxy( ) : base()
	{
		datum= null;	
		descriptors= null;
		datumProxy = null;	
	}
	
	#region Setup

	public static ListSetupProxy Create(IDatumDescriptor datum, IDatumDescriptorSet descriptors)
	{
		Throw.ForNullArgs(datum, descriptors);
		ListSetupProxy proxy= new ListSetupProxy();
		proxy.Define(datum, descriptors);
		return(proxy);
	}

	public void Define(IDatumDescriptor datum, IDatumDescriptorSet descriptors)
	{
		Throw.ForNullArgs(datum, descriptors);
		this.datum= datum;
		this.descriptors= descriptors;
	}

	public void Undefine()
	{
		this.datum= null;
		this.descriptors= null;
	}

	#endregion

	#region Accessors
	public bool Defined
	{
		get { return(this.datum != null); }
	}

	public IDatumDescriptor Datum
	{
		get { return(this.datum); }
	}
	#endregion

	#region IVectorOutputParamProxy Members

	public IDescriptorProxy NameProxy
	{
		get
		{
			if(this.datumProxy == null)
			{
				// Created once and then reused. Null is passed for the two callbacks this proxy
				// does not supply.
				this.datumProxy = new DescriptorProxy(new DescriptorProxy.SetValueMethod (SetDatum), new DescriptorProxy.GetValueMethod (GetDatum), null, null, new DescriptorProxy.EnumeratingMethod(EnumDatum));
			}
			return this.datumProxy;
		}
	}
	#endregion

	#region Implementation
	private IDescriptor GetDatum()
	{
		if(this.datum == null)
		{
			// While undefined, an empty descriptor is returned, so callers never receive null.
			return(new DatumDescriptor());
		}
		else
		{
			return this.datum;
		}
	}

	private void SetDatum(IDescriptor value)
	{
		// A value is ignored while undefined or when it is not in the set. Otherwise the set's own
		// entry, located by IndexOf, is stored rather than the value passed in.
		if((this.datum != null) && (this.descriptors.Contains(value)))
		{
			int index = this.descriptors.IndexOf(value);
			this.datum = this.descriptors[index];
		}
	}

	private IDescriptorSet EnumDatum()
	{
		if (this.datum == null)
		{
			// While undefined, an empty set is returned, so there is nothing to choose from.
			return(new DatumDescriptorSet());
		}
		else
		{
			return this.descriptors;
		}
	}
	#endregion
}
}

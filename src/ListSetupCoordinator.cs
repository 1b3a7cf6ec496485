/*
 * Keeps an ordered list of ListSetupProxy objects, one per descriptor of an IListAnalysisSetup, so
 * the set of listed data can be edited. LoadSetup rebuilds the list from the setup. AddDatum,
 * RemoveDatumAt and the move methods edit it in place. SaveSetup writes back, in list order, the
 * datum of each proxy still found in the sink set. Each editing and saving operation does nothing
 * until a non-null setup has been loaded.
 */
namespace Agilent.BELDEREX.Analysis.Operation
{
using System;
using System.Collections;
using Agilent.BELDEREX.DataModels;
using Agilent.BELDEREX.DataModels.Output;
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;

/// <summary>
/// ListSetupCoordinator is used to obtain and propagate user list setup information.
/// </summary>
///
public class ListSetupCoordinator
{
	// Standard Fields
	private IListAnalysisSetup setup= null;
	private ArrayList          proxies= null;

	// Constructor
	public ListSetupCoordinator()
	{
		setup= null;	
		proxies = new ArrayList();
	}

	#region Operations
	public void LoadSetup(IListAnalysisSetup setup)
	{
		// The list is replaced even when setup is null, so loading null both clears the list and
		// turns off editing.
		this.proxies= new ArrayList();
		if (null != setup)
		{
			IDatumDescriptor [] descriptors = setup.Descriptors;
			IDatumDescriptorSet sink= setup.SinkDescriptors;
			for (int i= 0; i < descriptors.Length; i++)
			{
				this.proxies.Add(ListSetupProxy.Create(descriptors[i], sink));
			}		
		}
		this.setup= setup;
    }

	/// <summary>
	/// Rebuilds the proxies from the setup, which discards any edits not yet saved.
	/// </summary>
	public void ReloadSetup()
	{
		if (null != setup)
		{
			this.LoadSetup(this.setup);
		}
	}

	public void SaveSetup()
	{
		if (null != setup)
		{
			ArrayList list= new ArrayList();
			IDatumDescriptorSet sink= setup.SinkDescriptors;
			for (int i= 0; i < this.proxies.Count; i++)
			{
				ListSetupProxy datumProxy= proxies[i] as ListSetupProxy;
				// Entries whose datum is no longer in the sink set are left out of the saved
				// values.
				if (null != datumProxy && sink.Contains(datumProxy.Datum))
				{
					list.Add(new DatumDescriptor(datumProxy.Datum));
				}
			}
			setup.SetValues((DatumDescriptor[])list.ToArray(typeof(DatumDescriptor)));
		}
	}
	#endregion

	#region Accessors
	public ListSetupProxy[] Proxies
	{
		// Returns a new array on each call, so later reordering does not change an array already
		// handed out.
		get { return (ListSetupProxy[])(this.proxies.ToArray(typeof(ListSetupProxy))); }
	}

	public ListSetupProxy AddDatum()
	{
		if (null != setup)
		{
			IDatumDescriptorSet sink= setup.SinkDescriptors;
			// A new entry starts on the first sink descriptor, or on an empty DatumDescriptor if
			// the sink is empty. With no setup, null is returned.
			IDatumDescriptor descriptor= (0 < sink.Count) ? sink[0] : new DatumDescriptor();
			ListSetupProxy proxy= ListSetupProxy.Create(descriptor, sink);
			proxies.Add(proxy);
			return(proxy);
		}
		return(null);
	}

	public void RemoveDatumAt(int index)
	{
		if (null != setup)
		{
			if (index < 0 || index >= proxies.Count) throw new ArgumentOutOfRangeException();

			ListSetupProxy proxy= proxies[index] as ListSetupProxy;
			if (null != proxy)
			{
				// The removed proxy is undefined first, so any other holder of it sees Defined as
				// false.
				proxy.Undefine();
			}
			proxies.RemoveAt(index);
		}
	}

	public void MoveUpDatum(int index)
	{
		if (null != setup)
		{
			if (index < 0 || index >= proxies.Count) throw new ArgumentOutOfRangeException();

			if (0 < index)
			{
				// Reversing two elements swaps index-1 and index. For example, [A,B,C] with index
				// 2 becomes [A,C,B]. Index 0 is a no-op.
				proxies.Reverse(index-1, 2);
			}
		}
	}

	public void MoveDownDatum(int index)
	{
		if (null != setup)
		{
			if (index < 0 || index >= proxies.Count) throw new ArgumentOutOfRangeException();

			if (index < proxies.Count-1)
			{
				// Swaps index and index+1; the last index is a no-op.
				proxies.Reverse(index, 2);
			}
		}
	}
	#endregion
}
}

/*
 * Adapts one IAxisSetup and its candidate datum descriptors to the graph-axis parameter proxies
 * used by the GUI: datum name, group name, scale type, minimum, maximum and run-time autoscale.
 * Each public proxy is created lazily, once, around private get, set and enumerate methods. Those
 * methods read the current setup every time, so a cached proxy follows later Define and Undefine
 * calls. Until Define binds a setup, and after Undefine, getters return defaults and setters do
 * nothing. Group names are shown to the user as labels, with the empty name shown as "(None)" and
 * turned back into an empty string when written.
 */
using System;
using Agilent.BELDEREX.DataModels;
using Agilent.BELDEREX.GuiModels;
using Agilent.BELDEREX.GuiModels.Applications;
using Agilent.BELDEREX.InterOpModels;
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;
using Agilent.BELDEREX.GuiModels.Composition;

///////////////////////////////////////////////////////
namespace Agilent.BELDEREX.Analysis.Operation
{
	///////////////////////////////////////////////////////
	public class AxisSetupProxy : ParamProxy, IGraphAxisParamProxy
	{
		/// <summary>
		/// Label standing in for the empty group name in both directions of the mapping.
		/// </summary>
		private const string EmptyGroupNameLabel = "(None)";
		
		//----------------------------=---------------------------
		public AxisSetupProxy()
		{
			// Leaves the proxy undefined. Scales is the only candidate set filled here, which is
			// why EnumScale works without a setup.
			setup          = null;
			setupRef       = null;
			descriptors    = null;
			groupNames     = null;
			scales         = new ScaleTypeSet();
			
			datumProxy     = null;
			groupNameProxy = null;
			scaleProxy     = null;
			minProxy       = null;
			maxProxy       = null;
		}
		//----------------------------=---------------------------

		//----------------------------=---------------------------
		public static AxisSetupProxy Create(IAxisSetup setup, IDatumDescriptorSet descriptors)
		{
			// Both arguments are checked, then the work is handed to Define so both entry points
			// keep the same rules.
			Throw.ForNullArgs(setup, descriptors);
			
			AxisSetupProxy proxy = new AxisSetupProxy();
			proxy.Define(setup, descriptors);
			return (proxy);
		}
		//----------------------------=---------------------------

		//----------------------------=---------------------------
		public void Define(IAxisSetup setup, IDatumDescriptorSet descriptors)
		{
			Throw.ForNullArgs(setup, descriptors);
			
			this.setup      = setup;
			this.descriptors = descriptors;
			// Group labels are built from setup.GroupNames at this moment. A later change to that
			// array shows up only after Define is called again.
			this.groupNames  = this.CreateCandidates(setup.GroupNames);
			// Wraps the bound setup. Undefine disposes it.
			this.setupRef    = new AutoRef(this.setup);
		}
		//----------------------------=---------------------------

		//----------------------------=---------------------------
		public void Undefine()
		{
			// The group name is cleared to the empty string before the setup is released, so a
			// detached setup keeps no group.
			if (this.setup != null) {
				this.setup.GroupName = string.Empty;
			}
			
			this.setup = null;
			this.descriptors = null;
			this.setupRef.Dispose();
		}
		//----------------------------=---------------------------
		
		//----------------------------=---------------------------
		public bool Defined
		{
			get
			{
				return (this.setup != null);
			}
		}
		//----------------------------=---------------------------
		
		//----------------------------=---------------------------
		public IAxisSetup Setup
		{
			get
			{
				return (this.setup);
			}
		}
		//----------------------------=---------------------------


		#region IGraphAxisParamProxy Members

		//----------------------------=---------------------------
		private IDescriptor GetDatum()
		{
			// A fresh empty descriptor is returned while undefined so callers never get null.
			if (this.setup == null) {
				return (new DatumDescriptor());
			}
			return (this.setup.Descriptor);
		}
		//----------------------------=---------------------------

		//----------------------------=---------------------------
		private void SetDatum(IDescriptor value)
		{
			// Only members of the descriptor set are accepted, and the set's own instance at
			// IndexOf is stored rather than the caller's object. Values not in the set are ignored
			// without error.
			if ((this.setup != null) && (this.descriptors.Contains(value))) {
				int index = this.descriptors.IndexOf(value);
				this.setup.Descriptor = this.descriptors[index];
			}
		}
		//----------------------------=---------------------------

		//----------------------------=---------------------------
		private IDescriptorSet EnumDatum()
		{
			if (this.setup == null) {
				return (new DatumDescriptorSet());
			}
			
			return (this.descriptors);
		}
		//----------------------------=---------------------------

		//----------------------------=---------------------------
		public IDescriptorProxy  NameProxy
		{
			get
			{
				// Built once. The delegates read this.setup on every call, so the proxy reflects
				// whichever setup is defined at that time.
				if (this.datumProxy == null) {
					this.datumProxy = new DescriptorProxy(
						new DescriptorProxy.SetValueMethod(SetDatum),
						new DescriptorProxy.GetValueMethod(GetDatum),
						null,
						null,
						new DescriptorProxy.EnumeratingMethod(EnumDatum));
				}
				return (this.datumProxy);
			}
		}
		//----------------------------=---------------------------

		#endregion
		
		
		#region IGraphAxisParamProxy Members

		//----------------------------=---------------------------
		private IDescriptor GetGroupName()
		{
			if (this.setup == null) {
				return (new Descriptor());
			}
			// Returns a label rather than the raw name: an empty group name comes back as
			// "(None)".
			return (GetGroupNameLabel(this.setup.GroupName));
		}
		//----------------------------=---------------------------

		//----------------------------=---------------------------
		private void SetGroupName(IDescriptor value)
		{
			// Membership is checked against the labels, then the label is turned back into a name.
			// Example: GroupNames {"", "G1"} gives labels {"(None)", "G1"}. Picking "(None)"
			// writes "", and picking "G1" writes "G1".
			if ((this.setup != null) && (this.groupNames.Contains(value))) {
				this.setup.GroupName = GetGroupNameFromLabel(value);
			}
		}
		//----------------------------=---------------------------

		//----------------------------=---------------------------
		private IDescriptorSet EnumGroupName()
		{
			if (this.setup == null) {
				return (new DescriptorSet());
			}
			return (this.groupNames);
		}
		//----------------------------=---------------------------

		//----------------------------=---------------------------
		public IDescriptorProxy GroupNameProxy
		{
			get
			{
				if (this.groupNameProxy == null) {
					this.groupNameProxy = new DescriptorProxy(
						new DescriptorProxy.SetValueMethod(SetGroupName),
						new DescriptorProxy.GetValueMethod(GetGroupName),
						null,
						null,
						new DescriptorProxy.EnumeratingMethod(EnumGroupName));
				}
				return (this.groupNameProxy);
			}
		}
		//----------------------------=---------------------------
		
		//------------------------------------------------------------
		private IDescriptor GetScale()
		{
			if (this.setup == null) {
				// Linear is the default scale shown while undefined.
				return (ScaleTypeSet.Linear);
			}
			return (this.setup.ScaleType);
		}
		//------------------------------------------------------------

		//------------------------------------------------------------
		private void SetScale(IDescriptor value)
		{
			// Same rule as SetDatum: only members of the scale set are stored, using the set's own
			// instance.
			if ((this.setup != null) && (this.scales.Contains(value))) {
				int index = this.scales.IndexOf(value);
				this.setup.ScaleType = this.scales[index];
			}
		}
		//------------------------------------------------------------

		//------------------------------------------------------------
		private IDescriptorSet EnumScale()
		{
			// Unlike the other enumerators, this one does not depend on a setup, because scales is
			// filled in the constructor.
			return (this.scales);
		}
		
		//------------------------------------------------------------

		//------------------------------------------------------------
		public IDescriptorProxy ScaleTypeProxy
		{
			get
			{
				if (this.scaleProxy == null) {
					this.scaleProxy = new DescriptorProxy(
						new DescriptorProxy.SetValueMethod(SetScale),
						new DescriptorProxy.GetValueMethod(GetScale),
						null,
						null,
						new DescriptorProxy.EnumeratingMethod(EnumScale));
				}
				return (this.scaleProxy);
			}
		}
		//------------------------------------------------------------
		
		//------------------------------------------------------------
		private IQualifiedDouble GetMin()
		{
			if (this.setup == null) {
				return (new QualifiedDouble());
			}
			return (this.setup.Range.MinValue);
		}
		//------------------------------------------------------------

		//------------------------------------------------------------
		private void SetMin(IQualifiedDouble value)
		{
			if (this.setup != null) {
				// Only the numeric Value of the incoming minimum is taken. The range is then
				// assigned back through the Range setter so the setup receives the change.
				IQualifiedDoubleRange range = this.setup.Range;
				range.MinValue.Value = value.Value;
				this.setup.Range     = range;
			}
		}
		//------------------------------------------------------------

		//------------------------------------------------------------
		private string GetMinUnit()
		{
			if (this.setup == null) {
				return (PhysicalUnit.None.ToString());
			}
			// The unit comes from the axis datum descriptor, so minimum and maximum always share
			// it.
			return (this.setup.Descriptor.Unit.ToString());
		}
		//------------------------------------------------------------

		//------------------------------------------------------------
		public INumericProxy MinProxy
		{
			get
			{
				if (this.minProxy == null) {
					this.minProxy = new NumericProxy(
						new NumericProxy.SetValueMethod(SetMin),
						new NumericProxy.GetValueMethod(GetMin),
						null,
						null,
						null,
						new NumericProxy.GettingUnitMethod(GetMinUnit));
				}
				return (this.minProxy);
			}
		}
		//------------------------------------------------------------

		//------------------------------------------------------------
		private IQualifiedDouble GetMax()
		{
			if (this.setup == null) {
				return (new QualifiedDouble());
			}
			return (this.setup.Range.MaxValue);
		}
		//------------------------------------------------------------

		//------------------------------------------------------------
		private void SetMax(IQualifiedDouble value)
		{
			if (this.setup != null) {
				IQualifiedDoubleRange range = this.setup.Range;
				// Mirrors SetMin for the upper bound. The minimum is left as it was.
				range.MaxValue.Value = value.Value;
				this.setup.Range     = range;
			}
		}
		//------------------------------------------------------------

		//------------------------------------------------------------
		private string GetMaxUnit()
		{
			if (this.setup == null) {
				return (PhysicalUnit.None.ToString());
			}
			return (this.setup.Descriptor.Unit.ToString());
		}
		//------------------------------------------------------------

		//------------------------------------------------------------
		public INumericProxy MaxProxy
		{
			get
			{
				if (this.maxProxy == null) {
					this.maxProxy = new NumericProxy(
						new NumericProxy.SetValueMethod(SetMax),
						new NumericProxy.GetValueMethod(GetMax),
						null,
						null,
						null,
						new NumericProxy.GettingUnitMethod(GetMaxUnit));
				}
				return (this.maxProxy);
			}
		}
		//------------------------------------------------------------

		//------------------------------------------------------------
		public bool RunTimeAutoScale
		{
			get
			{
				// Reports false while undefined. Writes are dropped in that state.
				return ((this.setup != null) && this.setup.RunTimeAutoScale);
			}
			set
			{
				if (this.setup != null) {
					this.setup.RunTimeAutoScale = value;
				}
			}
		}
		//------------------------------------------------------------

		#endregion
		
		
		/////////////////////////////////////////////////////////
		// Non-public members.
		//

		//------------------------------------------------------------
		private DescriptorSet CreateCandidates(string[] names)
		{
			DescriptorSet set = new DescriptorSet();
			// One label per name, in the same order as GroupNames. An empty name becomes "(None)".
			for (int i = 0; i < names.Length; ++i) {
				set.Add(GetGroupNameLabel(names[i]));
			}
			return (set);
		}
		//------------------------------------------------------------

		//------------------------------------------------------------
		private IDescriptor GetGroupNameLabel(string name)
		{
			// An empty name maps to "(None)"; any other name is used unchanged as the label.
			return (new Descriptor((name.Length == 0) ? EmptyGroupNameLabel : name));
		}
		//------------------------------------------------------------

		//------------------------------------------------------------
		private string GetGroupNameFromLabel(IDescriptor label)
		{
			// Reverse of GetGroupNameLabel: any label whose name equals "(None)" becomes the empty
			// string.
			if (!label.Name.Equals(EmptyGroupNameLabel)) {
				return (label.Name);
			}
			return (string.Empty);
		}
		//------------------------------------------------------------
				
		
		private IAxisSetup					setup;
		private AutoRef					setupRef;
		private IDatumDescriptorSet			descriptors;
		private IDescriptorSet				groupNames;
		private ScaleTypeSet				scales;
		
		/// <summary>
		/// Cached proxies, each created on first access by its property and never replaced.
		/// </summary>
		private DescriptorProxy				datumProxy;
		private DescriptorProxy				groupNameProxy;
		private DescriptorProxy				scaleProxy;
		private NumericProxy				minProxy;
		private NumericProxy				maxProxy;
	}
	//----------------------------------------------------------

}

using System;
using Agilent.BELDEREX.DataModels;

namespace Agilent.BELDEREX.GuiModels
{
	/// <summary>
	/// A descriptor value, shown by its name. A name of the owner's descriptor set is written as
	/// that set's descriptor; any other name as a new descriptor, which the owner's set method may
	/// refuse.
	/// </summary>
	public class DescriptorProxy : ProxyBase, IDescriptorProxy
	{
		public delegate void SetValueMethod(IDescriptor value);
		public delegate IDescriptor GetValueMethod();
		/// <summary>The descriptors to choose from.</summary>
		public delegate IDescriptorSet EnumeratingMethod();

		private readonly SetValueMethod setValue;
		private readonly GetValueMethod getValue;
		private readonly EnumeratingMethod enumerate;

		/// <param name="enumerate">The candidates; null: any name.</param>
		public DescriptorProxy(SetValueMethod setValue, GetValueMethod getValue,
			SetScriptMethod setScript, GetScriptMethod getScript, EnumeratingMethod enumerate)
			: base(setScript, getScript)
		{
			if (setValue == null) throw new ArgumentNullException("setValue");
			if (getValue == null) throw new ArgumentNullException("getValue");
			this.setValue = setValue;
			this.getValue = getValue;
			this.enumerate = enumerate;
		}

		public IDescriptor Value
		{
			get { return this.getValue(); }
		}

		public override string[] EnumerateTexts()
		{
			IDescriptorSet set = this.enumerate != null ? this.enumerate() : null;
			if (set == null)
			{
				return null;
			}
			string[] texts = new string[set.Count];
			for (int i = 0; i < set.Count; i++)
			{
				texts[i] = set[i] != null ? set[i].Name : string.Empty;
			}
			return texts;
		}

		protected override string ValueText
		{
			get
			{
				IDescriptor value = this.getValue();
				return value != null ? value.Name : string.Empty;
			}
		}

		protected override void SetValueText(string text)
		{
			IDescriptor chosen = new Descriptor(text);
			IDescriptorSet set = this.enumerate != null ? this.enumerate() : null;
			int index = set != null ? set.IndexOf(chosen) : -1;
			this.setValue(index >= 0 ? set[index] : chosen);
		}
	}
}

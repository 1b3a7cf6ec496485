using System;
using System.Collections.Generic;

namespace Agilent.BELDEREX.DataModels
{
	/// <summary>An ordered set of descriptors, looked up by name.</summary>
	[Serializable]
	public class DescriptorSet : IDescriptorSet
	{
		private readonly List<IDescriptor> items = new List<IDescriptor>();

		public int Count
		{
			get { return this.items.Count; }
		}

		public IDescriptor this[int index]
		{
			get { return this.items[index]; }
			set { this.items[index] = value; }
		}

		public void Add(IDescriptor descriptor)
		{
			this.items.Add(descriptor);
		}

		public int IndexOf(IDescriptor descriptor)
		{
			return IndexOf(this.items, descriptor);
		}

		public bool Contains(IDescriptor descriptor)
		{
			return this.IndexOf(descriptor) >= 0;
		}

		/// <summary>The position of the first item named as <paramref name="descriptor"/>, or -1.</summary>
		internal static int IndexOf<T>(List<T> items, IDescriptor descriptor) where T : IDescriptor
		{
			if (descriptor == null) return -1;
			return items.FindIndex(item => item != null && item.Name == descriptor.Name);
		}
	}
}

/*
 * Holds datum descriptors in the order they were added and finds them by name through
 * DescriptorSet.IndexOf, so a descriptor with an equal name counts as contained even if it is
 * another object.
 */
using System;
using System.Collections.Generic;

namespace Agilent.BELDEREX.DataModels
{
	/// <summary>An ordered set of datum descriptors, such as the columns of a data stream.</summary>
	[Serializable]
	public class DatumDescriptorSet : IDatumDescriptorSet
	{
		/// <summary>
		/// Duplicate names are accepted; IndexOf returns the first match.
		/// </summary>
		private readonly List<IDatumDescriptor> items = new List<IDatumDescriptor>();

		public DatumDescriptorSet()
		{
		}

		public DatumDescriptorSet(IEnumerable<IDatumDescriptor> descriptors)
		{
			this.items.AddRange(descriptors);
		}

		public int Count
		{
			get { return this.items.Count; }
		}

		public IDatumDescriptor this[int index]
		{
			get { return this.items[index]; }
		}

		IDescriptor IDescriptorSet.this[int index]
		{
			get { return this.items[index]; }
		}

		public void Add(IDatumDescriptor descriptor)
		{
			this.items.Add(descriptor);
		}

		public int IndexOf(IDescriptor descriptor)
		{
			// A null descriptor yields -1.
			return DescriptorSet.IndexOf(this.items, descriptor);
		}

		public bool Contains(IDescriptor descriptor)
		{
			return this.IndexOf(descriptor) >= 0;
		}
	}
}

/*
 * Holds an ordered, editable list of dash styles, copied from the sequence given at construction.
 * IndexOf and Contains match by name, so any IDescriptor with the same name counts as found.
 */
using System.Collections.Generic;
using Agilent.BELDEREX.DataModels;

namespace Agilent.BELDEREX.Analysis.Methods.ServiceInterface
{
	/// <summary>A set of dash styles to choose from.</summary>
	public abstract class DashStyleSet : IDescriptorSet
	{
		private readonly List<DashStyle> items;

		protected DashStyleSet(IEnumerable<DashStyle> styles)
		{
			this.items = new List<DashStyle>(styles);
		}

		public int Count
		{
			get { return this.items.Count; }
		}

		public DashStyle this[int index]
		{
			get { return this.items[index]; }
			set { this.items[index] = value; }
		}

		IDescriptor IDescriptorSet.this[int index]
		{
			get { return this.items[index]; }
		}

		public int IndexOf(IDescriptor descriptor)
		{
			// A null descriptor gives -1 instead of throwing; when several entries share the name,
			// the first one's index is returned.
			return descriptor == null ? -1 : this.items.FindIndex(s => s.Name == descriptor.Name);
		}

		public bool Contains(IDescriptor descriptor)
		{
			return this.IndexOf(descriptor) >= 0;
		}
	}
}

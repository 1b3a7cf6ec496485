/*
 * Lists the two shared scale descriptors for the display setup, linear at index 0 and log at index
 * 1.
 */
using Agilent.BELDEREX.DataModels;

namespace Agilent.BELDEREX.Analysis.Methods.ServiceInterface
{
	/// <summary>The scale types an axis can take.</summary>
	public class ScaleTypeSet : IDescriptorSet
	{
		public static readonly ScaleDescriptorBase Linear = new LinearScaleDescriptor();
		public static readonly ScaleDescriptorBase Log = new CommonLogScaleDescriptor();

		private readonly ScaleDescriptorBase[] items = { Linear, Log };

		public int Count
		{
			get { return this.items.Length; }
		}

		public ScaleDescriptorBase this[int index]
		{
			get { return this.items[index]; }
		}

		IDescriptor IDescriptorSet.this[int index]
		{
			get { return this.items[index]; }
		}

		public int IndexOf(IDescriptor descriptor)
		{
			// Array.IndexOf uses Equals, so any instance of a listed scale class matches; a
			// descriptor of another kind gives -1.
			return System.Array.IndexOf(this.items, descriptor as ScaleDescriptorBase);
		}

		public bool Contains(IDescriptor descriptor)
		{
			return this.IndexOf(descriptor) >= 0;
		}
	}
}

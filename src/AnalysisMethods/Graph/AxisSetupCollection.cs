using System;
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;
using Agilent.BELDEREX.InterOpModels;

namespace Agilent.BELDEREX.Analysis.Methods
{
	/// <summary>
	/// The Y axes of a graph. The collection stays the same object when the display setup
	/// changes the axes; its content is swapped in one step, so a reader sees either the old
	/// axes or the new ones.
	/// </summary>
	public class AxisSetupCollection : AutoReferable, IAxisSetupCollection
	{
		private volatile AxisSetup[] items;

		public AxisSetupCollection(AxisSetup[] items)
		{
			this.Replace(items);
		}

		public int Count
		{
			get { return this.items.Length; }
		}

		public IAxisSetup this[int index]
		{
			get { return this.items[index]; }
		}

		public IAxisSetup[] ToArray()
		{
			return Array.ConvertAll(this.items, axis => (IAxisSetup)axis);
		}

		/// <summary>The axes now, as a new array.</summary>
		public AxisSetup[] Items
		{
			get { return (AxisSetup[])this.items.Clone(); }
		}

		/// <summary>Takes <paramref name="items"/> as the axes.</summary>
		public void Replace(AxisSetup[] items)
		{
			if (items == null) throw new ArgumentNullException("items");
			if (Array.IndexOf(items, null) >= 0) throw new ArgumentException("An axis is null.", "items");
			this.items = (AxisSetup[])items.Clone();
		}
	}
}

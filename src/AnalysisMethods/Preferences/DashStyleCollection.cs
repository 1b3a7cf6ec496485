using System;
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;

namespace Agilent.BELDEREX.Analysis.Methods
{
	/// <summary>A fixed number of dash styles, each set or read by index; null is refused.</summary>
	public class DashStyleCollection : IDashStyleCollection, ICloneable
	{
		private readonly DashStyle[] items;

		/// <summary>A collection of <paramref name="count"/> solid styles.</summary>
		public DashStyleCollection(int count)
		{
			this.items = new DashStyle[count];
			this.Fill(DashStyle.Solid);
		}

		public int Count
		{
			get { return this.items.Length; }
		}

		public DashStyle this[int index]
		{
			get { return this.items[index]; }
			set
			{
				if (value == null) throw new ArgumentNullException("value");
				this.items[index] = value;
			}
		}

		public object Clone()
		{
			DashStyleCollection clone = new DashStyleCollection(this.items.Length);
			clone.SetValues(this);
			return clone;
		}

		/// <summary>Sets every entry to <paramref name="style"/>.</summary>
		internal void Fill(DashStyle style)
		{
			for (int i = 0; i < this.items.Length; i++)
			{
				this.items[i] = style;
			}
		}

		/// <summary>Takes the styles of <paramref name="source"/>, as far as both have entries.</summary>
		internal void SetValues(IDashStyleCollection source)
		{
			for (int i = 0; i < this.items.Length && i < source.Count; i++)
			{
				this[i] = source[i];
			}
		}
	}
}

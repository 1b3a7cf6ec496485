using System;
using Agilent.BELDEREX.DataModels;

namespace Agilent.BELDEREX.Analysis.Methods
{
	/// <summary>A fixed number of strings, each set or read by index; null is stored as an empty string.</summary>
	public class PreferenceStringCollection : IStringCollection, ICloneable
	{
		private readonly string[] items;

		/// <summary>A collection of <paramref name="count"/> empty strings.</summary>
		public PreferenceStringCollection(int count)
		{
			this.items = new string[count];
			this.Clear();
		}

		public int Count
		{
			get { return this.items.Length; }
		}

		public string this[int index]
		{
			get { return this.items[index]; }
			set { this.items[index] = value ?? string.Empty; }
		}

		public object Clone()
		{
			PreferenceStringCollection clone = new PreferenceStringCollection(this.items.Length);
			clone.SetValues(this);
			return clone;
		}

		/// <summary>Makes every string empty.</summary>
		internal void Clear()
		{
			for (int i = 0; i < this.items.Length; i++)
			{
				this.items[i] = string.Empty;
			}
		}

		/// <summary>Takes the strings of <paramref name="source"/>, as far as both have entries.</summary>
		internal void SetValues(IStringCollection source)
		{
			for (int i = 0; i < this.items.Length && i < source.Count; i++)
			{
				this[i] = source[i];
			}
		}
	}
}

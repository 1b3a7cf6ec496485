using System;
using System.Collections;

namespace Agilent.BELDEREX.Analysis.Operation
{
	/// <summary>
	/// Summary description for PrintRangeHandlingCollection.
	/// </summary>
	public class PrintRangeHandlingCollection : IEnumerable
	{
		private ArrayList items;

		#region Construction
		/// <summary>
		/// Construct
		/// </summary>
		public PrintRangeHandlingCollection()
		{
			this.items	= new ArrayList();
		}
		#endregion

		#region IEnumerable Members
		/// <summary>
		/// Returns an enumerator that can iterate through a collection.
		/// </summary>
		/// <returns></returns>
		public IEnumerator GetEnumerator()
		{
			return this.items.GetEnumerator();
		}
		#endregion

		#region Data Handling
		/// <summary>
		/// Add print range handling.
		/// </summary>
		/// <param name="item"></param>
		public void Add(PrintRangeHandling item)
		{
			if(item == null) { throw new System.ArgumentNullException(); }
			// Keeps at most one entry per range ID, so adding an item replaces the earlier handler
			// for that range, and the new one is appended at the end.
			this.Remove(item.RangeId);	// If has the same ID, remove it first.
			this.items.Add(item);

		}


		/// <summary>
		/// Remove print range handling item.
		/// </summary>
		/// <param name="item"></param>
		public void Remove(PrintRangeHandling item)
		{
			if(item == null) { throw new System.ArgumentNullException(); }
			// Matches by item reference (ArrayList uses Equals), not by range ID; removing an item
			// that is not present does nothing.
			this.items.Remove(item);

		}


		/// <summary>
		/// Remove item with the same ID
		/// </summary>
		/// <param name="rangeId"></param>
		public void Remove(PrintRange rangeId)
		{
			PrintRangeHandling	sameIdItem	= this.Find(rangeId);
			// Removing an ID that is not present does nothing.
			if(sameIdItem != null) { this.Remove(sameIdItem); }
		}


		/// <summary>
		/// Find item with the range id specified.
		/// </summary>
		/// <param name="range">Print range ID.</param>
		/// <returns>Item found. Otherwise null.</returns>
		public PrintRangeHandling Find(PrintRange range)
		{
			// Linear scan that returns the first match; because Add removes duplicates, there is
			// at most one.
			foreach(PrintRangeHandling data in this.items) 
			{
				if(data.RangeId.Equals(range)) { return data; }
			}
			return null;
		}
		#endregion

		#region To Array
		/// <summary>
		/// Copy elements of this collection to an array.
		/// </summary>
		/// <returns>Array containing elements of this collection.</returns>
		public PrintRangeHandling[] ToArray()
		{
			// Returns a typed copy, so changes to the array do not affect the collection.
			return (PrintRangeHandling[])this.items.ToArray(typeof(PrintRangeHandling));
		}
		#endregion
	}
}

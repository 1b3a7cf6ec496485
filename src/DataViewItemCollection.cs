/*
 * Keeps an ordered list of entries, each pairing an analysis suite with its data view set and data
 * reader, so any one of the three can be looked up from another. Add registers the suite with the
 * inherited auto-ref holder before storing the entry, and Remove and Clear undo that registration.
 * The collection disposes the readers and view sets it holds when entries are dropped or readers
 * replaced. Lookups are linear Equals scans that return the first match in insertion order.
 */
using System;
using System.Collections;

using Agilent.BELDEREX.InterOpModels;
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;

namespace Agilent.BELDEREX.Analysis.Operation
{
	public class DataViewItemCollection : MultiAutoRefHolder
	{
		/// <summary>
		/// The suite and view set are fixed for the entry's lifetime; only the reader can be
		/// swapped, by RenewReader.
		/// </summary>
		private class DataViewItem
		{
			public readonly IAnalysisSuite Suite;
			public readonly DataViewSet ViewSet;
			public DataReader Reader;

			public DataViewItem(IAnalysisSuite suite, DataViewSet viewSet, DataReader reader)
			{
				this.Suite = suite;
				this.ViewSet = viewSet;
				this.Reader = reader;
			}
		}

		private ArrayList items;

		public DataViewItemCollection()
		{
			this.items = new ArrayList();
		}

		/// <summary>
		/// Suites, ViewSets and Readers each build a new array in insertion order, so index i
		/// matches across them while the collection is unchanged between calls.
		/// </summary>
		public IAnalysisSuite[] Suites
		{
			get
			{
				IAnalysisSuite[] ret = new IAnalysisSuite[this.items.Count];
				for (int i = 0; i < this.items.Count; i++)
				{
					ret[i] = (this.items[i] as DataViewItem).Suite;
				}
				return ret;
			}
		}

		public DataViewSet[] ViewSets
		{
			get
			{
				DataViewSet[] ret = new DataViewSet[this.items.Count];
				for (int i = 0; i < this.items.Count; i++)
				{
					ret[i] = (this.items[i] as DataViewItem).ViewSet;
				}
				return ret;
			}
		}
		
		public DataReader[] Readers
		{
			get
			{
				DataReader[] ret = new DataReader[this.items.Count];
				for (int i = 0; i < this.items.Count; i++)
				{
					ret[i] = (this.items[i] as DataViewItem).Reader;
				}
				return ret;
			}
		}
		
		/// <summary>
		/// Nothing stops the same suite being added twice; the Find methods then return the earlier
		/// entry's values.
		/// </summary>
		public void Add(IAnalysisSuite suite, DataViewSet viewSet, DataReader reader)
		{
			Throw.ForNullArgs(suite, viewSet, reader);
			base.AddAutoRef(suite);
			this.items.Add(new DataViewItem(suite, viewSet, reader));
		}

		public IAnalysisSuite FindAnalysisSuite(DataViewSet viewSet)
		{
			foreach (DataViewItem item in this.items)
				if (item.ViewSet.Equals(viewSet))
					return item.Suite;
			return null;
		}
		
		public IAnalysisSuite FindAnalysisSuite(DataReader reader)
		{
			foreach (DataViewItem item in this.items)
				if (item.Reader.Equals(reader))
					return item.Suite;
			return null;
		}
		
		public DataViewSet FindDataViewSet(IAnalysisSuite suite)
		{
			foreach (DataViewItem item in this.items)
				if (item.Suite.Equals(suite))
					return item.ViewSet;
			return null;
		}
		
		public DataReader FindDataReader(IAnalysisSuite suite)
		{
			foreach (DataViewItem item in this.items)
				if (item.Suite.Equals(suite))
					return item.Reader;
			return null;
		}
		
		public bool Contains(IAnalysisSuite suite)
		{
			foreach (DataViewItem item in this.items)
				if (item.Suite.Equals(suite))
					return true;
			return false;
		}
		
		public bool Contains(DataReader reader)
		{
			foreach (DataViewItem item in this.items)
				if (item.Reader.Equals(reader))
					return true;
			return false;
		}

		public void Remove(IAnalysisSuite suite)
		{
			// Walking backward lets RemoveAt run inside the loop without skipping an entry; every
			// entry for the suite goes, with one RemoveAutoRef call each.
			for (int i = this.items.Count - 1; i >= 0; i--)
			{
				DataViewItem item = (DataViewItem)this.items[i];
				if (item.Suite.Equals(suite))
				{
					item.Reader.Dispose();
					item.ViewSet.Dispose();
					this.items.RemoveAt(i);
					base.RemoveAutoRef(suite);
				}
			}
		}

		public void RenewReader(IAnalysisSuite suite, DataReader reader)
		{
			for (int i = this.items.Count - 1; i >= 0; i--)
			{
				DataViewItem item = (DataViewItem)this.items[i];
				if (item.Suite.Equals(suite))
				{
					// Each matching entry's old reader is disposed before the new one replaces it.
					item.Reader.Dispose();
					item.Reader = reader;
				}
			}
		}

		public void Clear()
		{
			foreach (DataViewItem item in this.items)
			{
				item.Reader.Dispose();
				item.ViewSet.Dispose();
			}
			this.items.Clear();
			// Runs only after every reader and view set is disposed and the list emptied.
			base.RenewAutoRefs(null);
		}
	}
}

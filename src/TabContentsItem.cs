/*
 * Holds per-tab state for the tabbed form: one item per suite with its lock flag and saved pane
 * visibility. An ordered collection of these items mirrors the tab pages, with the newest at index
 * 0. Locking is capped so that at least one item can still be evicted, and eviction scans from the
 * end for the oldest unlocked item.
 */
using System;
using System.Collections;
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;
using Agilent.BELDEREX.Analysis.Methods.Common;

namespace Agilent.BELDEREX.Analysis.Operation {

	partial class DataDisplayTabbedForm {

		private class TabContentsItem {

			/// <summary>
			/// Fixed at construction; Suite.Equals is how the collection finds an item.
			/// </summary>
			readonly IAnalysisSuite suite;

			bool   locked;
			bool   graphPaneVisible;
			bool   listPaneVisible;
			bool   scalarPaneVisible;

			public TabContentsItem (IAnalysisSuite suite) {
				Throw.ForNull (suite);
				this.suite = suite;

				this.locked             = false;
				this.graphPaneVisible   = false;
				this.listPaneVisible    = false;
				this.scalarPaneVisible  = false;
			}


			public IAnalysisSuite  Suite             { get { return suite; } }
			public bool            Locked            { get { return locked; }            set { locked = value; } }
			public bool            GraphPaneVisible  { get { return graphPaneVisible; }  set { graphPaneVisible = value; } }
			public bool            ListPaneVisible   { get { return listPaneVisible; }   set { listPaneVisible = value; } }
			public bool            ScalarPaneVisible { get { return scalarPaneVisible; } set { scalarPaneVisible = value; } }
		}


		private class TabContentsItemCollection {

			private ArrayList  items;


			public TabContentsItemCollection() { items = new ArrayList(); }


			public TabContentsItem  this[int index] { get { return items[index] as TabContentsItem; } }
			public int              Count  { get { return items.Count; } }


			/// <summary>
			/// Add and Insert ignore a suite already held, so each suite appears at most once.
			/// </summary>
			public void Add (IAnalysisSuite suite) {
				Throw.ForNull (suite);
				if (!Contains (suite)) {
					items.Add (new TabContentsItem (suite));
				}
			}

			public void Insert (int index, IAnalysisSuite suite) {
				Throw.ForNull (suite);
				if (!Contains (suite)) {
					items.Insert (index, new TabContentsItem (suite));
				}
			}

			/// <summary>
			/// Scans backwards so removals do not shift the indexes still to be checked; every
			/// matching item is removed.
			/// </summary>
			public void Remove (IAnalysisSuite suite) {
				for (int i = items.Count - 1;  i >= 0;  i--) {
					if ((items[i] as TabContentsItem).Suite.Equals (suite)) {
						items.RemoveAt (i);
					}
				}
			}

			public void RemoveAt (int index) { items.RemoveAt (index); }


			public bool Contains (IAnalysisSuite suite) {
				foreach (TabContentsItem item in items) {
					if (item.Suite.Equals (suite)) { return true; }
				}
				return false;
			}

			/// <summary>
			/// Returns the position of the first item whose suite equals the argument, or -1.
			/// </summary>
			public int IndexOf (IAnalysisSuite suite) {
				foreach (TabContentsItem item in items) {
					if (item.Suite.Equals (suite)) {
						return items.IndexOf (item);
					}
				}
				return -1;
			}


			public void Clear() { items.Clear(); }


			/// <summary>
			/// Refuses, returning false, for a bad index or when MaxLayers - 1 items are already
			/// locked. This keeps one slot unlockable so EjectEarliest can still find an item when
			/// the list is full.
			/// </summary>
			public bool Lock (int index) {
				bool result = false;
				if ((0 <= index)  &&  (index < items.Count))  {
					int  lockSuites = 0;
					foreach (TabContentsItem item in items) {
						if (item.Locked) { ++lockSuites; }
					}

					if (lockSuites < (DataDisplay.MaxLayers - 1)) {
						(items[index] as TabContentsItem).Locked = true;
						result = true;
					}
				}
				return result;
			}

			public void Unlock (int index) {
				if (index >= 0 && index < items.Count) {
					(items[index] as TabContentsItem).Locked = false;
	            }
			}

			/// <summary>
			/// Removes and returns the unlocked item nearest the end, the oldest since new items go
			/// in at 0; returns null when all are locked.
			/// </summary>
			public IAnalysisSuite  EjectEarliest() {
				int  index  = this.GetEarliestUnlockedIndex();
				if (index >= 0) {
					IAnalysisSuite  suite = (items[index] as TabContentsItem).Suite;
					this.RemoveAt (index);
					return suite;
				}
				return null;
			}


			private int GetEarliestUnlockedIndex() {
				for (int i = (items.Count - 1);  i >= 0;  i--) {
					if (! (items[i] as TabContentsItem).Locked) { return i; }
				}
				return -1;
			}
		}
	}
}

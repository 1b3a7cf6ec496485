/*
 * Keeps three ordered lists of displays, shown, minimized and closing, and moves entries between
 * them by position. Minimize and Restore shift selected rows between the shown and minimized
 * lists. Close and CloseMinimized pass the selected displays through a replaceable picking
 * delegate, then move the displays it picks to the closing list. That list grows across calls
 * until ClearClosingList empties it.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;

namespace Agilent.BELDEREX.Analysis.Operation
{
	public class WindowManagerProxy
	{
		/// <summary>
		/// Receives the selected displays and returns those that should actually close; the default
		/// Fallback returns all of them.
		/// </summary>
		public delegate DataDisplay[] CloserPickingMethod(DataDisplay[] closers);

		public enum WindowOrder
		{
			Leave,
			Tiling,
			Stacking,
			Overlaying
		}

		/// <summary>
		/// The constructor copies both arrays into new lists, so later changes to the arrays do not
		/// affect this object.
		/// </summary>
		public WindowManagerProxy(DataDisplay[] argDisplays, 
								  DataDisplay[] argMinimizedDisplays)
		{
			if(argDisplays == null || argMinimizedDisplays == null)
				throw new ArgumentNullException();
			
			displayList = new ArrayList();
			minimizedList = new ArrayList();
			closingList = new ArrayList();

			for(int i = 0; i < argDisplays.Length; i++)
				displayList.Add(argDisplays[i]);
			for(int i = 0; i < argMinimizedDisplays.Length; i++)
				minimizedList.Add(argMinimizedDisplays[i]);

			order = WindowOrder.Leave;
			coerceScale = false;

			pickCloser = new CloserPickingMethod(Fallback);
		}

		private static DataDisplay[] Fallback(DataDisplay[] displays)
		{
			return displays;
		}

		/// <summary>
		/// Each getter returns a new shallow copy, so a caller changing the returned list leaves
		/// the internal lists unchanged.
		/// </summary>
		public ArrayList Displays
		{
			get{ return new ArrayList(displayList); }
		}

		public ArrayList MinimizedDisplays
		{
			get{ return new ArrayList(minimizedList); }
		}

		public ArrayList ClosingDisplays
		{
			get{ return new ArrayList(closingList); }
		}

		/// <summary>
		/// A null method is rejected, so pickCloser is never null.
		/// </summary>
		public void SetPickCloser(CloserPickingMethod method)
		{
			if(method == null)
				throw new ArgumentNullException();

			pickCloser = method;
		}
		
		/// <summary>
		/// If the index or the target position is out of range, the list is left unchanged; for
		/// example, [A,B,C] with index 2 and offset -1 removes C, then inserts it at 1, giving
		/// [A,C,B].
		/// </summary>
		public void Move(int index, int offset)
		{
			if(index < 0 || index >= displayList.Count)
				return;

			DataDisplay select = displayList[index] as DataDisplay;
			if(select != null && index + offset >= 0
								 && index + offset < displayList.Count)
			{
				displayList.RemoveAt(index);
				displayList.Insert(index + offset, select);
			}
		}
		
		public void Minimize(ListView.SelectedIndexCollection indices)
		{
			if(indices == null)
				throw new ArgumentNullException();

			if(indices.Count == 0)
				return;
			
			// All selected entries are copied first and then removed from last to first, so with
			// ascending indices each earlier index still names the same entry.
			for(int i = 0; i < indices.Count; i++)
			{
				minimizedList.Add(displayList[indices[i]]
								  as DataDisplay);
			}
			for(int i = indices.Count - 1; i >= 0; i--)
				displayList.Remove(displayList[indices[i]]);
		}
		
		public void Restore(ListView.SelectedIndexCollection indices)
		{
			if(indices == null)
				throw new ArgumentNullException();

			if(indices.Count == 0)
				return;

			// Restored displays are appended to the end of the shown list, not put back at their
			// earlier positions.
			for(int i = 0; i < indices.Count; i++)
			{
				displayList.Add(minimizedList[indices[i]]
								as DataDisplay);
			}
			for(int i = indices.Count - 1; i >= 0; i--)
				minimizedList.Remove(minimizedList[indices[i]]);
		}

		/// <summary>
		/// Returns the positions the picked displays held in the shown list before removal; for
		/// example, [A,B,C] with selects {0,2} and the default picker yields [0,2], the closing
		/// list gains A and C, and the shown list becomes [B].
		/// </summary>
		public int[] Close(int[] selects)
		{
			if(selects == null)
				throw new ArgumentNullException();

			if(selects.Length == 0)
				return new int[0];

			int[] indices = GetIndices(displayList,
									   pickCloser(GetDisplays(displayList, selects)));

			for(int i = 0; i < indices.Length; i++)
				closingList.Add(displayList[indices[i]] as DataDisplay);
			// The last indices.Length entries of the closing list are the ones just added, so each
			// is removed from the shown list by reference.
			for(int i = indices.Length - 1; i >= 0; i--)
				displayList.Remove(closingList[closingList.Count - indices.Length + i]);

			return indices;
		}
		
		/// <summary>
		/// Follows the same steps as Close, applied to the minimized list.
		/// </summary>
		public int[] CloseMinimized(int[] selects)
		{
			if(selects == null)
				throw new ArgumentNullException();

			if(selects.Length == 0)
				return new int[0];

			int[] indices = GetIndices(minimizedList,
									   pickCloser(GetDisplays(minimizedList, selects)));

			for(int i = 0; i < indices.Length; i++)
				closingList.Add(minimizedList[indices[i]] as DataDisplay);
			for(int i = indices.Length - 1; i >= 0; i--)
				minimizedList.Remove(closingList[closingList.Count - indices.Length + i]);

			return indices;
		}

		public void ClearClosingList()
		{
			closingList.Clear();
		}

		public WindowOrder Order
		{
			get{ return order; }
			set{ this.order = value; }
		}
		
		public bool CoerceScale
		{
			get{ return coerceScale; }
			set{ coerceScale = value; }
		}

		// Private service methods.
		private static int[] GetIndices(ArrayList target, DataDisplay[] displays)
		{
			// A display not found in target gives -1 in its slot.
			int[] buffer = new int[displays.Length];
			for(int i = 0; i < displays.Length; i++)
				buffer[i] = target.IndexOf(displays[i]);
			return buffer;
		}

		private static DataDisplay[] GetDisplays(ArrayList target, int[] indices)
		{
			DataDisplay[] buffer = new DataDisplay[indices.Length];
			for(int i = 0; i < indices.Length; i++)
				buffer[i] = target[indices[i]] as DataDisplay;
			return buffer;
		}

		// Private members.
		private ArrayList displayList, minimizedList, closingList;
		private WindowOrder order;
		private bool coerceScale;
		private CloserPickingMethod pickCloser;
	}
}

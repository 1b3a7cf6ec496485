namespace Agilent.BELDEREX.GuiModels
{
	/// <summary>
	/// The states of the Edit menu for each kind of selected control: one flag per menu item, 1
	/// enabled and 0 disabled, in the order Cut, Copy, Paste, Delete, DeleteAll, Select,
	/// SelectAll, UnSelectAll, Rename, RemarkFlag, Extended (the members of
	/// <see cref="IEditMenu"/>). Every getter returns a new array.
	/// </summary>
	public class MenuStateList
	{
		/// <summary>The kind of the user's account, which decides what the user may edit.</summary>
		public enum UserAccountState
		{
			User,
			Operator,
			Maintenance,
			CCPU,
			READONLY
		}

		private const int Cut = 0, Copy = 1, Paste = 2, Delete = 3, DeleteAll = 4, Select = 5,
			SelectAll = 6, UnSelectAll = 7, Rename = 8, RemarkFlag = 9, Extended = 10, ItemCount = 11;

		/// <summary>Nothing is selected: every item is disabled.</summary>
		public int[] MenuEditInitState
		{
			get { return State(); }
		}

		/// <summary>An editable text box has the focus.</summary>
		public int[] MenuEditTextBoxSelectState
		{
			get { return State(Cut, Copy, Paste, Delete, DeleteAll, SelectAll, UnSelectAll); }
		}

		/// <summary>A read-only text box has the focus: its text may only be copied.</summary>
		public int[] MenuEditReadOnlyBoxState
		{
			get { return State(Copy, SelectAll, UnSelectAll); }
		}

		/// <summary>A check box has the focus: Select toggles it.</summary>
		public int[] MenuEditCheckBoxSelectState
		{
			get { return State(Select); }
		}

		/// <summary>A pane of several kinds of controls, or a combo box, has the focus.</summary>
		public int[] MenuEditVariousBoxSelectState
		{
			get { return State(Cut, Copy, Paste, Delete, Select, SelectAll, UnSelectAll); }
		}

		/// <summary>As <see cref="MenuEditVariousBoxSelectState"/>, for an operator, who may not change text.</summary>
		public int[] MenuEditVariousBoxSelectOperatorState
		{
			get { return State(Copy, Select); }
		}

		private static int[] State(params int[] enabledItems)
		{
			int[] state = new int[ItemCount];
			foreach (int item in enabledItems)
			{
				state[item] = 1;
			}
			return state;
		}
	}
}

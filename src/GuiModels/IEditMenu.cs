namespace Agilent.BELDEREX.GuiModels
{
	/// <summary>
	/// The commands of the host's Edit menu, carried out by the control that has the focus. The
	/// host enables the items as the <see cref="MenuStateList"/> state sent with the control says.
	/// </summary>
	public interface IEditMenu
	{
		void Cut();
		void Copy();
		void Paste();
		/// <summary>Deletes the selection.</summary>
		void Delete();
		/// <summary>Deletes the whole contents.</summary>
		void DeleteAll();
		/// <summary>Selects (activates) the control: a check box toggles, a field takes the focus.</summary>
		void Select();
		void SelectAll();
		void UnSelectAll();
		void Rename();
		void RemarkFlag();
		void Extended();
	}
}

using System;
using Agilent.BELDEREX.GuiModels.Composition;

namespace Agilent.BELDEREX.GuiModels.Applications
{
	/// <summary>
	/// A parameter list pane as its coordinator drives it: the pane reports the Add, Delete, Up
	/// and Down buttons, and the coordinator changes the rows and the buttons.
	/// </summary>
	public interface IParamCollectionEditCoordinatorUI
	{
		/// <summary>The user asks for a new row; the target is the selected row, if any.</summary>
		event ParamEditEventHandler AddItem;
		/// <summary>The user asks to delete the selected row (the target).</summary>
		event ParamEditEventHandler DeleteItem;
		/// <summary>The user asks to move the selected row (the target) up or down.</summary>
		event EventHandler<ParamEditSortEventArgs> SortItem;

		bool Add_Enabled { get; set; }
		bool Delete_Enabled { get; set; }
		bool Up_Enabled { get; set; }
		bool Down_Enabled { get; set; }
	}
}

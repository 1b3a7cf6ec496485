/*
 * Shows a modal dialog listing the given displays and, when it closes, stores as ClosingDisplays
 * each given display missing from the dialog's Items array. Until a dialog has closed,
 * ClosingDisplays is an empty array.
 */
namespace Agilent.BELDEREX.Analysis.Operation
{
	using System;
	using System.Collections;
	using System.ComponentModel;

	public class ClosingDisplaySelector
	{
		#region Fields
		DataDisplay[] displays;
		DataDisplay[] closingDisplays;
		#endregion

		public ClosingDisplaySelector(DataDisplay[] displays)
		{
			Throw.ForNullArgs(displays);

			this.displays = displays;
			this.closingDisplays = new DataDisplay[0];
		}

		public DataDisplay[] ClosingDisplays
		{
			get
			{
				return closingDisplays;
			}
		}

		public void Invoke()
		{
			ClosingDisplaySelectorUI dialog = new ClosingDisplaySelectorUI();
			dialog.Closing += new CancelEventHandler(dialog_Closing);
			dialog.Items = displays;
			dialog.ShowDialog();
		}

		private void dialog_Closing(object sender, CancelEventArgs args)
		{
			ClosingDisplaySelectorUI dialog = sender as ClosingDisplaySelectorUI;
			if (dialog == null)
			{
				throw new ArgumentException();
			}
			ArrayList tmp = new ArrayList();
			DataDisplay[] checkedItems = dialog.Items;
			// The result keeps the constructor array's order: displays {A, B, C} with dialog Items
			// {B} yields {A, C}.
			for (int i = 0; i < displays.Length; i++)
			{
				int index = Array.IndexOf(checkedItems, displays[i]);
				if (index < 0)
				{
					tmp.Add(displays[i]);
				}
			}
			closingDisplays = (DataDisplay[])tmp.ToArray(typeof(DataDisplay));
		}
	}
}

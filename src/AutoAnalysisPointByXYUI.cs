/*
 * A user control with X and Y text fields for an auto-analysis point, which hands the itemizer,
 * messenger and proxies down to each field's coordinator and reports edit-menu states to its
 * subscribers. SetProxy binds the X and Y fields to the two sub-proxies of an
 * AutoAnalysisPointByXYProxy. Entering a field reports a read-only state for User accounts and a
 * text-selection state otherwise, and leaving a field reports the initial state. SetEditMenu
 * records the account state those handlers read and re-sends the state for the focused field. On
 * resize the fields and the Y label are sized in proportion to fixed width bases.
 */
using Agilent.BELDEREX.GuiModels;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System;
using EditMenuChangeRequestEventHandler = Agilent.BELDEREX.GuiModels.EditMenuChangeRequestEventHandler;

namespace Agilent.BELDEREX.Analysis.Operation
{
	public class AutoAnalysisPointByXYUI : UserControl, IItemizing, IMessaging
	{

		private static readonly int xLabelWidthBasis = 26;
		private static readonly int xPointFieldWidthBasis = 255;
		private static readonly int yLabelWidthBasis = 26;
		private static readonly int yPointFieldWidthBasis = 255;
		private static readonly int labelMarginWidthBasis = 6;
		private static readonly int fieldMarginWidthBasis = 33;
		private static readonly int marginWidthBasis = 20;
		/// <summary>
		/// Sum of all bases, 26+6+255+33+26+6+255+20 = 627, used as the divisor when scaling
		/// widths.
		/// </summary>
		private static readonly int totalWidthBasis = xLabelWidthBasis + labelMarginWidthBasis + xPointFieldWidthBasis + fieldMarginWidthBasis + yLabelWidthBasis + labelMarginWidthBasis + yPointFieldWidthBasis + marginWidthBasis;
		private EditMenuChangeRequestEventHandler editMenuChangeRequest;
		private MenuStateList stateList;
		/// <summary>
		/// Stays at its default until SetEditMenu is called; the Enter handlers read it to pick
		/// read-only or editable menu states.
		/// </summary>
		private MenuStateList.UserAccountState userAccountState;
		private IContainer components;
		private Label xLabel;
		private Label yLabel;
		private TextBoxStringField xPointField;
		private TextBoxStringField yPointField;



		public AutoAnalysisPointByXYUI()
		{
			stateList = new MenuStateList();
			InitializeComponent();
		}

		/// <summary>
		/// Each coordinator is cast to ITextFieldCoordinator, so a coordinator of another type
		/// throws InvalidCastException.
		/// </summary>
		public void SetItemizer(IItemizer itemizer)
		{
			((ITextFieldCoordinator)xPointField.Coordinator).Itemizer = itemizer;
			((ITextFieldCoordinator)yPointField.Coordinator).Itemizer = itemizer;
		}

		public void SetMessenger(IMessenger messenger)
		{
			((ITextFieldCoordinator)xPointField.Coordinator).Messenger = messenger;
			((ITextFieldCoordinator)yPointField.Coordinator).Messenger = messenger;
		}

		/// <summary>
		/// Explicit accessors keep the delegate in a private field, so the handlers can test it for
		/// null before invoking.
		/// </summary>
		public event EditMenuChangeRequestEventHandler EditMenuChangeRequest
		{
			add { editMenuChangeRequest += value; }
			remove { editMenuChangeRequest -= value; }
		}

		/// <summary>
		/// Nothing is sent when no one subscribes or focus is outside the control; only the focused
		/// field is reported.
		/// </summary>
		public void SetEditMenu(MenuStateList.UserAccountState userState)
		{
			userAccountState = userState;
			if (editMenuChangeRequest != null)
			{
				if (ContainsFocus)
				{
					if (yPointField.Focused)
					{
						if (userAccountState == MenuStateList.UserAccountState.User)
							editMenuChangeRequest.Invoke(stateList.MenuEditReadOnlyBoxState, yPointField);
						else
							editMenuChangeRequest.Invoke(stateList.MenuEditTextBoxSelectState, yPointField);
					}
					if (xPointField.Focused)
					{
						if (userAccountState == MenuStateList.UserAccountState.User)
						{
							editMenuChangeRequest.Invoke(stateList.MenuEditReadOnlyBoxState, xPointField);
							return;
						}
						editMenuChangeRequest.Invoke(stateList.MenuEditTextBoxSelectState, xPointField);
					}
				}
			}
		}

		internal void SetProxy(AutoAnalysisPointByXYProxy proxy)
		{
			// Checked before either field is touched, so a null proxy leaves both bindings
			// unchanged.
			if (proxy == null)
			{
				throw new ArgumentNullException();
			}
			xPointField.Coordinator.Proxy = proxy.XProxy;
			yPointField.Coordinator.Proxy = proxy.YProxy;
		}

		/// <summary>
		/// Widths scale with the space right of xLabel while margins stay fixed. Example: width 648
		/// and xLabel.Left 16 give 632, so each field is 632*255/627 = 257 and yLabel 632*26/627 =
		/// 26 after integer division. xLabel is never resized.
		/// </summary>
		private void AutoAnalysisPointByXYUI_Resize(object sender, EventArgs e)
		{
			if (xPointField != null && yPointField != null)
			{
				int width = Width - xLabel.Left;
				xPointField.Left = xLabel.Right + labelMarginWidthBasis;
				xPointField.Width = width * xPointFieldWidthBasis / totalWidthBasis;
				yLabel.Left = xPointField.Right + fieldMarginWidthBasis;
				yLabel.Width = width * yLabelWidthBasis / totalWidthBasis;
				yPointField.Left = yLabel.Right + labelMarginWidthBasis;
				yPointField.Width = width * yPointFieldWidthBasis / totalWidthBasis;
			}
		}

		/// <summary>
		/// Sends the read-only state to User accounts and the text-selection state to others, so
		/// the edit menu matches the field just entered.
		/// </summary>
		private void yPointField_Enter(object sender, EventArgs e)
		{
			if (editMenuChangeRequest != null)
			{
				if (userAccountState == MenuStateList.UserAccountState.User)
				{
					editMenuChangeRequest.Invoke(stateList.MenuEditReadOnlyBoxState, yPointField);
					return;
				}
				editMenuChangeRequest.Invoke(stateList.MenuEditTextBoxSelectState, yPointField);
			}
		}

		private void xPointField_Enter(object sender, EventArgs e)
		{
			if (editMenuChangeRequest != null)
			{
				if (userAccountState == MenuStateList.UserAccountState.User)
				{
					editMenuChangeRequest.Invoke(stateList.MenuEditReadOnlyBoxState, xPointField);
					return;
				}
				editMenuChangeRequest.Invoke(stateList.MenuEditTextBoxSelectState, xPointField);
			}
		}

		/// <summary>
		/// Shared by both fields' Leave events; the sender is matched by Name and that field's menu
		/// is reset to the initial state.
		/// </summary>
		private void AutoAnalysisPointByXYUI_Leave(object sender, EventArgs e)
		{
			if (sender is TextBoxStringField && editMenuChangeRequest != null)
			{
				TextBoxStringField textBoxStringField = (TextBoxStringField)sender;
				if (xPointField.Name.Equals(textBoxStringField.Name))
				{
					editMenuChangeRequest.Invoke(stateList.MenuEditInitState, xPointField);
				}
				if (yPointField.Name.Equals(textBoxStringField.Name))
				{
					editMenuChangeRequest.Invoke(stateList.MenuEditInitState, yPointField);
				}
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The Resize handler is attached after the initial Size, so the designer positions hold
		/// until the first real resize.
		/// </summary>
		private void InitializeComponent()
		{
			xLabel = new Label();
			yLabel = new Label();
			xPointField = new TextBoxStringField();
			yPointField = new TextBoxStringField();
			SuspendLayout();
			xLabel.Font = new Font("Tahoma", 9.75f, (FontStyle.Regular), GraphicsUnit.Point, 0);
			xLabel.Location = new Point(16, 4);
			xLabel.Name = "xLabel";
			xLabel.Size = new Size(26, 20);
			xLabel.TabIndex = 0;
			xLabel.Text = "X :";
			xLabel.TextAlign = ContentAlignment.MiddleRight;
			yLabel.Font = new Font("Tahoma", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
			yLabel.Location = new Point(336, 4);
			yLabel.Name = "yLabel";
			yLabel.Size = new Size(26, 20);
			yLabel.TabIndex = 1;
			yLabel.Text = "Y :";
			yLabel.TextAlign = ContentAlignment.MiddleRight;
			xPointField.BorderStyle = BorderStyle.Fixed3D;
			xPointField.Font = new Font("Tahoma", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
			xPointField.Location = new Point(48, 4);
			xPointField.Name = "xPointField";
			xPointField.ReadOnly = false;
			xPointField.Size = new Size(255, 20);
			xPointField.TabIndex = 0;
			xPointField.Enter += xPointField_Enter;
			yPointField.BorderStyle = BorderStyle.Fixed3D;
			yPointField.Font = new Font("Tahoma", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
			yPointField.Location = new Point(368, 4);
			yPointField.Name = "yPointField";
			yPointField.ReadOnly = false;
			yPointField.Size = new Size(255, 20);
			yPointField.TabIndex = 1;
			yPointField.Enter += yPointField_Enter;
			Controls.Add(yPointField);
			Controls.Add(xPointField);
			Controls.Add(yLabel);
			Controls.Add(xLabel);
			Name = "AutoAnalysisPointByXYUI";
			Size = new Size(648, 28);
			xPointField.Leave += AutoAnalysisPointByXYUI_Leave;
			yPointField.Leave += AutoAnalysisPointByXYUI_Leave;
			Resize += AutoAnalysisPointByXYUI_Resize;
			ResumeLayout(false);
		}



	}
}

/*
 * Edits one auto-analysis line setting in a Windows Forms pane. The pane holds enable and fix
 * check boxes, a line-type radio group, an axis combo box, and sub-editors for the first and
 * second point or for a gradient. User changes go from control events through the Post methods
 * into an AutoAnalysisLineProxy, and the value read back from the proxy drives the Set methods
 * that show, hide, enable or gray out groups. SetProxy copies proxy values into the controls;
 * until it is called every Post call throws, and handlers fall back to the value the user picked.
 * Focus changes and the child editors' menu requests all pass through changeMenu and leave as the
 * single EditMenuChangeRequest event.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Agilent.BELDEREX.GuiModels;
using Agilent.BELDEREX.GuiModels.Composition;
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;

namespace Agilent.BELDEREX.Analysis.Operation
{
	/// <summary>
	/// Summary description for AutoAnalysisLinePane.
	/// </summary>
	public class AutoAnalysisLinePane : TitledParamEditPane, IItemizing, IMessaging, IEditMenu
	{
		private static readonly int normalRadioWidthBasis = 72;
		private static readonly int gradientRadioWidthBasis = 80;
		private static readonly int tangentRadioWidthBasis = 72;
		private static readonly int regressionRadioWidthBasis = 96;
		private static readonly int radioButtonMarginWidthBasis = 4;
		private static readonly int marginWidthBasis = 20;
		/// <summary>
		/// Sums the radio widths, four-pixel gaps and a margin: 72 + 80 + 4 + 4 + 72 + 4 + 96 + 20
		/// = 352. The radio widths equal the sizes the designer gives the four type radios.
		/// </summary>
		private static readonly int totalWidthBasis = normalRadioWidthBasis +
			gradientRadioWidthBasis +
			radioButtonMarginWidthBasis +
			radioButtonMarginWidthBasis +
			tangentRadioWidthBasis +
			radioButtonMarginWidthBasis +
			regressionRadioWidthBasis +
			marginWidthBasis;
	
		/// <summary>
		/// Backing delegate for the public EditMenuChangeRequest event, raised only through
		/// changeMenu.
		/// </summary>
		private event EditMenuChangeRequestEventHandler editMenuChangeRequest;

		/// <summary>
		/// Set by SetEditMenu; until then it holds the enum's default value, and the focus handlers
		/// compare it against Operator.
		/// </summary>
		private MenuStateList.UserAccountState userAccountState;
		/// <summary>
		/// Null until SetProxy runs; each Post method throws InvalidOperationException while it is
		/// null.
		/// </summary>
		private AutoAnalysisLineProxy proxy;
		/// <summary>
		/// Supplies the int[] menu-state arrays passed with each menu change request.
		/// </summary>
		private MenuStateList stateList = new MenuStateList();

		/// <summary>
		/// Fields must exist before handlers are attached and focus callbacks walk the tree, so
		/// InitializeComponent runs first. Checking enableCheckBox raises CheckedChanged, where
		/// PostEnabled throws because there is no proxy yet and the catch keeps true. The final
		/// SetEnabled(false) then grays every group until a proxy arrives.
		/// </summary>
		public AutoAnalysisLinePane() : base()
		{
			// This call is required by the Windows.Forms Designer.
			this.InitializeComponent();

			// This event occurs when you click a radio, since Click event does not occur 
			// when you select another radio with the keyboard.
			this.normalRadio.Click += new System.EventHandler(this.normalRadio_Click);
			this.gradientRadio.Click += new System.EventHandler(this.gradientRadio_Click);
			this.tangentRadio.Click += new System.EventHandler(this.tangentRadio_Click);
			this.regressionRadio.Click += new System.EventHandler(this.regressionRadio_Click);

			this.point1XYRadio.Click += new System.EventHandler(this.point1XYRadio_Click);
			this.point1DataRadio.Click += new System.EventHandler(this.point1DataRadio_Click);
			this.point2XYRadio.Click += new System.EventHandler(this.point2XYRadio_Click);
			this.point2DataRadio.Click += new System.EventHandler(this.point2DataRadio_Click);

			// Walks the whole control tree once; calling it again would attach a second set of
			// Enter/Leave handlers.
			this.setFocusCallbacks(this);
			// Each child editor's request is forwarded unchanged, so the outer window sees one
			// event source for the whole pane.
			this.point1XYUI.EditMenuChangeRequest += new EditMenuChangeRequestEventHandler(point1XYUI_EditMenuChangeRequest);
			this.point1DataUI.EditMenuChangeRequest += new EditMenuChangeRequestEventHandler(point1DataUI_EditMenuChangeRequest);
			this.point2XYUI.EditMenuChangeRequest += new EditMenuChangeRequestEventHandler(point2XYUI_EditMenuChangeRequest);
			this.point2DataUI.EditMenuChangeRequest += new EditMenuChangeRequestEventHandler(point2DataUI_EditMenuChangeRequest);
			this.gradientUI.EditMenuChangeRequest += new EditMenuChangeRequestEventHandler(gradientUI_EditMenuChangeRequest);

			// default values
			this.enableCheckBox.Checked = true;

			// not sets proxy
			this.proxy = null;

			this.SetLineType(LineType.Normal);

			this.SetPoint1Type(AutoAnalysisPointType.XY);
			this.SetPoint2Type(AutoAnalysisPointType.XY);

			this.SetEnabled(false);
		}

		private void gradientUI_EditMenuChangeRequest(int[] list, IEditMenu menu)
		{
			this.changeMenu(list, menu);
		}

		private void point2DataUI_EditMenuChangeRequest(int[] list, IEditMenu menu)
		{
			this.changeMenu(list, menu);
		}

		private void point2XYUI_EditMenuChangeRequest(int[] list, IEditMenu menu)
		{
			this.changeMenu(list, menu);
		}

		private void point1DataUI_EditMenuChangeRequest(int[] list, IEditMenu menu)
		{
			this.changeMenu(list, menu);
		}

		private void point1XYUI_EditMenuChangeRequest(int[] list, IEditMenu menu)
		{
			this.changeMenu(list, menu);
		}

		#region request calling method

		internal void SetCaption(string argCaption)
		{
			// A null caption becomes an empty label rather than throwing.
			this.label_Caption.Text = argCaption ?? string.Empty;
		}

		/// <summary>
		/// The cast throws InvalidCastException if the combo box's coordinator does not implement
		/// ITextFieldCoordinator; the same itemizer then goes to all five child editors.
		/// </summary>
		public void SetItemizer(IItemizer itemizer)
		{
			((ITextFieldCoordinator)this.axisComboBox.Coordinator).Itemizer = itemizer;

			this.point1XYUI.SetItemizer(itemizer);
			this.point1DataUI.SetItemizer(itemizer);
			this.point2XYUI.SetItemizer(itemizer);
			this.point2DataUI.SetItemizer(itemizer);
			this.gradientUI.SetItemizer(itemizer);
		}

		/// <summary>
		/// Same pattern as SetItemizer, for the messenger.
		/// </summary>
		public void SetMessenger(IMessenger messenger)
		{
			((ITextFieldCoordinator)this.axisComboBox.Coordinator).Messenger = messenger;

			this.point1XYUI.SetMessenger(messenger);
			this.point1DataUI.SetMessenger(messenger);
			this.point2XYUI.SetMessenger(messenger);
			this.point2DataUI.SetMessenger(messenger);
			this.gradientUI.SetMessenger(messenger);
		}
		
		public event EditMenuChangeRequestEventHandler EditMenuChangeRequest
		{
			add
			{
				this.editMenuChangeRequest += value;
			}
			remove
			{
				this.editMenuChangeRequest -= value;
			}
		}
		#endregion

		#region interface IEditMenu

		/// <summary>
		/// EditMenu publish
		/// (For AutoAnalysisGraphWindow)
		/// </summary>
		/// <param name="userState">User account state</param>
		public void SetEditMenu(MenuStateList.UserAccountState userState)
		{
			// Stored so that later focus events can choose between the operator and non-operator
			// menu states.
			this.userAccountState = userState;

			this.point1XYUI.SetEditMenu(this.userAccountState);
			this.point1DataUI.SetEditMenu(this.userAccountState);
			this.point2XYUI.SetEditMenu(this.userAccountState);
			this.point2DataUI.SetEditMenu(this.userAccountState);
			this.gradientUI.SetEditMenu(this.userAccountState);
		}
		#endregion

		#region methods for proxy
		/// <summary>
		/// Order matters here. Enabled is copied first because SetLineType reads the enable check
		/// box to decide which groups to enable. Point types are set before SetLineType so that a
		/// Tangent type can still force the first point to Data afterwards. Changing either check
		/// box raises CheckedChanged, which writes the same value back to the proxy.
		/// </summary>
		internal void SetProxy(AutoAnalysisLineProxy argProxy)
		{
			if(argProxy == null)
			{
				throw new ArgumentNullException();
			}

			// update proxy member
			this.proxy = argProxy;

			// updates each fields.
			this.enableCheckBox.Checked = this.proxy.Enabled;
			this.fixCheckBox.Checked = this.proxy.Fix;
			this.axisComboBox.Coordinator.Proxy = this.proxy.TargetAxisProxy;
			this.SetPoint1Type(this.proxy.Point1.Type);
			this.SetPoint2Type(this.proxy.Point2.Type);
			this.point1XYUI.SetProxy(this.proxy.Point1.XY);
			this.point1DataUI.SetProxy(this.proxy.Point1.Data);
			this.point2XYUI.SetProxy(this.proxy.Point2.XY);
			this.point2DataUI.SetProxy(this.proxy.Point2.Data);
			this.gradientUI.SetProxy(this.proxy);
			this.SetLineType(this.proxy.Type);
		}
		#endregion

		#region methods access to proxy
		/// <summary>
		/// for post Proxy member.
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		private bool PostEnabled(bool value)
		{
			// Writes the value, then returns what the proxy holds afterwards, so the UI shows
			// whatever the proxy accepted rather than the raw request.
			if(this.proxy != null)
			{
				this.proxy.Enabled = value;
				return this.proxy.Enabled;
			}
			throw new InvalidOperationException();
		}

		/// <summary>
		/// for post Proxy member.
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		private bool PostFix(bool value)
		{
			// Same write-then-read-back pattern as PostEnabled, for the fix flag.
			if (this.proxy != null)
			{
				this.proxy.Fix = value;
				return this.proxy.Fix;
			}
			throw new InvalidOperationException();
		}

		/// <summary>
		/// for post Proxy member.
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		private LineType PostLineType(LineType value)
		{
			// Same write-then-read-back pattern, for the line type.
			if(this.proxy != null)
			{
				this.proxy.Type = value;
				return this.proxy.Type;
			}
			throw new InvalidOperationException();
		}

		/// <summary>
		/// for post Proxy member.
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		private AutoAnalysisPointType PostPoint1Type(AutoAnalysisPointType value)
		{
			// Writes and reads back the first point's type through proxy.Point1.
			if(this.proxy != null)
			{
				this.proxy.Point1.Type = value;
				return this.proxy.Point1.Type;
			}
			throw new InvalidOperationException();
		}

		/// <summary>
		/// for post Proxy member.
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		private AutoAnalysisPointType PostPoint2Type(AutoAnalysisPointType value)
		{
			// Writes and reads back the second point's type through proxy.Point2.
			if (this.proxy != null)
			{
				this.proxy.Point2.Type = value;
				return this.proxy.Point2.Type;
			}
			throw new InvalidOperationException();
		}
		#endregion


		#region original methods (setters and getters)
		/// <summary>
		/// whether enable.
		/// </summary>
		/// <returns></returns>
		private bool IsEnabled()
		{
			return this.enableCheckBox.Checked;
		}

		/// <summary>
		/// for change grayed or enabled each groupBox.
		/// </summary>
		/// <param name="value"></param>
		private void SetEnabled(bool value)
		{
			// The line type is inferred from whichever type radio is checked, falling back to
			// Normal when none is checked.
			LineType currentLineType = LineType.Normal;

			if(this.gradientRadio.Checked)    { currentLineType = LineType.Gradient;   }
			else if(this.tangentRadio.Checked)     { currentLineType = LineType.Tangent;    }
			else if(this.regressionRadio.Checked)  { currentLineType = LineType.Regression; }
				
			// Chained assignment: the fix box, type group, axis group and first-point group all
			// take the same value.
			this.fixCheckBox.Enabled       =
				this.typeGroupBox.Enabled  =
				this.axisGroupBox.Enabled  =
				this.point1GroupBox.Enabled = value;
					
			// The second point is editable only for Normal and Regression. With value true and
			// Tangent checked, both the point2 and gradient groups stay disabled.
			this.point2GroupBox.Enabled = value && 
				((currentLineType == LineType.Normal) || (currentLineType == LineType.Regression));
			this.gradientGroupBox.Enabled = value && 
				(currentLineType == LineType.Gradient);					

			// When called from enableCheckBox_CheckedChanged the box already has this value, so no
			// further CheckedChanged fires. When called from the constructor with a changed value,
			// it re-enters that handler once.
			this.enableCheckBox.Checked = value;
		}

		/// <summary>
		/// for change Fix CheckBox
		/// </summary>
		/// <param name="value"></param>
		private void SetFix(bool value)
		{
			// The fix box follows the enable box, so it stays grayed while the line is disabled.
			this.fixCheckBox.Enabled = this.IsEnabled();
			// If the proxy returned a value different from the one the user clicked, this
			// assignment raises CheckedChanged once more.
			this.fixCheckBox.Checked = value;
		}


		/// <summary>
		/// Four independent checks on the type; a value matching none of them leaves the pane
		/// unchanged. Point2GroupBox and gradientGroupBox sit at the same location, so exactly one
		/// of them is made visible. Enabling uses the current enable check box, so a disabled line
		/// stays grayed whatever type is picked.
		/// </summary>
		private void SetLineType(LineType value)
		{
			// current setting of Enabled or not
			bool isEnabled = this.IsEnabled();

			if(value == LineType.Normal)
			{
				this.point1GroupBox.Enabled = isEnabled;
				this.point2GroupBox.Enabled = isEnabled;
				this.gradientGroupBox.Enabled = false;
				this.point2GroupBox.Visible = true;
				this.gradientGroupBox.Visible = false;

				// Re-enables the XY choice that the Tangent branch turns off.
				this.point1XYRadio.Enabled = true;
				this.normalRadio.Checked = true;
			}
			if(value == LineType.Gradient)
			{
				this.point1GroupBox.Enabled = isEnabled;
				this.point2GroupBox.Enabled = false;
				this.gradientGroupBox.Enabled = isEnabled;
				this.point2GroupBox.Visible = false;
				this.gradientGroupBox.Visible = true;
				this.point1XYRadio.Enabled = true;
				this.gradientRadio.Checked = true;
			}
			if(value == LineType.Tangent)
			{
				// For Tangent the second point stays visible but grayed, unlike Gradient, which
				// hides it.
				this.point1GroupBox.Enabled = isEnabled;	
				this.point2GroupBox.Enabled = false;
				this.gradientGroupBox.Enabled = false;
				this.point2GroupBox.Visible = true;
				this.gradientGroupBox.Visible = false;
				// first point type depend on.
				// first point ui type does not data.
				// xy value  is read "Ic-Vce plot"
				this.SetPoint1Type(AutoAnalysisPointType.Data);
				this.point1XYRadio.Enabled = false;
				this.tangentRadio.Checked = true;
			}
			if(value == LineType.Regression)
			{
				this.point1GroupBox.Enabled = isEnabled;
				this.point2GroupBox.Enabled = isEnabled;
				this.gradientGroupBox.Enabled = false;
				this.point2GroupBox.Visible = true;
				this.gradientGroupBox.Visible = false;
				this.point1XYRadio.Enabled = true;
				this.regressionRadio.Checked = true;
			}
		}

		/// <summary>
		/// Both first-point editors sit at the same spot in the group box, so one is shown and the
		/// other hidden. The matching radio is checked so that programmatic calls keep the radios
		/// in step; an unrecognised value changes nothing.
		/// </summary>
		private void SetPoint1Type(AutoAnalysisPointType value)
		{
			if (value == AutoAnalysisPointType.XY)
			{
				this.point1XYUI.Visible = true;
				this.point1DataUI.Visible = false;
				this.point1XYRadio.Checked = true;
			}
			if (value == AutoAnalysisPointType.Data)
			{
				this.point1DataUI.Visible = true;
				this.point1XYUI.Visible = false;
				this.point1DataRadio.Checked = true;
			}
		}

		/// <summary>
		/// Mirror of SetPoint1Type for the second point.
		/// </summary>
		private void SetPoint2Type(AutoAnalysisPointType value)
		{
			if (value == AutoAnalysisPointType.Data)
			{
				this.point2DataUI.Visible = true;
				this.point2XYUI.Visible = false;
				this.point2DataRadio.Checked = true;
			}
			if (value == AutoAnalysisPointType.XY)
			{
				this.point2XYUI.Visible = true;
				this.point2DataUI.Visible = false;
				this.point2XYRadio.Checked = true;
			}
		}
		#endregion


		#region Event hundler
		/// <summary>
		/// The catch covers the no-proxy case: the checked value is kept and still applied to the
		/// groups.
		/// </summary>
		private void enableCheckBox_CheckedChanged(object sender, System.EventArgs e)
		{
			//Post and Set Enabled
			bool changedValue = this.enableCheckBox.Checked;

			try
			{
				changedValue = this.PostEnabled(changedValue);
			}
			catch ( Exception ) 
			{
				// nothing.
			}

			this.SetEnabled(changedValue);

			return;
		}

		/// <summary>
		/// Same post-then-apply pattern for the fix flag; SetFix may re-check the box if the proxy
		/// rejected the value.
		/// </summary>
		private void fixCheckBox_CheckedChanged(object sender, System.EventArgs e)
		{
			// Post and Get Fix
			bool changedValue = this.fixCheckBox.Checked;

			try
			{
				changedValue = this.PostFix(changedValue);
			}
			catch ( Exception ) 
			{
				// nothing.
			}

			this.SetFix(changedValue);

			return;
		}

		/// <summary>
		/// Handlers are attached to Click in the constructor. A proxy that changes the type on
		/// write decides what SetLineType finally shows.
		/// </summary>
		private void normalRadio_Click(object sender, System.EventArgs e)
		{
			// Post and Get LineType
			LineType currentType = LineType.Normal;

			try
			{
				currentType = this.PostLineType(currentType);
			}
			catch( Exception )
			{
				// nothing.
			}

			this.SetLineType(currentType);

			return;
		}

		/// <summary>
		/// Same post-then-apply pattern as normalRadio_Click, for Gradient.
		/// </summary>
		private void gradientRadio_Click(object sender, System.EventArgs e)
		{
			// Post and Get LineType
			LineType currentType = LineType.Gradient;

			try
			{
				currentType = this.PostLineType(currentType);
			}
			catch( Exception )
			{
				// nothing.
			}

			this.SetLineType(currentType);

			return;
		}

		/// <summary>
		/// Posts the line type and then forces the first point to Data in the model. If
		/// PostLineType throws, the point post is skipped, but SetLineType still switches the
		/// first-point editor to Data.
		/// </summary>
		private void tangentRadio_Click(object sender, System.EventArgs e)
		{
			// Post and Get LineType
			LineType currentType = LineType.Tangent;

			try
			{
				currentType = this.PostLineType(currentType);
				this.PostPoint1Type(AutoAnalysisPointType.Data);
			}
			catch( Exception )
			{
				// nothing.
			}

			this.SetLineType(currentType);

			return;
		}

		/// <summary>
		/// Same post-then-apply pattern as normalRadio_Click, for Regression.
		/// </summary>
		private void regressionRadio_Click(object sender, System.EventArgs e)
		{
			// Post and Get LineType
			LineType currentType = LineType.Regression;

			try
			{
				currentType = this.PostLineType(currentType);
			}
			catch( Exception )
			{
				// nothing.
			}

			this.SetLineType(currentType);

			return;
		}
		#endregion

		#region XY/Data radio def
		/// <summary>
		/// Posts XY for the first point and shows whatever type the proxy returns; without a proxy
		/// it shows XY.
		/// </summary>
		private void point1XYRadio_Click(object sender, System.EventArgs e)
		{
			// Post and Get 1st point Type
			AutoAnalysisPointType currentType = AutoAnalysisPointType.XY;

			try
			{
				currentType = this.PostPoint1Type(currentType);
			}
			catch( Exception )
			{
				// nothing.
			}

			this.SetPoint1Type(currentType);
		}

		/// <summary>
		/// Same as point1XYRadio_Click, requesting Data.
		/// </summary>
		private void point1DataRadio_Click(object sender, System.EventArgs e)
		{
			// Post and get 1st point Type
			AutoAnalysisPointType currentType = AutoAnalysisPointType.Data;

			try
			{
				currentType = this.PostPoint1Type(currentType);
			}
			catch( Exception )
			{
				// nothing.
			}

			this.SetPoint1Type(currentType);
		}

		
		/// <summary>
		/// Posts XY for the second point, falling back to XY when there is no proxy.
		/// </summary>
		private void point2XYRadio_Click(object sender, System.EventArgs e)
		{
			// Post and get 2nd point Type
			AutoAnalysisPointType currentType = AutoAnalysisPointType.XY;

			try
			{
				currentType = this.PostPoint2Type(currentType);
			}
			catch( Exception )
			{
				// nothing.
			}

			this.SetPoint2Type(currentType);
		}

		/// <summary>
		/// Same as point2XYRadio_Click, requesting Data.
		/// </summary>
		private void point2DataRadio_Click(object sender, System.EventArgs e)
		{
			// Post and get 2nd point type
			AutoAnalysisPointType currentType = AutoAnalysisPointType.Data;

			try
			{
				currentType = this.PostPoint2Type(currentType);
			}
			catch( Exception )
			{
				// nothing.
			}

			this.SetPoint2Type(currentType);
		}
		#endregion
		
		#region method for menuState
		/// <summary>
		/// Publish MenuState
		/// </summary>
		/// <param name="parent"></param>
		private void setFocusCallbacks(Control parent)
		{
			// Recurses before subscribing, so each descendant, including the child editors' inner
			// controls, gets Enter and Leave handlers.
			foreach(Control ctrl in parent.Controls)
			{
				if(ctrl.Controls != null)	{ this.setFocusCallbacks(ctrl); }
				ctrl.Enter += new EventHandler(this.gotFocus);
				ctrl.Leave += new EventHandler(this.lostFocus);
			}
		}

		/// <summary>
		/// Only the axis combo box and the two check boxes produce a request; every other sender is
		/// ignored. Operators always get the initial menu state, while other users get the state
		/// for a combo box or a check box selection.
		/// </summary>
		private void gotFocus(object sender, EventArgs e)
		{
			if(sender is ComboBoxDescriptorField)
			{
				if(this.userAccountState == MenuStateList.UserAccountState.Operator)
				{
					this.changeMenu(this.stateList.MenuEditInitState, this.axisComboBox);
				}
				else
				{
					this.changeMenu(this.stateList.MenuEditVariousBoxSelectState, this.axisComboBox);
				}
			}
			else if(sender is CheckBox)
			{
				CheckBox chk = (CheckBox)sender;
				// Check boxes are told apart by Name, so both boxes need distinct designer names.
				if(this.enableCheckBox.Name.Equals(chk.Name))
				{
					if(this.userAccountState == MenuStateList.UserAccountState.Operator)
					{
						this.changeMenu(this.stateList.MenuEditInitState, this);
					}
					else
					{
						this.changeMenu(this.stateList.MenuEditCheckBoxSelectState, this);
					}
				}
				if(this.fixCheckBox.Name.Equals(chk.Name))
				{
					if(this.userAccountState == MenuStateList.UserAccountState.Operator)
					{
						this.changeMenu(this.stateList.MenuEditInitState, this);
					}
					else
					{
						this.changeMenu(this.stateList.MenuEditCheckBoxSelectState, this);
					}
				}
			}
		}

		/// <summary>
		/// Leaving resets to the initial state whatever the account type is.
		/// </summary>
		private void lostFocus(object sender, EventArgs e)
		{
			if(sender is ComboBoxDescriptorField)
			{
				this.changeMenu(this.stateList.MenuEditInitState, this.axisComboBox);
			}
			else if(sender is CheckBox)
			{
				CheckBox chk = (CheckBox)sender;
				if(this.enableCheckBox.Name.Equals(chk.Name))
				{
					this.changeMenu(this.stateList.MenuEditInitState, this);
				}
				if(this.fixCheckBox.Name.Equals(chk.Name))
				{
					this.changeMenu(this.stateList.MenuEditInitState, this);
				}
			}
		}

		/// <summary>
		/// Operators get an operator-specific state whatever has focus. Other users get a state
		/// chosen from the focused control, and no request is sent if none of the three has focus.
		/// </summary>
		private void AutoAnalysisLinePane_Enter(object sender, EventArgs e)
		{
			if(this.userAccountState == MenuStateList.UserAccountState.Operator)
			{
				this.changeMenu(this.stateList.MenuEditVariousBoxSelectOperatorState, this);
			}
			else
			{
				if(this.axisComboBox.Focused)
				{
					this.changeMenu(this.stateList.MenuEditVariousBoxSelectState, this.axisComboBox);
				}
				if(this.enableCheckBox.Focused)
				{
					this.changeMenu(this.stateList.MenuEditCheckBoxSelectState, this);
				}
				if(this.fixCheckBox.Focused)
				{
					this.changeMenu(this.stateList.MenuEditCheckBoxSelectState, this);
				}
			}
		}

		/// <summary>
		/// Resets the menu only when one of the three menu-relevant controls still holds focus.
		/// </summary>
		private void AutoAnalysisLinePane_Leave(object sender, EventArgs e)
		{
			if(this.axisComboBox.Focused)
			{
				this.changeMenu(this.stateList.MenuEditInitState, this.axisComboBox);
			}
			if(this.enableCheckBox.Focused)
			{
				this.changeMenu(this.stateList.MenuEditInitState, this);
			}
			if(this.fixCheckBox.Focused)
			{
				this.changeMenu(this.stateList.MenuEditInitState, this);
			}
		}
		#endregion

		#region ChangeMenu
		/// <summary>
		/// Does nothing when there are no subscribers, so it is safe to call before any window
		/// attaches.
		/// </summary>
		private void changeMenu(int[] list, IEditMenu menu)
		{
			if (this.editMenuChangeRequest != null) 
			{
				this.editMenuChangeRequest(list, menu);
			}
		}
		#endregion

		#region IEditMenu Members
		public void Cut()
		{
		}

		public void Copy()
		{
		}

		public void Paste()
		{
		}
		
		public void Rename()
		{
		}

		public void Delete()
		{
		}
		
		public void DeleteAll()
		{
		}

		/// <summary>
		/// Explicit interface member, reachable only through an IEditMenu reference. Toggling a
		/// focused check box raises CheckedChanged, which posts the new value to the proxy like a
		/// mouse click would.
		/// </summary>
		void IEditMenu.Select()
		{
			if (this.enableCheckBox.Focused) { this.enableCheckBox.Checked = !this.enableCheckBox.Checked; }
			if (this.fixCheckBox.Focused) { this.fixCheckBox.Checked = !this.fixCheckBox.Checked; }
		}

		public void SelectAll()
		{
		}

		public void UnSelectAll()
		{
		}

		public void Extended()
		{
		}

		public void RemarkFlag()
		{
		}
		#endregion


		#region Visual Studio Designer Region
		/// <summary>
		/// Disposed in Dispose only when disposing is true and it is not null.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.CheckBox enableCheckBox;
		private System.Windows.Forms.GroupBox typeGroupBox;
		private System.Windows.Forms.RadioButton normalRadio;
		private System.Windows.Forms.RadioButton gradientRadio;
		private System.Windows.Forms.RadioButton tangentRadio;
		private System.Windows.Forms.RadioButton regressionRadio;
		private System.Windows.Forms.GroupBox axisGroupBox;
		private Agilent.BELDEREX.GuiModels.ComboBoxDescriptorField axisComboBox;
		private System.Windows.Forms.GroupBox point1GroupBox;
		private System.Windows.Forms.RadioButton point1XYRadio;
		private System.Windows.Forms.RadioButton point1DataRadio;
		private AutoAnalysisPointByXYUI point1XYUI;
		private AutoAnalysisPointByDataUI point1DataUI;
		private System.Windows.Forms.GroupBox point2GroupBox;
		private System.Windows.Forms.RadioButton point2XYRadio;
		private System.Windows.Forms.RadioButton point2DataRadio;
		private AutoAnalysisPointByXYUI point2XYUI;
		private AutoAnalysisPointByDataUI point2DataUI;
		private System.Windows.Forms.GroupBox gradientGroupBox;
		private AutoAnalysisGradientUI gradientUI;
		private System.Windows.Forms.CheckBox fixCheckBox;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Managed components are released only on an explicit Dispose, not during
			// finalization; the base class is disposed in both cases.
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}



		/// <summary>
		/// Layout is suspended on the base panel and each group box while children are added, then
		/// resumed once at the end. Point2GroupBox and gradientGroupBox share location and size
		/// (8,105; 650×64), which is what lets SetLineType swap them through Visible. Only the two
		/// check boxes get CheckedChanged handlers here; the radios' Click handlers are added in
		/// the constructor.
		/// </summary>
		private void InitializeComponent()
		{
			this.enableCheckBox = new System.Windows.Forms.CheckBox();
			this.point2XYUI = new AutoAnalysisPointByXYUI();
			this.point1DataUI = new AutoAnalysisPointByDataUI();
			this.regressionRadio = new System.Windows.Forms.RadioButton();
			this.gradientRadio = new System.Windows.Forms.RadioButton();
			this.tangentRadio = new System.Windows.Forms.RadioButton();
			this.normalRadio = new System.Windows.Forms.RadioButton();
			this.point1XYUI = new AutoAnalysisPointByXYUI();
			this.point2DataUI = new AutoAnalysisPointByDataUI();
			this.gradientUI = new AutoAnalysisGradientUI();
			this.typeGroupBox = new System.Windows.Forms.GroupBox();
			this.point1GroupBox = new System.Windows.Forms.GroupBox();
			this.point1XYRadio = new System.Windows.Forms.RadioButton();
			this.point1DataRadio = new System.Windows.Forms.RadioButton();
			this.gradientGroupBox = new System.Windows.Forms.GroupBox();
			this.point2GroupBox = new System.Windows.Forms.GroupBox();
			this.point2XYRadio = new System.Windows.Forms.RadioButton();
			this.point2DataRadio = new System.Windows.Forms.RadioButton();
			this.axisGroupBox = new System.Windows.Forms.GroupBox();
			this.axisComboBox = new Agilent.BELDEREX.GuiModels.ComboBoxDescriptorField();
			this.fixCheckBox = new System.Windows.Forms.CheckBox();
			this.basepanel.SuspendLayout();
			this.typeGroupBox.SuspendLayout();
			this.point1GroupBox.SuspendLayout();
			this.gradientGroupBox.SuspendLayout();
			this.point2GroupBox.SuspendLayout();
			this.axisGroupBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// label_Caption
			// 
			this.label_Caption.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(195)), ((System.Byte)(194)), ((System.Byte)(185)));
			this.label_Caption.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label_Caption.Size = new System.Drawing.Size(677, 22);
			this.label_Caption.Text = "Line";
			// 
			// basepanel
			// 
			this.basepanel.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(250)), ((System.Byte)(250)), ((System.Byte)(250)));
			this.basepanel.Controls.Add(this.axisGroupBox);
			this.basepanel.Controls.Add(this.point2GroupBox);
			this.basepanel.Controls.Add(this.gradientGroupBox);
			this.basepanel.Controls.Add(this.point1GroupBox);
			this.basepanel.Controls.Add(this.typeGroupBox);
			this.basepanel.Controls.Add(this.enableCheckBox);
			this.basepanel.Controls.Add(this.fixCheckBox);
			this.basepanel.Size = new System.Drawing.Size(677, 173);
			// 
			// enableCheckBox
			// 
			this.enableCheckBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.enableCheckBox.Location = new System.Drawing.Point(16, 2);
			this.enableCheckBox.Name = "enableCheckBox";
			this.enableCheckBox.Size = new System.Drawing.Size(72, 24);
			this.enableCheckBox.TabIndex = 1;
			this.enableCheckBox.Text = "Enable";
			this.enableCheckBox.CheckedChanged += new System.EventHandler(this.enableCheckBox_CheckedChanged);
			// 
			// point2XYUI
			// 
			this.point2XYUI.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.point2XYUI.Location = new System.Drawing.Point(8, 32);
			this.point2XYUI.Name = "point2XYUI";
			this.point2XYUI.Size = new System.Drawing.Size(634, 28);
			this.point2XYUI.TabIndex = 23;
			// 
			// point1DataUI
			// 
			this.point1DataUI.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.point1DataUI.HasAfter = false;
			this.point1DataUI.Location = new System.Drawing.Point(8, 32);
			this.point1DataUI.Name = "point1DataUI";
			this.point1DataUI.Size = new System.Drawing.Size(634, 28);
			this.point1DataUI.TabIndex = 10;
			// 
			// regressionRadio
			// 
			this.regressionRadio.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.regressionRadio.Location = new System.Drawing.Point(284, 14);
			this.regressionRadio.Name = "regressionRadio";
			this.regressionRadio.Size = new System.Drawing.Size(96, 24);
			this.regressionRadio.TabIndex = 6;
			this.regressionRadio.Text = "Regression";
			// 
			// gradientRadio
			// 
			this.gradientRadio.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.gradientRadio.Location = new System.Drawing.Point(120, 14);
			this.gradientRadio.Name = "gradientRadio";
			this.gradientRadio.Size = new System.Drawing.Size(80, 24);
			this.gradientRadio.TabIndex = 4;
			this.gradientRadio.Text = "Gradient";
			// 
			// tangentRadio
			// 
			this.tangentRadio.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.tangentRadio.Location = new System.Drawing.Point(208, 14);
			this.tangentRadio.Name = "tangentRadio";
			this.tangentRadio.Size = new System.Drawing.Size(72, 24);
			this.tangentRadio.TabIndex = 5;
			this.tangentRadio.Text = "Tangent";
			// 
			// normalRadio
			// 
			this.normalRadio.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.normalRadio.Location = new System.Drawing.Point(48, 14);
			this.normalRadio.Name = "normalRadio";
			this.normalRadio.Size = new System.Drawing.Size(72, 24);
			this.normalRadio.TabIndex = 3;
			this.normalRadio.Text = "Normal";
			// 
			// point1XYUI
			// 
			this.point1XYUI.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.point1XYUI.Location = new System.Drawing.Point(8, 30);
			this.point1XYUI.Name = "point1XYUI";
			this.point1XYUI.Size = new System.Drawing.Size(634, 28);
			this.point1XYUI.TabIndex = 10;
			// 
			// point2DataUI
			// 
			this.point2DataUI.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.point2DataUI.HasAfter = false;
			this.point2DataUI.Location = new System.Drawing.Point(8, 30);
			this.point2DataUI.Name = "point2DataUI";
			this.point2DataUI.Size = new System.Drawing.Size(634, 28);
			this.point2DataUI.TabIndex = 23;
			// 
			// gradientUI
			// 
			this.gradientUI.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.gradientUI.Font = new System.Drawing.Font("Tahoma", 9.75F);
			this.gradientUI.Location = new System.Drawing.Point(8, 24);
			this.gradientUI.Name = "gradientUI";
			this.gradientUI.Size = new System.Drawing.Size(630, 28);
			this.gradientUI.TabIndex = 21;
			// 
			// typeGroupBox
			// 
			this.typeGroupBox.Controls.Add(this.regressionRadio);
			this.typeGroupBox.Controls.Add(this.gradientRadio);
			this.typeGroupBox.Controls.Add(this.tangentRadio);
			this.typeGroupBox.Controls.Add(this.normalRadio);
			this.typeGroupBox.Font = new System.Drawing.Font("Tahoma", 9.75F);
			this.typeGroupBox.Location = new System.Drawing.Point(96, 0);
			this.typeGroupBox.Name = "typeGroupBox";
			this.typeGroupBox.Size = new System.Drawing.Size(400, 42);
			this.typeGroupBox.TabIndex = 3;
			this.typeGroupBox.TabStop = false;
			this.typeGroupBox.Text = "Type";
			// 
			// point1GroupBox
			// 
			this.point1GroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.point1GroupBox.Controls.Add(this.point1XYRadio);
			this.point1GroupBox.Controls.Add(this.point1DataRadio);
			this.point1GroupBox.Controls.Add(this.point1XYUI);
			this.point1GroupBox.Controls.Add(this.point1DataUI);
			this.point1GroupBox.Location = new System.Drawing.Point(8, 41);
			this.point1GroupBox.Name = "point1GroupBox";
			this.point1GroupBox.Size = new System.Drawing.Size(650, 64);
			this.point1GroupBox.TabIndex = 8;
			this.point1GroupBox.TabStop = false;
			this.point1GroupBox.Text = "First Point";
			// 
			// point1XYRadio
			// 
			this.point1XYRadio.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.point1XYRadio.Location = new System.Drawing.Point(96, 10);
			this.point1XYRadio.Name = "point1XYRadio";
			this.point1XYRadio.Size = new System.Drawing.Size(120, 24);
			this.point1XYRadio.TabIndex = 8;
			this.point1XYRadio.Text = "X-Y Coordinate";
			// 
			// point1DataRadio
			// 
			this.point1DataRadio.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.point1DataRadio.Location = new System.Drawing.Point(232, 10);
			this.point1DataRadio.Name = "point1DataRadio";
			this.point1DataRadio.Size = new System.Drawing.Size(112, 24);
			this.point1DataRadio.TabIndex = 9;
			this.point1DataRadio.Text = "Data Condition";
			// 
			// gradientGroupBox
			// 
			this.gradientGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.gradientGroupBox.Controls.Add(this.gradientUI);
			this.gradientGroupBox.Location = new System.Drawing.Point(8, 105);
			this.gradientGroupBox.Name = "gradientGroupBox";
			this.gradientGroupBox.Size = new System.Drawing.Size(650, 64);
			this.gradientGroupBox.TabIndex = 21;
			this.gradientGroupBox.TabStop = false;
			this.gradientGroupBox.Text = "Gradient";
			// 
			// point2GroupBox
			// 
			this.point2GroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.point2GroupBox.Controls.Add(this.point2XYRadio);
			this.point2GroupBox.Controls.Add(this.point2DataRadio);
			this.point2GroupBox.Controls.Add(this.point2DataUI);
			this.point2GroupBox.Controls.Add(this.point2XYUI);
			this.point2GroupBox.Location = new System.Drawing.Point(8, 105);
			this.point2GroupBox.Name = "point2GroupBox";
			this.point2GroupBox.Size = new System.Drawing.Size(650, 64);
			this.point2GroupBox.TabIndex = 21;
			this.point2GroupBox.TabStop = false;
			this.point2GroupBox.Text = "Second Point";
			// 
			// point2XYRadio
			// 
			this.point2XYRadio.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.point2XYRadio.Location = new System.Drawing.Point(96, 10);
			this.point2XYRadio.Name = "point2XYRadio";
			this.point2XYRadio.Size = new System.Drawing.Size(120, 24);
			this.point2XYRadio.TabIndex = 21;
			this.point2XYRadio.Text = "X-Y Coordinate";
			// 
			// point2DataRadio
			// 
			this.point2DataRadio.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.point2DataRadio.Location = new System.Drawing.Point(232, 10);
			this.point2DataRadio.Name = "point2DataRadio";
			this.point2DataRadio.Size = new System.Drawing.Size(112, 24);
			this.point2DataRadio.TabIndex = 22;
			this.point2DataRadio.Text = "Data Condition";
			// 
			// axisGroupBox
			// 
			this.axisGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.axisGroupBox.Controls.Add(this.axisComboBox);
			this.axisGroupBox.Location = new System.Drawing.Point(512, 0);
			this.axisGroupBox.Name = "axisGroupBox";
			this.axisGroupBox.Size = new System.Drawing.Size(146, 42);
			this.axisGroupBox.TabIndex = 7;
			this.axisGroupBox.TabStop = false;
			this.axisGroupBox.Text = "Axis";
			// 
			// axisComboBox
			// 
			this.axisComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.axisComboBox.DrawMode = System.Windows.Forms.DrawMode.Normal;
			this.axisComboBox.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.axisComboBox.Items = new object[0];
			this.axisComboBox.Location = new System.Drawing.Point(48, 14);
			this.axisComboBox.Name = "axisComboBox";
			this.axisComboBox.SelectedIndex = -1;
			this.axisComboBox.SelectionLength = 0;
			this.axisComboBox.SelectionOnly = false;
			this.axisComboBox.SelectionStart = 0;
			this.axisComboBox.Size = new System.Drawing.Size(89, 23);
			this.axisComboBox.TabIndex = 7;
			// 
			// fixCheckBox
			// 
			this.fixCheckBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.fixCheckBox.Location = new System.Drawing.Point(16, 22);
			this.fixCheckBox.Name = "fixCheckBox";
			this.fixCheckBox.Size = new System.Drawing.Size(72, 24);
			this.fixCheckBox.TabIndex = 2;
			this.fixCheckBox.Text = "Fix";
			this.fixCheckBox.Visible = true;
			this.fixCheckBox.CheckedChanged += new System.EventHandler(this.fixCheckBox_CheckedChanged);
			// 
			// AutoAnalysisLinePane
			// 
			this.Name = "AutoAnalysisLinePane";
			this.Size = new System.Drawing.Size(677, 197);
			this.basepanel.ResumeLayout(false);
			this.typeGroupBox.ResumeLayout(false);
			this.point1GroupBox.ResumeLayout(false);
			this.gradientGroupBox.ResumeLayout(false);
			this.point2GroupBox.ResumeLayout(false);
			this.axisGroupBox.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

	}
}

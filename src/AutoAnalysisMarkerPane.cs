/*
 * Windows Forms pane that edits a marker setup through an Enable check box and an embedded
 * point-by-data editor, both tied to the proxy passed to SetProxy. Toggling the check box writes
 * Enabled to the proxy and enables or disables the data editor to match the value read back. The
 * pane also relays edit-menu state requests. It raises its own when focus enters or leaves the
 * check box and forwards the data editor's requests unchanged. The itemizer and messenger are
 * passed straight to the data editor.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Agilent.BELDEREX.InterOpModels;
using Agilent.BELDEREX.InterOpModels.DataModels;
using Agilent.BELDEREX.InterOpModels.Forms;
using Agilent.BELDEREX.InterOpModels.Operation.Actions;
using Agilent.BELDEREX.InterOpModels.Details;
using Agilent.BELDEREX.GuiModels;
using Agilent.BELDEREX.GuiModels.Operation;
using Agilent.BELDEREX.GuiModels.Composition;
using Agilent.BELDEREX.GuiModels.PanelOperation;

namespace Agilent.BELDEREX.Analysis.Operation
{
	public class AutoAnalysisMarkerPane : TitledParamEditPane ,
		IItemizing, IMessaging, IEditMenu
	{
		internal void SetProxy( AutoAnalysisMarkerProxy  argProxy )
		{
			if(  argProxy == null  )
				throw new ArgumentNullException();
			
			proxy               =  argProxy;

			// If the value differs, setting Checked raises CheckedChanged, which runs SetupEnabled
			// and writes it back to the proxy, so proxy must be assigned before this line.
			enableCheckBox.Checked    =  proxy.Enabled;

			dataUI.SetProxy(proxy.Data);
		}

		public bool  SetupEnabled
		{
			get
			{
				return(enableCheckBox.Checked);
			}
			set
			{
				// Without a proxy the requested value is used as is; with one, the value read back
				// from the proxy wins, so the UI follows whatever the setup actually kept.
				bool  s = value;
			    if( proxy != null )
				{
					proxy.Enabled = value;
					s             = proxy.Enabled;
				}

				// Assigning Checked can raise CheckedChanged and re-enter this setter with the
				// same value; that second pass makes no change, so the recursion stops there.
				dataUI.Enabled         =  enableCheckBox.Checked  = s;
			}
		}

		// Check Focus
		private MenuStateList.UserAccountState userAccountState;
		// IEditMenu Member
		private MenuStateList stateList = new MenuStateList();

		private EditMenuChangeRequestEventHandler editMenuChangeRequest;
		public event EditMenuChangeRequestEventHandler EditMenuChangeRequest
		{
			add { editMenuChangeRequest += value; }
			remove { editMenuChangeRequest -= value; }
		}

		#region IItemizing メンバ
		public void SetItemizer(IItemizer itemizer)
		{
			dataUI.SetItemizer(itemizer);
		}

		#endregion

		#region IMessaging メンバ
		public void SetMessenger(IMessenger messenger)
		{
			dataUI.SetMessenger(messenger);
		}

		#endregion

		#region IEditMenu メンバ

		public void SetEditMenu(MenuStateList.UserAccountState userState)
		{
			userAccountState = userState;
			
			// Reports state only when someone listens and focus is inside the pane, and then only
			// for the check box; focus in dataUI sends nothing from here.
			if(editMenuChangeRequest != null && this.ContainsFocus)
			{
				// Maintenance users get the initial menu state and others the check-box select
				// state, the same choice enableCheckBox_Enter makes.
				if(userAccountState == MenuStateList.UserAccountState.Maintenance)
				{
					if(this.enableCheckBox.Focused)
						editMenuChangeRequest(stateList.MenuEditInitState, this);
				}
				else
					if(this.enableCheckBox.Focused)
						editMenuChangeRequest(stateList.MenuEditCheckBoxSelectState, this);
			}
		}

		#endregion


		public AutoAnalysisMarkerPane()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			proxy                     =  null;
			// Starts unchecked with the editor disabled until SetProxy supplies a setup.
			dataUI.Enabled            =  enableCheckBox.Checked  =  false;

			// Lets menu requests from the embedded editor reach this pane's subscribers.
			dataUI.EditMenuChangeRequest += new EditMenuChangeRequestEventHandler(dataUI_EditMenuChangeRequest);
		}


		AutoAnalysisMarkerProxy proxy;
		#region Component Designer generated code

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.enableCheckBox = new System.Windows.Forms.CheckBox();
			this.dataUI = new Agilent.BELDEREX.Analysis.Operation.AutoAnalysisPointByDataUI();
			this.basepanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// label_Caption
			// 
			this.label_Caption.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(195)), ((System.Byte)(194)), ((System.Byte)(185)));
			this.label_Caption.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
			this.label_Caption.Size = new System.Drawing.Size(677, 22);
			this.label_Caption.Text = "Marker";
			// 
			// basepanel
			// 
			this.basepanel.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(250)), ((System.Byte)(250)), ((System.Byte)(250)));
			this.basepanel.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.enableCheckBox,
																					this.dataUI});
			this.basepanel.Size = new System.Drawing.Size(677, 52);
			// 
			// enableCheckBox
			// 
			this.enableCheckBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.enableCheckBox.Location = new System.Drawing.Point(16, 3);
			this.enableCheckBox.Name = "enableCheckBox";
			this.enableCheckBox.Size = new System.Drawing.Size(72, 20);
			this.enableCheckBox.TabIndex = 101;
			this.enableCheckBox.Text = "Enable";
			this.enableCheckBox.CheckedChanged += new System.EventHandler(this.enableCheckBox_CheckedChanged);
			this.enableCheckBox.Enter += new System.EventHandler(this.enableCheckBox_Enter);
			this.enableCheckBox.Leave += new System.EventHandler(this.enableCheckBox_Leave);
			// 
			// dataUI
			// 
			this.dataUI.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.dataUI.HasAfter = false;
			this.dataUI.Location = new System.Drawing.Point(16, 24);
			this.dataUI.Name = "dataUI";
			this.dataUI.Size = new System.Drawing.Size(634, 28);
			this.dataUI.TabIndex = 102;
			// 
			// AutoAnalysisMarkerPane
			// 
			this.Name = "AutoAnalysisMarkerPane";
			this.Size = new System.Drawing.Size(677, 74);
			this.basepanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.CheckBox enableCheckBox;
		private AutoAnalysisPointByDataUI dataUI;

		#region IEditMenu メンバ
		public void Cut(){}
		public void Copy(){}
		public void Paste(){}
		public void Rename(){}
		public void Delete(){}
		public void DeleteAll(){}
		/// <summary>
		/// Toggles the box, which reaches the proxy through CheckedChanged just as a click would.
		/// </summary>
		void IEditMenu.Select(){enableCheckBox.Checked = !(enableCheckBox.Checked);}
		public void SelectAll(){}
		public void UnSelectAll(){}
		public void Extended(){}
		public void RemarkFlag(){}
		#endregion

		private void enableCheckBox_CheckedChanged(object sender, System.EventArgs e)
		{
			SetupEnabled = enableCheckBox.Checked;
		}

		private void dataUI_EditMenuChangeRequest( int[] list, Agilent.BELDEREX.GuiModels.IEditMenu menu)
		{
			if(editMenuChangeRequest != null)
				editMenuChangeRequest(list, menu);
		}

		private void enableCheckBox_Enter(object sender, System.EventArgs e)
		{
			if(editMenuChangeRequest != null)
			{
				if(userAccountState == MenuStateList.UserAccountState.Maintenance)
					editMenuChangeRequest(stateList.MenuEditInitState,this);
				else
					editMenuChangeRequest(stateList.MenuEditCheckBoxSelectState,this);
			}
		}

		private void enableCheckBox_Leave(object sender, System.EventArgs e)
		{
			// Leaving the box resets to the initial menu state whatever the account state is.
			if(editMenuChangeRequest != null)
				editMenuChangeRequest(stateList.MenuEditInitState,this);
		}
	}
}

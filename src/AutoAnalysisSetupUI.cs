/*
 * Edits an auto-analysis setup through an interpolation check box, a VAR2 step numeric field, two
 * line panes and a marker pane. SetProxy binds the check box, the step field and each pane to
 * parts of one AutoAnalysisSetupProxy. SetItemizer, SetMessenger and SetEditMenu pass the same
 * object on to each child. Edit-menu state requests from the panes, and from the check box gaining
 * or losing focus, all leave through the single EditMenuChangeRequest event. The Interpolation
 * getter reads the proxy directly, so it needs SetProxy to have run first.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Agilent.BELDEREX.InterOpModels;
using Agilent.BELDEREX.GuiModels;
using Agilent.BELDEREX.GuiModels.Composition;
using Agilent.BELDEREX.GuiModels.Applications;
using Agilent.BELDEREX.Scripting.Operation;
using Agilent.BELDEREX.Nls;
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;
using Agilent.BELDEREX.DataModels;

namespace Agilent.BELDEREX.Analysis.Operation
{
	public class AutoAnalysisSetupUI : UserControl, IItemizing, IMessaging, IEditMenu
	{
		public AutoAnalysisSetupUI()
		{
			// 이 호출은 Windows.Forms 디자이너에 필요합니다.
			InitializeComponent();
			
			// Starting state before any proxy is bound; the step field stays disabled until
			// SetProxy enables it from proxy.Var2StepEnable.
			interpolationCheckBox.Checked = false;
			Var2StepTextBox.Enabled       = false;
			
			line1Pane.SetCaption("Line 1");
			line2Pane.SetCaption("Line 2");

			proxy = null;
			// Child pane requests are routed through changeMenu, so a host subscribes once here
			// rather than to each pane.
			line1Pane.EditMenuChangeRequest += new EditMenuChangeRequestEventHandler(line1Pane_EditMenuChangeRequest);
			line2Pane.EditMenuChangeRequest += new EditMenuChangeRequestEventHandler(line2Pane_EditMenuChangeRequest);
			markerPane.EditMenuChangeRequest += new EditMenuChangeRequestEventHandler(markerPane_EditMenuChangeRequest);
		}
		
		internal bool Interpolation
		{
			get
			{
				return proxy.Interpolation;
			}
			
			set
			{
				// With a proxy bound, the value is written and then read back, so the check box
				// shows what the proxy kept rather than what was asked for. Setting Checked raises
				// CheckedChanged, which calls this setter again. That stops because CheckBox
				// raises CheckedChanged only when the value actually changes.
				bool flag = value;
				if (proxy != null) {
					proxy.Interpolation = value;
					flag = proxy.Interpolation;
				}
				interpolationCheckBox.Checked = flag;
			}
		}
		
		
		// IEditMenu.EditMenuChangeRequest implementation.
		//----------------------------------------------------
		private event EditMenuChangeRequestEventHandler editMenuChangeRequest;

		/// <summary>
		/// Explicit accessors expose the private event under the IEditMenu contract, and changeMenu
		/// raises it.
		/// </summary>
		public event EditMenuChangeRequestEventHandler EditMenuChangeRequest
		{
			add
			{
				editMenuChangeRequest += value;
			}
			remove
			{
				editMenuChangeRequest -= value;
			}
		}
		//----------------------------=---------------------------
		MenuStateList stateList = new MenuStateList();
		
		// IItemizing Member
		// -----------------------
		public void SetItemizer(IItemizer itemizer)
		{
			// The itemizer is shared by all three panes and by the step field's coordinator.
			line1Pane.SetItemizer(itemizer);
			line2Pane.SetItemizer(itemizer);
			markerPane.SetItemizer(itemizer);
			Var2StepTextBox.Coordinator.Itemizer = itemizer;
		}
		// -----------------------
		
		// IMessaging Member
		// -----------------------
		public void SetMessenger(IMessenger messenger)
		{
			line1Pane.SetMessenger(messenger);
			line2Pane.SetMessenger(messenger);
			markerPane.SetMessenger(messenger);
			Var2StepTextBox.Coordinator.Messenger = messenger;
		}
		// -----------------------


		public void SetEditMenu(MenuStateList.UserAccountState userState)
		{		
			// Kept only so it can be passed on. The same state is applied to each pane.
			userAccountState = userState;
			
			line1Pane.SetEditMenu(userAccountState);
			line2Pane.SetEditMenu(userAccountState);
			markerPane.SetEditMenu(userAccountState);
		}
		
		
		internal void SetProxy(AutoAnalysisSetupProxy argProxy)
		{
			// A null proxy is rejected before any field changes, so an earlier binding stays
			// intact.
			if (argProxy == null) {
				throw (new ArgumentNullException());
			}
			
			proxy = argProxy;
			// The proxy is assigned before Checked is set. The CheckedChanged this may raise
			// therefore writes the same value back into the new proxy, not an old one.
			interpolationCheckBox.Checked = proxy.Interpolation;
			
			line1Pane.SetProxy(proxy.Line1);
			line2Pane.SetProxy(proxy.Line2);
			markerPane.SetProxy(proxy.Marker);
			Var2StepTextBox.Coordinator.Proxy = proxy.Var2StepProxy;
			Var2StepTextBox.Enabled		= proxy.Var2StepEnable;
		}
		
		private void interpolationCheckBox_CheckedChanged(object sender, System.EventArgs e)
		{
			Interpolation = interpolationCheckBox.Checked;
		}
		
		
		private void interpolationCheckBox_Enter(object sender, System.EventArgs e)
		{
			// `this` is passed as the IEditMenu, so the host's Select command reaches
			// IEditMenu.Select below and toggles the box.
			interpolationCheckBox.Focus();
			changeMenu(stateList.MenuEditCheckBoxSelectState,this);			
		}
		
		private void interpolationCheckBox_Leave(object sender, System.EventArgs e)
		{
			// Leaving the box restores the initial menu state that entering replaced.
			changeMenu(stateList.MenuEditInitState,this);			
		}
	
		private void line1Pane_EditMenuChangeRequest(int[] list, IEditMenu menu)
		{
			changeMenu(list, menu);
		}		
		
		private void line2Pane_EditMenuChangeRequest(int[] list, IEditMenu menu)
		{
			changeMenu(list, menu);
		}

		private void markerPane_EditMenuChangeRequest(int[] list, IEditMenu menu)
		{
			changeMenu(list, menu);
		}

		/// <summary>
		/// The request is raised only when someone subscribes. The originating IEditMenu travels
		/// with it so the host knows which control should get the commands.
		/// </summary>
		private void changeMenu(int[] list,IEditMenu menu)
		{
			if(editMenuChangeRequest!=null){
				editMenuChangeRequest(list,menu);
			}
		}
		
		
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

		void IEditMenu.Select()
		{
			// Toggles only while the box has focus. The change reaches the proxy through
			// CheckedChanged and the Interpolation setter.
			if (interpolationCheckBox.Focused) {
				interpolationCheckBox.Checked = !interpolationCheckBox.Checked;
			}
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
		

		/// <summary> 
		/// 사용 중인 모든 리소스를 정리합니다.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only the designer container is disposed here. Child controls are released by
			// base.Dispose through the Controls collection.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region 구성 요소 디자이너에서 생성한 코드 
		/// <summary>
		/// 디자이너 지원에 필요한 메서드입니다. 
		/// 이 메서드의 내용을 코드 편집기로 수정하지 마십시오.
		/// </summary>
		private void InitializeComponent()
		{
			this.line1Pane = new Agilent.BELDEREX.Analysis.Operation.AutoAnalysisLinePane();
			this.line2Pane = new Agilent.BELDEREX.Analysis.Operation.AutoAnalysisLinePane();
			this.markerPane = new Agilent.BELDEREX.Analysis.Operation.AutoAnalysisMarkerPane();
			this.interpolationCheckBox = new System.Windows.Forms.CheckBox();
			this.Var2StepLabel = new System.Windows.Forms.Label();
			this.Var2StepTextBox = new Agilent.BELDEREX.GuiModels.TextBoxNumericField();
			this.interpolationPanel = new System.Windows.Forms.Panel();
			this.interpolationPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// line1Pane
			// 
			this.line1Pane.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.line1Pane.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.line1Pane.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.line1Pane.Location = new System.Drawing.Point(0, 30);
			this.line1Pane.Name = "line1Pane";
			this.line1Pane.Size = new System.Drawing.Size(677, 197);
			this.line1Pane.TabIndex = 2;
			// 
			// line2Pane
			// 
			this.line2Pane.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.line2Pane.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.line2Pane.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.line2Pane.Location = new System.Drawing.Point(0, 227);
			this.line2Pane.Name = "line2Pane";
			this.line2Pane.Size = new System.Drawing.Size(677, 197);
			this.line2Pane.TabIndex = 3;
			// 
			// markerPane
			// 
			this.markerPane.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.markerPane.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.markerPane.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.markerPane.Location = new System.Drawing.Point(0, 424);
			this.markerPane.Name = "markerPane";
			this.markerPane.SetupEnabled = false;
			this.markerPane.Size = new System.Drawing.Size(677, 72);
			this.markerPane.TabIndex = 4;
			// 
			// interpolationCheckBox
			// 
			this.interpolationCheckBox.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this.interpolationCheckBox.Location = new System.Drawing.Point(520, 7);
			this.interpolationCheckBox.Name = "interpolationCheckBox";
			this.interpolationCheckBox.Size = new System.Drawing.Size(136, 16);
			this.interpolationCheckBox.TabIndex = 1;
			this.interpolationCheckBox.Text = "Interpolation Mode";
			this.interpolationCheckBox.CheckedChanged += new System.EventHandler(this.interpolationCheckBox_CheckedChanged);
			this.interpolationCheckBox.Enter += new System.EventHandler(this.interpolationCheckBox_Enter);
			this.interpolationCheckBox.Leave += new System.EventHandler(this.interpolationCheckBox_Leave);
			// 
			// Var2StepLabel
			// 
			this.Var2StepLabel.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this.Var2StepLabel.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Var2StepLabel.Location = new System.Drawing.Point(265, 5);
			this.Var2StepLabel.Name = "Var2StepLabel";
			this.Var2StepLabel.Size = new System.Drawing.Size(155, 20);
			this.Var2StepLabel.TabIndex = 0;
			this.Var2StepLabel.Text = "VAR2 (Secondary) Step :";
			// 
			// Var2StepTextBox
			// 
			this.Var2StepTextBox.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this.Var2StepTextBox.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.Var2StepTextBox.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Var2StepTextBox.Location = new System.Drawing.Point(420, 4);
			this.Var2StepTextBox.Name = "Var2StepTextBox";
			this.Var2StepTextBox.ReadOnly = false;
			this.Var2StepTextBox.Size = new System.Drawing.Size(80, 22);
			this.Var2StepTextBox.TabIndex = 0;
			this.Var2StepTextBox.ToggledNumericKeyPadButton = false;
			// 
			// interpolationPanel
			// 
			this.interpolationPanel.Controls.Add(this.interpolationCheckBox);
			this.interpolationPanel.Controls.Add(this.Var2StepLabel);
			this.interpolationPanel.Controls.Add(this.Var2StepTextBox);
			this.interpolationPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.interpolationPanel.Location = new System.Drawing.Point(0, 0);
			this.interpolationPanel.Name = "interpolationPanel";
			this.interpolationPanel.Size = new System.Drawing.Size(677, 30);
			this.interpolationPanel.TabIndex = 0;
			// 
			// AutoAnalysisSetupUI
			// 
			this.Controls.Add(this.markerPane);
			this.Controls.Add(this.line2Pane);
			this.Controls.Add(this.line1Pane);
			this.Controls.Add(this.interpolationPanel);
			this.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Name = "AutoAnalysisSetupUI";
			this.Size = new System.Drawing.Size(677, 496);
			this.interpolationPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private AutoAnalysisSetupProxy					proxy;
		private MenuStateList.UserAccountState			userAccountState;
		private System.ComponentModel.Container			components = null;
		private AutoAnalysisLinePane					line1Pane;
		private AutoAnalysisLinePane					line2Pane;
		private AutoAnalysisMarkerPane					markerPane;
		private System.Windows.Forms.CheckBox			interpolationCheckBox;
		private System.Windows.Forms.Label				Var2StepLabel;
		private Agilent.BELDEREX.GuiModels.TextBoxNumericField	Var2StepTextBox;
		private System.Windows.Forms.Panel				interpolationPanel;
	}
}

namespace Agilent.BELDEREX.Analysis.Operation
{
	partial class DisplaySetupDialog
	{
		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// 使用されているリソースに後処理を実行します。
		/// </summary>
		/// <param name="disposing">マネージ リソースを破棄する場合は true を、破棄しない場合は false を指定します。</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows フォーム デザイナで生成されたコード

		/// <summary>
		/// デザイナ サポートに必要なメソッドです。
		/// このメソッドの内容をコード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this.buttonPanel = new System.Windows.Forms.Panel();
			this.applyButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.okButton = new System.Windows.Forms.Button();
			this.setupPanel = new System.Windows.Forms.Panel();
			this.scalarPane = new Agilent.BELDEREX.GuiModels.Applications.OutputParamCollectionEditPane();
			this.listPane = new Agilent.BELDEREX.GuiModels.Applications.ListDisplayParamCollectionEditPane();
			this.graphPane = new Agilent.BELDEREX.GuiModels.Applications.XYGraphParamCollectionEditPane();
			this.buttonPanel.SuspendLayout();
			this.setupPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// buttonPanel
			// 
			this.buttonPanel.Controls.Add(this.applyButton);
			this.buttonPanel.Controls.Add(this.cancelButton);
			this.buttonPanel.Controls.Add(this.okButton);
			this.buttonPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.buttonPanel.Location = new System.Drawing.Point(0, 366);
			this.buttonPanel.Name = "buttonPanel";
			this.buttonPanel.Size = new System.Drawing.Size(622, 50);
			this.buttonPanel.TabIndex = 6;
			// 
			// applyButton
			// 
			this.applyButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.applyButton.Location = new System.Drawing.Point(525, 12);
			this.applyButton.Name = "applyButton";
			this.applyButton.Size = new System.Drawing.Size(86, 24);
			this.applyButton.TabIndex = 8;
			this.applyButton.Text = "&Apply";
			// 
			// cancelButton
			// 
			this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(433, 12);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(86, 24);
			this.cancelButton.TabIndex = 7;
			this.cancelButton.Text = "Cancel";
			// 
			// okButton
			// 
			this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.okButton.Location = new System.Drawing.Point(341, 12);
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size(86, 24);
			this.okButton.TabIndex = 6;
			this.okButton.Text = "OK";
			// 
			// setupPanel
			// 
			this.setupPanel.Controls.Add(this.scalarPane);
			this.setupPanel.Controls.Add(this.listPane);
			this.setupPanel.Controls.Add(this.graphPane);
			this.setupPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.setupPanel.Location = new System.Drawing.Point(0, 0);
			this.setupPanel.Name = "setupPanel";
			this.setupPanel.Size = new System.Drawing.Size(622, 366);
			this.setupPanel.TabIndex = 7;
			// 
			// scalarPane
			// 
			this.scalarPane.Add_Enabled = true;
			this.scalarPane.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.scalarPane.Delete_Enabled = true;
			this.scalarPane.Down_Enabled = true;
			this.scalarPane.Font = new System.Drawing.Font("MS UI Gothic", 8.25F);
			this.scalarPane.Location = new System.Drawing.Point(316, 195);
			this.scalarPane.Name = "scalarPane";
			this.scalarPane.Size = new System.Drawing.Size(306, 173);
			this.scalarPane.TabIndex = 5;
			this.scalarPane.Up_Enabled = true;
			// 
			// listPane
			// 
			this.listPane.Add_Enabled = true;
			this.listPane.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.listPane.Delete_Enabled = true;
			this.listPane.Down_Enabled = true;
			this.listPane.Font = new System.Drawing.Font("MS UI Gothic", 8.25F);
			this.listPane.Location = new System.Drawing.Point(0, 195);
			this.listPane.Name = "listPane";
			this.listPane.Size = new System.Drawing.Size(315, 173);
			this.listPane.TabIndex = 4;
			this.listPane.Up_Enabled = true;
			// 
			// graphPane
			// 
			this.graphPane.Add_Enabled = true;
			this.graphPane.AutoScaling = false;
			this.graphPane.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.graphPane.Delete_Enabled = true;
			this.graphPane.Down_Enabled = true;
			this.graphPane.Font = new System.Drawing.Font("MS UI Gothic", 8.25F);
			this.graphPane.Location = new System.Drawing.Point(0, 0);
			this.graphPane.Name = "graphPane";
			this.graphPane.ParamEnabled = true;
			this.graphPane.Size = new System.Drawing.Size(622, 195);
			this.graphPane.TabIndex = 3;
			this.graphPane.Up_Enabled = true;
			// 
			// DisplaySetupDialog
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 16);
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(622, 416);
			this.Controls.Add(this.setupPanel);
			this.Controls.Add(this.buttonPanel);
			this.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.MaximizeBox = false;
			this.MaximumSize = new System.Drawing.Size(900, 700);
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(638, 450);
			this.Name = "DisplaySetupDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Display Setup";
			this.Resize += new System.EventHandler(this.DisplaySetupDialog_Resize);
			this.buttonPanel.ResumeLayout(false);
			this.setupPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.Panel buttonPanel;
		private System.Windows.Forms.Button applyButton;
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Panel setupPanel;
		private Agilent.BELDEREX.GuiModels.Applications.OutputParamCollectionEditPane scalarPane;
		private Agilent.BELDEREX.GuiModels.Applications.ListDisplayParamCollectionEditPane listPane;
		private Agilent.BELDEREX.GuiModels.Applications.XYGraphParamCollectionEditPane graphPane;
	}
}

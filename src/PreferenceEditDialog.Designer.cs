using System.Windows.Forms;
namespace Agilent.BELDEREX.Analysis.Operation
{
    partial class PreferenceEditDialog
    {
        protected System.Windows.Forms.Button okButton;
        protected System.Windows.Forms.Button cancelButton;
        protected System.Windows.Forms.Button applyButton;
        protected System.Windows.Forms.Button resetButton;
        private PreferenceEditUI preferenceEditUI;

        protected System.Windows.Forms.Button saveDefaultButton;
        protected System.Windows.Forms.Button factoryDefaultButton;
        private ContextMenuStrip fileMenu;
        protected System.Windows.Forms.Button menuButton;
        private System.ComponentModel.IContainer components;
        private ToolStripMenuItem resetToDefaultToolStripMenuItem;

        /// <summary>
        /// Cleans up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.cancelButton = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.resetButton = new System.Windows.Forms.Button();
            this.applyButton = new System.Windows.Forms.Button();
            this.preferenceEditUI = new PreferenceEditUI();
            this.saveDefaultButton = new System.Windows.Forms.Button();
            this.factoryDefaultButton = new System.Windows.Forms.Button();
            this.fileMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.resetToDefaultToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveAsDefaultToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.resetToFactoryDefaultToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.importToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuButton = new System.Windows.Forms.Button();
            this.fileMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(281, 424);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(86, 24);
            this.cancelButton.TabIndex = 203;
            this.cancelButton.Text = "Cancel";
            // 
            // okButton
            // 
            this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(188, 424);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(86, 24);
            this.okButton.TabIndex = 202;
            this.okButton.Text = "OK";
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // resetButton
            // 
            this.resetButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.resetButton.Location = new System.Drawing.Point(319, 437);
            this.resetButton.Name = "resetButton";
            this.resetButton.Size = new System.Drawing.Size(129, 24);
            this.resetButton.TabIndex = 206;
            this.resetButton.Text = "&Reset to Default";
            this.resetButton.Visible = false;
            this.resetButton.Click += new System.EventHandler(this.resetButton_Click);
            // 
            // applyButton
            // 
            this.applyButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.applyButton.Location = new System.Drawing.Point(373, 424);
            this.applyButton.Name = "applyButton";
            this.applyButton.Size = new System.Drawing.Size(86, 24);
            this.applyButton.TabIndex = 204;
            this.applyButton.Text = "&Apply";
            this.applyButton.Click += new System.EventHandler(this.ApplyButton_Click);
            // 
            // preferenceEditUI
            // 
            this.preferenceEditUI.BackColor = System.Drawing.SystemColors.Control;
            this.preferenceEditUI.Dock = System.Windows.Forms.DockStyle.Top;
            this.preferenceEditUI.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.preferenceEditUI.Location = new System.Drawing.Point(0, 0);
            this.preferenceEditUI.MaximumSize = new System.Drawing.Size(895, 602);
            this.preferenceEditUI.Name = "preferenceEditUI";
            this.preferenceEditUI.Size = new System.Drawing.Size(471, 418);
            this.preferenceEditUI.TabIndex = 201;
            // 
            // saveDefaultButton
            // 
            this.saveDefaultButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.saveDefaultButton.Location = new System.Drawing.Point(10, 437);
            this.saveDefaultButton.Name = "saveDefaultButton";
            this.saveDefaultButton.Size = new System.Drawing.Size(129, 24);
            this.saveDefaultButton.TabIndex = 207;
            this.saveDefaultButton.Text = "Save as &Default";
            this.saveDefaultButton.Visible = false;
            this.saveDefaultButton.Click += new System.EventHandler(this.saveDefaultButton_Click);
            // 
            // factoryDefaultButton
            // 
            this.factoryDefaultButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.factoryDefaultButton.Location = new System.Drawing.Point(145, 437);
            this.factoryDefaultButton.Name = "factoryDefaultButton";
            this.factoryDefaultButton.Size = new System.Drawing.Size(168, 24);
            this.factoryDefaultButton.TabIndex = 205;
            this.factoryDefaultButton.Text = "Reset to Factory Default ";
            this.factoryDefaultButton.UseVisualStyleBackColor = true;
            this.factoryDefaultButton.Visible = false;
            this.factoryDefaultButton.Click += new System.EventHandler(this.factoryDefaultButton_Click);
            // 
            // fileMenu
            // 
            this.fileMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.resetToDefaultToolStripMenuItem,
            this.saveAsDefaultToolStripMenuItem,
            this.resetToFactoryDefaultToolStripMenuItem,
            this.toolStripSeparator1,
            this.importToolStripMenuItem,
            this.exportToolStripMenuItem});
            this.fileMenu.Name = "fileMenu";
            this.fileMenu.Size = new System.Drawing.Size(220, 120);
            // 
            // resetToDefaultToolStripMenuItem
            // 
            this.resetToDefaultToolStripMenuItem.Name = "resetToDefaultToolStripMenuItem";
            this.resetToDefaultToolStripMenuItem.Size = new System.Drawing.Size(219, 22);
            this.resetToDefaultToolStripMenuItem.Text = "Reset to Default";
            this.resetToDefaultToolStripMenuItem.Click += new System.EventHandler(this.resetToDefaultToolStripMenuItem_Click);
            // 
            // saveAsDefaultToolStripMenuItem
            // 
            this.saveAsDefaultToolStripMenuItem.Name = "saveAsDefaultToolStripMenuItem";
            this.saveAsDefaultToolStripMenuItem.Size = new System.Drawing.Size(219, 22);
            this.saveAsDefaultToolStripMenuItem.Text = "Save as Defalt";
            this.saveAsDefaultToolStripMenuItem.Click += new System.EventHandler(this.saveAsDefaultToolStripMenuItem_Click);
            // 
            // resetToFactoryDefaultToolStripMenuItem
            // 
            this.resetToFactoryDefaultToolStripMenuItem.Name = "resetToFactoryDefaultToolStripMenuItem";
            this.resetToFactoryDefaultToolStripMenuItem.Size = new System.Drawing.Size(219, 22);
            this.resetToFactoryDefaultToolStripMenuItem.Text = "Reset to Factory Default";
            this.resetToFactoryDefaultToolStripMenuItem.Click += new System.EventHandler(this.resetToFactoryDefaultToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(216, 6);
            // 
            // importToolStripMenuItem
            // 
            this.importToolStripMenuItem.Name = "importToolStripMenuItem";
            this.importToolStripMenuItem.Size = new System.Drawing.Size(219, 22);
            this.importToolStripMenuItem.Text = "Import";
            this.importToolStripMenuItem.Click += new System.EventHandler(this.importToolStripMenuItem_Click);
            // 
            // exportToolStripMenuItem
            // 
            this.exportToolStripMenuItem.Name = "exportToolStripMenuItem";
            this.exportToolStripMenuItem.Size = new System.Drawing.Size(219, 22);
            this.exportToolStripMenuItem.Text = "Export";
            this.exportToolStripMenuItem.Click += new System.EventHandler(this.exportToolStripMenuItem_Click);
            // 
            // menuButton
            // 
            this.menuButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.menuButton.Location = new System.Drawing.Point(10, 424);
            this.menuButton.Name = "menuButton";
            this.menuButton.Size = new System.Drawing.Size(86, 24);
            this.menuButton.TabIndex = 202;
            this.menuButton.Text = "Open Menu";
            this.menuButton.Visible = false;
            this.menuButton.Click += new System.EventHandler(this.menuButton_Click);
            // 
            // PreferenceEditDialog
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 16);
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(471, 455);
            this.Controls.Add(this.preferenceEditUI);
            this.Controls.Add(this.applyButton);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.menuButton);
            this.Controls.Add(this.factoryDefaultButton);
            this.Controls.Add(this.saveDefaultButton);
            this.Controls.Add(this.resetButton);
            this.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PreferenceEditDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Graph Preference";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.PreferenceEditDialog_FormClosing);
            this.fileMenu.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private ToolStripMenuItem saveAsDefaultToolStripMenuItem;
        private ToolStripMenuItem resetToFactoryDefaultToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem importToolStripMenuItem;
        private ToolStripMenuItem exportToolStripMenuItem;
    }
}

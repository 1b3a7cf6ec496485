namespace Agilent.BELDEREX.Analysis.Operation
{
    partial class GraphOutputUI
    {
        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing) {
                if (curtain != null) {
                    if (curtain.Image != null) {
                        curtain.Image.Dispose();
                        curtain.Image = null;
                    }
                    curtain.Dispose();
                    curtain = null;
                }
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GraphOutputUI));
            this.bannerLabel = new System.Windows.Forms.Label();
            this.canvasPanel = new System.Windows.Forms.Panel();
            this.propertyButton = new System.Windows.Forms.Button();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.propertiesMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.propertiesMenu_Item_EditButton = new System.Windows.Forms.ToolStripMenuItem();
            this.propertiesMenu_Item_ImportButton = new System.Windows.Forms.ToolStripMenuItem();
            this.propertiesMenu_Item_ExportButton = new System.Windows.Forms.ToolStripMenuItem();
            this.propertiesMenu_Item_Separator_1 = new System.Windows.Forms.ToolStripSeparator();
            this.propertiesMenu_Item_SaveAsDefaultButton = new System.Windows.Forms.ToolStripMenuItem();
            this.propertiesMenu_Item_ResetToDefaultButton = new System.Windows.Forms.ToolStripMenuItem();
            this.defaultStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.factoryDefaultStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.propertiesMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // bannerLabel
            // 
            this.bannerLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.bannerLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this.bannerLabel.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bannerLabel.Location = new System.Drawing.Point(0, 0);
            this.bannerLabel.Name = "bannerLabel";
            this.bannerLabel.Size = new System.Drawing.Size(595, 23);
            this.bannerLabel.TabIndex = 0;
            this.bannerLabel.Text = "X-Y Graph Plot";
            this.bannerLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // canvasPanel
            // 
            this.canvasPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.canvasPanel.Location = new System.Drawing.Point(0, 23);
            this.canvasPanel.Name = "canvasPanel";
            this.canvasPanel.Size = new System.Drawing.Size(595, 428);
            this.canvasPanel.TabIndex = 1;
            // 
            // propertyButton
            // 
            this.propertyButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.propertyButton.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.propertyButton.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.propertyButton.ImageIndex = 0;
            this.propertyButton.ImageList = this.imageList;
            this.propertyButton.Location = new System.Drawing.Point(472, 2);
            this.propertyButton.Name = "preferenceButton";
            this.propertyButton.Size = new System.Drawing.Size(100, 19);
            this.propertyButton.TabIndex = 83;
            this.propertyButton.Text = "Preference";
            this.propertyButton.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.propertyButton.Click += new System.EventHandler(this.propertyButton_Click);
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.White;
            this.imageList.Images.SetKeyName(0, "DropDownArrow");
            // 
            // propertiesMenu
            // 
            this.propertiesMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.propertiesMenu_Item_EditButton,
            this.propertiesMenu_Item_ImportButton,
            this.propertiesMenu_Item_ExportButton,
            this.propertiesMenu_Item_Separator_1,
            this.propertiesMenu_Item_SaveAsDefaultButton,
            this.propertiesMenu_Item_ResetToDefaultButton});
            this.propertiesMenu.Name = "propertiesMenu";
            this.propertiesMenu.Size = new System.Drawing.Size(154, 120);
            // 
            // propertiesMenu_Item_EditButton
            // 
            this.propertiesMenu_Item_EditButton.Name = "editToolStripMenuItem";
            this.propertiesMenu_Item_EditButton.Size = new System.Drawing.Size(153, 22);
            this.propertiesMenu_Item_EditButton.Text = "&Edit...";
            // 
            // propertiesMenu_Item_ImportButton
            // 
            this.propertiesMenu_Item_ImportButton.Name = "importToolStripMenuItem";
            this.propertiesMenu_Item_ImportButton.Size = new System.Drawing.Size(153, 22);
            this.propertiesMenu_Item_ImportButton.Text = "&Import...";
            // 
            // propertiesMenu_Item_ExportButton
            // 
            this.propertiesMenu_Item_ExportButton.Name = "exportToolStripMenuItem";
            this.propertiesMenu_Item_ExportButton.Size = new System.Drawing.Size(153, 22);
            this.propertiesMenu_Item_ExportButton.Text = "E&xport...";
            // 
            // propertiesMenu_Item_Separator_1
            // 
            this.propertiesMenu_Item_Separator_1.Name = "toolStripSeparator1";
            this.propertiesMenu_Item_Separator_1.Size = new System.Drawing.Size(150, 6);
            // 
            // propertiesMenu_Item_SaveAsDefaultButton
            // 
            this.propertiesMenu_Item_SaveAsDefaultButton.Name = "saveToolStripMenuItem";
            this.propertiesMenu_Item_SaveAsDefaultButton.Size = new System.Drawing.Size(153, 22);
            this.propertiesMenu_Item_SaveAsDefaultButton.Text = "&Save as Default";
            // 
            // propertiesMenu_Item_ResetToDefaultButton
            // 
            this.propertiesMenu_Item_ResetToDefaultButton.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.defaultStripMenuItem,
            this.factoryDefaultStripMenuItem});
            this.propertiesMenu_Item_ResetToDefaultButton.Name = "resetToolStripMenuItem";
            this.propertiesMenu_Item_ResetToDefaultButton.Size = new System.Drawing.Size(153, 22);
            this.propertiesMenu_Item_ResetToDefaultButton.Text = "&Reset to";
            // 
            // defaultStripMenuItem
            // 
            this.defaultStripMenuItem.Name = "defaultToolStripMenuItem";
            this.defaultStripMenuItem.Size = new System.Drawing.Size(154, 22);
            this.defaultStripMenuItem.Text = "&Default";
            // 
            // factoryDefaultStripMenuItem
            // 
            this.factoryDefaultStripMenuItem.Name = "factoryDefaultToolStripMenuItem";
            this.factoryDefaultStripMenuItem.Size = new System.Drawing.Size(154, 22);
            this.factoryDefaultStripMenuItem.Text = "&Factory Default";
            // 
            // GraphOutputUI
            // 
            this.Controls.Add(this.propertyButton);
            this.Controls.Add(this.canvasPanel);
            this.Controls.Add(this.bannerLabel);
            this.Name = "GraphOutputUI";
            this.Size = new System.Drawing.Size(595, 451);
            this.propertiesMenu.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Label bannerLabel;
        private System.Windows.Forms.Panel canvasPanel;
        private System.Windows.Forms.Button propertyButton;
        private System.Windows.Forms.ImageList imageList;
        private GraphCanvas canvas;
        private System.Windows.Forms.PictureBox curtain;
        private System.Windows.Forms.ContextMenuStrip propertiesMenu;
        private System.Windows.Forms.ToolStripMenuItem propertiesMenu_Item_EditButton;
        private System.Windows.Forms.ToolStripMenuItem propertiesMenu_Item_ImportButton;
        private System.Windows.Forms.ToolStripMenuItem propertiesMenu_Item_ExportButton;
        private System.Windows.Forms.ToolStripSeparator propertiesMenu_Item_Separator_1;
        private System.Windows.Forms.ToolStripMenuItem propertiesMenu_Item_SaveAsDefaultButton;
        private System.Windows.Forms.ToolStripMenuItem propertiesMenu_Item_ResetToDefaultButton;
        private System.Windows.Forms.ToolStripMenuItem defaultStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem factoryDefaultStripMenuItem;
    }
}

/*
 * Shows a data display in a preview window that uses a classic main menu in place of the base
 * form's toolbar and tool strip panels. The constructor builds that menu, swaps it in, removes the
 * toolbar and switches the printing object to preview mode. On load the graph gets its initial
 * preview transform. On show the View menu check marks are synced with pane visibility and, unless
 * DisableSetup was called first, the preview setup action runs. Menu handlers forward either to
 * dispatcher actions or to the base form's copy handlers, and Imitate copies position, size and
 * title from another display.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;
using Agilent.BELDEREX.Nls;

namespace Agilent.BELDEREX.Analysis.Operation
{
    public class DataDisplayPreviewForm : DataDisplayForm
    {

        /// <summary>
        /// Inserted between a non-empty title and the tail of DefaultWindowTitle that starts at "
        /// -".
        /// </summary>
        private const string PreviewWindowTitle = "(Preview)";
        /// <summary>
        /// Serves as the full window text when the title is empty, and its part from " -" onward is
        /// reused as the suffix for non-empty titles.
        /// </summary>
        private const string DefaultWindowTitle = "Data Display (Preview) - Keysight EasyEXPERT";
        private IContainer components;
        private MainMenu dataDisplayPreviewMenu;
        private MenuItem previewMenuItem_File;
        private MenuItem previewMenuItem_FilePageSetup;
        private MenuItem previewMenuItem_FilePrintPreview;
        private MenuItem previewMenuItem_FilePrint;
        private MenuItem previewMenuItem_FileClose;
        private MenuItem previewMenuItem_FileSeparator1;
        private MenuItem previewMenuItem_Edit;
        private MenuItem previewMenuItem_EditCopy;
        private MenuItem previewMenuItem_EditCopyGraph;
        private MenuItem previewMenuItem_EditCopyList;
        private MenuItem previewMenuItem_EditCopyScalar;
        private MenuItem previewMenuItem_View;
        private MenuItem previewMenuItem_ViewGraph;
        private MenuItem previewMenuItem_ViewList;
        private MenuItem previewMenuItem_ViewScalar;
        private MenuItem previewMenuItem_ViewSettings;
        private MenuItem previewMenuItem_ViewSeparator1;
        private MenuItem previewMenuItem_Help;
        private MenuItem previewMenuItem_HelpMain;


        public DataDisplayPreviewForm()
            : base()
        {

            this.InitializeComponent();

            this.Text = DefaultWindowTitle;

            this.Menu = this.dataDisplayPreviewMenu;
            // The toolbar is removed from the form rather than hidden, which is why
            // GetToolBoxHeight reports 0.
            this.Controls.Remove(this.toolBar);
            this.toolStripContainer.LeftToolStripPanelVisible = false;
            this.toolStripContainer.TopToolStripPanelVisible = false;
            this.toolStripContainer.RightToolStripPanelVisible = false;
            this.toolStripContainer.BottomToolStripPanelVisible = false;

            this.printing.PreviewMode = true;

        }


        protected override void OnLoad(EventArgs e)
        {

            base.OnLoad(e);

            // The coordinator can be null when no display body has been set, and then the
            // transform step is skipped.
            if (this.coordinator != null)
            {
                this.coordinator.Vector.Graph.ApplyInitialPreviewTransform();
            }

        }


        protected override void OnShown(EventArgs e)
        {

            base.OnShown(e);

            this.SetMenuItem_PaneVisibility();

            // The Settings item's Enabled flag doubles as the switch for opening the preview setup
            // automatically, so DisableSetup only has this effect if it is called before the form
            // is shown.
            if (this.previewMenuItem_ViewSettings.Enabled)
                this.dispatcher.PreviewSetup.Invoke();

        }


        /// <summary>
        /// Copies geometry and title only, and the title goes through SetTitle so the preview
        /// suffix and document name are applied.
        /// </summary>
        public void Imitate(DataDisplayForm org)
        {

            Throw.ForNull(org);

            this.Location = org.Location;
            this.Size = org.Size;

            this.SetTitle(org.Title);

        }


        /// <summary>
        /// Must run before the form is shown to stop the automatic setup in OnShown; afterwards it
        /// only disables the Settings menu item.
        /// </summary>
        public void DisableSetup()
        {
            previewMenuItem_ViewSettings.Enabled = false;
        }


        protected override void SetTitle(string value)
        {

            title = value;
            // For a title of "Sweep", Substring starts at " -" and gives "Sweep (Preview) -
            // Keysight EasyEXPERT", while an empty title yields DefaultWindowTitle; value must not
            // be null because its Length is read.
            var newTitle = (value.Length > 0) ? title + " " + PreviewWindowTitle + DefaultWindowTitle.Substring(DefaultWindowTitle.IndexOf(" -")) : DefaultWindowTitle;
            this.Text = newTitle;

            // The print document receives the bare title, without the preview suffix.
            this.printing.SetDocumentName(title);

        }


        protected override void SetBodyUI(DataDisplayUI value)
        {

            // The base call runs first because it sets bodyUI, which the lines below change.
            base.SetBodyUI(value);

            this.bodyUI.TitleUI.CloseButton.Visible = false;
            this.bodyUI.GraphUI.PropertyButton.Visible = false;
            this.bodyUI.ListUI.PropertyButton.Visible = false;
            this.bodyUI.SetPreviewMode();

        }


        /// <summary>
        /// Empty override: closing the preview runs none of the base form's closing logic.
        /// </summary>
        protected override void Form_Closing(object sender, CancelEventArgs e)
        {

            /* No Op */

        }


        protected override void EnableMainMenu()
        {

            // Re-enabling the menu restores the preview menu, not the base form's menu.
            Menu = dataDisplayPreviewMenu;

        }


        protected override int GetToolBoxHeight()
        {

            // Zero matches the toolbar that the constructor removes.
            return 0;

        }


        private void previewMenuItem_FilePageSetup_Click(object sender, System.EventArgs e)
        {
            this.dispatcher.PageSetup.Invoke();
        }


        private void previewMenuItem_FilePrintPreview_Click(object sender, System.EventArgs e)
        {
            this.dispatcher.PrintPreview.Invoke();
        }


        private void previewMenuItem_FilePrint_Click(object sender, System.EventArgs e)
        {
            this.dispatcher.Print.Invoke();
        }


        private void previewMenuItem_FileClose_Click(object sender, System.EventArgs e)
        {

            this.Close();

        }


        private void previewMenuItem_EditCopy_Click(object sender, System.EventArgs e)
        {
            this.menuItem_EditCopy_Click(sender, e);
        }


        private void previewMenuItem_EditCopyGraph_Click(object sender, System.EventArgs e)
        {
            this.menuItem_EditGraphCopy_Click(sender, e);
        }


        private void previewMenuItem_EditCopyList_Click(object sender, System.EventArgs e)
        {
            this.menuItem_EditListCopy_Click(sender, e);
        }


        private void previewMenuItem_EditCopyScalar_Click(object sender, System.EventArgs e)
        {
            this.menuItem_EditScalarCopy_Click(sender, e);
        }


        private void previewMenuItem_ViewGraph_Click(object sender, System.EventArgs e)
        {
            if (this.bodyUI == null) return;
            // The check mark reflects the pane's current state, so passing its inverse toggles the
            // graph pane. For example, a checked Graph item gives LayoutPanes(false, list,
            // scalar), and the other two panes keep their present visibility.
            this.LayoutPanes(!this.previewMenuItem_ViewGraph.Checked, this.bodyUI.ListPaneVisible, this.bodyUI.ScalarPaneVisible);
        }


        private void previewMenuItem_ViewList_Click(object sender, System.EventArgs e)
        {
            if (this.bodyUI == null) return;
            // Same toggle as the Graph item, applied to the list pane only.
            this.LayoutPanes(this.bodyUI.GraphPaneVisible, !this.previewMenuItem_ViewList.Checked, this.bodyUI.ScalarPaneVisible);
        }


        private void previewMenuItem_ViewScalar_Click(object sender, System.EventArgs e)
        {
            if (this.bodyUI == null) return;
            // Same toggle as the Graph item, applied to the scalar pane only.
            this.LayoutPanes(this.bodyUI.GraphPaneVisible, this.bodyUI.ListPaneVisible, !this.previewMenuItem_ViewScalar.Checked);
        }
        private void previewMenuItem_ViewSettings_Click(object sender, System.EventArgs e)
        {
            this.dispatcher.PreviewSetup.Invoke();
        }


        private void previewMenuItem_HelpMain_Click(object sender, System.EventArgs e)
        {
            this.dispatcher.HelpOpen.Invoke();
        }
        protected override void SetMenuItem_PaneVisibility()
        {
            // Does nothing until both the coordinator and the body UI exist, so calling it early
            // leaves the check marks as they are.
            if ((this.coordinator == null) || (this.bodyUI == null)) return;
            this.previewMenuItem_ViewGraph.Checked = this.bodyUI.GraphPaneVisible;
            this.previewMenuItem_ViewList.Checked = this.bodyUI.ListPaneVisible;
            this.previewMenuItem_ViewScalar.Checked = this.bodyUI.ScalarPaneVisible;
        }

        protected override void Dispose(bool disposing)
        {
            // The components container owns the MainMenu, which was constructed with it, so
            // disposing the container releases the menu.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// The toolBar size set here has no visible effect, because the constructor removes the
        /// toolbar after this method runs.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.dataDisplayPreviewMenu = new System.Windows.Forms.MainMenu(this.components);
            this.previewMenuItem_File = new System.Windows.Forms.MenuItem();
            this.previewMenuItem_FilePageSetup = new System.Windows.Forms.MenuItem();
            this.previewMenuItem_FilePrintPreview = new System.Windows.Forms.MenuItem();
            this.previewMenuItem_FilePrint = new System.Windows.Forms.MenuItem();
            this.previewMenuItem_FileSeparator1 = new System.Windows.Forms.MenuItem();
            this.previewMenuItem_FileClose = new System.Windows.Forms.MenuItem();
            this.previewMenuItem_Edit = new System.Windows.Forms.MenuItem();
            this.previewMenuItem_EditCopy = new System.Windows.Forms.MenuItem();
            this.previewMenuItem_EditCopyGraph = new System.Windows.Forms.MenuItem();
            this.previewMenuItem_EditCopyList = new System.Windows.Forms.MenuItem();
            this.previewMenuItem_EditCopyScalar = new System.Windows.Forms.MenuItem();
            this.previewMenuItem_View = new System.Windows.Forms.MenuItem();
            this.previewMenuItem_ViewGraph = new System.Windows.Forms.MenuItem();
            this.previewMenuItem_ViewList = new System.Windows.Forms.MenuItem();
            this.previewMenuItem_ViewScalar = new System.Windows.Forms.MenuItem();
            this.previewMenuItem_ViewSeparator1 = new System.Windows.Forms.MenuItem();
            this.previewMenuItem_ViewSettings = new System.Windows.Forms.MenuItem();
            this.previewMenuItem_Help = new System.Windows.Forms.MenuItem();
            this.previewMenuItem_HelpMain = new System.Windows.Forms.MenuItem();
            this.SuspendLayout();

            //
            // toolBar
            //
            this.toolBar.Size = new System.Drawing.Size(794, 96);

            //
            // dataDisplayPreviewMenu
            //
            this.dataDisplayPreviewMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.previewMenuItem_File,
            this.previewMenuItem_Edit,
            this.previewMenuItem_View,
            this.previewMenuItem_Help});

            //
            // previewMenuItem_File
            //
            this.previewMenuItem_File.Index = 0;
            this.previewMenuItem_File.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.previewMenuItem_FilePageSetup,
            this.previewMenuItem_FilePrintPreview,
            this.previewMenuItem_FilePrint,
            this.previewMenuItem_FileSeparator1,
            this.previewMenuItem_FileClose});
            this.previewMenuItem_File.Text = "&File";
            //
            // previewMenuItem_FilePageSetup
            //
            this.previewMenuItem_FilePageSetup.Index = 0;
            this.previewMenuItem_FilePageSetup.Text = "Page Set&up...";
            this.previewMenuItem_FilePageSetup.Click += new System.EventHandler(this.previewMenuItem_FilePageSetup_Click);
            //
            // previewMenuItem_FilePrintPreview
            //
            this.previewMenuItem_FilePrintPreview.Index = 1;
            this.previewMenuItem_FilePrintPreview.Text = "Print Pre&view";
            this.previewMenuItem_FilePrintPreview.Click += new System.EventHandler(this.previewMenuItem_FilePrintPreview_Click);
            //
            // previewMenuItem_FilePrint
            //
            this.previewMenuItem_FilePrint.Index = 2;
            this.previewMenuItem_FilePrint.Shortcut = System.Windows.Forms.Shortcut.CtrlP;
            this.previewMenuItem_FilePrint.Text = "&Print...";
            this.previewMenuItem_FilePrint.Click += new System.EventHandler(this.previewMenuItem_FilePrint_Click);
            //
            // previewMenuItem_FileSeparator1
            //
            this.previewMenuItem_FileSeparator1.Index = 3;
            this.previewMenuItem_FileSeparator1.Text = "-";
            //
            // previewMenuItem_FileClose
            //
            this.previewMenuItem_FileClose.Index = 4;
            this.previewMenuItem_FileClose.Shortcut = System.Windows.Forms.Shortcut.CtrlW;
            this.previewMenuItem_FileClose.Text = "&Exit";
            this.previewMenuItem_FileClose.Click += new System.EventHandler(this.previewMenuItem_FileClose_Click);
            //
            // previewMenuItem_Edit
            //
            this.previewMenuItem_Edit.Index = 1;
            this.previewMenuItem_Edit.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.previewMenuItem_EditCopy,
            this.previewMenuItem_EditCopyGraph,
            this.previewMenuItem_EditCopyList,
            this.previewMenuItem_EditCopyScalar});
            this.previewMenuItem_Edit.Text = "&Edit";
            //
            // previewMenuItem_EditCopy
            //
            this.previewMenuItem_EditCopy.Index = 0;
            this.previewMenuItem_EditCopy.Shortcut = System.Windows.Forms.Shortcut.CtrlC;
            this.previewMenuItem_EditCopy.Text = "&Copy";
            this.previewMenuItem_EditCopy.Click += new System.EventHandler(this.previewMenuItem_EditCopy_Click);
            //
            // previewMenuItem_EditCopyGraph
            //
            this.previewMenuItem_EditCopyGraph.Index = 1;
            this.previewMenuItem_EditCopyGraph.Text = "Copy &Image";
            this.previewMenuItem_EditCopyGraph.Click += new System.EventHandler(this.previewMenuItem_EditCopyGraph_Click);
            //
            // previewMenuItem_EditCopyList
            //
            this.previewMenuItem_EditCopyList.Index = 2;
            this.previewMenuItem_EditCopyList.Text = "Copy &List";
            this.previewMenuItem_EditCopyList.Click += new System.EventHandler(this.previewMenuItem_EditCopyList_Click);
            //
            // previewMenuItem_EditCopyScalar
            //
            this.previewMenuItem_EditCopyScalar.Index = 3;
            this.previewMenuItem_EditCopyScalar.Text = "Copy Para&meters";
            this.previewMenuItem_EditCopyScalar.Click += new System.EventHandler(this.previewMenuItem_EditCopyScalar_Click);
            //
            // previewMenuItem_View
            //
            this.previewMenuItem_View.Index = 2;
            this.previewMenuItem_View.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.previewMenuItem_ViewGraph,
            this.previewMenuItem_ViewList,
            this.previewMenuItem_ViewScalar,
            this.previewMenuItem_ViewSeparator1,
            this.previewMenuItem_ViewSettings});
            this.previewMenuItem_View.Text = "&View";
            //
            // previewMenuItem_ViewGraph
            //
            this.previewMenuItem_ViewGraph.Index = 0;
            this.previewMenuItem_ViewGraph.Shortcut = System.Windows.Forms.Shortcut.F2;
            this.previewMenuItem_ViewGraph.Text = "&Graph";
            this.previewMenuItem_ViewGraph.Click += new System.EventHandler(this.previewMenuItem_ViewGraph_Click);
            //
            // previewMenuItem_ViewList
            //
            this.previewMenuItem_ViewList.Index = 1;
            this.previewMenuItem_ViewList.Shortcut = System.Windows.Forms.Shortcut.F3;
            this.previewMenuItem_ViewList.Text = "&List";
            this.previewMenuItem_ViewList.Click += new System.EventHandler(this.previewMenuItem_ViewList_Click);
            //
            // previewMenuItem_ViewScalar
            //
            this.previewMenuItem_ViewScalar.Index = 2;
            this.previewMenuItem_ViewScalar.Shortcut = System.Windows.Forms.Shortcut.F4;
            this.previewMenuItem_ViewScalar.Text = "&Parameters";
            this.previewMenuItem_ViewScalar.Click += new System.EventHandler(this.previewMenuItem_ViewScalar_Click);
            //
            // previewMenuItem_ViewSeparator1
            //
            this.previewMenuItem_ViewSeparator1.Index = 3;
            this.previewMenuItem_ViewSeparator1.Text = "-";
            //
            // previewMenuItem_ViewSettings
            //
            this.previewMenuItem_ViewSettings.Index = 4;
            this.previewMenuItem_ViewSettings.Text = "&Settings...";
            this.previewMenuItem_ViewSettings.Click += new System.EventHandler(this.previewMenuItem_ViewSettings_Click);
            //
            // previewMenuItem_Help
            //
            this.previewMenuItem_Help.Index = 3;
            this.previewMenuItem_Help.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.previewMenuItem_HelpMain});
            this.previewMenuItem_Help.Text = "&Help";
            //
            // previewMenuItem_HelpMain
            //
            this.previewMenuItem_HelpMain.Index = 0;
            this.previewMenuItem_HelpMain.Shortcut = System.Windows.Forms.Shortcut.F1;
            this.previewMenuItem_HelpMain.Text = "&Contents...";
            this.previewMenuItem_HelpMain.Click += new System.EventHandler(this.previewMenuItem_HelpMain_Click);
            //
            // DataDisplayPreviewForm
            //
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(794, 350);
            this.MaximumSize = new System.Drawing.Size(960, 740);
            this.Menu = this.dataDisplayPreviewMenu;
            this.Name = "DataDisplayPreviewForm";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}

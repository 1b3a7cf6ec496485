/*
 * Defines a modal preferences dialog that hosts a PreferenceEditUI control and reports user
 * actions through events instead of changing preferences itself. Proxies, itemizer and messenger
 * are passed through to the embedded control. Buttons and menu items raise Applying,
 * LoadDefaultInvoking, SaveDefaultInvoking and LoadFactroyDefaultInvoking; OK raises Applying and
 * then closes, while any other close first restores colours to their initial data and then raises
 * Applying. DefaultPreferenceEditDialog reuses all of this with a taller layout that hides the
 * Apply and Reset buttons.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;
using Agilent.BELDEREX.GuiModels;

namespace Agilent.BELDEREX.Analysis.Operation
{
    public partial class PreferenceEditDialog : AutoForm, IItemizing, IMessaging
    {
        #region Delegations

        private event EventHandler applying;
        private event EventHandler loadDefaultInvoking;
        private event EventHandler loadFactroyDefaultInvoking;
        private event EventHandler saveDefaultInvoking;

        /// <summary>
        /// A shared no-op handler, subscribed to all four events in the constructor.
        /// </summary>
        private void Fallback(Object sender, EventArgs e) { }

        #endregion Delegations

        public PreferenceEditUI PreferenceEditUI
        {
            get { return preferenceEditUI; }
        }

        public PreferenceEditDialog()
        {
            InitializeComponent();
            // Each event starts with Fallback as a subscriber, so the On methods can invoke the
            // field without a null check, and removing every outside handler still leaves the
            // no-op in place.
            applying = Fallback;
            loadDefaultInvoking = Fallback;
            saveDefaultInvoking = Fallback;
            loadFactroyDefaultInvoking = Fallback;
            // MaximumSize is pinned to the size the designer produced; WndProc compares against it
            // to tell whether the window is expanded or collapsed.
            this.MaximumSize = this.Size;
            suspendClosingProcess = false;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
        }

        #region MethodCalls

        /// <summary>
        /// The single and list proxies are kept in separate fields, and each is handed on to
        /// preferenceEditUI through the matching overload.
        /// </summary>
        public void SetProxy(PreferenceEditProxy argProxy)
        {
            Throw.ForNull(argProxy);
            this.proxy = argProxy;
            this.preferenceEditUI.SetProxy(argProxy);
        }

        public void SetProxy(ListPreferenceEditProxy argProxy)
        {
            Throw.ForNull(argProxy);
            this.listProxy = argProxy;
            this.preferenceEditUI.SetProxy(argProxy);
        }

        public void SetPreviewProxy(PreferenceEditProxy argProxy)
        {
            Throw.ForNull(argProxy);
            this.previewProxy = argProxy;
            this.preferenceEditUI.SetPreviewProxy(argProxy);
        }

        private PreferenceEditProxy proxy;
        private ListPreferenceEditProxy listProxy;
        private PreferenceEditProxy previewProxy;

        public void SetItemizer(IItemizer itemizer)
        {
            this.preferenceEditUI.SetItemizer(itemizer);
        }

        public void SetMessenger(IMessenger messenger)
        {
            this.preferenceEditUI.SetMessenger(messenger);
        }

        #endregion MethodCalls

        #region Evnt

        public event EventHandler Applying
        {
            add { applying += value; }
            remove { applying -= value; }
        }

        /// <summary>
        /// Protected so that subclasses can raise Applying; it works with no outside subscribers
        /// because Fallback is always attached.
        /// </summary>
        protected void OnApplying()
        {
            this.applying(this, EventArgs.Empty);
        }

        public event EventHandler LoadFactroyDefaultInvoking
        {
            add { loadFactroyDefaultInvoking += value; }
            remove { loadFactroyDefaultInvoking -= value; }
        }

        protected void OnLoadFactoryDefaultInvoking()
        {
            this.loadFactroyDefaultInvoking(this, EventArgs.Empty);
        }

        public event EventHandler LoadDefaultInvoking
        {
            add { loadDefaultInvoking += value; }
            remove { loadDefaultInvoking -= value; }
        }

        protected void OnLoadDefaultInvoking()
        {
            this.loadDefaultInvoking(this, EventArgs.Empty);
        }

        public event EventHandler SaveDefaultInvoking
        {
            add { saveDefaultInvoking += value; }
            remove { saveDefaultInvoking -= value; }
        }

        protected void OnSaveDefaultInvoking()
        {
            this.saveDefaultInvoking(this, EventArgs.Empty);
        }

        #endregion Evnt

        private void okButton_Click(object sender, EventArgs e)
        {
            // Set before Applying is raised and the form closes, so the FormClosing handler
            // neither restores colours nor raises Applying a second time.
            this.suspendClosingProcess = true;

            this.OnApplying();
            this.Close();
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Unlike OK, this keeps the dialog open: subscribers are notified first, and then the
        /// embedded control runs its own Apply.
        /// </summary>
        private void ApplyButton_Click(object sender, EventArgs e)
        {
            this.OnApplying();

            this.preferenceEditUI.Apply();

        }

        private void resetButton_Click(object sender, EventArgs e)
        {
            this.OnLoadDefaultInvoking();
        }


        private void saveDefaultButton_Click(object sender, EventArgs e)
        {
            this.OnSaveDefaultInvoking();
        }

        /// <summary>
        /// A message with code 0xa3 is handled here and never reaches the base. If the form is at
        /// MaximumSize, its client height is subtracted, leaving only the frame; otherwise it grows
        /// back. For example, a window 494 high with a 455-high client area shrinks to 39, and the
        /// next such message restores it to 494.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == 0xa3)
            {
                if (this.Size.Equals(this.MaximumSize))
                {
                    this.Size = new System.Drawing.Size(this.Size.Width, this.Size.Height - this.ClientSize.Height);
                }
                else
                    this.Size = this.MaximumSize;
            }
            else
                base.WndProc(ref m);
        }

        private void factoryDefaultButton_Click(object sender, EventArgs e)
        {
            this.OnLoadFactoryDefaultInvoking();
        }

        /// <summary>
        /// Opens the context menu at the button's bottom-left corner, just below it.
        /// </summary>
        private void menuButton_Click(object sender, EventArgs e)
        {
            this.fileMenu.Show(this.menuButton, new Point(0, this.menuButton.Height));
        }

        private void exportToolStripMenuItem_Click(object sender, EventArgs e)
        {

        }

        private void importToolStripMenuItem_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Each menu item raises the same event as its matching button, so subscribers cannot tell
        /// which one was used.
        /// </summary>
        private void resetToDefaultToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.OnLoadDefaultInvoking();
        }

        private void saveAsDefaultToolStripMenuItem_Click(object sender, EventArgs e)
        {
             this.OnSaveDefaultInvoking();
        }

        private void resetToFactoryDefaultToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.OnLoadFactoryDefaultInvoking();
        }

        private bool suspendClosingProcess;

        /// <summary>
        /// Runs on every close. Unless OK set suspendClosingProcess, colours go back to their
        /// initial data first, and then Applying is raised so subscribers pick up the restored
        /// state. The OK result is checked too, because Mono closes a modal form as soon as the
        /// OK button sets it, before the button's Click handler runs.
        /// </summary>
        private void PreferenceEditDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (!this.suspendClosingProcess && this.DialogResult != DialogResult.OK)
            {
                this.preferenceEditUI.ReturnColorsToInitialData();
                this.OnApplying();
            }
        }
    }

    /// <summary>
    /// A variant of the dialog with a 515x570 client area, with OK and Cancel moved lower and Apply
    /// and Reset hidden. All events and closing behaviour come from the base class.
    /// </summary>
    public class DefaultPreferenceEditDialog : PreferenceEditDialog
    {
        private System.ComponentModel.IContainer components;

        public DefaultPreferenceEditDialog()
        {
            // Runs after the base constructor, so these values override the base layout. The
            // base caps the form at its smaller size, which would cut off the moved buttons, so
            // the cap is lifted first and then set to this layout's size.
            this.MaximumSize = System.Drawing.Size.Empty;
            InitializeComponent();
            this.MaximumSize = this.Size;
        }

        /// <summary>
        /// Disposes this class's own components container, then lets the base dispose its container
        /// and controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Only moves and hides controls that the base InitializeComponent already created, so it
        /// depends on the base constructor having run first.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.okButton.Location = new System.Drawing.Point(256, 534);
            this.cancelButton.Location = new System.Drawing.Point(347, 534);
            this.applyButton.Location = new System.Drawing.Point(437, 534);
            this.applyButton.Visible = false;

            this.resetButton.Location = new System.Drawing.Point(-11, 546);
            this.resetButton.TabIndex = 302;
            this.resetButton.Visible = false;

            this.AutoScaleBaseSize = new System.Drawing.Size(6, 16);

            this.ClientSize = new System.Drawing.Size(515, 570);
            this.Name = "DefaultPreferenceEditDialog";
            this.Text = "Data Display Properties";
            this.ResumeLayout(false);
        }
    }
}

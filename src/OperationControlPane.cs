using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Agilent.BELDEREX.GuiModels;
using Agilent.BELDEREX.GuiModels.Composition;

using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;

namespace Agilent.BELDEREX.Analysis.Operation
{
	/// <summary>
	/// Pane with a single checkbox that switches data display for the plugin. Only Select does
	/// anything among the edit-menu commands.
	/// </summary>
	public class OperationControlPane : TitledParamEditPane, IItemizing, IMessaging, IEditMenu
	{
        #region fields&constructor
        #region Processing members

        /// <summary>
        /// The proxy.
        /// </summary>
        private OperationControlProxy proxy;
		#endregion Controls

        #region EditMenu Process

        /// <summary>
        /// Supplies the menu state sent when the checkbox gets focus.
        /// </summary>
        readonly MenuStateList stateList = new MenuStateList();
        /// <summary>
        /// Cut through RemarkFlag and Extended have no effect in this pane.
        /// </summary>
        public void Cut() { }
        public void Copy() { }
        public void Paste() { }
        public void SelectAll() { }
        public void UnSelectAll() { }
        public void Delete() { }
        public void DeleteAll() { }
        public void Rename() { }
        public void RemarkFlag() { }

        public void Extended() {}

        public event EditMenuChangeRequestEventHandler EditMenuChangeRequest;

        private CheckBox enableCheckBox;

        /// <summary>
        /// When the checkbox gains focus, the pane asks the host to set the edit menu to the
        /// checkbox state, passing itself as the menu target.
        /// </summary>
        private void enableCheckBox_Enter(object sender, EventArgs e)
        {
            if (EditMenuChangeRequest != null)
            {
                EditMenuChangeRequest(stateList.MenuEditCheckBoxSelectState, this);
            }
        }

        /// <summary>
        /// Flips the checkbox. That raises CheckedChanged, which writes the proxy and fires
        /// ValueChanged.
        /// </summary>
        void IEditMenu.Select()
        {
            if (enableCheckBox.Checked)
            {
                enableCheckBox.Checked = false;
            }
            else
            {
                enableCheckBox.Checked = true;
            }
        }
        #endregion



		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		#region Constructors and Initializers
		
        /// <summary>
		/// Initializes the pane.
		/// </summary>
		public OperationControlPane()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

            // Sets the proxy.
            proxy = null;

            // Hooked after InitializeComponent so the handler exists before SetProxy first assigns
            // Checked.
            enableCheckBox.CheckedChanged += new System.EventHandler(this.EnableCheckBox_CheckedChanged);

            // Event handler initialization
            valueChanged = new EventHandler(OperationControlPane.Fallback);
        }
		#endregion 
        #endregion
        #region Attachment

        #region Proxy
        /// <summary>
        /// Sets the proxy.
        /// </summary>
        /// <param name="argProxy">
        /// The proxy.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// <p><c>argProxy</c> is null.</p>
        /// </exception>
        internal void SetProxy(OperationControlProxy argProxy)
        {
            // A null proxy is rejected before any state changes.
            if (argProxy == null) throw new ArgumentNullException(); 
            proxy = argProxy;

			// CheckedChanged fires only if this value differs from the current state. It then
			// writes the same value back to the plugin and raises ValueChanged.
			enableCheckBox.Checked = proxy.Enabled;
        }
        #endregion
        #region Itemizer
        /// <summary>
        /// Sets itemizer.
        /// </summary>
        /// <param name="itemizer">
        /// The itemizer.
        /// </param>
        /// <remarks>
        /// Note that only the UI and sub-UI which exposes its itemizing context to outside share the given itemizer.
        /// As this method invokes recursive itemizer setting processes for the children interested in itemizing functionality.
        /// </remarks>
        public void SetItemizer(IItemizer itemizer)
        {
        }
        #endregion

        #region Messenger
        public void SetMessenger(IMessenger messenger)
        {}
        #endregion
        #endregion
        #region Event handlers and events
        #region EditMenu process
        #endregion

        private static void Fallback(object sender, EventArgs e)
        {
        }

        private void EnableCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // Before SetProxy, toggling still raises ValueChanged, but the value is not stored
            // anywhere.
            if (proxy != null) proxy.Enabled = enableCheckBox.Checked;
            OnValueChanged();
        }


        private event EventHandler valueChanged;

        /// <summary>
        /// A synchronous event that occurs each time the editor value is changed.
        /// </summary>
        /// <remarks>
        /// Actually this event is fired by changing of the current edit object.
        /// Note that the event occurs when strong contents have been modified, not flash value displayed on ui are updated.
        /// Usually, the event should be fired just after the value is committed.
        /// But UIs whose responsing speed are in favor of developer feel should use IStatementChangeReporter.StatementChanged event instead.
        /// </remarks>
        internal event EventHandler ValueChanged
        {
            add { valueChanged = (EventHandler)Delegate.Combine(valueChanged, value); }
            remove { valueChanged = (EventHandler)Delegate.Remove(valueChanged, value); }
        }

        /// <summary>
        /// Provides the security mechanism for event:OperationControlPane.ValueChanged.
        /// </summary>
        /// <remarks>
        /// When OnValueChanged is invoked, valueChanged() will be called, however the value can't be null because valueChanged is initialized with Fallback().
        /// </remarks>
        protected void OnValueChanged()
        {
            // Never null, because the constructor seeds it with Fallback. Handlers run
            // synchronously.
            valueChanged(this, EventArgs.Empty);
        }
        #endregion

        #region  Dispose
        /// <summary>
        /// Cleans up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support. Modifying of the contents of this method with the source code editor is not allowed.
        /// </summary>
        private void InitializeComponent()
        {
            this.enableCheckBox = new System.Windows.Forms.CheckBox();
            this.basepanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // label_Caption
            // 
            this.label_Caption.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(195)))), ((int)(((byte)(194)))), ((int)(((byte)(185)))));
            this.label_Caption.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.label_Caption.Text = "Data Display Control";
            // 
            // basepanel
            // 
            this.basepanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(250)))), ((int)(((byte)(250)))));
            this.basepanel.Controls.Add(this.enableCheckBox);
            this.basepanel.Size = new System.Drawing.Size(640, 74);
            // 
            // enableCheckBox
            // 
            this.enableCheckBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.enableCheckBox.Location = new System.Drawing.Point(40, 24);
            this.enableCheckBox.Name = "enableCheckBox";
            this.enableCheckBox.Size = new System.Drawing.Size(176, 24);
            this.enableCheckBox.TabIndex = 0;
            this.enableCheckBox.Text = "Enable Data Display";
            this.enableCheckBox.Enter += new System.EventHandler(this.enableCheckBox_Enter);
            // 
            // OperationControlPane
            // 
            this.Name = "OperationControlPane";
            this.Size = new System.Drawing.Size(640, 96);
            this.basepanel.ResumeLayout(false);
            this.ResumeLayout(false);

        #endregion
        }
    }
}

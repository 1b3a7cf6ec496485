using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Agilent.BELDEREX.GuiModels;
using Agilent.BELDEREX.Nls;

using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;


namespace Agilent.BELDEREX.Analysis.Operation
{
	/// <summary>
	/// User control that hosts one OperationControlPane filling the whole area. It forwards proxy,
	/// itemizer and messenger settings to the pane and relays the pane's events.
	/// </summary>
	public class OperationControlEditorUI : UserControl, IItemizing, IMessaging
	{
		#region Controls
		
        /// <summary>
		/// Whole editor pane.
		/// </summary>
		private OperationControlPane operationControlPane;
  
		private System.ComponentModel.Container components = null;
		
		#endregion 

		#region Constructors and Initializer
		public OperationControlEditorUI()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

            // Event handler initialization
            valueChanged = new EventHandler(OperationControlEditorUI.Fallback);

            // Subscribed after InitializeComponent, because the pane is created there.
            operationControlPane.ValueChanged +=new EventHandler(Pane_ValueChanged);
            operationControlPane.EditMenuChangeRequest += new EditMenuChangeRequestEventHandler(operationControlPane_EditMenuChangeRequest);
        }
		#endregion 

        #region Attachment

        #region Proxy
        /// <summary>
        /// Sets proxies. 
        /// </summary>
        /// <param name="proxySuite">
        /// Proxy suite.
        /// </param>
        /// <remarks>
        /// Note that only the UI and all children sub-UIs share the same proxies.
        /// As this method invokes recursive proxy setting processes for the children.
        /// </remarks>
        internal void SetProxy(OperationControlProxySuite proxySuite)
        {
            // Only the OperationControl proxy of the suite is passed down. A null suite throws
            // here.
            operationControlPane.SetProxy(proxySuite.OperationControl);
        }
        #endregion

        #region Itemizer
        /// <summary>
        /// Sets itemizer. 
        /// </summary>
        /// <param name="itemizer">
        /// Itemizer.
        /// </param>
        /// <remarks>
        /// Note that only the UI and sub-UI which exposes its itemizing context to outside share the given itemizer.
        /// As this method invokes recursive itemizer setting processes for the children interested in itemizing functionality.
        /// </remarks>
        public void SetItemizer(IItemizer itemizer)
        {
            operationControlPane.SetItemizer(itemizer);
        }
        #endregion

        #region Messenger
        public void SetMessenger(IMessenger messenger)
        {
            operationControlPane.SetMessenger(messenger);
        }
        #endregion
        #endregion

        #region EditMenu process
        public event EditMenuChangeRequestEventHandler EditMenuChangeRequest;

        /// <summary>
        /// Relays pane changes so the editor can raise StatementChanged.
        /// </summary>
        private void Pane_ValueChanged(object sender, EventArgs e)
        {
            OnValueChanged();
        }

        private void operationControlPane_EditMenuChangeRequest(int[] list, IEditMenu menu)
        {
            // No fallback handler is installed for this event, so the null check is needed.
            if (EditMenuChangeRequest != null)
            {
                EditMenuChangeRequest(list, menu);
            }
        }
        #endregion EditMenu process 

        #region Event & events
        /// <summary>
        /// Kept private behind explicit accessors; the constructor seeds it with Fallback so it is
        /// never null.
        /// </summary>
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
        /// Provides the security mechanism for event:IOperationControlEditorUI.ValueChanged.
        /// </summary>
        /// <remarks>
        /// When OnValueChanged is invoked, valueChanged() will be called, however the value can't be null because valueChanged is initialized with Fallback().
        /// </remarks>
        protected void OnValueChanged()
        {
            // Handlers run synchronously, in subscription order.
            valueChanged(this, EventArgs.Empty);
        }

        private static void Fallback(object sender, EventArgs e)
        {
        }
        #endregion event & events

        #region Dispose
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose (disposing);
		}
		#endregion

		#region Component Designer generated code
		/// <summary> 
		/// This method is required for Windows Form Designer support.
		/// Do not change the method contents inside the source code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.operationControlPane = new Agilent.BELDEREX.Analysis.Operation.OperationControlPane();
            this.SuspendLayout();
            // 
            // operationControlPane
            // 
            this.operationControlPane.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.operationControlPane.Dock = System.Windows.Forms.DockStyle.Fill;
            this.operationControlPane.Font = new System.Drawing.Font("Tahoma", 9.75F);
            this.operationControlPane.Location = new System.Drawing.Point(0, 0);
            this.operationControlPane.Name = "operationControlPane";
            this.operationControlPane.Size = new System.Drawing.Size(640, 480);
            this.operationControlPane.TabIndex = 0;
            // 
            // OperationControlEditorUI
            // 
            this.Controls.Add(this.operationControlPane);
            this.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point,
                ((byte)(0)));
            this.Name = "OperationControlEditorUI";
            this.Size = new System.Drawing.Size(640, 480);
            this.ResumeLayout(false);

		}
		#endregion
	}
}

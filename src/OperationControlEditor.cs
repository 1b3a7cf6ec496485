/*
 * Mediates between an operation-control plugin and its editing GUI. The constructor wraps the
 * plugin in a proxy suite, hands that suite to a new OperationControlEditorUI, and subscribes to
 * the UI's two events. Toggling the pane's checkbox sets the plugin's Nop through the proxy. The
 * change then travels from pane to UI to this class, which raises StatementChanged. Edit-menu
 * requests travel the same path and are re-raised unchanged. The itemizer and messenger are passed
 * down to the UI rather than kept here.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;

using Agilent.BELDEREX.GuiModels;
using Agilent.BELDEREX.InterOpModels;
using Agilent.BELDEREX.Nls;
using Agilent.BELDEREX.Scripting.Operation;

using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;

namespace Agilent.BELDEREX.Analysis.Operation
{
    public class OperationControlEditor: SingleAutoRefHolder, IItemizing, IMessaging, IObjectGuiMediator, IStatementChangeReporter, IEditMenuChangeRequestReporter
    {
        #region Constructors
        private IOperationControlPlugin plugin;
        private OperationControlProxySuite proxy;
        private OperationControlEditorUI editorUI;

        public OperationControlEditor(IOperationControlPlugin argPlugin) : base(argPlugin)
        {
            // A null plugin is rejected with ArgumentNullException, since the proxy suite and
            // Target both depend on it.
            if (argPlugin == null)throw new ArgumentNullException();
            plugin = argPlugin;

            proxy = new OperationControlProxySuite(plugin);
            
            editorUI = new OperationControlEditorUI();
            editorUI.SetProxy(proxy);
            editorUI.ValueChanged += new EventHandler(this.EditorUI_ValueChanged);
            editorUI.EditMenuChangeRequest +=new EditMenuChangeRequestEventHandler(editorUI_EditMenuChangeRequest);
        }

        #region EditMenu Process
        public event EditMenuChangeRequestEventHandler EditMenuChangeRequest;
        
        private void editorUI_EditMenuChangeRequest(int[] list, IEditMenu menu)
        {
            // The request is dropped when nobody has subscribed, which avoids invoking a null
            // delegate.
            if(EditMenuChangeRequest != null)
            {
                EditMenuChangeRequest(list, menu);
            }
        }
        #endregion

        #endregion

        #region IObjectGuiMediator methods
        public object Target
        {
            get
            {
                return plugin;
            }
        }

        public Control Gui
        {
            get
            {
                return editorUI;
            }
        }

        public void SetItemizer(IItemizer itemizer)
        {
            editorUI.SetItemizer(itemizer);
        }

        public void SetMessenger(IMessenger messenger)
        {
            editorUI.SetMessenger(messenger);
        }
        #endregion

        #region EditorUI event handlers
        private void EditorUI_ValueChanged(object sender, EventArgs e)
        {
            OnStatementChanged();
        }
        #endregion

        #region IStatementChangeReporter implementation

        /// <summary>
        /// Seeded with a private no-op handler, so OnStatementChanged can invoke the delegate
        /// without a null check even when no subscriber is attached.
        /// </summary>
        private EventHandler statementChanged = new EventHandler(OperationControlEditor.Fallback);
        private static void Fallback(object sender, EventArgs e){}


        /// <summary>
        /// Declared explicitly, so subscribers must go through an IStatementChangeReporter
        /// reference; add and remove combine handlers into the fallback-seeded field.
        /// </summary>
        event EventHandler IStatementChangeReporter.StatementChanged
        {
            add { statementChanged = (EventHandler)Delegate.Combine(statementChanged, value); }
            remove { statementChanged = (EventHandler)Delegate.Remove(statementChanged, value); }
        }

        protected void OnStatementChanged()
        {
            statementChanged(this, EventArgs.Empty);
        }

        #endregion       
    }

    
}

/*
 * A one-row field for editing a gradient string. It binds a TextBoxStringField to an itemizer, a
 * messenger and a proxy supplied by the host control. It also asks the host to switch the Edit
 * menu state as focus moves. SetEditMenu stores the user account state, and that stored value
 * picks the menu state sent on Enter: read-only for CCPU, text-selection for any other value.
 * Leave always requests the initial menu state. SetProxy takes only the gradient part of an
 * AutoAnalysisLineProxy and throws on null.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Agilent.BELDEREX.GuiModels;

namespace Agilent.BELDEREX.Analysis.Operation
{
    public class AutoAnalysisGradientUI : System.Windows.Forms.UserControl, IItemizing, IMessaging
    {
        private event EditMenuChangeRequestEventHandler editMenuChangeRequest;
        private MenuStateList stateList = new MenuStateList();
        /// <summary>
        /// Holds the last value passed to SetEditMenu. Until that first call it is the enum's
        /// default value, and gradientField_Enter compares that default against CCPU.
        /// </summary>
        private MenuStateList.UserAccountState userAccountState;

        private System.Windows.Forms.Label gradientLabel;
        private TextBoxStringField gradientField;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public AutoAnalysisGradientUI()
        {
            InitializeComponent();
        }

        public void SetItemizer(IItemizer itemizer)
        {
            this.gradientField.Coordinator.Itemizer = itemizer;
        }

        public void SetMessenger(IMessenger messenger)
        {
            this.gradientField.Coordinator.Messenger = messenger;
        }

        public void SetEditMenu(MenuStateList.UserAccountState userState)
        {
            this.userAccountState = userState;

            // The menu state is re-sent only while focus is inside this control, so an account
            // change does not override another control's menu. Otherwise the stored state takes
            // effect on the next Enter.
            if (this.editMenuChangeRequest != null && this.ContainsFocus)
            {
                if (this.userAccountState == MenuStateList.UserAccountState.CCPU)
                {
                    this.editMenuChangeRequest(this.stateList.MenuEditReadOnlyBoxState, this.gradientField);
                }
                else
                {
                    this.editMenuChangeRequest(this.stateList.MenuEditTextBoxSelectState, this.gradientField);
                }
            }
        }

        internal void SetProxy(AutoAnalysisLineProxy proxy)
        {
            if (proxy == null)
            {
                throw new ArgumentNullException();
            }

            // The field's coordinator gets the gradient sub-proxy, not the whole line proxy.
            this.gradientField.Coordinator.Proxy = proxy.GradientProxy;
        }


        /// <summary>
        /// Explicit accessors over a private delegate field let this class test for subscribers and
        /// invoke the delegate directly from its focus handlers.
        /// </summary>
        public event EditMenuChangeRequestEventHandler EditMenuChangeRequest
        {
            add
            {
                this.editMenuChangeRequest += value;
            }
            remove
            {
                this.editMenuChangeRequest -= value;
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.gradientLabel = new System.Windows.Forms.Label();
            this.gradientField = new Agilent.BELDEREX.GuiModels.TextBoxStringField();
            this.SuspendLayout();
            // 
            // gradientLabel
            // 
            this.gradientLabel.Location = new System.Drawing.Point(32, 2);
            this.gradientLabel.Name = "gradientLabel";
            this.gradientLabel.Size = new System.Drawing.Size(72, 20);
            this.gradientLabel.TabIndex = 2;
            this.gradientLabel.Text = "Gradient :";
            this.gradientLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // gradientField
            // 
            this.gradientField.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.gradientField.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.gradientField.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.gradientField.Location = new System.Drawing.Point(104, 2);
            this.gradientField.Name = "gradientField";
            this.gradientField.ReadOnly = false;
            this.gradientField.Size = new System.Drawing.Size(136, 20);
            this.gradientField.TabIndex = 3;
            this.gradientField.Enter += new System.EventHandler(this.gradientField_Enter);
            this.gradientField.Leave += new System.EventHandler(this.gradientField_Leave);
            // 
            // AutoAnalysisGradientUI
            // 
            this.Controls.Add(this.gradientField);
            this.Controls.Add(this.gradientLabel);
            this.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.Name = "AutoAnalysisGradientUI";
            this.Size = new System.Drawing.Size(648, 28);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Leaving the field resets the Edit menu to its initial state, whatever the account state
        /// is.
        /// </summary>
        private void gradientField_Leave(object sender, System.EventArgs e)
        {
            if (this.editMenuChangeRequest != null)
            {
                this.editMenuChangeRequest(this.stateList.MenuEditInitState, this.gradientField);
            }
        }

        /// <summary>
        /// Uses the same choice as SetEditMenu but skips the ContainsFocus check, because focus has
        /// just arrived in the field.
        /// </summary>
        private void gradientField_Enter(object sender, System.EventArgs e)
        {
            if (this.editMenuChangeRequest != null)
            {
                if (this.userAccountState == MenuStateList.UserAccountState.CCPU)
                {
                    this.editMenuChangeRequest(this.stateList.MenuEditReadOnlyBoxState, this.gradientField);
                }
                else
                {
                    this.editMenuChangeRequest(this.stateList.MenuEditTextBoxSelectState, this.gradientField);
                }
            }
        }
    }
}

/*
 * Dialog for entering a marker position (axis and value) and a cursor position (x, y and y-axis).
 * The constructor disables both group boxes; SetProxy then binds the input fields to a
 * GraphSearchProxy and enables only the parts that proxy allows. OK and Apply both raise Applying,
 * so subscribers read the values through the same proxies the fields write to. OK and Cancel close
 * the form, and a custom WndProc lets one window message collapse or restore the form's height.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

using Agilent.BELDEREX.GuiModels;
using Agilent.BELDEREX.InterOpModels;
using Agilent.BELDEREX.DataModels;
using Agilent.BELDEREX.Scripting.Operation;
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;


namespace Agilent.BELDEREX.Analysis.Operation
{
    /// <summary>
    /// Summary description for GraphSearchDialog.
    /// </summary>
    public class GraphSearchDialog : AutoForm
    {
        public GraphSearchDialog()
        {
            InitializeComponent();
            directMarkerGroupBox.Enabled = false;
            directCursorGroupBox.Enabled = false;
            // Seeds the private delegate with the empty Fallback handler so OnApplying can invoke
            // it without a null check. External subscribers cannot remove this handler, so the
            // delegate stays non-null even after they unsubscribe.
            applying = new EventHandler(Fallback);
            okButton.Click += new EventHandler(okButton_Click);
            cancelButton.Click += new EventHandler(cancelButton_Click);
            applyButton.Click += new EventHandler(applyButton_Click);
            // Records the designed size as the expanded state that WndProc restores, and stops the
            // form from growing beyond it.
            MaximumSize = Size;

        }

        /// <param name="proxy"></param>
        internal void SetProxy(GraphSearchProxy proxy)
        {
            // Each group box is bound and enabled only when the proxy allows that part, so a
            // disabled section keeps whatever coordinators it had before.
            if (proxy.MarkerEnabled)
            {
                directMarkerGroupBox.Enabled = true;
                axisField.Coordinator.Proxy = proxy.MarkerAxisProxy;
                dataField.Coordinator.Proxy = proxy.MarkerDataProxy;
            }
            else
            {
                directMarkerGroupBox.Enabled = false;
            }
            if (proxy.CursorEnabled)
            {
                directCursorGroupBox.Enabled = true;
                xField.Coordinator.Proxy = proxy.CursorXProxy;
                yField.Coordinator.Proxy = proxy.CursorYProxy;
                yAxisField.Coordinator.Proxy = proxy.CursorAxisProxy;
            }
            else
            {
                directCursorGroupBox.Enabled = false;
            }
            // Apply is only ever disabled here, when neither part is usable, and SetProxy never
            // turns it back on.
            if ((!proxy.MarkerEnabled) && (!proxy.CursorEnabled))
            {
                applyButton.Enabled = false;
            }

        }

        //event메소드들을 수행한다.
        #region public events

        private event EventHandler applying;
        public event EventHandler Applying
        {
            add { applying += value; }
            remove { applying -= value; }
        }
        protected void OnApplying()
        {
            // Runs Fallback plus every subscriber synchronously on the UI thread before the caller
            // continues.
            applying(this, EventArgs.Empty);
        }
        #endregion public events



        //버튼이 클릭되면 수행된다.
        #region button event handlers

        private void okButton_Click(object sender, EventArgs e)
        {
            // Subscribers are raised before Close, so they still see the dialog's current values.
            OnApplying();
            Close();
        }

        /// <summary>
        /// When the Cancel button clicked, event executed.  
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cancelButton_Click(object sender, EventArgs e)
        {
            // Closing needs no code beyond this, because the button's DialogResult and
            // CancelButton setting also let Escape trigger it.
            Close();
        }

        /// <summary>
        /// When the Apply button clicked, event executed.  
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void applyButton_Click(object sender, EventArgs e)
        {
            OnApplying();
        }//applyButton_Click

        #endregion button event handlers

        /// <param name="m"></param>
        protected override void WndProc(ref Message m)
        {
            // Message 163 is handled entirely here and never passed to the base handler.
            if (m.Msg == 163)
            {
                Size fFormSize = this.Size;

                // A form at full size shrinks by its client height, leaving only the frame; any
                // other size is restored to the recorded MaximumSize. For example, a form 220 high
                // with client height 193 becomes 27 high, then returns to 220 on the next such
                // message.
                if (fFormSize.Equals(MaximumSize))
                {
                    Size = new Size(Size.Width, Size.Height - this.ClientSize.Height);
                }
                else
                {
                    Size = MaximumSize;
                }
            }
            else
            {
                base.WndProc(ref m);
            }

        }


        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void Fallback(Object sender, EventArgs e) { }




        //폼 관련 소스들 
        #region Designer generated code
        private Container components = null;

        private System.Windows.Forms.GroupBox directMarkerGroupBox;
        private System.Windows.Forms.Label axisLabel;
        private System.Windows.Forms.Label dataLabel;
        private ComboBoxDescriptorField axisField;
        private TextBoxNumericField dataField;
        private System.Windows.Forms.GroupBox directCursorGroupBox;
        private System.Windows.Forms.Label xLabel;
        private System.Windows.Forms.Label yLabel;
        private System.Windows.Forms.Label colonLabel;
        private TextBoxNumericField xField;
        private TextBoxNumericField yField;
        private ComboBoxDescriptorField yAxisField;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Button applyButton;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                // Only the container is disposed here; the controls in Controls are released by
                // the base Dispose.
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            directCursorGroupBox = new GroupBox();
            yLabel = new Label();
            colonLabel = new Label();
            yAxisField = new ComboBoxDescriptorField();
            yField = new TextBoxNumericField();
            xField = new TextBoxNumericField();
            xLabel = new Label();
            directMarkerGroupBox = new GroupBox();
            dataLabel = new Label();
            axisLabel = new Label();
            dataField = new TextBoxNumericField();
            axisField = new ComboBoxDescriptorField();
            okButton = new Button();
            cancelButton = new Button();
            applyButton = new Button();
            directCursorGroupBox.SuspendLayout();
            directMarkerGroupBox.SuspendLayout();
            base.SuspendLayout();
            directCursorGroupBox.Controls.Add(this.yLabel);
            directCursorGroupBox.Controls.Add(this.colonLabel);
            directCursorGroupBox.Controls.Add(this.yAxisField);
            directCursorGroupBox.Controls.Add(this.yField);
            directCursorGroupBox.Controls.Add(this.xField);
            directCursorGroupBox.Controls.Add(this.xLabel);
            directCursorGroupBox.Font = new Font("Tahoma", 9.75f, FontStyle.Bold, GraphicsUnit.Point, 0);
            directCursorGroupBox.Location = new Point(16, 80);
            directCursorGroupBox.Name = "directCursorGroupBox";
            directCursorGroupBox.Size = new Size(464, 64);
            directCursorGroupBox.TabIndex = 1;
            directCursorGroupBox.TabStop = false;
            directCursorGroupBox.Text = "Cursor Go To";
            yLabel.Font = new Font("Tahoma", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
            yLabel.Location = new Point(208, 32);
            yLabel.Name = "yLabel";
            yLabel.Size = new Size(0, 23);
            yLabel.TabIndex = 2;
            yLabel.Text = "&Y";
            colonLabel.Font = new Font("Tahoma", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
            colonLabel.Location = new Point(272, 32);
            colonLabel.Name = "colonLabel";
            colonLabel.Size = new Size(8, 23);
            colonLabel.TabIndex = 4;
            colonLabel.Text = ":";
            this.yAxisField.DrawMode = DrawMode.Normal;
            this.yAxisField.Font = new Font("Tahoma", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.yAxisField.Items = new object[0];
            this.yAxisField.Location = new Point(216, 28);
            this.yAxisField.Name = "yAxisField";
            this.yAxisField.SelectedIndex = -1;
            this.yAxisField.SelectionLength = 0;
            this.yAxisField.SelectionOnly = false;
            this.yAxisField.SelectionStart = 0;
            this.yAxisField.Size = new Size(56, 23);
            this.yAxisField.TabIndex = 4;
            this.yField.BorderStyle = BorderStyle.Fixed3D;
            this.yField.Font = new Font("Tahoma", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.yField.Location = new Point(288, 28);
            this.yField.Name = "yField";
            this.yField.ReadOnly = false;
            this.yField.Size = new Size(152, 24);
            this.yField.TabIndex = 5;
            this.yField.ToggledNumericKeyPadButton = false;
            this.xField.BorderStyle = BorderStyle.Fixed3D;
            this.xField.Font = new Font("Tahoma", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.xField.Location = new Point(40, 28);
            this.xField.Name = "xField";
            this.xField.ReadOnly = false;
            this.xField.Size = new Size(152, 24);
            this.xField.TabIndex = 3;
            this.xField.ToggledNumericKeyPadButton = false;
            xLabel.Font = new Font("Tahoma", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
            xLabel.Location = new Point(15, 28);
            xLabel.Name = "xLabel";
            xLabel.Size = new Size(25, 23);
            xLabel.TabIndex = 0;
            xLabel.Text = "&X :";
            xLabel.TextAlign = ContentAlignment.MiddleLeft;
            directMarkerGroupBox.Controls.Add(this.dataLabel);
            directMarkerGroupBox.Controls.Add(this.axisLabel);
            directMarkerGroupBox.Controls.Add(this.dataField);
            directMarkerGroupBox.Controls.Add(this.axisField);
            directMarkerGroupBox.Font = new Font("Tahoma", 9.75f, FontStyle.Bold, GraphicsUnit.Point, 0);
            directMarkerGroupBox.Location = new Point(16, 8);
            directMarkerGroupBox.Name = "directMarkerGroupBox";
            directMarkerGroupBox.Size = new Size(464, 64);
            directMarkerGroupBox.TabIndex = 0;
            directMarkerGroupBox.TabStop = false;
            directMarkerGroupBox.Text = "Marker Go To";
            dataLabel.Font = new Font("Tahoma", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
            dataLabel.Location = new Point(184, 28);
            dataLabel.Name = "dataLabel";
            dataLabel.Size = new Size(48, 23);
            dataLabel.TabIndex = 2;
            dataLabel.Text = "&Data :";
            dataLabel.TextAlign = ContentAlignment.MiddleLeft;
            axisLabel.Font = new Font("Tahoma", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
            axisLabel.Location = new Point(16, 27);
            axisLabel.Name = "axisLabel";
            axisLabel.Size = new Size(40, 23);
            axisLabel.TabIndex = 0;
            axisLabel.Text = "Ax&is :";
            axisLabel.TextAlign = ContentAlignment.MiddleRight;
            this.dataField.BorderStyle = BorderStyle.Fixed3D;
            this.dataField.Font = new Font("Tahoma", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.dataField.Location = new Point(232, 28);
            this.dataField.Name = "dataField";
            this.dataField.ReadOnly = false;
            this.dataField.Size = new Size(208, 24);
            this.dataField.TabIndex = 3;
            this.dataField.ToggledNumericKeyPadButton = false;
            this.axisField.DrawMode = DrawMode.Normal;
            this.axisField.Font = new Font("Tahoma", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.axisField.Items = new object[0];
            this.axisField.Location = new Point(64, 28);
            this.axisField.Name = "axisField";
            this.axisField.SelectedIndex = -1;
            this.axisField.SelectionLength = 0;
            this.axisField.SelectionOnly = false;
            this.axisField.SelectionStart = 0;
            this.axisField.Size = new Size(75, 23);
            this.axisField.TabIndex = 1;
            okButton.Location = new Point(210, 157);
            okButton.Name = "okButton";
            okButton.Size = new Size(86, 24);
            okButton.TabIndex = 101;
            okButton.Text = "OK";
            cancelButton.DialogResult = DialogResult.Cancel;
            cancelButton.Location = new Point(302, 157);
            cancelButton.Name = "cancelButton";
            cancelButton.Size = new Size(86, 24);
            cancelButton.TabIndex = 102;
            cancelButton.Text = "Cancel";
            applyButton.Location = new Point(394, 157);
            applyButton.Name = "applyButton";
            applyButton.Size = new Size(86, 24);
            applyButton.TabIndex = 103;
            applyButton.Text = "&Apply";
            base.AcceptButton = this.okButton;
            this.AutoScaleBaseSize = new Size(6, 16);
            base.CancelButton = this.cancelButton;
            base.ClientSize = new Size(501, 193);
            base.Controls.Add(this.applyButton);
            base.Controls.Add(this.cancelButton);
            base.Controls.Add(this.okButton);
            base.Controls.Add(this.directMarkerGroupBox);
            base.Controls.Add(this.directCursorGroupBox);
            this.Font = new Font("Tahoma", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "GraphSearchDialog";
            base.ShowInTaskbar = false;
            this.Text = "Direct Marker/Cursor";
            directCursorGroupBox.ResumeLayout(false);
            directMarkerGroupBox.ResumeLayout(false);
            base.ResumeLayout(false);
        }//InitializeComponent

        #endregion Designer generated code


    }//GraphSearchDialog

}//Agilent.BELDEREX.Analysis.Operation

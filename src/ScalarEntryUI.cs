/*
 * One labelled, read-only value field for a single scalar datum: a bold auto-sized label followed
 * by a single-line rich text box. Whenever the label resizes, the field moves to the right of it
 * and the control's width is recomputed, so a longer name pushes the field over and widens the
 * entry.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Agilent.BELDEREX.Analysis.Operation
{
    public class ScalarEntryUI : UserControl
    {
        // label field text of this entry.
        private System.ComponentModel.Container components;
        private Label label;
        private RichTextBox field;

        public ScalarEntryUI()
        {
            InitializeComponent();
            // Hooked after InitializeComponent because the label is created there; with AutoSize
            // on, each change to the label text raises SizeChanged.
            this.label.SizeChanged += new EventHandler(Label_SizeChanged);
        }

        /// <summary>
        /// Runs this() first, so the copy gets its own label hook and lays itself out again when
        /// the label text is copied in.
        /// </summary>
        protected ScalarEntryUI(ScalarEntryUI org) : this()
        {
            this.label.Text = org.label.Text;
            this.field.Text = org.field.Text;
            this.field.ForeColor = org.field.ForeColor;
        }

        #region Cloning

        public object Clone()
        {
            return new ScalarEntryUI(this);
        }

        #endregion

        #region Datum entry operations

        internal string LabelText
        {
            get { return this.label.Text; }
            set { this.label.Text = (value != null) ? value : String.Empty; }
        }
        internal string FieldText
        {
            get { return this.field.Text; }
            set { this.field.Text = (value != null) ? value : String.Empty; }
        }
        internal Color FieldColor
        {
            get { return this.field.ForeColor; }
            set { this.field.ForeColor = value; }
        }

        #endregion

        #region Overloaded Events

        public override bool Focused
        {
            get { return base.Focused || this.label.Focused || this.field.Focused; }
        }

        #endregion

        #region Private Operations

        private void Label_SizeChanged(object sender, EventArgs e)
        {
            // The field starts 10 pixels past the label but never left of 60. With the label
            // ending at 80, the field starts at 90 and, with its width of 116, the control becomes
            // 216 wide. A label ending at 20 leaves the field at 60 and the control at 186 wide.
            this.field.Left = Math.Max(60, this.label.Right + 10);
            this.Width = this.field.Right + 10;
        }

        #endregion

        protected override void Dispose( bool disposing )
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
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
            this.label = new System.Windows.Forms.Label();
            this.field = new System.Windows.Forms.RichTextBox();
            this.SuspendLayout();
            // 
            // label
            // 
            this.label.AutoSize = true;
            this.label.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.label.Location = new System.Drawing.Point(0, 0);
            this.label.Name = "label";
            this.label.Size = new System.Drawing.Size(0, 16);
            this.label.TabIndex = 0;
            // 
            // field
            // 
            this.field.BackColor = System.Drawing.SystemColors.Control;
            this.field.Location = new System.Drawing.Point(30, 0);
            this.field.Multiline = false;
            this.field.Name = "field";
            this.field.ReadOnly = true;
            this.field.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.None;
            this.field.Size = new System.Drawing.Size(116, 23);
            this.field.TabIndex = 2;
            this.field.Text = "";
            // 
            // ScalarEntryUI
            // 
            this.Name = "ScalarEntryUI";
            this.Controls.Add(this.field);
            this.Controls.Add(this.label);
            this.Font = new System.Drawing.Font("Tahoma", 9.75F);
            this.Size = new System.Drawing.Size(248, 24);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

    }
}

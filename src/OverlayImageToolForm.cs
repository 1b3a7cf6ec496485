/*
 * Shows a small fixed tool window with a single button that requests saving of an overlay image.
 * Clicking the button invokes the handlers added to OnClickSaveImage, which the form keeps in a
 * private delegate field through explicit add and remove accessors. The form itself saves nothing.
 */
using System;
using Agilent.BELDEREX.GuiModels;
using Agilent.BELDEREX.DataModels;
using Agilent.BELDEREX.Nls;
using System.Windows.Forms;
using System.Drawing;

using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;

namespace Agilent.BELDEREX.Analysis.Operation
{
    #region Data display tool

    /// <summary>
    /// Provides a form to set/save overlay image.
    /// </summary>
    public class OverlayImageToolForm : System.Windows.Forms.Form
    {
        #region event
        /// <summary>
        /// Combined list of save handlers. Delegate.Combine treats the initial null as empty, so
        /// the first add stores that handler itself.
        /// </summary>
        private Action onClickSaveImage;

        /// <summary>
        /// Occurs when image saving button is clicked.
        /// </summary>
        public event Action OnClickSaveImage
        {
            add { onClickSaveImage = (Action)Delegate.Combine(onClickSaveImage, value); }
            remove { onClickSaveImage = (Action)Delegate.Remove(onClickSaveImage, value); }
        }
        #endregion

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Button button_SaveImageAs;

        public OverlayImageToolForm()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        private void OverlayGraphOperationForm_Load(object sender, EventArgs e)
        {
        }

        private void button_SaveImageAs_Click(object sender, EventArgs e)
        {
            // Runs each added handler synchronously, in the order the handlers were added, on the
            // thread that handles the click.
            onClickSaveImage();
        }

        /// <summary>
        /// Cleans up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Designer components are released only when disposing is true, that is on an explicit
            // Dispose call.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.button_SaveImageAs = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // button_SaveImageAs
            // 
            this.button_SaveImageAs.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.button_SaveImageAs.Location = new System.Drawing.Point(2, 1);
            this.button_SaveImageAs.Name = "button_SaveImageAs";
            this.button_SaveImageAs.Size = new System.Drawing.Size(145, 37);
            this.button_SaveImageAs.TabIndex = 0;
            this.button_SaveImageAs.Text = "Save Image As...";
            this.button_SaveImageAs.UseVisualStyleBackColor = true;
            this.button_SaveImageAs.Click += new System.EventHandler(this.button_SaveImageAs_Click);
            // 
            // OverlayImageToolForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ClientSize = new System.Drawing.Size(148, 40);
            this.ControlBox = false;
            this.Controls.Add(this.button_SaveImageAs);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OverlayImageToolForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Overlay tools";
            this.ResumeLayout(false);

        }
        #endregion
    }

    #endregion
  
}

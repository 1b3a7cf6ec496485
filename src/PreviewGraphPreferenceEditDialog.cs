/*
 * Preview-graph variant of the preference dialog: it reuses the base editing UI but hides the
 * apply, reset and save-default buttons, moves OK and Cancel, and disables the active-side
 * indicator checkbox.
 */
namespace Agilent.BELDEREX.Analysis.Operation
{
    using System.Windows.Forms;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Drawing;
    using IWLIB = Agilent.BELDEREX.Nls.Analysis.Operation;

    /// <summary>
    /// <see cref="PreferenceEditDialog"/>のプレビューアグラフ用。
    /// </summary>
    public class PreviewGraphPreferenceEditDialog : PreferenceEditDialog
    {
        /// <summary>
        /// <see cref="PreviewGraphPreferenceEditDialog"/>インスタンスを初期化します。
        /// </summary>
        public PreviewGraphPreferenceEditDialog()
        {
            InitializeComponent();

            this.PreferenceEditUI.ActiveSideIndicatorCheckBox.Enabled = false;
            // This must follow InitializeComponent, which sets MaximumSize to zero (no limit), so
            // that the size left by that setup becomes the upper bound.
            this.MaximumSize = this.Size;
        }
        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 変数が使用されているすべてのリソースをクリーンアップします。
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

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // okButton
            // 
            this.okButton.Location = new System.Drawing.Point(283, 480);
            // 
            // cancelButton
            // 
            this.cancelButton.Location = new System.Drawing.Point(371, 480);
            // 
            // applyButton
            // 
            this.applyButton.Location = new System.Drawing.Point(0, 500);
            this.applyButton.Visible = false;
            // 
            // resetButton
            // 
            this.resetButton.Visible = false;
            // 
            // saveDefaultButton
            // 
            this.saveDefaultButton.Location = new System.Drawing.Point(12, 480);
            this.saveDefaultButton.Visible = false;
            // 
            // PreviewGraphPreferenceEditDialog
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 16);
            this.MaximumSize = new System.Drawing.Size(0, 0);
            this.ClientSize = new System.Drawing.Size(469, 516);
            this.Name = "PreviewGraphPreferenceEditDialog";
            this.Text = "Color and Thickness";
            this.ResumeLayout(false);
        }
        #endregion
    }
}

/*
 * Scrollable container with no child controls of its own. ScalarOutputUI docks it below its banner
 * and hands it to its SingleAnalysisScalarDisplay, and AutoScroll lets content beyond its bounds
 * be scrolled into view.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Agilent.BELDEREX.Analysis.Operation
{
    public class ScalarEntryPanel : UserControl
    {
        private System.ComponentModel.Container components;

        public ScalarEntryPanel()
        {
            InitializeComponent();
        }

        protected override void Dispose( bool disposing )
        {
            // Disposes the designer component container only during explicit disposal.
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
            this.SuspendLayout();
            // 
            // ScalarEntryPanel
            // 
            this.AutoScroll = true;
            this.Font = new System.Drawing.Font("Tahoma", 9.75F);
            this.Name = "ScalarEntryPanel";
            this.ResumeLayout(false);

        }
        #endregion
    }
}

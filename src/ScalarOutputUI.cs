/*
 * Parameter panel made of a banner label docked at the top and a ScalarEntryPanel filling the
 * rest. The constructor wraps that panel in a SingleAnalysisScalarDisplay, which is exposed
 * through Display and disposed together with this control. Shared banner and field-set traits are
 * applied on load.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using Agilent.BELDEREX.GuiModels;

namespace Agilent.BELDEREX.Analysis.Operation
{
    public class ScalarOutputUI : UserControl
    {
        private static readonly Color ValidTextColor = Color.FromArgb(0x00, 0x00, 0x00);
        private static readonly Color InvalidTextColor = Color.FromArgb(0xA0, 0xA0, 0xA0);

        private SingleAnalysisScalarDisplay display = null;
        private System.ComponentModel.Container components;
        private System.Windows.Forms.Label bannerLabel;
        private ScalarEntryPanel mainPanel;

        public ScalarOutputUI()
        {
            InitializeComponent();
            // Must follow InitializeComponent, which creates mainPanel; the display stays bound to
            // this panel because the field is never reassigned.
            this.display = new SingleAnalysisScalarDisplay(this.mainPanel);
        }

        #region Overloaded Events

        protected override void OnLoad(EventArgs e)
        {
            // Traits are applied after the base load handling and after the designer settings, so
            // whatever the traits set replaces the designer values.
            base.OnLoad (e);

            // apply the common traits to this owned controls.

            BannerTraits bannerTraits = new BannerTraits();
            bannerTraits.ApplyTo(this.bannerLabel);
            FieldSetTraits fieldSetTraits = new FieldSetTraits();
            fieldSetTraits.ApplyTo(this.mainPanel);
        }

        public override bool Focused
        {
            // Reports focus when either the panel or the display reports it.
            get { return this.mainPanel.Focused | this.display.Focused; }
        }

        #endregion

        #region Display operations.

        public SingleAnalysisScalarDisplay Display
        {
            get { return this.display; }
        }

        #endregion

        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                // The display is disposed here because this control created it in the constructor.
                this.display.Dispose();
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.bannerLabel = new System.Windows.Forms.Label();
            this.mainPanel = new Operation.ScalarEntryPanel();
            this.SuspendLayout();
            // 
            // bannerLabel
            // 
            this.bannerLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.bannerLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this.bannerLabel.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.bannerLabel.Location = new System.Drawing.Point(0, 0);
            this.bannerLabel.Name = "bannerLabel";
            this.bannerLabel.Size = new System.Drawing.Size(200, 24);
            this.bannerLabel.TabIndex = 0;
            this.bannerLabel.Text = "Parameters";
            this.bannerLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // mainPanel
            // 
            this.mainPanel.AutoScroll = true;
            this.mainPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainPanel.Font = new System.Drawing.Font("Tahoma", 9.75F);
            this.mainPanel.Location = new System.Drawing.Point(0, 24);
            this.mainPanel.Name = "mainPanel";
            this.mainPanel.Size = new System.Drawing.Size(200, 427);
            this.mainPanel.TabIndex = 1;
            // 
            // ScalarOutputUI
            // 
            this.Controls.Add(this.mainPanel);
            this.Controls.Add(this.bannerLabel);
            this.Name = "ScalarOutputUI";
            this.Size = new System.Drawing.Size(200, 451);
            this.ResumeLayout(false);

        }
        #endregion

    }
}

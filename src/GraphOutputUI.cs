/*
 * A user control that shows a replaceable GraphCanvas in a fill-docked panel below a banner label,
 * with a button that opens a preferences context menu. The Canvas setter moves canvases in and out
 * of the panel's controls. Focused, BeginCanvasUpdate and EndCanvasUpdate forward to the canvas
 * and do nothing when none is set. The menu items are exposed as public properties so outside code
 * can attach their handlers.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Agilent.BELDEREX.GuiModels;
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;

namespace Agilent.BELDEREX.Analysis.Operation
{
    public partial class GraphOutputUI : UserControl
    {
        /// <summary>
        /// Reports the hosted canvas's focus rather than the control's own, so this is false
        /// whenever no canvas is set.
        /// </summary>
        public override bool Focused {
            get {
                if (canvas == null) {
                    return false;
                }
                return canvas.Focused;
            }
        }

        internal Panel CanvasPanel {
            get { return canvasPanel; }
        }

        public GraphCanvas Canvas {
            get { return canvas; }
            // The previous canvas is removed from the panel before the new one is added, so only
            // the current one is shown; assigning null just detaches it without disposing it.
            set {
                if (canvas != null) {
                    canvasPanel.Controls.Remove(canvas);
                }
                canvas = value;
                if (canvas != null) {
                    canvasPanel.Controls.Add(canvas);
                }
            }
        }

        internal Label BannerLabel {
            get { return bannerLabel; }
        }

        internal Button PropertyButton {
            get { return propertyButton; }
        }

        public ToolStripMenuItem EditToolStripMenuItem {
            get { return propertiesMenu_Item_EditButton; }
        }

        public ToolStripMenuItem ImportToolStripMenuItem {
            get { return propertiesMenu_Item_ImportButton; }
        }

        public ToolStripMenuItem ExportToolStripMenuItem {
            get { return propertiesMenu_Item_ExportButton; }
        }

        public ToolStripMenuItem SaveAsDefaultToolStripMenuItem {
            get { return propertiesMenu_Item_SaveAsDefaultButton; }
        }

        /// <summary>
        /// Returns the "Default" child of the "Reset to" submenu, not the "Reset to" item itself.
        /// </summary>
        public ToolStripMenuItem ResetToDefaultToolStripMenuItem {
            get { return defaultStripMenuItem; }
        }

        public ToolStripMenuItem ResetToFactoryDefaultToolStripMenuItem {
            get { return factoryDefaultStripMenuItem; }
        }

        public GraphOutputUI() {
            InitializeComponent();

            // InitializeComponent creates neither the canvas nor the curtain, so both start empty
            // until assigned later.
            this.canvas = null;
            this.curtain = null;
        }

        protected override void OnLoad(EventArgs e) {
            base.OnLoad(e);
            BannerTraits bannerLabelTraits;

            bannerLabelTraits = new BannerTraits();
            bannerLabelTraits.ApplyTo(bannerLabel);
        }

        /// <summary>
        /// Call before a batch of canvas changes and pair it with EndCanvasUpdate.
        /// </summary>
        public void BeginCanvasUpdate() {
            if (canvas != null) {
                canvas.BeginOffScreenDrawing();
            }
        }

        public void EndCanvasUpdate() {
            if (canvas != null) {
                canvas.EndOffScreenDrawing();
            }
        }

        private void propertyButton_Click(object sender, EventArgs e) {
            Control button;

            button = sender as Control;
            if (button != null) {
                // Passing the button's height as the y offset opens the menu directly below the
                // button, aligned with its left edge.
                propertiesMenu.Show(button, 0, button.Height);
            }
        }
    }
}

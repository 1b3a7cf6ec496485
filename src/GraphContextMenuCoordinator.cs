/*
 * Connects a graph canvas to a lazily created GraphContextMenu. Menu clicks reach the
 * coordinator's own handler fields. Those fields start as a no-op Fallback, so raising them never
 * needs a null check. Outside code subscribes to the coordinator's events instead of to the menu,
 * so it can subscribe before the menu exists. Show pops the menu at the cursor on the canvas's
 * form. The Valid methods switch undo and redo availability, creating the menu if needed.
 */
using System;

namespace Agilent.BELDEREX.Analysis.Operation
{
    public class GraphContextMenuCoordinator : IDisposable
    {
        private GraphCanvas canvas;
        private GraphContextMenu contextMenu;

        /// <summary>
        /// Each field starts as Fallback. Since outside code cannot name the private Fallback,
        /// removing every outside handler still leaves it in place, and the field never becomes
        /// null.
        /// </summary>
        private EventHandler undoSelected;
        private EventHandler redoSelected;
        private EventHandler saveImageSelected;
        private EventHandler exportToExcelSelected;

        public GraphContextMenuCoordinator()
        {
            canvas = null;
            contextMenu = null;
            // Method-group conversion picks the Fallback overload matching the EventHandler
            // signature.
            undoSelected = Fallback;
            redoSelected = Fallback;
            saveImageSelected = Fallback;
            exportToExcelSelected = Fallback;
        }

        /// <summary>
        /// Disposes the menu only if it was ever created. Clearing canvas makes later Show calls do
        /// nothing.
        /// </summary>
        public void Dispose()
        {
            if (contextMenu != null) contextMenu.Dispose();
            canvas = null;
        }

        public void SetCanvas(GraphCanvas canvas)
        {
            this.canvas = canvas;
        }

        #region Property
        /// <summary>
        /// Creates and wires the menu on first use, then returns the same instance every time.
        /// </summary>
        private GraphContextMenu SecuredContextMenu
        {
            get
            {
                if (contextMenu != null)
                    return contextMenu;
                else
                    return contextMenu = AllocateGraphContextMenu();
            }
        }
        #endregion

        #region Handler

        /// <summary>
        /// Each menu event feeds a coordinator handler, which then calls whatever delegates are
        /// currently stored. That is why subscriptions made after the menu was built still take
        /// effect.
        /// </summary>
        private GraphContextMenu AllocateGraphContextMenu()
        {
            GraphContextMenu contextMenu = new GraphContextMenu();
            contextMenu.UndoSelected += new EventHandler(ContextMenu_UndoSelected);
            contextMenu.RedoSelected += new EventHandler(ContextMenu_RedoSelected);
            contextMenu.SaveImageSelected += new EventHandler(ContextMenu_SaveImageSelected);
            contextMenu.ExportToExcelSelected += new EventHandler(ContextMenu_ExportToExcelSelected);
            return contextMenu;
        }

        /// <summary>
        /// Passes on the menu item's sender and arguments unchanged.
        /// </summary>
        private void ContextMenu_UndoSelected(object sender, EventArgs e)
        {
            undoSelected(sender, e);
        }

        void ContextMenu_RedoSelected(object sender, EventArgs e)
        {
            redoSelected(sender, e);
        }

        private void ContextMenu_SaveImageSelected(object sender, EventArgs e)
        {
            saveImageSelected(sender, e);
        }

        void ContextMenu_ExportToExcelSelected(object sender, EventArgs e)
        {
            exportToExcelSelected(sender, e);
        }

        #endregion

        #region Event
        public event EventHandler UndoSelected
        {
            add { undoSelected += value; }
            remove { undoSelected -= value; }
        }

        public event EventHandler RedoSelected
        {
            add { redoSelected += value; }
            remove { redoSelected -= value; }
        }

        public event EventHandler SaveImageSelected
        {
            add { saveImageSelected += value; }
            remove { saveImageSelected -= value; }
        }

        public event EventHandler ExportToExcelSelected
        {
            add { exportToExcelSelected += value; }
            remove { exportToExcelSelected -= value; }
        }
        #endregion

        #region Method
        /// <summary>
        /// Does nothing until SetCanvas gave a canvas. The cursor's screen position is converted to
        /// the form's client coordinates, because the menu is shown relative to the form, not the
        /// canvas.
        /// </summary>
        public void Show()
        {
            if (canvas != null)
                SecuredContextMenu.Show(canvas.FindForm(),
                    canvas.FindForm().PointToClient(System.Windows.Forms.Cursor.Position));
        }

        /// <summary>
        /// May create the menu just to store this state, so the state survives until the first
        /// Show.
        /// </summary>
        public void ValidUndoScaling(bool validity)
        {
            SecuredContextMenu.UndoScaling.Enabled = validity;
        }

        public void ValidRedoScaling(bool validity)
        {
            SecuredContextMenu.RedoScaling.Enabled = validity;
        }
        #endregion

        #region Helper

        /// <summary>
        /// No-op targets used as default handlers.
        /// </summary>
        private static void Fallback()
        {
        }

        private static void Fallback(bool value)
        {
        }

        private static void Fallback(object sender, EventArgs e)
        {
        }
        #endregion
    }
}

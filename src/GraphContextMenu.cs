/*
 * Context menu for a graph with Undo Scaling, Redo Scaling, Save Image and Export to Excel items.
 * Its public events forward subscriptions straight to each item's Click. The undo and redo items
 * are exposed so their enabled state can be switched from outside.
 */
using System;
using System.Windows.Forms;

namespace Agilent.BELDEREX.Analysis.Operation
{
    public class GraphContextMenu : ContextMenu
    {
        /// <summary>
        /// The ampersand marks the following letter as the menu access key.
        /// </summary>
        private const String undoScalingText = "&Undo Scaling";
        private const String redoScalingText = "&Redo Scaling";
        /// <summary>
        /// A Windows Forms menu item whose text is a single hyphen is drawn as a separator line.
        /// </summary>
        private const String separatorText = "-";
        private const String saveImageText = "Save &Image...";
        private const String exportToExcelText = "Export to &Excel";

        private MenuItem undoScalingMenuItem;
        private MenuItem redoScalingMenuItem;
        private MenuItem saveImageMenuItem;
        private MenuItem exportToExcelMenuItem;

        public GraphContextMenu()
        {
            undoScalingMenuItem = new MenuItem(undoScalingText);
            redoScalingMenuItem = new MenuItem(redoScalingText);
            saveImageMenuItem = new MenuItem(saveImageText);
            exportToExcelMenuItem = new MenuItem(exportToExcelText);

            MenuItems.AddRange(new MenuItem[] {
                undoScalingMenuItem,
                redoScalingMenuItem,
                new MenuItem(separatorText),
                saveImageMenuItem,
                exportToExcelMenuItem
            });

            // Undo and redo start disabled and stay so until the owner enables them, for example
            // through GraphContextMenuCoordinator.
            undoScalingMenuItem.Enabled = redoScalingMenuItem.Enabled = false;
        }

        #region Property
        /// <summary>
        /// Handlers are attached to the menu item itself, so the sender they receive is the
        /// MenuItem, not this menu.
        /// </summary>
        public event EventHandler UndoSelected
        {
            add { undoScalingMenuItem.Click += value; }

            remove { undoScalingMenuItem.Click -= value; }
        }

        public event EventHandler RedoSelected
        {
            add { redoScalingMenuItem.Click += value; }

            remove { redoScalingMenuItem.Click -= value; }
        }

        public event EventHandler SaveImageSelected
        {
            add { saveImageMenuItem.Click += value; }

            remove { saveImageMenuItem.Click -= value; }
        }

        public event EventHandler ExportToExcelSelected
        {
            add { exportToExcelMenuItem.Click += value; }

            remove { exportToExcelMenuItem.Click -= value; }
        }

        /// <summary>
        /// Returned so callers can set Enabled; no event is raised when they do.
        /// </summary>
        public MenuItem UndoScaling
        {
            get { return undoScalingMenuItem; }
        }

        public MenuItem RedoScaling
        {
            get { return redoScalingMenuItem; }
        }
        #endregion
    }
}

/*
 * Runs a modal display-setup dialog over an analysis setup, splitting the work among three
 * sub-coordinators for the graph, list and scalar sections. SetUp loads each section from the
 * setup, builds a fresh dialog, hands it the coordinators' proxies, wires the pane events, and
 * blocks in ShowDialog. Add, delete and sort events change the pane's editor list and the matching
 * coordinator at the same index, so the two stay in the same order; after each change the pane's
 * buttons are recomputed. Applying saves all three sections and raises SetupChanged. Refreshing
 * reloads them and pushes new proxies.
 */
using System;
using System.Collections.Generic;

using Agilent.BELDEREX.GuiModels.Composition;
using Agilent.BELDEREX.GuiModels.Applications;
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;

namespace Agilent.BELDEREX.Analysis.Operation
{
    public class DisplaySetupCoordinator : Agilent.BELDEREX.InterOpModels.SingleAutoRefHolder
    {
        /// <summary>
        /// These caps only gate the Add buttons in the Refresh*PaneButtons methods, and they are
        /// compared against the dialog editors' counts.
        /// </summary>
        private const int maxYAxes = 8;
        private const int maxListItems = 20;
        private const int maxScalarItems = 20;

        /// <summary>
        /// Created once in the constructor and reused by every SetUp call. Item order must match
        /// the pane's editor order, because the handlers pass the same index to both.
        /// </summary>
        private GraphSetupCoordinator graph;
        private ListSetupCoordinator list;
        private ScalarSetupCoordinator scalar;

        /// <summary>
        /// Non-null only while SetUp is running, or until Dispose. Every event handler tests it
        /// before touching the panes.
        /// </summary>
        DisplaySetupDialog dialog;

        /// <summary>
        /// Copied into each new dialog by SetUp, so SetItemizer must be called before SetUp to
        /// affect that dialog. It may be null.
        /// </summary>
        Agilent.BELDEREX.GuiModels.IItemizer itemizer;

        /// <summary>
        /// Forwards to the private setupChanged delegate. That delegate always keeps Fallback, so
        /// outside subscribers come and go without it becoming null.
        /// </summary>
        public event EventHandler SetupChanged
        {
            add
            {
                setupChanged += value;
            }
            remove
            {
                setupChanged -= value;
            }
        }

        public DisplaySetupCoordinator()
            : base()
        {
            graph = new GraphSetupCoordinator();
            list = new ListSetupCoordinator();
            scalar = new ScalarSetupCoordinator();
            dialog = null;
            itemizer = null;
            // Seeding the delegate with the no-op Fallback lets OnSetupChanged invoke it with no
            // null check, even when nobody has subscribed.
            setupChanged = Fallback;
        }

        /// <summary>
        /// Disposes a dialog that is still alive, then resets the event to Fallback alone. This
        /// drops every outside subscriber while keeping the delegate non-null.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (dialog != null)
                {
                    dialog.Dispose();
                    dialog = null;
                }
                setupChanged = Fallback;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Takes effect for the next SetUp; a dialog that is already open keeps the itemizer it was
        /// given.
        /// </summary>
        public void SetItemizer(Agilent.BELDEREX.GuiModels.IItemizer value)
        {
            this.itemizer = value;
        }

        /// <summary>
        /// Blocking entry point: Throw.ForNull rejects a null setup before any state changes. The
        /// method returns only after the user closes the dialog.
        /// </summary>
        public void SetUp(IAnalysisSetup setup)
        {
            Throw.ForNull(setup);

            // Paired with RenewAutoRef(null) once the dialog closes, so the setup is held only for
            // the dialog's lifetime.
            RenewAutoRef(setup);

            // Loading must come before SetProxy below, which reads the proxies the coordinators
            // build from these sections.
            graph.LoadSetup(setup.Vector.Graph);
            list.LoadSetup(setup.Vector.List);
            scalar.LoadSetup(setup.Scalar);

            dialog = new DisplaySetupDialog();
            dialog.SetItemizer(this.itemizer);

            dialog.GraphPane.ParamEnabled = graph.GraphEnabled;
            // The X axis editor's group name is never editable here, whatever the graph state.
            dialog.GraphPane.XAxis_Editor.GroupNameEnabled = false;
            dialog.SetProxy(graph.GraphEnabled, graph.XProxy, graph.YProxies, list.Proxies, scalar.Proxies);

            // Each SetUp creates a new dialog, so these handlers are attached once per dialog
            // instance.
            AssignDialogEvents();

            // Apply and Refresh events arrive while this call is blocked, and their handlers run
            // on the dialog's event loop.
            dialog.ShowDialog();

            // Clearing dialog after Dispose makes the null guards ignore any event raised later.
            RenewAutoRef(null);
            dialog.Dispose();
            dialog = null;
        }

        private void AssignDialogEvents()
        {
            if (dialog != null)
            {
                dialog.GraphPane.ParamEnabled_Changed += GraphPane_GraphEnabledChanged;
                dialog.GraphPane.AddItem += GraphPane_AddItem;
                dialog.GraphPane.DeleteItem += GraphPane_DeleteItem;
                dialog.GraphPane.SortItem += GraphPane_SortItem;
                dialog.GraphPane.YAxis_Editors.Item_Clicked += YAxis_Editors_Item_Clicked;

                dialog.ListPane.AddItem += ListPane_AddItem;
                dialog.ListPane.DeleteItem += ListPane_DeleteItem;
                dialog.ListPane.SortItem += ListPane_SortItem;
                dialog.ListPane.Editors.Item_Clicked += ListPane_Item_Clicked;

                dialog.ScalarPane.AddItem += ScalarPane_AddItem;
                dialog.ScalarPane.DeleteItem += ScalarPane_DeleteItem;
                dialog.ScalarPane.SortItem += ScalarPane_SortItem;
                dialog.ScalarPane.Editors.Item_Clicked += ScalarPane_Item_Clicked;

                dialog.Applying += Dialog_Applying;
                dialog.Refreshing += Dialog_Refreshing;
            }
        }

        /// <summary>
        /// The graph is verified before any section is saved. SetupChanged is raised only after all
        /// three saves have run, so subscribers see the complete new setup.
        /// </summary>
        private void Dialog_Applying(object sender, EventArgs e)
        {
            if (dialog != null)
            {
                graph.VerifySetup();
                graph.SaveSetup();
                list.SaveSetup();
                scalar.SaveSetup();

                OnSetupChanged();
            }
        }

        /// <summary>
        /// Reloads every section from the setup and pushes the new proxies, discarding unapplied
        /// edits in the dialog.
        /// </summary>
        private void Dialog_Refreshing(object sender, EventArgs e)
        {
            if (dialog != null)
            {
                graph.ReloadSetup();
                list.ReloadSetup();
                scalar.ReloadSetup();

                dialog.SetProxy(graph.GraphEnabled, graph.XProxy, graph.YProxies, list.Proxies, scalar.Proxies);
            }
        }

        /// <summary>
        /// Only the first selected index counts. Example: with 3 axes and selection [2], Add is on
        /// (3 &lt; 8), Delete is on, Up is on (2 &gt; 0) and Down is off (2 &lt; 2 fails). If the
        /// graph is disabled, all four are off; with no selection, only Add can be on.
        /// </summary>
        private void RefreshGraphPaneButtons()
        {
            bool graphEnabled = dialog.GraphPane.ParamEnabled;
            int count = dialog.GraphPane.YAxis_Editors.Count;
            int[] selectedIndices = dialog.GraphPane.YAxis_Editors.SelectedIndices;

            dialog.GraphPane.Add_Enabled = graphEnabled && count < maxYAxes;
            dialog.GraphPane.Delete_Enabled = graphEnabled && selectedIndices.Length > 0;
            dialog.GraphPane.Up_Enabled = graphEnabled && selectedIndices.Length > 0 && selectedIndices[0] > 0;
            dialog.GraphPane.Down_Enabled = graphEnabled && selectedIndices.Length > 0 && selectedIndices[0] < count - 1;
        }

        /// <summary>
        /// Same rules as the graph pane without the enabled flag. Example: at 20 items Add turns
        /// off; selection [0] of 5 gives Up off and Down on.
        /// </summary>
        private void RefreshListPaneButtons()
        {
            int count = dialog.ListPane.Editors.Count;
            int[] selectedIndices = dialog.ListPane.Editors.SelectedIndices;

            dialog.ListPane.Add_Enabled = count < maxListItems;
            dialog.ListPane.Delete_Enabled = selectedIndices.Length > 0;
            dialog.ListPane.Up_Enabled = selectedIndices.Length > 0 && selectedIndices[0] > 0;
            dialog.ListPane.Down_Enabled = selectedIndices.Length > 0 && selectedIndices[0] < count - 1;
        }

        private void RefreshScalarPaneButtons()
        {
            int count = dialog.ScalarPane.Editors.Count;
            int[] selectedIndices = dialog.ScalarPane.Editors.SelectedIndices;

            dialog.ScalarPane.Add_Enabled = count < maxScalarItems;
            dialog.ScalarPane.Delete_Enabled = selectedIndices.Length > 0;
            dialog.ScalarPane.Up_Enabled = selectedIndices.Length > 0 && selectedIndices[0] > 0;
            dialog.ScalarPane.Down_Enabled = selectedIndices.Length > 0 && selectedIndices[0] < count - 1;
        }

        /// <summary>
        /// Mirrors the checkbox into the coordinator right away, then re-gates all four graph
        /// buttons on the new flag.
        /// </summary>
        private void GraphPane_GraphEnabledChanged(object sender, EventArgs e)
        {
            if (dialog != null)
            {
                graph.GraphEnabled = dialog.GraphPane.ParamEnabled;
                RefreshGraphPaneButtons();
            }
        }

        /// <summary>
        /// AddYAxis may return null. In that case no editor is added, so editors and coordinator
        /// keep the same length.
        /// </summary>
        private void GraphPane_AddItem(object sender, ParamEditEventArgs target)
        {
            if (dialog != null)
            {
                AxisSetupProxy proxy = graph.AddYAxis();

                if (proxy != null)
                {
                    dialog.GraphPane.YAxis_Editors.Add(proxy);
                    RefreshGraphPaneButtons();
                }
            }
        }

        /// <summary>
        /// Removes only the first selected axis, at the same index from the editor list and from
        /// the coordinator, to keep them aligned.
        /// </summary>
        private void GraphPane_DeleteItem(object sender, ParamEditEventArgs target)
        {
            if (dialog != null)
            {
                int[] selectedIndices = dialog.GraphPane.YAxis_Editors.SelectedIndices;

                if (selectedIndices.Length > 0)
                {
                    dialog.GraphPane.YAxis_Editors.RemoveAt(selectedIndices[0]);
                    graph.RemoveYAxisAt(selectedIndices[0]);
                    RefreshGraphPaneButtons();
                }
            }
        }

        /// <summary>
        /// selectedIndices is read before the move, so the coordinator gets the original index.
        /// Example: index 0 of 3 moving Down sends editor 0 to 1 and calls MoveDownYAxis(0). Up
        /// needs index &gt; 0 and Down needs index &lt; count - 1; out-of-range requests change
        /// nothing. Since Direction holds one value, at most one branch runs.
        /// </summary>
        private void GraphPane_SortItem(object sender, ParamEditSortEventArgs target)
        {
            if (dialog != null)
            {
                int[] selectedIndices = dialog.GraphPane.YAxis_Editors.SelectedIndices;

                if (selectedIndices.Length > 0)
                {
                    if (target.Direction.Equals(Agilent.BELDEREX.GuiModels.Composition.MoveDirection.Up) && selectedIndices[0] > 0)
                    {
                        dialog.GraphPane.YAxis_Editors.MoveTo(selectedIndices[0], selectedIndices[0] - 1);
                        graph.MoveUpYAxis(selectedIndices[0]);
                    }

                    if (target.Direction.Equals(Agilent.BELDEREX.GuiModels.Composition.MoveDirection.Down))
                    {
                        int count = dialog.GraphPane.YAxis_Editors.Count;

                        if (selectedIndices[0] < count - 1)
                        {
                            dialog.GraphPane.YAxis_Editors.MoveTo(selectedIndices[0], selectedIndices[0] + 1);
                            graph.MoveDownYAxis(selectedIndices[0]);
                        }
                    }

                    RefreshGraphPaneButtons();
                }
            }
        }

        /// <summary>
        /// The final button state comes from RefreshGraphPaneButtons, which recomputes all four
        /// buttons from the current selection and enabled flag.
        /// </summary>
        private void YAxis_Editors_Item_Clicked(object sender, ParamEditEventArgs target)
        {
            if (dialog != null)
            {
                int[] selectedIndices = dialog.GraphPane.YAxis_Editors.SelectedIndices;

                if (selectedIndices.Length > 0)
                {
                    dialog.GraphPane.Delete_Enabled =
                        dialog.GraphPane.Up_Enabled =
                        dialog.GraphPane.Down_Enabled = true;
                }

                RefreshGraphPaneButtons();
            }
        }

        /// <summary>
        /// Adds whatever AddDatum returns to the list pane, then refreshes the buttons, which turns
        /// Add off once the pane holds 20 items.
        /// </summary>
        private void ListPane_AddItem(object sender, ParamEditEventArgs target)
        {
            if (dialog != null)
            {
                dialog.ListPane.Editors.Add(list.AddDatum());
                RefreshListPaneButtons();
            }
        }

        /// <summary>
        /// Like the graph delete, this removes the first selected index from both the editors and
        /// the coordinator, in that order.
        /// </summary>
        private void ListPane_DeleteItem(object sender, ParamEditEventArgs target)
        {
            if (dialog != null)
            {
                int[] selectedIndices = dialog.ListPane.Editors.SelectedIndices;

                if (selectedIndices.Length > 0)
                {
                    dialog.ListPane.Editors.RemoveAt(selectedIndices[0]);
                    list.RemoveDatumAt(selectedIndices[0]);
                    RefreshListPaneButtons();
                }
            }
        }

        /// <summary>
        /// Same index capture and bounds rules as GraphPane_SortItem, applied to the list pane's
        /// editors and coordinator.
        /// </summary>
        private void ListPane_SortItem(object sender, ParamEditSortEventArgs target)
        {
            if (dialog != null)
            {
                int[] selectedIndices = dialog.ListPane.Editors.SelectedIndices;

                if (selectedIndices.Length > 0)
                {
                    if (target.Direction.Equals(Agilent.BELDEREX.GuiModels.Composition.MoveDirection.Up) && selectedIndices[0] > 0)
                    {
                        dialog.ListPane.Editors.MoveTo(selectedIndices[0], selectedIndices[0] - 1);
                        list.MoveUpDatum(selectedIndices[0]);
                    }

                    if (target.Direction.Equals(Agilent.BELDEREX.GuiModels.Composition.MoveDirection.Down))
                    {
                        int count = dialog.ListPane.Editors.Count;

                        if (selectedIndices[0] < count - 1)
                        {
                            dialog.ListPane.Editors.MoveTo(selectedIndices[0], selectedIndices[0] + 1);
                            list.MoveDownDatum(selectedIndices[0]);
                        }
                    }

                    RefreshListPaneButtons();
                }
            }
        }

        /// <summary>
        /// The buttons end as RefreshListPaneButtons computes them from the selection.
        /// </summary>
        private void ListPane_Item_Clicked(object sender, ParamEditEventArgs target)
        {
            if (dialog != null)
            {
                int[] selectedIndices = dialog.ListPane.Editors.SelectedIndices;

                if (selectedIndices.Length > 0)
                {
                    dialog.ListPane.Delete_Enabled =
                        dialog.ListPane.Up_Enabled =
                        dialog.ListPane.Down_Enabled = true;
                }

                RefreshListPaneButtons();
            }
        }

        /// <summary>
        /// Adds whatever AddDatum returns to the scalar pane; the refresh disables Add at 20 items.
        /// </summary>
        private void ScalarPane_AddItem(object sender, ParamEditEventArgs target)
        {
            if (dialog != null)
            {
                dialog.ScalarPane.Editors.Add(scalar.AddDatum());
                RefreshScalarPaneButtons();
            }
        }

        /// <summary>
        /// Removes the first selected scalar from the editors and then from the coordinator,
        /// keeping the indexes aligned.
        /// </summary>
        private void ScalarPane_DeleteItem(object sender, ParamEditEventArgs target)
        {
            if (dialog != null)
            {
                int[] selectedIndices = dialog.ScalarPane.Editors.SelectedIndices;

                if (selectedIndices.Length > 0)
                {
                    dialog.ScalarPane.Editors.RemoveAt(selectedIndices[0]);
                    scalar.RemoveDatumAt(selectedIndices[0]);
                    RefreshScalarPaneButtons();
                }
            }
        }

        /// <summary>
        /// Same bounds and index capture as the other sort handlers, applied to the scalar pane.
        /// </summary>
        private void ScalarPane_SortItem(object sender, ParamEditSortEventArgs target)
        {
            if (dialog != null)
            {
                int[] selectedIndices = dialog.ScalarPane.Editors.SelectedIndices;

                if (selectedIndices.Length > 0)
                {
                    if (target.Direction.Equals(Agilent.BELDEREX.GuiModels.Composition.MoveDirection.Up) && selectedIndices[0] > 0)
                    {
                        dialog.ScalarPane.Editors.MoveTo(selectedIndices[0], selectedIndices[0] - 1);
                        scalar.MoveUpDatum(selectedIndices[0]);
                    }

                    if (target.Direction.Equals(Agilent.BELDEREX.GuiModels.Composition.MoveDirection.Down))
                    {
                        int count = dialog.ScalarPane.Editors.Count;

                        if (selectedIndices[0] < count - 1)
                        {
                            dialog.ScalarPane.Editors.MoveTo(selectedIndices[0], selectedIndices[0] + 1);
                            scalar.MoveDownDatum(selectedIndices[0]);
                        }
                    }

                    RefreshScalarPaneButtons();
                }
            }
        }

        /// <summary>
        /// The buttons end as RefreshScalarPaneButtons computes them from the selection.
        /// </summary>
        private void ScalarPane_Item_Clicked(object sender, ParamEditEventArgs target)
        {
            if (dialog != null)
            {
                int[] selectedIndices = dialog.ScalarPane.Editors.SelectedIndices;

                if (selectedIndices.Length > 0)
                {
                    dialog.ScalarPane.Delete_Enabled =
                        dialog.ScalarPane.Up_Enabled =
                        dialog.ScalarPane.Down_Enabled = true;
                }

                RefreshScalarPaneButtons();
            }
        }

        /// <summary>
        /// Calls the delegate directly. It is never null because of Fallback, and subscribers run
        /// synchronously inside the Apply handler.
        /// </summary>
        private void OnSetupChanged()
        {
            setupChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Private backing delegate for the public SetupChanged accessors.
        /// </summary>
        private event EventHandler setupChanged;

        /// <summary>
        /// A do-nothing handler that keeps the invocation list non-empty.
        /// </summary>
        private static void Fallback(object sender, EventArgs e)
        {
        }

    }
}

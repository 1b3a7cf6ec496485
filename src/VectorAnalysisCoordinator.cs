using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;
using Agilent.BELDEREX.InterOpModels;

namespace Agilent.BELDEREX.Analysis.Operation
{
    /// <summary>
    /// Keeps the graph marker and the list selection in step. Each side's change handler is blocked
    /// while the other side, or a bulk setup operation, is writing, so the two never trigger each
    /// other in a loop.
    /// </summary>
    public class VectorAnalysisCoordinator
    {
        // graph analysis/display controller
        private GraphAnalysisCoordinator graph;
        // list analysis/display controller
        private ListAnalysisCoordinator list;
        // true: list updating program status
        private volatile bool listIndexUpdating;
        // true: marker updating program status
        private volatile bool markerIndexUpdating;
        // true: disposed
        private bool disposed;

        /// <summary>
        /// Constructor
        /// </summary>
        public VectorAnalysisCoordinator()
        {
            // Both coordinators must exist before EnableInteractive, which subscribes to their
            // events.
            graph = new GraphAnalysisCoordinator();
            list = new ListAnalysisCoordinator();
            // not update
            listIndexUpdating = false;
            markerIndexUpdating = false;

            //Enable interactive features
            this.EnableInteractive();

            // Export is subscribed here and not in EnableInteractive, so DisableInteractive leaves
            // export working.
            this.graph.ExportToExcelSelected += new EventHandler(this.ExportToExcel);
        }

        /// <summary>
        /// Dispose
        /// </summary>
        public void Dispose()
        {
            // Calling Dispose more than once is harmless; the disposed flag makes later calls do
            // nothing.
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Release resources
        /// </summary>
        /// <param name="disposing">true: disposes managed object</param>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    this.graph.Dispose();
                    this.list.Dispose();
                }

                this.disposed = true;
            }
        }

        /// <summary>
        /// Enable interactive features
        /// </summary>
        public void EnableInteractive()
        {
            // Calling this twice without DisableInteractive subscribes each handler twice.
            this.graph.Marker.Moved += new EventHandler(this.Graph_MarkerMoved);
            this.list.SelectedIndexChanged += new EventHandler(this.List_SelectedIndexChanged);
            this.graph.WorkingLineChanged += new EventHandler(this.Graph_WorkingLineChanged);
        }

        /// <summary>
        /// Disable interactive features
        /// </summary>
        public void DisableInteractive()
        {
            // Removing a handler built from the same method and target detaches the earlier
            // subscription.
            this.graph.Marker.Moved -= new EventHandler(this.Graph_MarkerMoved);
            this.list.SelectedIndexChanged -= new EventHandler(this.List_SelectedIndexChanged);
            this.graph.WorkingLineChanged -= new EventHandler(this.Graph_WorkingLineChanged);
        }

        /// <summary>
        /// Get Graph analysis/display controller
        /// </summary>
        public GraphAnalysisCoordinator Graph
        {
            get
            {
                return this.graph;
            }
        }

        /// <summary>
        /// Get List analysis/display controller
        /// </summary>
        public ListAnalysisCoordinator List
        {
            get
            {
                return this.list;
            }
        }

        /// <summary>
        /// Overwrite analysis setup
        /// </summary>
        /// <param name="setup">VectorAnalysisSetup</param>
        /// <param name="graphDataView">returns new GraphAnalysisResult display data</param>
        /// <param name="listDataView">returns new List viewer data</param>
        public void OverwriteAnalysisSetup(IVectorAnalysisSetup setup, out IGraphDataView graphDataView, out IListDataView listDataView)
        {
            // Both flags are set before any change, so marker and list events raised during the
            // load do not feed back into each other.
            Throw.ForNull(setup);

            //Start updating
            this.listIndexUpdating = true;
            this.markerIndexUpdating = true;
            try
            {
                // The AutoRef scope covers only the reads of the setup; the marker import after it
                // no longer uses the setup.
                using (new AutoRef(setup))//Keeps referenced during the handling
                {
                    //graph:"Add", list:"Overwrite"
                    graphDataView = this.graph.OverwriteAnalysisSetup(setup.Graph, setup.GraphPreference);

                    // The graph runs first because its DefaultPreference, used on the next line,
                    // reflects the setup just applied.
                    listDataView = this.list.OverwriteAnalysisSetup(setup.List);

                    //Update refer to graph's DefaultPreference
                    this.list.SetListPreference(this.graph.DefaultPreference);
                }
                // After both views are rebuilt, the list selection is taken from the graph marker
                // once, while the guards are still on.
                this.list.ImportMarkerIndex(this.graph.Marker);
            }
            finally
            {
                //End of updating
                this.markerIndexUpdating = false;
                // The flags are cleared in finally, so a failing load does not leave syncing
                // switched off for good.
                this.listIndexUpdating = false;
            }
        }

        /// <summary>
        /// Append current analysis setup
        /// </summary>
        /// <param name="setup">VectorAnalysisSetup</param>
        /// <param name="graphDataView">returns new GraphAnalysisResult display data</param>
        /// <param name="listDataView">returns new List viewer data</param>
        public void AppendAnalysisSetup(IVectorAnalysisSetup setup, out IGraphDataView graphDataView, out IListDataView listDataView)
        {
            Throw.ForNull(setup);

            //Start updating
            this.listIndexUpdating = true;
            this.markerIndexUpdating = true;
            try
            {
                using (new AutoRef(setup))//Keeps referenced during the handling
                {
                    //graph:"Add", list:"Append"
                    graphDataView = this.graph.AppendAnalysisSetup(setup.Graph, setup.GraphPreference);

                    //Convert List info in extend mode
                    listDataView = this.list.AppendAnalysisSetup(setup.List);

                    //Update refer to graph's DefaultPreference
                    this.list.SetListPreference(this.graph.DefaultPreference);
                }
                // As in the overwrite case, the list index follows the marker only after both
                // sides hold the appended data.
                this.list.ImportMarkerIndex(this.graph.Marker);
            }
            finally
            {
                //End of updating
                this.markerIndexUpdating = false;
                this.listIndexUpdating = false;
            }
        }

        /// <summary>
        /// Replace analysis setup
        /// </summary>
        /// <param name="setup">New setup</param>
        /// <param name="dropViewSet">Old displayed data to be replaced</param>
        /// <param name="graphDataView">returns new GraphAnalysisResult display data</param>
        /// <param name="listDataView">returns new List viewer data</param>
        public void ReplaceAnalysisSetup(IVectorAnalysisSetup setup, DataViewSet dropViewSet, out IGraphDataView graphDataView, out IListDataView listDataView)
        {
            Throw.ForNull(setup);

            //Start updating
            this.listIndexUpdating = true;
            this.markerIndexUpdating = true;

            try
            {
                using (new AutoRef(setup))//Keeps referenced during the handling
                {
                    //graph:"Drop and replace", list:"Drop and replace"
                    graphDataView = this.graph.ReplaceAnalysisSetup(setup.Graph, setup.GraphPreference, dropViewSet.Graph);

                    // dropViewSet is dereferenced here without a null check, unlike setup.
                    listDataView = this.list.ReplaceAnalysisSetup(setup.List, dropViewSet.List);

                    //Update refer to graph's DefaultPreference
                    this.list.SetListPreference(this.graph.DefaultPreference);
                }
                // The list selection is realigned to the marker after the replacement, with both
                // guards still set.
                this.list.ImportMarkerIndex(this.graph.Marker);
            }
            finally
            {
                //End of updating
                this.markerIndexUpdating = false;
                this.listIndexUpdating = false;
            }
        }

        /// <summary>
        /// Update analysis display by data view/list info
        /// </summary>
        /// <param name="viewSet">DataView that has been drawn</param>
        /// <param name="setup">new VectorAnalysisSetup</param>
        public void UpdateAnalysisSetup(DataViewSet viewSet, IVectorAnalysisSetup setup)
        {
            Throw.ForNullArgs(viewSet, setup);

            //Start updating
            this.listIndexUpdating = true;
            this.markerIndexUpdating = true;

            try
            {
                using (new AutoRef(setup))//Keeps referenced during the handling
                {
                    // A view of the wrong type is passed on as null through the "as" casts.
                    this.graph.UpdateAnalysisSetup(setup.Graph, setup.GraphPreference, viewSet.Graph as GraphPlot);

                    this.list.UpdateAnalysisSetup(setup.List, viewSet.List as ChainedListDataView);

                    //Update refer to graph's DefaultPreference
                    this.list.SetListPreference(this.graph.DefaultPreference);
                }
                this.list.ImportMarkerIndex(this.graph.Marker);
            }
            finally
            {
                //End of updating
                this.markerIndexUpdating = false;
                this.listIndexUpdating = false;
            }
        }

        /// <summary>
        /// Remove DataView
        /// </summary>
        /// <param name="graphDataView">Graph Data view</param>
        /// <param name="listDataView">List Data view</param>
        public void RemoveDataView(IGraphDataView graphDataView, IListDataView listDataView)
        {
            //Remove graphic
            this.graph.RemoveDataView(graphDataView, null, null);
            //Remove list data
            this.list.RemoveDataView(listDataView, null);
        }

        /// <summary>
        /// Remove DataView
        /// </summary>
        /// <param name="graphDataView">Graph Data view</param>
        /// <param name="listDataView">List Data view</param>
        /// <param name="nextFocused">The setting of DataView that you want to draw after removed</param>
        public void RemoveDataView(IGraphDataView graphDataView, IListDataView listDataView, IVectorAnalysisSetup nextFocused)
        {
            // Only nextFocused is checked; the removed views are passed on unchecked.
            Throw.ForNull(nextFocused);

            //Start updating
            this.listIndexUpdating = true;
            this.markerIndexUpdating = true;

            try
            {
                using (new AutoRef(nextFocused))//Keeps referenced during the handling
                {
                    //Remove graphic
                    this.graph.RemoveDataView(graphDataView, nextFocused.Graph, nextFocused.GraphPreference);
                    //Remove list data
                    this.list.RemoveDataView(listDataView, nextFocused.List);
                }

                // The marker may have moved to the next focused setup, so the list index is
                // resynced.
                this.list.ImportMarkerIndex(this.graph.Marker);
            }
            finally
            {
                //End of updating
                this.markerIndexUpdating = false;
                this.listIndexUpdating = false;
            }
        }

        /// <summary>
        /// Clear setting
        /// </summary>
        public void ClearAnalysisSetup()
        {
            // This runs without the update guards, so events raised while clearing are handled
            // normally.
            this.graph.ClearAnalysisSetup();
            this.list.ClearAnalysisSetup();
        }

        /// <summary>
        /// Refresh the drawing by the current setting
        /// </summary>
        /// <param name="graphDataView">A type of view of the data to draw</param>
        /// <param name="listDataView">データリスト表示情報</param>
        /// <param name="setup">VectorAnalysisSetup(Graph,List)</param>
        public void RefreshAnalysisSetup(IGraphDataView graphDataView, IListDataView listDataView, IVectorAnalysisSetup setup)
        {
            // Unlike the other operations, a refresh does not resync the list index from the
            // marker afterwards.
            Throw.ForNullArgs(graphDataView, listDataView, setup);

            //Start updating
            this.listIndexUpdating = true;
            this.markerIndexUpdating = true;

            try
            {
                using (new AutoRef(setup))//Keeps referenced during the handling
                {
                    //Refresh graph
                    this.graph.RefreshAnalysisSetup(graphDataView, setup.Graph, setup.GraphPreference);

                    //Refresh list
                    this.list.RefreshAnalysisSetup(listDataView, setup.List);

                    //Update refer to graph's DefaultPreference
                    this.list.SetListPreference(this.graph.DefaultPreference);
                }
            }
            finally
            {
                //End of updating
                this.markerIndexUpdating = false;
                this.listIndexUpdating = false;
            }
        }

        /// <summary>
        /// Focus on the setting of analysis side
        /// </summary>
        /// <param name="setup">VectorAnalysisSetup(Graph, List)</param>
        public void FocusAnalysisSetup(IVectorAnalysisSetup setup)
        {
            // A null setup means "focus off" and is passed on as null instead of throwing.
            if (setup != null)
            {
                //Start updating
                this.listIndexUpdating = true;
                // There is no try/finally here, so an exception leaves both flags set and blocks
                // later marker and list syncing.
                this.markerIndexUpdating = true;

                using (new AutoRef(setup))//Keeps referenced during the handling
                {
                    this.graph.FocusAnalysisSetup(setup.Graph, setup.GraphPreference);
                    this.list.FocusAnalysisSetup(setup.List);
                    //Update refer to graph's DefaultPreference
                    this.list.SetListPreference(this.graph.DefaultPreference);
                }

                // The list index is imported after the list preference is set, while the guards
                // still suppress the echo event.
                this.list.ImportMarkerIndex(this.graph.Marker);

                //End of updating
                this.markerIndexUpdating = false;
                this.listIndexUpdating = false;
            }
            else
            {
                //Focus off
                this.graph.FocusAnalysisSetup(null, null);
                this.list.FocusAnalysisSetup(null);
            }
        }

        /// <summary>
        /// Updates viewing environment that was set in each viewer
        /// </summary>
        public void ApplyDisplaySetup()
        {
            // This runs without the update guards, so marker or list events raised by display
            // changes are handled normally.
            this.graph.ApplyDisplaySetup();
            this.list.ApplyDisplaySetup();

            // Reapplying display settings may reset the list selection, so it is taken from the
            // marker again.
            this.list.ImportMarkerIndex(graph.Marker);
        }

        /// <summary>
        /// After Graph Marker event process
        /// </summary>
        /// <param name="sender">object Sender object</param>
        /// <param name="e">EventArgs argument</param>
        private void Graph_MarkerMoved(object sender, EventArgs e)
        {
            //Not handled while updating
            if (!this.markerIndexUpdating)
            {
                //Update index
                this.listIndexUpdating = true;
                //Update Index according to the movement of the marker
                this.list.ImportMarkerIndex(this.graph.Marker);
                // Only listIndexUpdating is raised, so the list's SelectedIndexChanged echo is
                // ignored and the marker is not moved back.
                this.listIndexUpdating = false;
            }
        }

        /// <summary>
        /// List after pulling event action
        /// </summary>
        /// <param name="sender">object Sender object</param>
        /// <param name="e">EventArgs argument</param>
        private void List_SelectedIndexChanged(object sender, EventArgs e)
        {
            //Not handled while updating
            if (!this.listIndexUpdating)
            {
                //Marker position update
                this.markerIndexUpdating = true;
                //Update the position of the marker corresponds to the Index of the list
                this.graph.Marker.ImportListIndex(this.list);
                // The guard is set around the import, so the resulting marker Moved event does not
                // rewrite the list index.
                this.markerIndexUpdating = false;
            }
        }

        /// <summary>
        /// After the current working lineevent process
        /// </summary>
        /// <param name="sender">object Sender object</param>
        /// <param name="e">EventArgs -</param>
        private void Graph_WorkingLineChanged(object sender, EventArgs e)
        {
            //Not handled while updating
            if (!this.graph.WorkingLine.Equals(GraphLine.Empty) && !this.listIndexUpdating)
            {
                //Update index
                this.listIndexUpdating = true;
                //Update Index according to the movement of the marker
                this.list.ImportMarkerIndex(this.graph.Marker);
                // An empty working line is skipped, so the list index is taken only when a real
                // line is active.
                this.listIndexUpdating = false;
            }
        }

        /// <summary>
        /// The list values are passed as a method group, so the graph reads them only when it
        /// exports.
        /// </summary>
        private void ExportToExcel(object sender, EventArgs e)
        {
            if (this.graph != null)
            {
                this.graph.ExportToExcelOnce(this.list.GetListValues);
            }
        }
    }
}

using System;
using System.Windows.Forms;
using IAgMGraphAnalysisSetup=Agilent.BELDEREX.Analysis.Methods.ServiceInterface.IGraphAnalysisSetup;

namespace Agilent.BELDEREX.Analysis.Operation{
  /// <summary>
  /// Coordinates GraphSearchProxy, GraphSearchDialog, GraphMarker and GraphCursor.
  /// </summary>
  public class GraphSearchCoordinator:IDisposable{
    /// <summary>
    /// Constructor.
    /// </summary>
    public GraphSearchCoordinator(){
      proxy=null;
      marker=null;
      cursor=null;
      dialog=null;
      disposing=false;
    }

    /// <summary>
    /// Releases all of the resources.
    /// </summary>
    public void Dispose(){
      // The flag is set first so a SetUp on another thread returns at once instead of opening a
      // new dialog during disposal.
      disposing=true;
      GraphSearchDialog shown=dialog;
      if(shown!=null){
        // Close must run on the dialog's UI thread, so it is marshalled with Invoke when Dispose
        // is called from elsewhere.
        if(shown.InvokeRequired){
          shown.Invoke(new MethodInvoker(CloseDialog));
        } else{
          CloseDialog();
        }
        shown.Dispose();
        dialog=null;
      }
    }

    /// <summary>
    /// Closes GraphSearchDialog.
    /// </summary>
    private void CloseDialog(){
      if(dialog!=null){
        dialog.Close();
      }
    }

    /// <summary>
    /// Sets up GraphSearchProxy, GraphMarker and GraphCursor, and shows GraphSearchDialog.
    /// If GraphMarker and GraphCursor are not enabled, setups are ignored.
    /// </summary>
    /// <param name="argSetup">An analysis setup.</param>
    /// <param name="argMarker">Marker.</param>
    /// <param name="argCursor">Cursor.</param>
    public void SetUp(IAgMGraphAnalysisSetup argSetup,GraphMarker argMarker,GraphCursor argCursor){
      // When disposing or when an argument is null, nothing is done and no dialog is shown.
      if(disposing || argSetup==null || argMarker==null || argCursor==null){
        return;
      }
      this.marker=argMarker;
      this.cursor=argCursor;
      // The cursor counts as enabled when it differs from GraphCursor.Empty.
      this.proxy=new GraphSearchProxy(argSetup,marker.Enabled,!cursor.Equals(GraphCursor.Empty));
      GraphSearchDialog shown=new GraphSearchDialog();
      this.dialog=shown;
      shown.SetProxy(proxy);
      shown.Applying+=new EventHandler(Search_Applying);
      // ShowDialog blocks until the dialog closes; searches run through Applying while it is open.
      shown.ShowDialog();  // showing modally
      // Detaching the handler before Dispose keeps the dialog from holding a reference to this
      // coordinator.
      shown.Applying-=new EventHandler(Search_Applying);
      shown.Dispose();
      this.dialog=null;
    }

    /// <summary>
    /// Executes search.
    /// </summary>
    /// <param name="sender">sender.</param>
    /// <param name="e">an event argument.</param>
    private void Search_Applying(object sender,EventArgs e){
      if(proxy==null){
        return;
      }
      if(proxy.MarkerEnabled && marker!=null){
        // Value is read without a check, so the proxy must hold values whenever the marker or
        // cursor is enabled.
        marker.Search(proxy.MarkerAxis,proxy.MarkerData.Value);
      }
      if(proxy.CursorEnabled && cursor!=null){
        cursor.SetPoint(proxy.CursorX.Value,proxy.CursorY.Value,proxy.CursorYAxis);
      }
    }

    #region "Private Properties"
    private GraphSearchProxy proxy;
    private GraphMarker marker;
    private GraphCursor cursor;
    private GraphSearchDialog dialog;
    private volatile bool disposing;
    #endregion
  }
}

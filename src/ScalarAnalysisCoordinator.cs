/*
 * Keeps a list of scalar data views, one per distinct analysis setup, and tracks a single focused
 * setup. Only views whose setup equals the focused setup receive a display, appended from the
 * shared single-analysis display. The public methods combine the private append, remove and clear
 * helpers with SetAnalysisSetup, which moves the focus, shifts the auto reference from the old
 * setup to the new one, and reassigns displays. CollectData, DisplayData and GetParameterNotes act
 * on the first view whose setup equals the focused one.
 */
#region Using Directives
using System;
using System.Collections;
using System.Windows.Forms;

using Agilent.BELDEREX.InterOpModels;
using Agilent.BELDEREX.GuiModels;
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;
#endregion Using Directives


namespace Agilent.BELDEREX.Analysis.Operation
{
public class ScalarAnalysisCoordinator : MultiAutoRefHolder
{
	private IScalarAnalysisSetup		analysisSetup;
	private SingleAnalysisScalarDisplay	displays;
	private ArrayList					dataViews;


	public ScalarAnalysisCoordinator( )
	{
		this.analysisSetup = null;
		this.displays = null;
		this.dataViews = new ArrayList( );
	}

	protected override void Dispose( bool disposing )
	{
		if( disposing )
		{
			foreach( ScalarDataView dataView in this.dataViews )
			{
				dataView.Display = null;
				dataView.DataSetup = null;
			}

			this.dataViews.Clear( );
			this.displays = null;
			this.analysisSetup = null;
		}

		base.Dispose( disposing );
	}

	/// <summary>
	/// The setter first removes every view's display from the old display container. It then stores
	/// the value only if it is a SingleAnalysisScalarDisplay (any other type leaves null) and
	/// appends displays for views matching the focused setup.
	/// </summary>
	public ILayeredScalarDisplay Displays
	{
		get
		{
			return this.displays;
		}
		set
		{
			if( this.displays != null )
			{
				foreach( ScalarDataView dataView in this.dataViews )
				{
					this.displays.RemoveDisplay( dataView.Display );
					dataView.Display = null;
				}
			}

			this.displays = value as SingleAnalysisScalarDisplay;

			if( this.displays != null && this.analysisSetup != null )
			{
				foreach( ScalarDataView dataViw in this.dataViews )
				{
					if( this.analysisSetup.Equals( dataViw.DataSetup ) )
					{
						dataViw.Display = this.displays.AppendDisplay( );
					}
				}
			}
		}
	}

	public IScalarAnalysisSetup AnalysisSetup
	{
		get
		{
			return this.analysisSetup;
		}
	}

	/// <summary>
	/// The old setup's auto reference is removed before the new one is added and stored. When a
	/// display container exists, views equal to the new focus each get a freshly appended display,
	/// and every other view's display reference is set to null.
	/// </summary>
	private void SetAnalysisSetup( IScalarAnalysisSetup value )
	{
		// Remove Auto Reference for the old.
		RemoveAutoRef( this.analysisSetup );

		// Add auto reference for the new and store it.
		AddAutoRef( this.analysisSetup = value );

		// set a display to active view.
		if( this.displays != null )
		{
			foreach( ScalarDataView dataVew in this.dataViews )
			{
				if( this.analysisSetup != null && this.analysisSetup.Equals( dataVew.DataSetup ) )
				{
					dataVew.Display = this.displays.AppendDisplay( );
				}
				else
				{
					dataVew.Display = null;
				}
			}
		}
	}

	/// <summary>
	/// Clearing first leaves the returned view as the only one in the list.
	/// </summary>
	public IScalarDataView OverwriteAnalysisSetup( IScalarAnalysisSetup setup )
	{
		ClearDataView( );

		IScalarDataView ret = AppendDataView( setup );

		SetAnalysisSetup( setup );

		return ret;
	}

	public IScalarDataView AppendAnalysisSetup( IScalarAnalysisSetup setup )
	{
		IScalarDataView ret = AppendDataView( setup );

		SetAnalysisSetup( setup );

		return ret;
	}

	/// <summary>
	/// The dropped view is removed before the new setup's view is appended and focused.
	/// </summary>
	public IScalarDataView ReplaceAnalysisSetup( IScalarAnalysisSetup setup,
		IScalarDataView dropView )
	{
		RemoveDataView( dropView );

		IScalarDataView ret = AppendDataView( setup );

		SetAnalysisSetup( setup );

		return ret;
	}

	public void UpdateAnalysisSetup( IScalarAnalysisSetup setup )
	{
		SetAnalysisSetup( setup );
	}

	public void RemoveDataView( IScalarDataView dataView, IScalarAnalysisSetup nextFocused )
	{
		RemoveDataView( dataView );

		SetAnalysisSetup( nextFocused );
	}

	public void ClearAnalysisSetup( )
	{
		ClearDataView( );

		SetAnalysisSetup( null );
	}

	/// <summary>Refresh specified analysis setup.</summary>
	public void RefreshAnalysisSetup( IScalarDataView dataView, IScalarAnalysisSetup setup )
	{
		// The view is removed and the focus is moved before the same view object is re-added. Its
		// display is therefore decided against the new focus.
		RemoveDataView( dataView );

		SetAnalysisSetup( setup );

		AppendDataView( dataView );
	}

	/// <summary>Focus specified analysis setup. This method does not manipulate data views.</summary>
	public void FocusAnalysisSetup( IScalarAnalysisSetup setup )
	{
		SetAnalysisSetup( setup );
	}

	/// <summary>
	/// Update the data view of the current analysis setup and collect and display its data again.
	/// </summary>
	public void ApplyDisplaySetup( )
	{
		// Each view equal to the focused setup gets the setup reassigned. CollectData and
		// DisplayData then act on the first matching view found by FindDataView.
		foreach( ScalarDataView dataView in this.dataViews )
		{
			if( this.analysisSetup != null && this.analysisSetup.Equals( dataView.DataSetup ) )
			{
				dataView.DataSetup = this.analysisSetup;
				CollectData( );
				DisplayData( );
			}
		}
	}

	/// <summary>
	/// If a view already holds an equal setup, that view is returned without adding another
	/// reference. Otherwise a reference is added and a new view is created; it gets a display only
	/// when its setup equals the focused one.
	/// </summary>
	private IScalarDataView AppendDataView( IScalarAnalysisSetup dataSetup )
	{
		Throw.ForNull( dataSetup );

		ScalarDataView found = null;

		foreach( ScalarDataView dataView in this.dataViews )
		{
			if( dataSetup.Equals( dataView.DataSetup ) )
			{
				found = dataView;
				break;
			}
		}

		if( found == null )
		{
			// Add auto reference for the new and store it.
			AddAutoRef( dataSetup );

			ScalarDataView view = new ScalarDataView( );
			view.DataSetup = dataSetup;

			// set a display to newly created view.
			if( this.displays != null && dataSetup.Equals( this.analysisSetup ) )
			{
				view.Display = this.displays.AppendDisplay( );
			}
			this.dataViews.Add( view );
			return view;
		}

		return found;
	}

	/// <summary>
	/// Views already in the list, and views that are not ScalarDataView, are ignored. If another
	/// view already holds an equal setup, this view is still added, but no reference is taken and
	/// its display is left as is.
	/// </summary>
	private void AppendDataView( IScalarDataView dataView )
	{
		Throw.ForNull( dataView );

		if( this.dataViews.Contains( dataView ) )
		{
			return;
		}

		if( dataView is ScalarDataView )
		{
			ScalarDataView view = (ScalarDataView)dataView;
			ScalarDataView existDataView = null;

			if( view.DataSetup != null )
			{
				foreach( ScalarDataView wk in this.dataViews )
				{
					if( view.DataSetup.Equals( wk.DataSetup ) )
					{
						existDataView = wk;
						break;
					}
				}
			}

			// new dataset
			if( existDataView == null )
			{
				// Add auto reference for the new and store it.
				AddAutoRef( view.DataSetup );

				// set a display to active view.
				if( this.displays != null &&
					view.DataSetup != null && view.DataSetup.Equals( this.analysisSetup ) )
				{
					view.Display = this.displays.AppendDisplay( );
				}
				else
				{
					view.Display = null;
				}
			}

			this.dataViews.Add( view );
		}
	}

	/// <summary>
	/// Views not in the list, and views that are not ScalarDataView, are ignored. Otherwise the
	/// view's display is detached, its setup's reference is dropped, and the view is removed.
	/// </summary>
	private void RemoveDataView( IScalarDataView dataView )
	{
		Throw.ForNull( dataView );

		if( !this.dataViews.Contains( dataView ) )
		{
			return;
		}

		if( dataView is ScalarDataView )
		{
			ScalarDataView view = (ScalarDataView)dataView;

			if( this.displays != null )
			{
				this.displays.RemoveDisplay( view.Display );
				view.Display = null;
			}

			RemoveAutoRef( view.DataSetup );

			this.dataViews.Remove( dataView );
		}
	}

	/// <summary>
	/// Per-view display references are dropped individually, but the container is emptied in a
	/// single ClearDisplay call rather than one RemoveDisplay per view.
	/// </summary>
	private void ClearDataView( )
	{
		foreach( ScalarDataView view in this.dataViews )
		{
			view.Display = null;

			RemoveAutoRef( view.DataSetup );
		}
		if( this.displays != null )
		{
			this.displays.ClearDisplay( );
		}
		this.dataViews.Clear( );
	}

	private ScalarDataView FindDataView( IScalarAnalysisSetup setup )
	{
		ScalarDataView found = null;

		foreach( ScalarDataView view in this.dataViews )
		{
			if( view.DataSetup != null && view.DataSetup.Equals( setup ) )
			{
				found = view;
				break;
			}
		}

		return found;
	}

	#region Data View Manipulation
	public void CollectData( )
	{
		IScalarDataView dataView = FindDataView( this.analysisSetup );

		if( dataView != null )
		{
			dataView.CollectData( );
		}
	}

	public void DisplayData( )
	{
		IScalarDataView dataView = FindDataView( this.analysisSetup );

		if( dataView != null )
		{
			dataView.DisplayData( );
		}
	}

	/// <summary>
	/// Falls back to the display's entry values when the focused setup has no view. Returns an
	/// empty 0×0 array when there is no display either.
	/// </summary>
	public String[,] GetParameterNotes( )
	{
		IScalarDataView dataView = FindDataView( this.analysisSetup );

		if( dataView != null )
		{
			return dataView.GetParameterNotes( );
		}
		else if( this.displays != null )
		{
			return this.displays.GetEntryValues( );
		}
		else
		{
			return new String[0,0];
		}
	}

	public void CopyScalarDataToClipboard( )
	{
		// Display progress cursor
		Cursor saveCursor = Cursor.Current;
		// The wait cursor is restored in the finally block even if building the text or setting
		// the clipboard throws.
		Cursor.Current = Cursors.WaitCursor;

		try
		{
			// Clipboard
			if( this.displays != null )
			{
				SingleAnalysisScalarDisplay d = this.displays;
				if( d != null )
				{
					// The display's contents are copied as text with tab-separated fields.
					Clipboard.SetDataObject( d.CreateXsv( "\t" ) );
				}
			}
		}
		finally
		{
			// Return cursor
			Cursor.Current = saveCursor;
		}
	}

	#endregion Data View Manipulation
}
}

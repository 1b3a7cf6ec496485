/*
 * Coordinates a set of list data views, one per analysis setup, with a layered list display and
 * the list preferences. Public operations go through Invoke, which runs them on the display's
 * thread when one is attached and otherwise on the caller's thread, and then reach private Impl
 * methods. The Impl methods add, insert, remove or clear ChainedListDataView entries in dataViews
 * and keep each entry's 1-based ViewIndex, display slot and auto reference in step. They switch
 * the focused setup through SetAnalysisSetup, which pushes it to every view and redraws inside
 * BeginUpdate/EndUpdate. Preferences flow from an IAnalysisPreferenceSuite into a
 * ListPreferenceEditProxy and from there onto each view, and a RefreshAnalysisSetup batch holds
 * back redrawing until EndRefreshAnalysisSetup.
 */
namespace Agilent.BELDEREX.Analysis.Operation
{
  using System;
  using System.Collections;
  using System.Drawing;
  using System.Resources;
  using System.Windows.Forms;

  using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;
  using Agilent.BELDEREX.DataModels;
  using Agilent.BELDEREX.InterOpModels;

  using MathCore = System.Math;

  public partial class ListAnalysisCoordinator : MultiAutoRefHolder
  {
    // 表示
    private const string indexHeaderLabel = "Index";
    /// <summary>
    /// The focused setup. It is pushed to every view's AnalysisSetup and holds its own auto
    /// reference, separate from the references held for each view's DataSetup.
    /// </summary>
    private IListAnalysisSetup analysisSetup;
    /// <summary>
    /// Only a ChainedListDisplay is kept here. SetDisplays stores any other ILayeredListDisplay as
    /// null, which leaves the coordinator detached.
    /// </summary>
    private ChainedListDisplay displays;
    /// <summary>
    /// Holds ChainedListDataView entries in display order: position i matches display slot i, and
    /// each entry's ViewIndex is position + 1.
    /// </summary>
    private ArrayList dataViews = new ArrayList();
    private ListPreferenceEditCoordinator prefEdit = new ListPreferenceEditCoordinator();
    private IAnalysisPreferenceSuite preferenceSuite;

    /// <summary>
    /// These three values are cached so that RegisterDataView can give a newly added view the same
    /// status, unit and number settings as the views already present.
    /// </summary>
    private bool dataStatusVisible = true;
    private ListDisplayUnitDisplayStyle unitDisplayStyle = ListDisplayUnitDisplayStyle.Physical;
    private NumberDisplayFormat numberFormat = NumberDisplayFormat.CurrentUnit;

    private ResourceManager resources;

    /// <summary>
    /// Both events start with the empty Fallback handler, so raising them never needs a null check,
    /// even after every subscriber has removed itself.
    /// </summary>
    private event EventHandler selectedIndexChanged = Fallback;

    private event EventHandler preferenceChanged = Fallback;

    private static void Fallback( object sender, EventArgs e )
    {
    }

    public ListAnalysisCoordinator()
    {
      resources = new ResourceManager( typeof(GraphAnalysisCoordinator) );
    }

#region Dispose / Finalize Pattern
    /// <summary>
    /// Set under lockObj in Dispose and read under the same lock in ProcessSavePreferences, so a
    /// save cannot start once disposal has begun.
    /// </summary>
    private volatile bool disposing = false;
    private object lockObj = new object();

    /// <summary>
    /// Under the lock, a dispose call detaches every view from its display and setups, empties the
    /// list and drops both references before the base class runs. A finalizer call does only the
    /// base step.
    /// </summary>
    protected override void Dispose( bool callingIDisposableDispose )
    {
      lock ( lockObj )
      {
        disposing = callingIDisposableDispose;

        if ( disposing )
        {
          foreach ( ChainedListDataView obj in dataViews )
          {
            obj.Display = null;
            obj.AnalysisSetup = null;
            obj.DataSetup = null;
          }
          dataViews.Clear();

          if ( displays != null )
          {
            displays = null;
          }

          analysisSetup = null;
        }

        base.Dispose( callingIDisposableDispose );
      }
    }
#endregion

#region ILayeredListDisplay 参照の表示メソッドを実装する public properties

    public ILayeredListDisplay Displays
    {
      get
      {
        return displays;
      }

      set
      {
        SetDisplays( value );
      }
    }

    public IListAnalysisSetup AnalysisSetup
    {
      get
      {
        return analysisSetup;
      }
    }

    /// <summary>
    /// Falls back to Bottom, and the two size properties fall back to Size.Empty, when no
    /// preference suite has been set. Their setters do nothing in that case.
    /// </summary>
    public ListDisplayPosition DisplayPosition
    {
      get
      {
        if ( preferenceSuite == null )
        {
          return ListDisplayPosition.Bottom;
        }

        return preferenceSuite.ListDisplayPosition;
      }
    }

    public Size DisplaySizeAtBottom
    {
      get
      {
        if ( preferenceSuite == null )
        {
          return Size.Empty;
        }

        return preferenceSuite.ListDisplaySizeAtBottom;
      }

      set
      {
        if ( preferenceSuite != null )
        {
          preferenceSuite.ListDisplaySizeAtBottom = value;
        }
      }
    }

    public Size DisplaySizeAtRight
    {
      get
      {
        if ( preferenceSuite == null )
        {
          return Size.Empty;
        }

        return preferenceSuite.ListDisplaySizeAtRight;
      }

      set
      {
        if ( preferenceSuite != null )
        {
          preferenceSuite.ListDisplaySizeAtRight = value;
        }
      }
    }
#endregion

#region ILayeredListDisplay 参照の操作の種類に依存しないメソッド

    /// <summary>
    /// 対象が分析条件編集操作が新規に設定する分析条件でパッシブな位置を占める場合、設定された分析条件に
    /// 相等する他の分析条件の参照をパッシブな位置から削除します
    /// </summary>
    /// <param name="setup">参照へ割り当てる分析条件</param>
    /// <returns>参照をパッシブな位置から削除した分析条件を割り当てる参照</returns>
    public IListDataView OverwriteAnalysisSetup( IListAnalysisSetup setup )
    {
      // The result of Invoke is cast back because DynamicInvoke and Control.Invoke both return
      // object.
      return (IListDataView)Invoke(
        new SetupSetMethod( OverwriteAnalysisSetupImpl ), 
        new object[] { setup } );
    }

    /// <summary>
    /// 対象をパッシブな位置に占有追加し、設定された分析条件をアクティブな位置に占有追加します。
    /// 但し新規状態のデータ群が単一の分析条件に対応する場合、新規状態のデータに対応する分析条件に単純に
    /// 割り当てられた状態として扱います。
    /// </summary>
    /// <param name="setup">参照へ割り当てる分析条件</param>
    /// <returns>パッシブな位置に占有追加した参照を割り当てる分析条件</returns>
    public IListDataView AppendAnalysisSetup( IListAnalysisSetup setup )
    {
      return (IListDataView)Invoke(
        new SetupSetMethod( AppendAnalysisSetupImpl ), 
        new object[] { setup } );
    }

    /// <summary>
    /// 対象がアクティブな位置を占有する場合、対象をパッシブな状態にし設定された分析条件をアクティブな位置に占有追加、
    /// アクティブな参照以外の場合、パッシブな参照を置き換えます
    /// </summary>
    /// <param name="setup">参照へ割り当てる分析条件</param>
    /// <param name="dropDataView">パッシブな位置で置き換える参照</param>
    /// <returns>パッシブな位置で置き換えた参照を割り当てる分析条件</returns>
    public IListDataView ReplaceAnalysisSetup( IListAnalysisSetup setup,
      IListDataView dropDataView )
    {
      return (IListDataView)Invoke(
        new SetupReplaceMethod( ReplaceAnalysisSetupImpl ),
        new object[] { setup, dropDataView } );
    }

    /// <summary>
    /// 対象の参照に対して設定された分析条件を適用できる場合、参照を新たな状態に更新し、分析条件の再読み込みを
    /// 実行した後、再び参照に割り当てます。
    /// この時、新規状態のデータ群が単一の分析条件に対応する場合、新規状態のデータに対応する分析条件に単純に
    /// 割り当てられた状態として扱います。
    /// </summary>
    /// <param name="setup">参照へ割り当てる新規状態へ更新された分析条件</param>
    /// <param name="dataView">分析条件が割り当てられる参照</param>
    public void UpdateAnalysisSetup( IListAnalysisSetup setup,
      ChainedListDataView dataView )
    {
      Invoke(
        new SetupUpdateMethod( UpdateAnalysisSetupImpl ),
        new object[] { setup, dataView } );
    }

    /// <summary>
    /// 指定した参照をパッシブな状態にしてアクティブな位置から削除し、指定した分析条件を割り当てます
    /// </summary>
    /// <param name="dataView">削除対象参照</param>
    /// <param name="nextFocused">割り当てる分析条件</param>
    public void RemoveDataView( IListDataView dataView,
      IListAnalysisSetup nextFocused )
    {
      Invoke(
        new SetupRemoveMethod( RemoveDataViewImpl ), 
        new object[] { dataView, nextFocused } );
    }

    /// <summary>
    /// 分析条件の参照をすべてパッシブな状態にしてアクティブな位置から削除し、分析条件の割り当てを解除します。
    /// </summary>
    public void ClearAnalysisSetup()
    {
      Invoke( new MethodInvoker( ClearAnalysisSetupImpl ) );
    }

    /// <summary>
    /// 割り当て済みの分析条件と相等な分析条件を指定した場合、割り当て済みの分析条件を解除せずに特徴付けを更新し、
    /// 異なる場合、分析条件の割り当てを解除します。
    /// </summary>
    /// <param name="setup">割り当てる分析条件</param>
    public void FocusAnalysisSetup( IListAnalysisSetup setup )
    {
      Invoke(
        new SetupFocusMethod( FocusAnalysisSetupImpl ), 
        new object[] { setup } );
    }

    /// <summary>
    /// Starts or continues a batch: the view is re-registered at its old slot without redrawing.
    /// EndRefreshAnalysisSetup must follow to redraw the list.
    /// </summary>
    public void RefreshAnalysisSetup( IListDataView dataView, IListAnalysisSetup setup )
    {
      Invoke(
        new SetupRefreshMethod( RefreshAnalysisSetupImpl ), 
        new object[] { dataView, setup } );
    }

    public void EndRefreshAnalysisSetup()
    {
      Invoke( new MethodInvoker( EndRefreshAnalysisSetupImpl ) );
    }
#endregion

#region ListAnalysisCoordinatorForm が必要とする public methods 群

    /// <summary>
    /// Unlike the operations above, this call and ApplyPreferences are not marshalled through
    /// Invoke and run on the caller's thread.
    /// </summary>
    public void ApplyDisplaySetup()
    {
      ApplyDisplaySetupImpl();
    }

    public void ApplyPreferences()
    {
      ApplyPreferencesImpl();
    }

    /// <summary>
    /// The handlers are attached only while SetUp runs, so Applying and SaveAsDefault raised during
    /// that call reach this coordinator. Removing a new delegate works because delegates for the
    /// same target and method compare equal.
    /// </summary>
    public void ProcessProperyEdit( Form parentForm )
    {
      prefEdit.Applying += new EventHandler( PrefEdit_Applying );
      prefEdit.SaveAsDefault += new EventHandler( PrefEdit_SaveAsDefault );

      ListPreferenceEditProxy proxy = new ListPreferenceEditProxy();
      if ( preferenceSuite != null )
      {
        // Without a suite the proxy keeps its own initial values.
        proxy.ReadSetup( preferenceSuite );
      }

      prefEdit.SetUp( proxy, parentForm );

      prefEdit.Applying -= new EventHandler( PrefEdit_Applying );
      prefEdit.SaveAsDefault -= new EventHandler( PrefEdit_SaveAsDefault );
    }

    /// <summary>
    /// Nothing is saved when no setup is focused or the user cancels. The disposing check comes
    /// after the dialog because disposal may begin while the dialog is open.
    /// </summary>
    public void ProcessSavePreferences()
    {
      if ( analysisSetup == null )
      {
        return;
      }
      if ( !ConfirmSaveAsDefault() )
      {
        return;
      }

      lock ( lockObj )
      {
        if ( disposing )
        {
          return;
        }

        if ( preferenceSuite != null )
        {
          preferenceSuite.SaveAppliedListPreference();
        }
      }
    }

    private bool ConfirmSaveAsDefault()
    {
      // Button2 is Cancel, so pressing Enter at once does not save.
      return ( MessageBox.Show(resources.GetString("ConfirmationForSaveAsDefault.NlsMessage"), "",
        MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation, 
        MessageBoxDefaultButton.Button2 ) == DialogResult.OK );
    }
#endregion

#region 直接的な処理が必要だが Presentation を操作変更しない概念のメソッド

    public int SelectedIndex
    {
      get
      {
        return (int)Invoke( new SelectedIndexGetMethod( GetSelectedIndex ) );
      }
    }

    public void ImportMarkerIndex( GraphMarker marker )
    {
      Invoke(
        new MarkerIndexImportMethod( ImportMarkerIndexImpl ), 
        new object[] { marker } );
    }

    /// <summary>
    /// The wait cursor is restored in finally, even when the copy throws. The list is copied with
    /// tab separators.
    /// </summary>
    public void CopyListDataToClipboard()
    {
      Cursor autoPrevious = Cursor.Current;
      Cursor.Current = Cursors.WaitCursor;
      try
      {
        CopyXsvToClipboard( "\t" );
      }
      finally
      {
        Cursor.Current = autoPrevious;
      }
    }
#endregion

#region event の public accessers と internal raisers

    public event EventHandler SelectedIndexChanged
    {
      add { selectedIndexChanged += value; }
      remove { selectedIndexChanged -= value; }
    }

    public event EventHandler PreferenceChanged
    {
      add { preferenceChanged += value; }
      remove { preferenceChanged -= value; }
    }
#endregion

#region 表示の操作隠蔽メソッド部

    /// <summary>
    /// 表示を参照できる場合は表示を参照して処理を委ねますが、参照できない場合、この呼び出しを行っているスレッドで処理を実行します。
    /// </summary>
    private object Invoke( Delegate method )
    {
      // Without a display, or on the display's own thread, the delegate runs directly. Otherwise
      // Control.Invoke blocks until the display's thread has run it.
      if ( displays == null )
      {
        return method.DynamicInvoke( null );
      }
      else if ( !displays.InvokeRequired )
      {
        return method.DynamicInvoke( null );
      }
      else
      {
        return displays.Invoke( method );
      }
    }

    /// <summary>
    /// 表示を参照できる場合は表示を参照して処理を委ねますが、参照できない場合、この呼び出しを行っているスレッドで処理を実行します。
    /// </summary>
    private object Invoke( Delegate method, object[] args )
    {
      if ( displays == null )
      {
        return method.DynamicInvoke( args );
      }
      else if ( !displays.InvokeRequired )
      {
        return method.DynamicInvoke( args );
      }
      else
      {
        return displays.Invoke( method, args );
      }
    }
#endregion

#region 分析条件の操作隠蔽メソッド部

    /// <summary>
    /// Clears every view first, so the returned view is the only one left, and then focuses its
    /// setup.
    /// </summary>
    private IListDataView OverwriteAnalysisSetupImpl( IListAnalysisSetup setup )
    {
      ClearDataViewImpl();
      IListDataView dataView = AppendDataViewImpl( setup );

      SetAnalysisSetup( setup );
      return dataView;
    }

    private IListDataView AppendAnalysisSetupImpl( IListAnalysisSetup setup )
    {
      IListDataView dataView = AppendDataViewImpl( setup );
      SetAnalysisSetup( setup );
      return dataView;
    }

    /// <summary>
    /// The dropped view is removed before the new one is added, so a setup equal to the dropped
    /// view's setup gets a fresh view instead of reusing the old one.
    /// </summary>
    private IListDataView ReplaceAnalysisSetupImpl( IListAnalysisSetup setup,
      IListDataView dropDataView )
    {
      RemoveDataViewImpl( dropDataView );
      IListDataView dataView = AppendDataViewImpl( setup );
      SetAnalysisSetup( setup );
      return dataView;
    }

    /// <summary>
    /// Assigns the new data setup to the existing view without touching its slot or auto reference,
    /// then refocuses and redraws.
    /// </summary>
    private void UpdateAnalysisSetupImpl( IListAnalysisSetup setup, ChainedListDataView dataView )
    {
      dataView.DataSetup = setup;
      SetAnalysisSetup( setup );
    }

    private void RemoveDataViewImpl( IListDataView dataView,
      IListAnalysisSetup nextFocused )
    {
      RemoveDataViewImpl( dataView );
      SetAnalysisSetup( nextFocused );
    }

    private void ClearAnalysisSetupImpl()
    {
      ClearDataViewImpl();

      SetAnalysisSetup( null );
    }

    /// <summary>
    /// When the focused setup has equivalent descriptors to the new one, the focus is swapped
    /// silently with no redraw. In every other case, including no current focus, the full
    /// SetAnalysisSetup path redraws.
    /// </summary>
    private void FocusAnalysisSetupImpl( IListAnalysisSetup setup )
    {
      if ( analysisSetup != null )
      {
        if ( analysisSetup.IsEquivalentDescriptors( setup ) )
        {
          SetAnalysisSetupSilently( setup );
          return;
        }
      }
      SetAnalysisSetup( setup );
    }

    /// <summary>
    /// Remove returns the view's display slot, or -1 when no display is attached. Insert with -1
    /// appends the view, so without a display a refreshed view moves to the end. Neither call
    /// redraws. That is left to EndRefreshAnalysisSetup.
    /// </summary>
    private void RefreshAnalysisSetupImpl( IListDataView dataView, IListAnalysisSetup setup )
    {
      int index = Remove( dataView );

      SetAnalysisSetupSilently( setup );

      Insert( index, dataView );
    }

    private void EndRefreshAnalysisSetupImpl()
    {
      BeginUpdate();
      try
      {
        Fresh();
      }
      finally
      {
        EndUpdate();
      }
    }

    /// <summary>
    /// Clears the display and writes the column headers, then has each view rewrite its cached rows
    /// in list order. The loop runs even without a display.
    /// </summary>
    private void Fresh()
    {
      if ( displays != null )
      {
        displays.Clear( GetColumnHeadersString() );
      }

      foreach ( ChainedListDataView obj in dataViews )
      {
        obj.WriteCachedData();
      }
    }

    /// <summary>
    /// Each view's display slot is taken from the old display and a new slot is appended on the new
    /// one in list order, which keeps slot i matched to dataViews[i]. Fresh redraws before the
    /// selection handler is attached.
    /// </summary>
    private void SetDisplays( ILayeredListDisplay value )
    {
      if ( displays != null )
      {
        foreach ( ChainedListDataView obj in dataViews )
        {
          displays.RemoveDisplay( obj.Display );
          obj.Display = null;
        }
        displays.SelectedIndexChanged -= new EventHandler(Display_SelectedIndexChanged);
      }

      displays = value as ChainedListDisplay;

      if ( displays != null )
      {
        foreach ( ChainedListDataView obj in dataViews )
        {
          obj.Display = displays.AppendDisplay();
        }

        Fresh();
        displays.SelectedIndexChanged += new EventHandler(Display_SelectedIndexChanged);
      }
    }

    /// <summary>
    /// Same reference swap as SetAnalysisSetup, but without BeginUpdate, Fresh or EndUpdate. It is
    /// used where a caller redraws later or no redraw is wanted.
    /// </summary>
    private void SetAnalysisSetupSilently( IListAnalysisSetup value )
    {
      // The old focus's reference is released before the new one is taken. If the same setup is
      // passed again, its count drops and then rises back.
      RemoveAutoRef( analysisSetup );
      AddAutoRef( analysisSetup = value );
      foreach ( ChainedListDataView dataView in dataViews )
      {
        dataView.AnalysisSetup = analysisSetup;
      }
    }

    private void SetAnalysisSetup( IListAnalysisSetup value )
    {
      RemoveAutoRef( analysisSetup );
      AddAutoRef( analysisSetup = value );

      BeginUpdate();
      try
      {
        foreach ( ChainedListDataView dataView in dataViews )
        {
          dataView.AnalysisSetup = analysisSetup;
        }

        Fresh();
      }
      finally
      {
        EndUpdate();
      }
    }

    private void ApplyDisplaySetupImpl()
    {
      BeginUpdate();
      try
      {
        foreach ( ChainedListDataView obj in dataViews )
        {
          obj.ReloadAnalysisSetup();
        }

        Fresh();
      }
      finally
      {
        EndUpdate();
      }
    }

    /// <summary>
    /// Only redraws. The preference values themselves reach the views in SetListPreference.
    /// </summary>
    private void ApplyPreferencesImpl()
    {
      BeginUpdate();
      try
      {
        Fresh();
      }
      finally
      {
        EndUpdate();
      }
    }
#endregion

#region List 固有 メソッド部

    private void PrefEdit_Applying( object sender, EventArgs e )
    {
      // Ignores Applying raised by any editor other than this coordinator's own prefEdit.
      if ( !sender.Equals( prefEdit ) )
      {
        return;
      }

      ListPreferenceEditProxy proxy = prefEdit.Proxy;

      if ( preferenceSuite != null )
      {
        // The edited values are written back into the suite before they are applied to the views,
        // so the suite and the views agree.
        proxy.WriteSetup( preferenceSuite );
      }

      SetListPreference( proxy );
    }

    /// <summary>
    /// Stores the suite first so that DisplayPosition and the size properties read it from now on.
    /// Its values then pass through a fresh proxy into the shared apply path.
    /// </summary>
    public void SetListPreference( IAnalysisPreferenceSuite prefSuite )
    {
      this.preferenceSuite = prefSuite;

      ListPreferenceEditProxy proxy = new ListPreferenceEditProxy();
      proxy.ReadSetup( this.preferenceSuite );
      SetListPreference( proxy );
    }

    /// <summary>
    /// A null proxy leaves everything unchanged and raises no event. Otherwise the cached values
    /// are updated and copied to each view, and PreferenceChanged is raised without redrawing the
    /// list.
    /// </summary>
    public void SetListPreference( ListPreferenceEditProxy proxy )
    {
      if ( proxy == null )
      {
        return;
      }

      this.dataStatusVisible = proxy.DataStatusVisible;
      unitDisplayStyle = proxy.UnitDisplayStyle;
      numberFormat = proxy.NumberFormat;
      foreach ( ChainedListDataView dataView in dataViews )
      {
        dataView.DataStatusVisible = dataStatusVisible;
        dataView.PhysicalUnitVisible = ( unitDisplayStyle
          .Equals( ListDisplayUnitDisplayStyle.Physical ) );
        dataView.NumberFormat = numberFormat;
      }

      OnPreferenceChanged();
    }

    private void PrefEdit_SaveAsDefault( object sender, EventArgs e )
    {
      if ( preferenceSuite != null )
      {
        preferenceSuite.SaveAppliedListPreference();
      }
    }
#endregion

#region 参照の登録

    private void OnPreferenceChanged()
    {
      preferenceChanged( this, EventArgs.Empty );
    }

    private void RegisterDataView( ChainedListDataView obj )
    {
      RegisterDataView( -1, obj );
    }

    /// <summary>
    /// A negative index appends both the display slot and the list entry. ArrayList.Add returns the
    /// new position, so the first view gets ViewIndex 1. Without a display the view's Display stays
    /// null.
    /// </summary>
    private void RegisterDataView( int index, ChainedListDataView obj )
    {
      obj.AnalysisSetup = analysisSetup;
      obj.Display = ( displays != null ) ? ( index < 0 ) ? displays.AppendDisplay() :
        displays.InsertDisplay( index ) : null;
      if ( index < 0 )
      {
        obj.ViewIndex = dataViews.Add( obj ) + 1;
      }
      else
      {
        dataViews.Insert( index, obj );
        // Only the inserted view is numbered here. Later views keep their old numbers until the
        // caller renumbers them.
        obj.ViewIndex = index + 1;
      }
      obj.DataStatusVisible = dataStatusVisible;
      obj.PhysicalUnitVisible = ( unitDisplayStyle
        .Equals( ListDisplayUnitDisplayStyle.Physical ) );
      obj.NumberFormat = numberFormat;
    }

    /// <summary>
    /// DataSetup is assigned after registration, so the view already has its display and focused
    /// setup when its data setup arrives.
    /// </summary>
    private void RegisterDataView( ChainedListDataView obj, IListAnalysisSetup setup )
    {
      RegisterDataView( obj );
      obj.DataSetup = setup;
    }

    /// <summary>
    /// Returns the display slot the view occupied, or -1 when no display is attached. The caller
    /// releases the DataSetup reference.
    /// </summary>
    private int UnregisterDataView( ChainedListDataView obj )
    {
      int index = -1;
      if ( displays != null )
      {
        index = displays.IndexOf( obj.Display );
        displays.RemoveDisplay( obj.Display );
      }

      obj.Display = null;
      obj.AnalysisSetup = null;
      obj.ViewIndex = -1;
      obj.ViewIndexVisible = false;
      dataViews.Remove( obj );
      return index;
    }
#endregion

#region 参照の操作

    /// <summary>
    /// Setups are de-duplicated with Equals through FindDataView. An equal setup returns the
    /// existing view, and only a new view takes an auto reference.
    /// </summary>
    private IListDataView AppendDataViewImpl( IListAnalysisSetup dataSetup )
    {
      Throw.ForNull( dataSetup );

      ChainedListDataView obj = FindDataView( dataSetup );
      if ( obj == null )
      {
        AddAutoRef( dataSetup );
        ChainedListDataView dataView = new ChainedListDataView();
        RegisterDataView( dataView, dataSetup );

        // ビューインデックスの所属表示を表現の一貫性確保のためにすべて更新
        foreach ( ChainedListDataView cObj in dataViews )
        {
          // Index labels are shown only when two or more views are present. Adding a second view
          // turns them on for both views.
          cObj.ViewIndexVisible = ( dataViews.Count >= 2 );
        }

        return dataView;
      }
      else
      {
        return obj;
      }
    }

    /// <summary>
    /// For a view supplied from outside: it is skipped when already held, its data setup is
    /// reloaded, and it is appended at the end.
    /// </summary>
    private void AppendDataViewImpl( IListDataView dataView )
    {
      Throw.ForNull( dataView );

      if ( dataViews.Contains( dataView ) )
      {
        return;
      }

      ChainedListDataView obj = dataView as ChainedListDataView;
      if ( obj != null )
      {
        AddAutoRef( obj.DataSetup );

        obj.ReloadDataSetup();
        RegisterDataView( obj );

        // ビューインデックスの所属表示を表現の一貫性確保のためにすべて更新
        foreach ( ChainedListDataView cObj in dataViews )
        {
          cObj.ViewIndexVisible = ( dataViews.Count >= 2 );
        }
      }
    }

    /// <summary>
    /// Every view is renumbered because insertion shifts later views. For example, inserting D at
    /// position 1 into A, B, C gives A=1, D=2, B=3, C=4.
    /// </summary>
    private void Insert( int index, IListDataView dataView )
    {
      Throw.ForNull( dataView );

      if ( dataViews.Contains( dataView ) )
      {
        return;
      }

      ChainedListDataView obj = dataView as ChainedListDataView;
      if ( obj != null )
      {
        AddAutoRef( obj.DataSetup );

        obj.ReloadDataSetup();
        RegisterDataView( index, obj );

        // ビューインデックスの所属表示を表現の一貫性確保のためにすべて更新
        foreach ( ChainedListDataView cObj in dataViews )
        {
          cObj.ViewIndex = dataViews.IndexOf( cObj ) + 1;
          cObj.ViewIndexVisible = ( dataViews.Count >= 2 );
        }
      }
    }

    /// <summary>
    /// A view not in the list, or one that is not a ChainedListDataView, is ignored. Removal,
    /// renumbering and Refresh run inside BeginUpdate/EndUpdate, so the display repaints once.
    /// </summary>
    private void RemoveDataViewImpl( IListDataView dataView )
    {
      Throw.ForNull( dataView );

      if ( !dataViews.Contains( dataView ) )
      {
        return;
      }

      ChainedListDataView obj = dataView as ChainedListDataView;
      if ( obj != null )
      {
        BeginUpdate();
        try
        {
          UnregisterDataView( obj );
          RemoveAutoRef( obj.DataSetup );

          // ビューインデックスの所属表示を表現の一貫性確保のためにすべて更新
          foreach ( ChainedListDataView cObj in dataViews )
          {
            cObj.ViewIndex = dataViews.IndexOf( cObj ) + 1;
            cObj.ViewIndexVisible = ( dataViews.Count >= 2 );
          }

          Refresh();
        }
        finally
        {
          EndUpdate();
        }
      }
    }

    /// <summary>
    /// Works like RemoveDataViewImpl but returns the old display slot and does not redraw, so
    /// RefreshAnalysisSetupImpl can put the view back at the same slot.
    /// </summary>
    private int Remove( IListDataView dataView )
    {
      Throw.ForNull( dataView );

      int index = -1;
      if ( !dataViews.Contains( dataView ) )
      {
        return index;
      }

      ChainedListDataView obj = dataView as ChainedListDataView;
      if ( obj != null )
      {
        index = UnregisterDataView( obj );
        RemoveAutoRef( obj.DataSetup );

        // ビューインデックスの所属表示を表現の一貫性確保のためにすべて更新
        foreach ( ChainedListDataView cObj in dataViews )
        {
          cObj.ViewIndex = dataViews.IndexOf( cObj ) + 1;
          cObj.ViewIndexVisible = ( dataViews.Count >= 2 );
        }
      }
      return index;
    }

    /// <summary>
    /// Each view is detached and its reference released first. All display slots are then removed
    /// at once and the list is emptied, with no redraw.
    /// </summary>
    private void ClearDataViewImpl()
    {
      foreach ( ChainedListDataView obj in dataViews )
      {
        obj.Display = null;
        obj.AnalysisSetup = null;
        obj.ViewIndex = -1;
        obj.ViewIndexVisible = false;

        RemoveAutoRef( obj.DataSetup );
      }

      // 図示枠も消去
      if ( displays != null )
      {
        displays.RemoveAllDisplays();
      }

      dataViews.Clear();
    }

    /// <summary>
    /// Returns the first view whose data setup equals the argument, or null when none matches or
    /// the list is empty.
    /// </summary>
    private ChainedListDataView FindDataView( IListAnalysisSetup setup )
    {
      ChainedListDataView retVal = null;

      foreach ( ChainedListDataView obj in dataViews )
      {
        if ( ( obj.DataSetup != null ) && obj.DataSetup.Equals( setup ) )
        {
          retVal = obj;
          break;
        }
      }

      return retVal;
    }

    /// <summary>
    /// Unlike Fresh, does nothing without a display and clears it without writing column headers.
    /// </summary>
    private void Refresh()
    {
      if ( displays != null )
      {
        displays.Clear();
        foreach ( ChainedListDataView obj in dataViews )
        {
          obj.WriteCachedData();
        }
      }
    }

    /// <summary>
    /// Returns -1 when nothing is focused, no display is attached or no view holds the focused
    /// setup. Otherwise the display is asked for the selection in the slot of the first matching
    /// view.
    /// </summary>
    private int GetSelectedIndex()
    {
      if ( analysisSetup == null )
      {
        return -1;
      }
      if ( displays == null )
      {
        return -1;
      }

      foreach ( ChainedListDataView obj in dataViews )
      {
        if ( analysisSetup.Equals( obj.DataSetup ) )
        {
          int index = dataViews.IndexOf( obj );
          return displays.GetSelectedIndex( index );
        }
      }

      return -1;
    }

    /// <summary>
    /// Marker positions are floored. For example, 4.7 selects row 4, while -0.5 floors to -1 and is
    /// skipped. Without a view for the focused setup, IndexOf(null) gives -1 and nothing is
    /// selected.
    /// </summary>
    private void ImportMarkerIndexImpl( GraphMarker marker )
    {
      Throw.ForNull( marker );

      if ( analysisSetup == null )
      {
        return;
      }
      if ( analysisSetup.Descriptors.Length == 0 )
      {
        return; // 寸前の Clear で参照されなくなっている可能性
      }
      if ( displays == null )
      {
        return;
      }

      int aIndex = (int)MathCore.Floor( marker.AbsoluteIndex );
      int dataIndex = dataViews.IndexOf( FindDataView( analysisSetup ) );
      if ( ( aIndex >= 0 ) && ( dataIndex >= 0 ) )
      {
        displays.SetSelectedIndex( dataIndex, aIndex );
      }
    }

    /// <summary>
    /// BeginUpdate and EndUpdate are no-ops without a display. Callers pair them in try/finally so
    /// that an exception cannot leave the display suspended.
    /// </summary>
    private void BeginUpdate()
    {
      if ( displays != null )
      {
        displays.BeginUpdate();
      }
    }

    private void EndUpdate()
    {
      if ( displays != null )
      {
        displays.EndUpdate();
      }
    }

    /// <summary>
    /// SelectedIndexChanged is raised for each view that holds the focused setup, is not tracing
    /// and has a selected row (index 0 or more). A tracing view raises nothing.
    /// </summary>
    protected void OnSelectedIndexChanged()
    {
      if ( analysisSetup == null )
      {
        return;
      }
      if ( displays == null )
      {
        return;
      }

      foreach ( ChainedListDataView dataView in dataViews )
      {
        if ( analysisSetup.Equals( dataView.DataSetup ) )
        {
          if ( !dataView.Tracing )
          {
            int index = dataViews.IndexOf( dataView );
            if ( displays.GetSelectedIndex( index ) >= 0 )
            {
              selectedIndexChanged( this, EventArgs.Empty );
            }
          }
        }
      }
    }

    /// <summary>
    /// Handler attached in SetDisplays. It forwards the display's selection change only while a
    /// setup is focused.
    /// </summary>
    private void Display_SelectedIndexChanged( object sender, EventArgs e )
    {
      if ( analysisSetup != null )
      {
        OnSelectedIndexChanged();
      }
    }

    /// <summary>
    /// Builds the text from the display's rows using the given separator. Without a display the
    /// clipboard is left unchanged.
    /// </summary>
    private void CopyXsvToClipboard( string separator )
    {
      if ( displays != null )
      {
        ChainedListDisplay display = displays;

        if ( display != null )
        {
          Clipboard.SetDataObject( display.CreateXsv( separator ) );
        }
      }
    }
#endregion

    /// <summary>
    /// Fills the export parameters from one view's cached rows: column 0 of each row becomes
    /// XValues and the remaining columns become YValues. The parameters object is changed in place
    /// and returned.
    /// </summary>
    public ExcelExportManager.ExcelExportParameters GetListValues( 
      ExcelExportManager.ExcelExportParameters parameters, IListAnalysisSetup setup )
    {
      // A null setup falls back to the focused setup; if that is also null, no list matches.
      if ( setup == null )
      {
        setup = analysisSetup;
      }

      ChainedListDataView data = null;
      // The loop does not break, so when several views match, the last one is used.
      foreach ( ChainedListDataView obj in dataViews )
      {
        if ( setup != null && setup.Equals( obj.DataSetup ) )
        {
          data = obj;
        }
      }

      if ( data == null )
      {
        return parameters;
      }

      double[][] values = data.GetValues();

      // A view without rows yet has nothing to add, as a missing view has not.
      if ( values.Length == 0 )
      {
        return parameters;
      }

      parameters.XValues = new double[values.Length];

      for ( int i = 0; i < values.Length; i++ )
      {
        parameters.XValues[i] = ( values[i] )[0];
      }

      // Rows are taken from values[0], so every row must have the same length. With 3 rows of 4
      // values, XValues gets 3 entries and YValues becomes a 3 by 3 array indexed [column - 1, row].
      parameters.YValues = new double[values[0].Length - 1, values.Length];

      for ( int i = 0; i < values.Length; i++ )
      {
        for ( int j = 1; j < values[i].Length; j++ )
        {
          parameters.YValues[j - 1, i] = ( values[i] )[j];
        }
      }

      // ここから名称設定処理
      int length = parameters.YValues.GetLength( 0 );

      // Names are read from the setup of the chosen view, whose SinkDescriptors line up with its
      // columns: index 0 names X and indexes 1 to length name the Y columns.
      parameters.XName = ( (IDescriptor)setup.SinkDescriptors[0] ).Name;
      parameters.YNames = new string[length];
      for ( int i = 1; i < length + 1; i++ )
      {
        parameters.YNames[i - 1] = ( (IDescriptor)setup.SinkDescriptors[i] ).Name;
      }

      return parameters;
    }

#region 隠蔽デリゲート宣言

    /// <summary>
    /// Each delegate type matches the signature of the Impl method it wraps. Invoke passes
    /// arguments as an object array, so the array's count and order must follow these parameter
    /// lists.
    /// </summary>
    private delegate IListDataView SetupSetMethod(IListAnalysisSetup setup);
    private delegate IListDataView SetupReplaceMethod(IListAnalysisSetup setup, IListDataView dropDataView);
    private delegate void SetupUpdateMethod(IListAnalysisSetup setup, ChainedListDataView dataView);
    private delegate void SetupRemoveMethod(IListDataView dataView, IListAnalysisSetup nextFocused);
    private delegate void SetupFocusMethod(IListAnalysisSetup setup);
    private delegate void SetupRefreshMethod(IListDataView dataView, IListAnalysisSetup setup);
    private delegate int SelectedIndexGetMethod();
    private delegate void MarkerIndexImportMethod(GraphMarker marker);
    #endregion
  }

}

/*
 * Drives a windowed display of analysis results: it owns a tabbed display form, an
 * AnalysisCoordinator that draws the graphs, and the DataReader returned for the current layer.
 * Callers hand over suites through Attach, AnalysisSuite, Update or UpdatePreview, which go into
 * the form's suite collection; the form calls back into AddSuite, RemoveSuite, FocusSuite and
 * ClearSuite, which rebuild the coordinator's layers under setSuiteMutex. Start runs the reader on
 * a background seek thread, and the idling event marks when drawing is done, so WaitForCompletion
 * can block until both the event is set and the thread has ended. Events raised here always have a
 * do-nothing handler attached, so raising them needs no null check.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using Agilent.BELDEREX.GuiModels;
using Agilent.BELDEREX.InterOpModels;
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;
using Agilent.BELDEREX.Nls;
using System.ComponentModel;
using System.Windows.Forms;
using Environment = System.Environment;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Drawing;
using Microsoft.VisualBasic.Devices;

namespace Agilent.BELDEREX.Analysis.Operation
{
	/// <summary>
	/// 解析モジュール内の解析処理に関連した制御ユニットを取り扱うクラスです。
	/// </summary>
	public class DataDisplay : IDataDisplay, IDisplayCommander, IItemizing, IMessaging, IDisposable
	{
		#region フィールド定義

		/// <summary>
		/// 新たな解析データの表示方法
		/// </summary>
		private DataDisplayMode displayMode;

		/// <summary>
		/// 測定値からグラフを表示するための制御ユニット
		/// </summary>
		private AnalysisCoordinator coordinator;

		/// <summary>
		/// 測定値観測ウインドウ
		/// </summary>
		private DataDisplayTabbedForm form;

		/// <summary>
		/// 表示済みの解析データ一覧
		/// </summary>
		private IAnalysisSuiteCollection suites;

		/// <summary>
		/// Window that owns the display form while always-on-top is on; it is detached when that
		/// mode is off and re-attached by the resize handlers.
		/// </summary>
		private System.Windows.Forms.Form ownerForm;

		/// <summary>
		/// 測定値を取得するための制御ユニット
		/// </summary>
		private DataReader reader;

		/// <summary>
		/// グラフ作成タスクのアイドリング状態
		/// </summary>
		private ManualResetEvent idling;

		/// <summary>
		/// グラフの追加操作と削除操作を排他制御するためのハンドル
		/// </summary>
		private Mutex setSuiteMutex;

		/// <summary>
		/// グラフ作成タスク
		/// </summary>
		private Thread seekThread;

		/// <summary>
		/// グラフ作成タスクを排他制御するためのハンドル
		/// </summary>
		private Mutex seekThreadMutex;

		/// <summary>
		/// サンプリングの間隔
		/// </summary>
		private TimeSpan refreshInterval;

		/// <summary>
		/// 設定情報クリア状態
		/// </summary>
		private bool validAxesKeeping;

		/// <summary>
		/// リソース破棄完了状態
		/// </summary>
		private bool disposed;

		/// <summary>
		/// 最前面固定モード
		/// </summary>
		private bool alwaysTopFlag = true;

		/// <summary>
		/// 繰返し表示モード
		/// </summary>
		private bool repeat;

		//プレビュー用の解析設定
		private IPreviewPreferenceSuite previewSuite;
		#endregion

		#region リソース定義

		/// <summary>
		/// Supplies the title and text of the message box shown when drawing times out.
		/// </summary>
		private static readonly ResourceManager resources = new ResourceManager(typeof(DataDisplay));

		#endregion

		#region 定数定義

		/// <summary>
		/// 描画のタイムアウト値
		/// </summary>
		private static readonly TimeSpan dataDisplayTimeout = TimeSpan.FromMinutes( 5.0 );

		/// <summary>
		/// 描画タイムアウト確認の間隔
		/// </summary>
		private static readonly TimeSpan dataDisplayPolling = TimeSpan.FromMilliseconds( 500.0 );

		/// <summary>
		/// 現在設定されているレイヤ表示の最大数を格納する評価値
		/// </summary>
		private static int _maxLayers = -1;

		#endregion

		#region プロパティ定義

		/// <summary>
		/// レイヤ表示の最大数
		/// </summary>
		public static int MaxLayers
		{
			get
			{
				// A negative value means the limit has not been computed yet; once set it is at
				// least 1, so the environment and memory are read only once per process.
				if( _maxLayers < 0 )
				{
					// A number in the variable is clamped to the range 1 to 50, so "0" gives 1 and
					// "80" gives 50; a missing or non-numeric value falls through to the memory
					// check, which overwrites the 0 that the failed parse leaves.
					if( int.TryParse( Environment.GetEnvironmentVariable( "EE_DATADISPLAY_LAYERS_MAX" ), out _maxLayers ) )
					{
						if( _maxLayers < 1 )
							_maxLayers = 1;

						if( _maxLayers > 50 )
							_maxLayers = 50;
					}
					else
					{
						var info = new ComputerInfo();
						// Machines with more than 1 GiB (1073741824 bytes) of physical memory get
						// 50 layers, others 20.
						_maxLayers = ( info.TotalPhysicalMemory > 1024 * 1024 * 1024 ) ? 50 : 20;
					}
				}
				return _maxLayers;
			}
		}

		/// <summary>
		/// 対応する制御ユニットを取得します。
		/// </summary>
		public DataReader Reader
		{
			get { return reader; }
		}

		#endregion

		#region 既定値定義

		/// <summary>
		/// サンプリングの間隔の既定値
		/// </summary>
		public static readonly TimeSpan DefaultRefreshInterval = TimeSpan.FromMilliseconds( 40 );

		#endregion

		#region イベント定義

		// ダミーデリゲート
		private static void Fallback()
		{
		}

		// ダミーイベント
		private static void Fallback( object sender, EventArgs e )
		{
		}

		// ダミーイベント
		private static void Fallback( object sender, AnalysisSuiteEventArgs e )
		{
		}

		/// <summary>
		/// レイヤ表示が完全に終了時に通知されるイベント
		/// </summary>
		private event EventHandler unvisualized;

		/// <summary>
		/// 表示モードの切換通知を告げるイベント
		/// </summary>
		private event EventHandler displayModeChanged;

		/// <summary>
		/// 解析データの更新をリクエストが通知されるイベント
		/// </summary>
		private event AnalysisSuiteEventHandler updateRequested;

		/// <summary>
		/// レイヤの表示の終了時の通知を告げるイベント
		/// </summary>
		private event AnalysisSuiteEventHandler displayLosing;

		/// <summary>
		/// 解析データの削除時に通知されるイベント
		/// </summary>
		private event AnalysisSuiteEventHandler removeRequested;

		/// <summary>
		/// グラフ表示Windowの拡大領域にグラフ折れ線傾き抽出機能が使用された時に通知されるイベント
		/// </summary>
		private event EventHandler onFilterSaveRequested;
		public event EventHandler FilterSaveRequested
		{
			add { this.onFilterSaveRequested += value; }
			remove { this.onFilterSaveRequested -= value; }
		}
		#endregion


		public bool RepeatFlag
		{
			get { return this.repeat; }
			set { this.repeat = value; }
		}

		#region コンストラクタ

		/// <summary>
		/// <see cref="DataDisplay"/>クラスの新しいインスタンスを初期化します。
		/// </summary>
		public DataDisplay()
		{
			// Initial state: Overwrite mode, a set idling event and an unstarted placeholder
			// thread, so Busy reads false and a first WaitForCompletion succeeds at once.
			this.displayMode = DataDisplayMode.Overwrite;

			this.coordinator = new AnalysisCoordinator();
			this.coordinator.SeekFinished += new EventHandler( Coordinator_SeekFinished );
			this.coordinator.Vector.Graph.AllwaysOnTopChanged += new EventHandler( Graph_AllwaysOnTopChanged );
			this.coordinator.Vector.Graph.Canvas.FilterSaveRequested += new EventHandler(Canvas_FilterSaveRequested);
			this.reader = null;
			this.idling = new ManualResetEvent( true );
			this.setSuiteMutex = new Mutex();
			// The placeholder keeps seekThread non-null; it is never started, so IsAlive stays
			// false until StartSeek replaces it.
			this.seekThread = new Thread( new ThreadStart( Fallback ) );
			this.seekThreadMutex = new Mutex();
			this.refreshInterval = DefaultRefreshInterval;
			this.validAxesKeeping = true;
			// Every private event gets a do-nothing handler up front so the On... raisers can
			// invoke the delegate directly.
			this.unvisualized = new EventHandler( Fallback );
			this.displayModeChanged = new EventHandler( Fallback );
			this.updateRequested = new AnalysisSuiteEventHandler( Fallback );
			this.displayLosing = new AnalysisSuiteEventHandler( Fallback );
			this.removeRequested = new AnalysisSuiteEventHandler( Fallback );

			this.SetCurrentForm( new DataDisplayTabbedForm() );
			this.form.Coordinator = this.coordinator;
			this.form.Unvisualized += new EventHandler( Form_Unvisualized );
			this.form.DisplayLayerChanging += new CancelEventHandler( Form_DisplayLayerChanging );
			this.form.Resize += new EventHandler( Form_Resize );
			// The form calls these four methods when its suite collection changes, which is how
			// collection edits reach the coordinator.
			this.form.SetAddSuiteMethod( new SuiteAddMethod( AddSuite ) );
			this.form.SetRemoveSuiteMethod( new SuiteRemoveMethod( RemoveSuite ) );
			this.form.SetFocusSuiteMethod( new SuiteFocusMethod( FocusSuite ) );
			this.form.SetClearSuiteMethod( new SuiteClearMethod( ClearSuite ) );

			// The form itself is the suite collection, so Add, Renew, Remove and Clear on suites
			// go through the form and its callbacks.
			this.suites = this.form;
			ownerForm = null;
			previewSuite = null;
		}

		/// <summary>
		/// <see cref="DataDisplay"/>クラスの新しいインスタンスを初期化します。
		/// </summary>
		/// <param name="suite">初期化時に表示する解析データ一式</param>
		public DataDisplay( IAnalysisSuite suite )
			: this()
		{
			Throw.ForNull( suite );
			// Adding here runs the AddSuite callback with the default Overwrite mode.
			this.suites.Add( suite );
		}
		#endregion

		#region IDisposable メンバ

		/// <summary>
		/// このインスタンスが使用していたすべてのリソースを解放します。
		/// </summary>
		public void Dispose()
		{
			if( !this.disposed )
			{
				// The seek thread is stopped first, while the reader, form and seekThreadMutex it
				// relies on still exist; AbortSeek waits on that mutex, so it must precede closing
				// it.
				AbortSeek();

				if( this.reader != null )
				{
					this.reader.Dispose();
					this.reader = null;
				}

				if( this.coordinator != null )
				{
					coordinator.Vector.Graph.AllwaysOnTopChanged -= new EventHandler( Graph_AllwaysOnTopChanged );
					this.coordinator.Dispose();
					this.coordinator = null;
				}

				// レイヤー表示の終了時にnullを代入
				if( ownerForm != null )
				{
					// Undoes the handler added by the OwnerForm setter so the owner no longer
					// calls into this disposed instance.
					ownerForm.Resize -= ownerForm_Resize;
					ownerForm = null;
				}

				if( this.form != null )
				{
					this.form.Dispose();
					this.form = null;

				}

				if( this.setSuiteMutex != null )
				{
					setSuiteMutex.Close();
					setSuiteMutex = null;
				}

				if( this.idling != null )
				{
					idling.Close();
					idling = null;
				}

				// After this point Busy and any method that uses the mutexes can no longer be
				// called on this instance.
				this.seekThread = null;
				if( this.seekThreadMutex != null )
				{
					this.seekThreadMutex.Close();
					this.seekThreadMutex = null;
				}

				this.previewSuite = null;
				this.disposed = true;
			}
		}
		#endregion

		#region IDataDisplay メンバ

		/// <summary>
		/// 新たな解析データの表示方法を取得または設定します。
		/// </summary>
		public DataDisplayMode DisplayMode
		{
			get { return this.displayMode; }

			set
			{
				// With a form present the mode switch is handed to the form and the field is not
				// written here; only without a form is the value stored and DisplayModeChanged
				// raised directly.
				if( this.form != null )
					this.form.ToggleDisplayMode( value );
				else
				{
					this.displayMode = value;
					OnDisplayModeChanged();
				}
			}
		}

		#endregion

		#region IDisplayCommander メンバ

		/// <summary>
		/// 新たな解析データの表示方法を取得または設定します。
		/// </summary>
		/// <param name="value"></param>
		bool IDisplayCommander.SetDisplayMode( DataDisplayMode value )
		{
			this.displayMode = value;
			OnDisplayModeChanged();
			// Reports whether the mode still equals the requested value after the
			// DisplayModeChanged handlers have run.
			return this.displayMode.Equals( value );
		}

		/// <summary>
		/// 表示する解析データが更新されたことを外部から指示します。
		/// </summary>
		void IDisplayCommander.UpdateTestResult()
		{
			if( this.coordinator != null && this.coordinator.Analysis != null )
				OnUpdateRequested( this.coordinator.Analysis );
		}

		/// <summary>
		/// 表示している解析データを外部から削除します。
		/// </summary>
		void IDisplayCommander.RemoveTestResult()
		{
			// The current suite is removed only when no RemoveRequested handler set Cancel.
			if( this.coordinator != null && this.coordinator.Analysis != null && OnRemoveRequested( this.coordinator.Analysis ) )
				suites.Remove( this.coordinator.Analysis );
		}

		/// <summary>
		/// 最新のレイヤーを閉じます。
		/// </summary>
		void IDisplayCommander.CloseDisplay()
		{
			if( this.coordinator != null && this.coordinator.Analysis != null )
			{
				OnDisplayLosing( this.coordinator.Analysis );
				suites.Remove( this.coordinator.Analysis );
			}
		}

		void IDisplayCommander.CloseAllDisplay()
		{
			if( this.coordinator != null && this.coordinator.Analysis != null )
			{
				OnDisplayLosing( this.coordinator.Analysis );
			}
			// The collection is cleared even when no suite is current; DisplayLosing is raised
			// only for a current one.
			suites.Clear();
		}

		void IDisplayCommander.OpenPreviewMode()
		{
			// Runs only after SetPreviewPreference has supplied settings; the temporary preview
			// form copies the main form's state and is disposed once the coordinator is done with
			// it.
			if( this.coordinator != null && previewSuite != null )
			{
				var form = new DataDisplayPreviewForm();
				form.Imitate( this.form );

				coordinator.ProcessPreviewMode( previewSuite, form );

				form.Dispose();
			}
		}
		#endregion

		#region IDataDisplay メンバ

		/// <summary>
		/// レイヤ表示に利用するシーケンス定義を取得または設定します。
		/// </summary>
		public IAnalysisSuite AnalysisSuite
		{
			get
			{
				if( coordinator == null )
					return null;

				return coordinator.Analysis;
			}
			set
			{
				SetAnalysisSuite( value );
			}
		}

		/// <summary>
		/// 解析データの表示方法を考慮して、指定した解析データをデータディスプレイに表示する。
		/// </summary>
		/// <param name="suite">追加の解析データ</param>
		public void Attach( IAnalysisSuite suite )
		{
			// Three cases: a suite not yet shown is added after DisplayLosing for the current one;
			// a shown but non-current suite is brought to the front through the form; a suite that
			// is already current only passes through the final check.
			if( coordinator != null && suite != null )
			{
				if( !suites.Contains( suite ) )
				{
					if( coordinator.Analysis != null )
						OnDisplayLosing( coordinator.Analysis );

					SetAnalysisSuite( suite );
				}
				else if( !suite.Equals( coordinator.Analysis ) )
				{
					if( coordinator.Analysis != null )
						OnDisplayLosing( coordinator.Analysis );

					form.FocusSuite( suite );
				}

				// Covers the case where the suite is in the collection but the coordinator has no
				// current analysis, for example after a focus that did not set one.
				if( coordinator.Analysis == null )
					SetAnalysisSuite( suite );
			}
		}

		/// <summary>
		/// フォームの解析データを設定します。
		/// </summary>
		/// <param name="value">フォームに表示する解析データ</param>
		private void SetAnalysisSuite( IAnalysisSuite value )
		{
			// Begin/EndSetSuite bracket the collection change and the end call always runs, even
			// when Add or Renew throws.
			form.BeginSetSuite();

			try
			{
				if( value != null )
				{
					// The current front suite is passed along as lastSuite so the new suite can
					// take over its axis setup in AddSuite.
					IAnalysisSuite lastSuite = ( coordinator != null ) ? coordinator.Analysis : null;

					using( new AutoRef( lastSuite ) )
					{
						// Append adds a layer beside the current one; Overwrite (and any other
						// mode) renews, replacing the current layer.
						if( this.displayMode.Equals( DataDisplayMode.Append ) )
							this.suites.Add( value, lastSuite );
						else
							this.suites.Renew( value, lastSuite );
					}
				}
				else if( this.displayMode.Equals( DataDisplayMode.Overwrite ) )
					this.suites.Clear();
			}
			finally
			{
				form.EndSetSuite();
			}
		}

		/// <summary>
		/// レイヤーの表示設定を更新します
		/// </summary>
		/// <param name="value">解析プリファレンス</param>
		/// <param name="isDataDisplayDefault">レイアウトを既定値に戻す場合true</param>
		public void RefreshLayout( IAnalysisPreferenceSuite value, bool isDataDisplayDefault )
		{
			if ( coordinator != null )
			{
				// value and its ListPreference are dereferenced, so they must not be null while a
				// coordinator exists.
				coordinator.Vector.Graph.SetDefaultPreference( value ); // グラフの表示幅
				coordinator.Vector.List.SetListPreference( value );		// 設定リストの表示幅
				coordinator.UI.RefreshListLayout( value.ListPreference.DisplayPosition, value.ListPreference.DisplaySizeAtBottom, value.ListPreference.DisplaySizeAtRight );

				// The defaults for pane position, window size, tool strips and parameter panel are
				// restored only on request and only while the form exists.
				if ( isDataDisplayDefault && this.form != null )
				{
					this.form.ResetLayoutPaneToDefault(); // プロットペインの挿入位置
					this.form.ResetFormSizeToDefault();   // ウィンドウのサイズを初期値に設定
					this.form.ResetMenuToolStripsLocationToDefault(); // メニューストリップの位置も

					coordinator.UI.ResetParameterPanelSizeToDefault(); // 設定ペインも
				}
			}
		}

		/// <summary>
		/// グラフのデフォルト表示方法を設定します。
		/// </summary>
		/// <param name="value">解析プリファレンス</param>
		public void SetDefaultPreference( IAnalysisPreferenceSuite value )
		{
			if( coordinator != null )
			{
				coordinator.Vector.Graph.SetDefaultPreference( value );
				// Same as RefreshLayout without the list-width setting and without any layout
				// reset.
				coordinator.UI.RefreshListLayout( value.ListPreference.DisplayPosition, value.ListPreference.DisplaySizeAtBottom, value.ListPreference.DisplaySizeAtRight );
			}
		}

		/// <summary>
		/// プレビュー時の解析設定を設定します。
		/// </summary>
		/// <param name="value">プレビュー時の解析設定</param>
		public void SetPreviewPreference( IPreviewPreferenceSuite value )
		{
			previewSuite = value;
		}

		/// <summary>
		/// グラフ表示情報ウィンドウのグラフ描画エリアの移動により処理を追加するコントロールを指定可能とします。
		/// </summary>
		/// <param name="value">処理分岐のコントロール</param>
		public void SetWindowLayouter( IWindowLayouter value )
		{
			// Ignored after Dispose, when the form is gone.
			if( form != null )
				form.Dispatcher.SetWindowLayouter( value );
		}

		/// <summary>
		/// 解析データの表示用ウィンドウを取得します。
		/// </summary>
		public Form Form
		{
			get { return this.form; }
		}

		/// <summary>
		/// 解析データの表示用ウィンドウのFormに対するオーナーフォームを指定または取得します。
		/// </summary>
		public Form OwnerForm
		{
			get { return ownerForm; }
			set
			{
				// A null value is ignored, so the owner cannot be cleared through this setter;
				// ResetOwnerForm does that.
				if( value != null )
				{
					ownerForm = value;
					ownerForm.Resize += new EventHandler( ownerForm_Resize );
					this.Form.Owner = ownerForm;
				}
			}
		}

		//① オーナーフォームが元に戻ったら表示用ウィンドウも元に戻す
		//② オーナーフォームが最小化したら表示用ウィンドウも最小化する
		private void ownerForm_Resize( object sender, EventArgs e )
		{
			// オーナーがnullの場合　元に戻す
			if( this.Form.Owner == null )
			{
				// Mirrors the owner's state only while the display window is detached
				// (always-on-top off): restore shows it in the taskbar again, minimize hides it
				// from the taskbar. A maximized owner changes nothing.
				switch( ownerForm.WindowState )
				{
					case FormWindowState.Normal:
						// 元に戻す 
						Form.ShowInTaskbar = true;
						Form.WindowState = FormWindowState.Normal;
						break;

					// 最小化
					case FormWindowState.Minimized:
						Form.WindowState = FormWindowState.Minimized;
						Form.ShowInTaskbar = false;
						break;
				}
			}
		}

		/// <summary>
		/// 常に最前面に表示するかの値が変わった時の処理
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Graph_AllwaysOnTopChanged( object sender, EventArgs e )
		{
			if( coordinator != null )
				changeAllwaysOnTop();
		}

		/// <summary>
		/// グラフウィンドウの最前面固定設定に従って、表示用ウィンドウの親を設定または削除します。
		/// </summary>
		private void changeAllwaysOnTop()
		{
			// When always-on-top is on, the owner is re-attached unless the display is minimized,
			// since attaching then would tie it to the owner's state; the flag is still recorded
			// so Form_Resize can attach later.
			if( this.coordinator.Vector.Graph.AllwaysOnTop )
			{
				if( this.Form.WindowState != FormWindowState.Minimized )
					SetOwnerForm();
				this.alwaysTopFlag = true;
			}
			else
			{
				ResetOwnerForm();
				this.alwaysTopFlag = false;
			}
		}

		private void Canvas_FilterSaveRequested( object sender, EventArgs e )
		{
			// Forwards the canvas request with the canvas as sender; unlike the other events this
			// one has no default handler, hence the null check.
			if (this.onFilterSaveRequested != null)
			{
				onFilterSaveRequested( sender, e );
			}
		}

		/// <summary>
		/// 表示用ウィンドウの親をオーナーフォームに戻します。
		/// </summary>
		public void SetOwnerForm()
		{
			// Sets the owner even when ownerForm is null, which detaches the window.
			this.Form.Owner = ownerForm;
		}

		/// <summary>
		/// 表示用ウィンドウの親を削除します。
		/// </summary>
		public void ResetOwnerForm()
		{
			this.Form.Owner = null;
		}

		/// <summary>
		/// 常に最前面固定モードかどうか取得します。
		/// </summary>
		public bool AlwaysTopFlag
		{
			get { return alwaysTopFlag; }
		}



		/// <summary>
		/// レイヤ表示に利用する解析データのコレクションを取得します。
		/// </summary>
		public IAnalysisSuiteCollection Suites
		{
			get { return this.suites; }
		}

		/// <summary>
		/// 解析データを表示する AnalysisCoordinatorを取得します。
		/// </summary>
		public AnalysisCoordinator Coordinator
		{
			get { return this.coordinator; }
		}

		/// <summary>
		/// 印刷を受け持つプロパティを取得します。
		/// </summary>
		public DataDisplayPrintCoordinator Printing
		{
			get
			{
				if( this.form == null )
					return null;

				return this.form.Printing;
			}
		}

		/// <summary>
		/// レイヤの解析データの表示を許可または禁止するかどうかを指定します。
		/// </summary>
		public bool Visible
		{
			get
			{
				if( this.form == null )
					return false;

				return this.form.Visible;
			}
			set
			{
				if( this.form != null )
					this.form.Visible = value;
			}
		}

		/// <summary>
		/// 透過表示を許可するかどうか指定します。
		/// </summary>
		public bool Transparent
		{
			get
			{
				if( this.form == null )
					return false;

				return this.form.Transparent;
			}
			set
			{
				if( this.form != null )
					this.form.Transparent = value;
			}
		}

		/// <summary>
		/// データの取得と解析情報の作成およびフォームの生成を開始します。
		/// </summary>
		public void Start()
		{
			// Holding setSuiteMutex keeps Start from running while a layer is being added,
			// removed, focused or cleared.
			this.setSuiteMutex.WaitOne();

			try
			{
				// An InvalidOperationException from StartSeek, when a seek is still running, is
				// not caught and reaches the caller.
				this.StartSeek();
			}
			catch( ThreadStateException )
			{
			}
			finally
			{
				this.setSuiteMutex.ReleaseMutex();
			}
		}

		/// <summary>
		/// データ取得および解析情報の作成処理を開始します
		/// </summary>
		private void StartSeek()
		{
			this.seekThreadMutex.WaitOne();

			try
			{
				// Only one seek thread may run; callers must wait for or abort the previous one
				// first.
				if( this.seekThread.IsAlive )
					throw new InvalidOperationException();

				// Without a reader nothing starts and idling is left as it is.
				if( this.reader != null )
				{
					// A positive SuppressDuplicateReaderCalls leaves the reader's call state
					// unchanged, so a recall state can be played later by Replay.
					if( coordinator.SuppressDuplicateReaderCalls <= 0 )
						this.reader.CallState = DataReader.ReaderCallState.OnMeasurement;

					this.seekThread = new Thread( new ThreadStart( this.reader.Start ) );
					// Idling is cleared before the thread starts so a waiter cannot see the
					// display as idle between the start and the reader's first work;
					// Coordinator_SeekFinished sets it again.
					this.idling.Reset();
					this.reader.Preprocess();
					this.seekThread.Start();
				}
			}
			finally
			{
				this.seekThreadMutex.ReleaseMutex();
			}
		}

		/// <summary>
		/// <see cref="DataDisplay"/>クラスで処理中のタスクを中止します。
		/// </summary>
		public void Abort()
		{
			AbortSeek();
		}

		/// <summary>
		/// 解析処理を中止します。
		/// </summary>
		private void AbortSeek()
		{
			// Shares seekThreadMutex with StartSeek and WaitForCompletion, so the thread cannot be
			// replaced while it is being stopped.
			this.seekThreadMutex.WaitOne();

			try
			{
				// Without a reader there is nothing to stop and the thread is not joined.
				if( this.reader != null )
				{
					this.reader.Abort();
					// Join waits for the reader thread to stop; on the initial placeholder thread
					// that was never started, Join throws ThreadStateException, which is
					// swallowed. The reader's last steps run on the window's thread (Invoke), so
					// that thread handles its messages while it waits, as a .NET STA wait does
					// (Mono's Join does not).
					if( this.form != null && !this.form.InvokeRequired )
					{
						while( !this.seekThread.Join( 10 ) )
							Application.DoEvents();
					}
					else
						this.seekThread.Join();
				}
			}
			catch( ThreadStateException )
			{
			}
			finally
			{
				this.seekThreadMutex.ReleaseMutex();
			}
		}

		/// <summary>
		/// 描画の完了を待ちに入ります
		/// </summary>
		/// <returns>最後まで描画完了した時 true</returns>
		public bool WaitForCompletion()
		{
			// The wait cursor is shown for the whole wait and restored even when the timeout
			// message is shown.
			Cursor originalCursor = Cursor.Current;
			Cursor.Current = Cursors.WaitCursor;
			try
			{
				DateTime baseTimePoint = DateTime.Now;

				// ここで描画のタイムアウト処理を行う
				while( DateTime.Now - baseTimePoint < dataDisplayTimeout )
				{
					if( WaitForCompletion( dataDisplayPolling ) )
						return true;

					Application.DoEvents();
				}

				// 指示通知
				string instruction = resources.GetString( "InstructionForHandlingDataDisplayTimeout" );	// タイムアウトの場合の対処
				string message = resources.GetString( "ConfirmationForHandlingDataDisplayTimeout" );		// ユーザーへの確認
				MessageBox.Show( message, instruction, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1 );
				return false;
			}
			finally
			{
				Cursor.Current = originalCursor;
			}
		}


		/// <summary>
		/// 指定された解析データで表示しているものを入れ替えます。
		/// </summary>
		/// <param name="suites">解析データ</param>
		public void Update( IAnalysisSuite[] suites )
		{
			Cursor originalCursor = Cursor.Current;
			Cursor.Current = Cursors.WaitCursor;

			// User interaction with the graph is turned off for the whole update and turned back
			// on in finally, even when nothing is shown.
			this.coordinator.Vector.DisableInteractive();

			try
			{
				if( WaitForCompletion() )
				{
					// レイヤー表示上限設定
					int count = ( suites.Length < MaxLayers ) ? suites.Length : MaxLayers;

					// Walking backwards makes suites[0] the last one set, so it ends up as the
					// front layer; with 3 suites the order is 2, 1, 0. Null entries are skipped.
					for( int index = count - 1; index >= 0; --index )
					{
						if( suites[index] != null )
						{
							if( this.AnalysisSuite != null )
								OnDisplayLosing( AnalysisSuite );

							// Each assignment goes through SetAnalysisSuite, so the display mode
							// decides whether the layer is added or replaces the current one.
							this.AnalysisSuite = suites[index];
							coordinator.Vector.Graph.CurrentAnalysisSuite = suites[index];

						}
					}

					this.Form.Show();

					// In repeat mode the window is shown but not activated, so it does not take
					// focus on each pass.
					if( !repeat )
						this.Form.Activate();

					Application.DoEvents();
				}
			}
			finally
			{
				Cursor.Current = originalCursor;
				this.coordinator.Vector.EnableInteractive();
			}
		}

		/// <summary>
		/// プレビューを実施します。
		/// </summary>
		/// <param name="suites">解析データ</param>
		public void UpdatePreview( IAnalysisSuite[] suites )
		{
			Cursor originalCursor = Cursor.Current;
			Cursor.Current = Cursors.WaitCursor;

			try
			{
				if( WaitForCompletion() )
				{
					// 画面外へ表示位置をずらす
					Screen[] screen = Screen.AllScreens;
					int height = 0;

					for( int i = 0; i < screen.Length; i++ )
					{
						height += screen[i].Bounds.Height;
					}
					this.Form.Location = new Point( 0, height );



					// レイヤー表示上限設定
					int count = ( suites.Length < MaxLayers ) ? suites.Length : MaxLayers;

					// Same layer walk as Update, but the graph's current suite is not set and
					// interaction is not turned off.
					for( int index = count - 1; index >= 0; --index )
					{
						if( suites[index] != null )
						{
							if( this.AnalysisSuite != null )
								OnDisplayLosing( AnalysisSuite );

							this.AnalysisSuite = suites[index];
						}
					}

					this.Form.Show();
					Application.DoEvents();
				}
			}
			finally
			{
				Cursor.Current = originalCursor;
			}
		}

		/// <summary>
		/// データ表示処理が忙しい場合に <c>true</c>を返します
		/// </summary>
		public bool Busy
		{
			// True only while a started seek thread is running; the unstarted placeholder reads
			// false.
			get { return this.seekThread.IsAlive; }
		}

		/// <summary>
		/// サンプリングの間隔を取得または設定します。
		/// </summary>
		public TimeSpan RefreshInterval
		{
			get { return this.refreshInterval; }
			set
			{
				// The interval can only change between seeks; while a seek runs an
				// InvalidOperationException is thrown.
				if( !Busy )
				{
					// Values above one second are capped: 2500 ms becomes 1 s, while the 40 ms
					// default is kept.
					if( value.TotalMilliseconds <= 1000.0 )
						this.refreshInterval = value;
					else
						this.refreshInterval = TimeSpan.FromSeconds( 1.0 );

					// The current reader gets the new value at once; later readers get it from
					// OverwriteAnalysisSuite or AppendAnalysisSuite.
					if( this.reader != null )
						this.reader.RefreshInterval = this.refreshInterval;
				}
				else
					throw new InvalidOperationException();
			}
		}
		#endregion

		#region メインフォーム関連

		/// <summary>
		/// フォームのオブジェクトを設定します。
		/// </summary>
		/// <param name="value">フォームのオブジェクト</param>
		private void SetCurrentForm( DataDisplayTabbedForm value )
		{
			Throw.ForNull( value );

			// The previous form's dispatcher is detached so that form no longer sends display
			// commands to this instance.
			if( this.form != null )
				this.form.Dispatcher.SetDisplayCommander( null );

			this.form = value;
			this.form.Dispatcher.SetDisplayCommander( this );
		}

		#endregion

		#region IItemizing メンバ

		/// <summary>
		/// 測定値取得ユニットを設定します。
		/// </summary>
		/// <param name="value">測定値取得ユニット</param>
		public void SetItemizer( IItemizer value )
		{
			Throw.ForNull( value );
			if( this.coordinator != null )
				this.coordinator.SetItemizer( value );
		}

		#endregion

		#region アプリケーションメッセージング関連

		/// <summary>
		/// アプリケーション全体でのメッセージ伝搬を扱うユニットを継承します。
		/// </summary>
		/// <param name="value">メッセージング情報</param>
		public void SetMessenger( IMessenger value )
		{
			Throw.ForNull( value );

			if( this.coordinator != null )
				this.coordinator.SetMessenger( value );

			// The messenger goes to both the coordinator and the form so both report through the
			// same channel.
			if( this.form != null )
				this.form.SetMessenger( value );
		}

		#endregion

		#region 軸設定

		/// <summary>
		/// 前回解析データの軸設定保存を無効にします。
		/// </summary>
		public void ResetAxesInheritance()
		{
			// Takes effect only once: the next AddSuite passes the inverted flag to
			// InheritAxesSetup and then sets it back to true.
			validAxesKeeping = false;
		}

		#endregion

		/// <summary>
		/// 設定に則して軸表示等を修正します。
		/// </summary>
		public void Refresh()
		{
			if( this.coordinator != null )
				this.coordinator.RefreshAnalysisSuite();
		}

		#region フォームのイベント処理

		/// <summary>
		/// 表示するレイヤの追加の通知を受け取ります。
		/// </summary>
		/// <param name="suite">新たに表示する解析データ</param>
		/// <param name="dropSuite">前回までに表示していた解析データ</param>
		/// <param name="lastSuite">最新のレイヤの解析データ</param>
		private DataReader AddSuite( IAnalysisSuite suite, IAnalysisSuite dropSuite, IAnalysisSuite lastSuite )
		{
			Throw.ForNull( suite );

			// A running seek is stopped before taking setSuiteMutex, because AbortSeek waits for
			// the thread while Start may hold that mutex.
			if( this.Busy )
			{
				AbortSeek();
			}

			setSuiteMutex.WaitOne();
			// Idling stays cleared while layers are rebuilt and is set in finally, so
			// WaitForCompletion treats this work as drawing in progress.
			idling.Reset();
			Cursor originalCursor = Cursor.Current;
			Cursor.Current = Cursors.WaitCursor;

			try
			{
				if( this.coordinator != null )
				{
					IGraphAnalysisSetup suiteGraph = suite.Setup.Vector.Graph;
					// Annotations and pointers are preserved before the axis setup is taken over
					// from lastSuite.
					suiteGraph.Annotations.Preserve();
					suiteGraph.Pointers.Preserve();
					// Passing !validAxesKeeping tells the suite whether to drop the previous axes;
					// the flag is then restored so only one add is affected.
					suite.InheritAxesSetup( lastSuite, !validAxesKeeping );
					validAxesKeeping = true;

					DataReader reader = null;

					bool xRuntimeAutoScale = suiteGraph.XAxis.RunTimeAutoScale;
					bool[] yRuntimeAutoScale = new bool[suiteGraph.YAxes.Count];
					bool yNeedsAutoScale = false;

					// yNeedsAutoScale becomes true if any Y axis has run-time auto scale on; it is
					// not used further here.
					for( int i = 0; i < yRuntimeAutoScale.Length; ++i )
					{
						yRuntimeAutoScale[i] = suiteGraph.YAxes[i].RunTimeAutoScale;
						yNeedsAutoScale |= yRuntimeAutoScale[i];
					}

					// The suite's run-time auto-scale settings are applied when the window is
					// hidden or the setup name differs from the previous layer; for the same setup
					// on a visible window the current settings stay.
					if( !this.Visible || ( lastSuite != null && suite.Setup.Name != lastSuite.Setup.Name ) )
					{
						coordinator.SetRuntimeAutoScaleEnablement( xRuntimeAutoScale, yRuntimeAutoScale );
						form.SetRunTimeAutoScaleState( xRuntimeAutoScale, yRuntimeAutoScale );
					}

					switch( this.displayMode )
					{
						// Any other mode leaves reader null, which still replaces the stored reader.
						case DataDisplayMode.Overwrite:
							reader = OverwriteAnalysisSuite( suite );
							break;

						case DataDisplayMode.Append:
							reader = AppendAnalysisSuite( suite, dropSuite );
							break;
					}

					// The returned reader also becomes the one that Start, RefreshInterval, Replay
					// and Dispose work on; the finally block still runs after this return.
					return this.reader = reader;
				}
			}
			finally
			{
				Cursor.Current = originalCursor;
				setSuiteMutex.ReleaseMutex();
				this.idling.Set();
			}
			// Reached only when the coordinator is gone, after Dispose.
			return null;
		}


		/// <summary>
		/// 最前面のレイヤに解析データを表示します。
		/// </summary>
		/// <param name="suite">解析データ</param>
		private DataReader OverwriteAnalysisSuite( IAnalysisSuite suite )
		{
			Throw.ForNull( suite );

			if( this.coordinator != null )
			{
				DataReader reader = coordinator.OverwriteAnalysisSuite( suite );
				// The always-on-top setting is applied again after each new layer so the owner
				// link matches the graph's setting.
				changeAllwaysOnTop();
				reader.RefreshInterval = refreshInterval;
				coordinator.Vector.Graph.Redraw();
				return reader;
			}
			return null;
		}

		/// <summary>
		/// 最前面に解析データを表示しているレイヤに対して、解析データを追加または置き換えて表示します。
		/// </summary>
		/// <param name="suite">解析データ</param>
		/// <param name="dropSuite">置き換えられる解析データ</param>
		private DataReader AppendAnalysisSuite( IAnalysisSuite suite, IAnalysisSuite dropSuite )
		{
			Throw.ForNull( suite );

			if( this.coordinator != null )
			{
				// Renders are reset before each append or replace so the next Redraw builds them
				// again.
				this.coordinator.Vector.Graph.InitializeRenders();

				DataReader result;
				// Without a suite to drop the new one is added as an extra layer; otherwise it
				// takes the place of dropSuite.
				if( dropSuite == null )
				{
					result = coordinator.AppendAnalysisSuite( suite );
					changeAllwaysOnTop();
				}
				else
				{
					result = coordinator.ReplaceAnalysisSuite( suite, dropSuite );
					changeAllwaysOnTop();
				}

				result.RefreshInterval = this.refreshInterval;
				this.coordinator.Vector.Graph.Redraw();
				return result;
			}
			return null;

		}

		/// <summary>
		/// 指定された解析データを削除します。
		/// </summary>
		/// <param name="suite">解析データ</param>
		/// <param name="nextFocused">次に解析データを表示するレイヤ</param>
		private void RemoveSuite( IAnalysisSuite suite, IAnalysisSuite nextFocused )
		{
			Throw.ForNull( suite );

			// Removal is ignored while a seek runs; unlike AddSuite, nothing is aborted.
			if( this.Busy )
				return;

			setSuiteMutex.WaitOne();
			idling.Reset();
			Cursor originalCursor = Cursor.Current;
			Cursor.Current = Cursors.WaitCursor;

			try
			{
				if( this.coordinator != null )
				{
					this.coordinator.RemoveAnalysisSuite( suite, nextFocused );
					this.coordinator.Vector.Graph.Redraw();

					// No next layer means none is left, so the window is re-attached to its owner,
					// the owner is brought forward and the display window activated.
					if( nextFocused == null )
					{
						SetOwnerForm();
						if( ownerForm != null )
							ownerForm.BringToFront();
						this.Form.Activate();
					}
				}
			}
			finally
			{
				Cursor.Current = originalCursor;
				setSuiteMutex.ReleaseMutex();
				idling.Set();
			}
		}

		/// <summary>
		/// すべての解析データを削除します。
		/// </summary>
		private void ClearSuite()
		{
			// Ignored while a seek runs, like RemoveSuite.
			if( this.Busy )
				return;

			setSuiteMutex.WaitOne();
			idling.Reset();
			Cursor originalCursor = Cursor.Current;
			Cursor.Current = Cursors.WaitCursor;

			try
			{
				if( this.coordinator != null )
				{
					this.coordinator.ClearAnalysisSuite();
					this.coordinator.Vector.Graph.Redraw();

					// With every layer gone the window always returns to its owner, whatever the
					// always-on-top setting.
					SetOwnerForm();
					if( ownerForm != null )
						ownerForm.BringToFront();
					this.Form.Activate();
				}
			}
			finally
			{
				Cursor.Current = originalCursor;
				setSuiteMutex.ReleaseMutex();
				idling.Set();
			}
		}

		/// <summary>
		/// 指定された解析データを最前面のレイヤに表示します。
		/// </summary>
		/// <param name="suite">解析データ</param>
		private void FocusSuite( IAnalysisSuite suite )
		{
			Throw.ForNull( suite );

			// Focus changes are ignored while a seek runs.
			if( this.Busy )
				return;

			setSuiteMutex.WaitOne();
			idling.Reset();
			Cursor originalCursor = Cursor.Current;
			Cursor.Current = Cursors.WaitCursor;

			try
			{
				if( this.coordinator != null )
				{
					this.coordinator.FocusAnalysisSuite( suite );
					// The graph's text, current setup and owner link are updated for the newly
					// focused suite before it is redrawn.
					this.coordinator.Vector.Graph.UpdateVar2Text( suite );
					this.coordinator.Vector.Graph.SetCurrentSetup( suite );
					this.changeAllwaysOnTop();
					this.coordinator.Vector.Graph.Redraw();
				}
			}
			finally
			{
				Cursor.Current = originalCursor;
				setSuiteMutex.ReleaseMutex();
				this.idling.Set();
			}
		}
		#endregion

		/// <summary>
		/// グラフ作成タスクの完了を指定の時間待機します。
		/// </summary>
		/// <param name="timeout">待ち時間</param>
		/// <returns>結果</returns>
		private bool WaitForCompletion( TimeSpan timeout )
		{
			DateTime baseTimePoint = DateTime.Now;

			// アイドリング状態の確認
			bool completed = idling.WaitOne( timeout, false );

			if( !completed )
				return false;

			// Example: with 500 ms and idling set after 320 ms, the join may take up to 180 ms; a
			// negative remainder becomes zero, which only tests the thread once.
			timeout -= DateTime.Now - baseTimePoint;

			this.seekThreadMutex.WaitOne();

			try
			{
				if( this.seekThread.IsAlive )
					this.seekThread.Join( timeout < TimeSpan.Zero ? TimeSpan.Zero : timeout );

				// True only when the seek thread has ended; idling alone is not enough.
				return !this.seekThread.IsAlive;
			}
			finally
			{
				this.seekThreadMutex.ReleaseMutex();
			}
		}
		#region 付随イベント
		/// <summary>
		/// <see cref="DataDisplayTabbedForm"/>オブジェクトのレイヤーが完全に見えなくなった時に発生します。
		/// </summary>
		private void Form_Unvisualized( object sender, EventArgs e )
		{
			// The current layer gets DisplayLosing before Unvisualized is raised for the whole
			// display.
			if( this.coordinator != null && this.coordinator.Analysis != null )
			{
				OnDisplayLosing( this.coordinator.Analysis );
			}

			OnUnvisualized();
		}

		/// <summary>
		/// <see cref="DataDisplayTabbedForm"/>オブジェクトのレイヤが変更された時に発生します。
		/// </summary>
		private void Form_DisplayLayerChanging( object sender, CancelEventArgs e )
		{

			// The layer change is never cancelled here; only DisplayLosing is raised for the layer
			// being left.
			if( this.coordinator != null && this.coordinator.Analysis != null )
				OnDisplayLosing( this.coordinator.Analysis );
		}

		/// <summary>
		/// フォームのリサイズ時にフォームのオーナ―の調整が必要か検証し、必要であれば調整を行います。
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Form_Resize( object sender, EventArgs e )
		{
			// Acts only while the window is detached from an owner that exists, meaning
			// always-on-top is off or was switched off during minimizing.
			if( Form.Owner == null && ownerForm != null )
			{
				// ここで、自分自身を最小化もしくは最小化状態から戻すを行う
				switch( this.Form.WindowState )
				{
					// 元のサイズ
					case FormWindowState.Normal:

						// On restore the owner is re-attached only if always-on-top is still on.
						if( this.Form.Owner == null && ownerForm != null && this.alwaysTopFlag )
							SetOwnerForm();

						break;

					// 最小化
					case FormWindowState.Minimized:

						// When both windows are minimized, the taskbar setting is set on and then
						// off, ending hidden from the taskbar.
						if( ownerForm.WindowState == FormWindowState.Minimized )
						{
							this.Form.ShowInTaskbar = true;      //タスクバを表示
							this.Form.ShowInTaskbar = false;     //タスクバを非表示
						}
						break;
				}
			}
		}
		#endregion

		#region 付随処理

		/// <summary>
		/// 描画完了を受け持つメソッド
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Coordinator_SeekFinished( object sender, EventArgs e )
		{
			// Only the coordinator this instance owns may mark drawing as finished.
			if( sender.Equals( this.coordinator ) )
				this.idling.Set();
		}
		#endregion

		#region イベント付随

		/// <summary>
		/// レイヤ表示が完全に終了時を通知するイベントを定義します。
		/// </summary>
		public event EventHandler Unvisualized
		{
			add { this.unvisualized += value; }
			remove { this.unvisualized -= value; }
		}

		/// <summary>
		/// <see cref="Unvisualized"/>イベントを発生させます。
		/// </summary>
		private void OnUnvisualized()
		{
			// Never null, because the constructor attached a default handler.
			this.unvisualized( this, EventArgs.Empty );
		}

		/// <summary>
		/// 表示モードの切換通知を告げるイベントを定義します。
		/// </summary>
		public event EventHandler DisplayModeChanged
		{
			add { this.displayModeChanged += value; }
			remove { this.displayModeChanged -= value; }
		}

		/// <summary>
		/// <see cref="DisplayModeChanged"/>イベントを発生させます。
		/// </summary>
		private void OnDisplayModeChanged()
		{
			this.displayModeChanged( this, EventArgs.Empty );
		}

		/// <summary>
		/// 解析データの更新をリクエストが通知されるイベントを定義します。
		/// </summary>
		public event AnalysisSuiteEventHandler UpdateRequested
		{
			add { this.updateRequested += value; }
			remove { this.updateRequested -= value; }
		}

		/// <summary>
		/// <see cref="UpdateRequested"/>イベントを発生させます。
		/// </summary>
		/// <param name="suite">イベント引数</param>
		private void OnUpdateRequested( IAnalysisSuite suite )
		{
			this.updateRequested( this, new AnalysisSuiteEventArgs( suite ) );
		}

		/// <summary>
		/// レイヤの表示の終了時の通知を告げるイベントを定義します。
		/// </summary>
		public event AnalysisSuiteEventHandler DisplayLosing
		{
			add { this.displayLosing += value; }
			remove { this.displayLosing -= value; }
		}

		/// <summary>
		/// <see cref="DisplayLosing"/>イベントを発生させます。
		/// </summary>
		/// <param name="suite">イベント引数</param>
		private void OnDisplayLosing( IAnalysisSuite suite )
		{
			// Any graph edit in progress is cancelled before handlers learn that the layer is
			// leaving the front.
			if( this.coordinator != null )
				this.coordinator.Vector.Graph.CancelEdit();

			this.displayLosing( this, new AnalysisSuiteEventArgs( suite ) );
		}

		/// <summary>
		/// 解析データの削除時に通知されるイベントを定義します。
		/// </summary>
		public event AnalysisSuiteEventHandler RemoveRequested
		{
			add { this.removeRequested += value; }
			remove { this.removeRequested -= value; }
		}

		/// <summary>
		/// <see cref="RemoveRequested"/>イベントを発生させます。
		/// </summary>
		/// <param name="suite">イベント引数</param>
		private bool OnRemoveRequested( IAnalysisSuite suite )
		{
			AnalysisSuiteEventArgs e = new AnalysisSuiteEventArgs( suite );
			this.removeRequested( this, e );
			// If any handler set Cancel, and no later handler cleared it, removal is refused.
			return !e.Cancel;
		}
		#endregion

		/// <summary>
		/// オートスケールを有効にする
		/// </summary>
		public void EnableRuntimeAutoScaleMenu()
		{
			// Throws after Dispose, because the form is gone then.
			this.form.SetRuntimeAutoScaleMenuEnabled( true );
		}

		/// <summary>
		/// 呼び出し状態が OnResultRecall の時にデータを読み直します。
		/// </summary>
		public void Replay()
		{
			if( this.coordinator == null )
				return;

			// Replay runs only when duplicate reader calls are suppressed, the case in which
			// StartSeek leaves the call state alone.
			if( this.coordinator.SuppressDuplicateReaderCalls <= 0 )
				return;

			if( this.reader != null && this.reader.CallState == DataReader.ReaderCallState.OnResultRecall )
			{
				// Runs the reader on the calling thread, not on the seek thread, so it blocks
				// until the reread is done; scalar values are shown afterwards.
				this.reader.Start();

				if( this.coordinator.Scalar != null )
					this.coordinator.Scalar.DisplayData();
			}
		}
	}
}

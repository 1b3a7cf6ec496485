/*
 * Shows several analysis suites through one shared body UI. With one suite, the body UI sits in
 * the tool strip container's content panel and the tabs stay hidden. With two or more suites it
 * moves into the selected tab page and the tabs are shown. The public Add, Renew, Remove and Clear
 * methods marshal onto the UI thread. Their *Impl counterparts then update the suite list, tab
 * pages, focusedSuite and lastFocusedIndex, call the pluggable hooks, and save or restore each
 * suite's pane visibility. New suites go in at index 0, and when the list is full the oldest
 * unlocked suite is dropped. Redraw is paused around the work with WM_SETREDRAW through
 * StopDrawing/StartDrawing.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Threading;
using System.Text;

using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;
using Agilent.BELDEREX.Analysis.Methods.Common;

namespace Agilent.BELDEREX.Analysis.Operation {
	public partial class DataDisplayTabbedForm : DataDisplayForm, IAnalysisSuiteCollection {

		#region field and constant

		/// <summary>
		/// Fixed tab header size; its width also sets the text-fit limit used when painting
		/// headers, 189 - 5 = 184 pixels.
		/// </summary>
		private static readonly Size   tabSize = new Size(189, 20);

		private static readonly IDisplayController nullDisplayController = new NullDisplayController();

		/// <summary>
		/// This is the nested TabControl subclass declared in this class, not the plain WinForms
		/// control; it adds the cancellable SelectedIndexChanging event.
		/// </summary>
		private	TabControl        tabControl;

		/// <summary>
		/// Kept in the same order as the tab pages, so a suite's index is also its page index;
		/// index 0 is the most recently added suite.
		/// </summary>
		private	TabContentsItemCollection suites;
		/// <summary>
		/// The four hook fields are never null: the constructor and the Set*Method setters put a
		/// no-op Fallback in place of null, so they can be invoked without checks.
		/// </summary>
		private	SuiteAddMethod            addSuite;
		private	SuiteRemoveMethod         removeSuite;
		private	SuiteFocusMethod          focusSuite;
		private	SuiteClearMethod          clearSuite;


		// focusedSuite は、現在表示中のグラフ全体を表すインスタンスを保持します.
		private	IAnalysisSuite            focusedSuite;
		/// <summary>
		/// Index of the tab last given focus, or -1 when there is none; it bolds that tab's header
		/// and is the index the selection snaps back to while switching is disabled.
		/// </summary>
		private	int                       lastFocusedIndex;

		/// <summary>
		/// Volatile because the TabOperatable setter may run off the UI thread; that setter checks
		/// InvokeRequired before repainting.
		/// </summary>
		private volatile bool     tabOperatable;
		/// <summary>
		/// True while an Add/Renew/Remove/Clear is changing pages or selection, so
		/// TabControl_SelectedIndexChanged ignores the selection events those changes raise.
		/// </summary>
		private volatile bool     tabOperating;

		/// <summary>
		/// Starts as a no-op handler so TabControl_SelectedIndexChanging can invoke it directly;
		/// subscribers to DisplayLayerChanging are combined onto it.
		/// </summary>
		private System.ComponentModel.CancelEventHandler ce;

		// あわせて代理集約.
		private event System.ComponentModel.CancelEventHandler  onDisplayLayerChanging {
			add    { ce = (System.ComponentModel.CancelEventHandler) Delegate.Combine(ce, value); }
			remove { ce = (System.ComponentModel.CancelEventHandler) Delegate.Remove (ce, value); }
		}

		// 登録可能なグラフ数.
		private int maxSuites {
			// Upper bound on the number of suites and tabs that AddImpl keeps at once.
			get { return DataDisplay.MaxLayers; }
		}

		/// <summary>
		/// Read once from an environment variable by the constructor; when false,
		/// StopDrawing/StartDrawing do nothing and MoveBodyUI adds controls without reordering
		/// them.
		/// </summary>
		private bool   optimizeRedrawEvents;
		/// <summary>
		/// Nesting count for StopDrawing: only the call that finds it at zero sends WM_SETREDRAW 0.
		/// </summary>
		private int    stopDrawingCount;

		#endregion


		#region private member definition

		/// <summary>
		/// Default no-op hooks; with Fallback_Add in place, Add returns null until a real add
		/// method is set.
		/// </summary>
		private static DataReader Fallback_Add(IAnalysisSuite suite, IAnalysisSuite dropSuite, IAnalysisSuite lastSuite) { return null; }
		private static void       Fallback_Remove(IAnalysisSuite suite, IAnalysisSuite nextFocused) {}
		private static void       Fallback(IAnalysisSuite suite) {}
		private static void       Fallback() {}

		private static void       Fallback(object sender, System.ComponentModel.CancelEventArgs args) {}

		#endregion


		#region constructor and destructor

		public DataDisplayTabbedForm() {
			tabControl       = new TabControl();           // 初期化宣言でも可
			suites           = new TabContentsItemCollection();
			// Must run before anything calls StopDrawing, since that method reads the option this
			// sets.
			getOptimizeRedrawEventsOption();

			lastFocusedIndex = -1;
			tabOperatable    = true;
			tabOperating     = false;

			// 以下、画面描画の設定

			// TabControl
			tabControl.Dock                    = DockStyle.Fill;
			// Owner-drawn fixed-size headers, so every header is painted by TabControl_DrawItem at
			// exactly tabSize.
			tabControl.DrawMode                = TabDrawMode.OwnerDrawFixed;
			tabControl.SizeMode                = TabSizeMode.Fixed;
			tabControl.ItemSize                = tabSize;
			//         X:値幅を広げる方向 Y:亀裂部の上下幅
			tabControl.Padding                 = new Point(13, 7);
			tabControl.ShowToolTips            = true;

			tabControl.DrawItem                += new DrawItemEventHandler(TabControl_DrawItem);
			tabControl.DoubleClick             += new EventHandler(TabControl_DoubleClick);

			// Raised by the subclass before a click or arrow key moves the selection, giving
			// DisplayLayerChanging handlers a chance to cancel.
			tabControl.SelectedIndexChanging   += new System.ComponentModel.CancelEventHandler(TabControl_SelectedIndexChanging);
			tabControl.SelectedIndexChanged    += new EventHandler(TabControl_SelectedIndexChanged);

			tabControl.TabPages.Clear();
			// Tabs stay hidden until a second suite is added.
			tabControl.Visible                 = false;


			// ToolStripContainer の TopToolStripPanel に toolBar を埋め込んでいるため、
			// Dock 解除状態の上で Z-Order の変更が可能。
			// Z-Order を変更して「表示テキスト領域(bodyUI)」の背面に位置させる。
			this.Controls.Remove (toolBar);

			// ツールストリップコンテナの大部 ⇒ このフォーム
			this.toolStripContainer.ContentPanel.Controls.Add (tabControl);
			this.Controls.Add (toolBar);


			// Methods:

			// スイートの追加・削除メソッドの初期化.
			addSuite    = new SuiteAddMethod (Fallback_Add   );
			removeSuite = new SuiteRemoveMethod (Fallback_Remove);
			focusSuite  = new SuiteFocusMethod (Fallback);
			clearSuite  = new SuiteClearMethod (Fallback);

			focusedSuite = null;
			ce = new System.ComponentModel.CancelEventHandler (Fallback);
		}
		
		/// <summary>
		/// Releases the tab control and drops the suite references before the base form disposes
		/// its own resources.
		/// </summary>
		protected override void Dispose (bool disposing) {
			if (disposing) {

				if ( this.Controls.Contains (tabControl)) {
					this.Controls.Remove (tabControl);
				}

				tabControl.Dispose();
				tabControl = null;

				suites.Clear();
				suites = null;
				focusedSuite = null;
			}

			base.Dispose (disposing);
		}

		#endregion

		#region method

		/// <summary>
		/// Handlers added here end up in ce and run from TabControl_SelectedIndexChanging; setting
		/// Cancel stops the user's tab switch.
		/// </summary>
		public event System.ComponentModel.CancelEventHandler DisplayLayerChanging {
			add 	{ this.onDisplayLayerChanging += value; }
			remove 	{ this.onDisplayLayerChanging -= value; }
		}

		/// <summary>グラフ表示領域が切り替え可能かどうかを取得/設定します.</summary>
		public bool TabOperatable {
			get { return tabOperatable; }
			// Repaints the headers because TabControl_DrawItem greys them out when switching is
			// disabled; BeginInvoke is used off the UI thread so the caller does not wait.
			set {
				tabOperatable = value;
				if (this.InvokeRequired) {
					this.BeginInvoke (new MethodInvoker (this.InvalidateTabControl));
				} else {
					InvalidateTabControl();
				}
			}
		}

		#region private instance method

		#region Suite

		/// <summary>スイートを追加します.</summary>
		/// <param name="suite">追加スイート</param>
		/// <returns>追加スイートが持つデータリーダー</returns>
		public IDisplayController Add (IAnalysisSuite suite) { return Add (suite, null); }
		/// <summary>
		/// Runs AddImpl on the UI thread, blocking until it returns; the result is cast with as, so
		/// anything that is not an IDisplayController comes back as null.
		/// </summary>
		public IDisplayController Add (IAnalysisSuite suite, IAnalysisSuite lastSuite) {
			if (this.InvokeRequired) {
				return Invoke (new SuiteSetMethodInvoker (AddImpl), new object[]{ suite, lastSuite } ) as IDisplayController;
			} else {
				return AddImpl (suite, lastSuite);
			}
		}


		/// <summary>すべての登録済みスイートに代えて、スイートを登録します.</summary>
		/// <param name="suite">スイート</param>
		/// <returns>
		/// 登録したスイートが所持するデータリーダーを返します.
		/// </returns>
		public IDisplayController Renew (IAnalysisSuite suite, IAnalysisSuite lastSuite) {
			// Same marshalling as Add, but RenewImpl discards every held suite and keeps only the
			// given one.
			if (this.InvokeRequired) {
				return Invoke (new SuiteSetMethodInvoker (RenewImpl), new object[]{ suite, lastSuite } ) as IDisplayController;
			} else {
				return RenewImpl (suite, lastSuite);
			}
		}


		/// <summary>表示中のスイートから、指定されたスイートを除去します.</summary>
		/// <param name="suite">除去するスイートを指定します.</param>
		public void Remove (IAnalysisSuite suite) {
			if (this.InvokeRequired) {
				// Calls Remove again on the UI thread instead of RemoveImpl, so the refresh below
				// also runs there; this call then returns without refreshing.
				Invoke (new SuiteMethodInvoker (Remove), new object[]{ suite } );
				return;
			} else {
				RemoveImpl (suite);
			}

			// タブコントロール表示の場合は BodyUI を再描画.
			if (tabControl.TabPages.Count > 0) {
				if (coordinator != null) {
					coordinator.UI.Refresh();
				}
			} else {
				this.Refresh();
			}
		}


		/// <summary>表示中のグラフ全体を削除します.</summary>
		public void Clear() {
			if (this.InvokeRequired) {
				Invoke (new MethodInvoker (ClearImpl));
			} else {
				ClearImpl();
			}
		}


		/// <summary>指定されたスイートを保持しているかどうかを返します.</summary>
		/// <param name="suite">スイート</param>
		/// <returns>保持している場合は true</returns>
		public bool Contains (IAnalysisSuite suite) {
			return suites.Contains (suite);
		}


		/// <summary>指定されたスイートをアクティブにします.</summary>
		/// <param name="suite">スイート</param>
		public void FocusSuite (IAnalysisSuite suite) {
			// Does nothing when the suite is not held.
			int index = suites.IndexOf (suite);
			if (index >= 0) {
				FocusAt (index);
			}
		}

		/// <summary>
		/// デリゲートを指定します. (通常の方法では利用しないでください)
		/// グラフを追加するさい、添付コンポーネントで追加するグラフのボディ UI を
		/// 決定する場合呼び出されます. 
		/// </summary>
		/// <param name="method">スイート追加時に呼び出すメソッド. null の場合は何もしません.</param>
		public void SetAddSuiteMethod (SuiteAddMethod method) {
			// Passing null restores the no-op default, so the hook field is never null.
			addSuite = (method != null) ? method : new SuiteAddMethod (Fallback_Add);
		}

		/// <summary>
		/// デリゲートを指定します. (通常の方法では利用しないでください)
		/// スイートを破棄するさい、添付コンポーネントでスイートの破棄に伴う後始末を
		/// 行う場合呼び出されます.
		/// </summary>
		/// <param name="method">スイート破棄時に呼び出すメソッド. null の場合は何もしません.</param>
		public void SetRemoveSuiteMethod (SuiteRemoveMethod method) {
			removeSuite = (method != null) ? method : new SuiteRemoveMethod (Fallback_Remove);
		}

		/// <summary>
		/// デリゲートを指定します. (通常の方法では利用しないでください)
		/// スイートがアクティベートする場合、添付コンポーネントで各コンポーネントの
		/// 更新を行う場合呼び出されます.
		/// </summary>
		/// <param name="method">スイートのアクティベート時に呼び出すメソッド. null の場合は何もしません.</param>
		public void SetFocusSuiteMethod (SuiteFocusMethod method) {
			focusSuite = (method != null) ? method : new SuiteFocusMethod (Fallback);
		}

		/// <summary>
		/// デリゲートを指定します.(通常の方法では利用しないでください)
		/// すべてのスイートが破棄する場合、添付コンポーネントでグラフの破棄に伴う後始末を
		/// 行う場合呼び出されます.
		/// </summary>
		/// <param name="method">全スイート破棄時に呼び出すメソッド. null の場合は何もしません.</param>
		public void SetClearSuiteMethod (SuiteClearMethod method) {
			clearSuite = (method != null) ? method : new SuiteClearMethod (Fallback);
		}

		#endregion
		#region worker thread event handling

		protected override void DataSeeking (object sender, EventArgs e) {
			base.DataSeeking (sender, e);
			// Tab switching is disabled while a data seek runs and re-enabled when it finishes;
			// both steps go through TabOperatable so the headers repaint.
			TabOperatable = false;
		}

		protected override void DataSeekFinished (object sender, EventArgs e) {
			base.DataSeekFinished (sender, e);
			TabOperatable = true;
		}

		#endregion


		#region delegate method

		/// <summary>
		/// Has two paths. A suite already held is refocused in place, and the add hook gets no
		/// dropped or previous suite. A new suite is inserted at index 0 after the oldest unlocked
		/// suite is evicted if the list is full. The finally block restores drawing and layout,
		/// saves the pane state into the now-selected suite, clears tabOperating and sets the
		/// window title.
		/// </summary>
		private IDisplayController  AddImpl (IAnalysisSuite suite, IAnalysisSuite lastSuite) {
			Throw.ForNull (suite);

			string title   = null;

			// Set before any page or selection change so the SelectedIndexChanged events raised
			// below are ignored.
			this.tabOperating = true;
			try {
				TabControl.TabPageCollection pages = tabControl.TabPages;
				// Paired with StartDrawing in the finally block, so redraw resumes even when a
				// hook throws.
				StopDrawing();
				this.SuspendLayout();

				// 本体部分の追加

				if ( suites.Contains (suite) ) {

					// その場ですでに描画されているスイートの更新処理
					focusedSuite = suite;

					int index = suites.IndexOf (suite);
					MoveBodyUI (index);

					// With a single suite there is one hidden page, so selection and tab text are
					// only touched when tabs are shown.
					if (suites.Count >= 2) {
						tabControl.SelectedIndex = index;
					}

					lastFocusedIndex = index;
					DataReader reader = null;

					//フリーズしないようにchartを触る前に実行する必要があるためUI，grid, graph(それぞれ別スゲッド）
					bodyUI.GraphUI.BeginCanvasUpdate();
					bodyUI.Update();
                    try {
                        reader = addSuite.Invoke (suite, null, null);
                    } finally {
						bodyUI.GraphUI.EndCanvasUpdate();
					}
					LayoutPaneBySetup();

					string t = title = suite.Setup.Title;

					if (suites.Count >= 2) {
						pages[index].Text = t;
						pages[index].ToolTipText = t;
					}

					return reader;
				}

				IAnalysisSuite dropSuite = null;
				// When full, the last unlocked item is removed, which is the oldest because new
				// items go in at 0. If all are locked, EjectEarliest returns null and Count stays
				// at maxSuites, so the else branch below returns null without adding anything.
				if (suites.Count == maxSuites) {
					dropSuite = suites.EjectEarliest();
				}

				if (suites.Count < maxSuites) {

					suites.Insert (0, suite);
					focusedSuite = suite;

					DataReader reader = null;
					//フリーズしないようにchartを触る前に実行する必要があるため
					bodyUI.GraphUI.BeginCanvasUpdate();
					bodyUI.Update();
					try {
						// The hook receives the evicted suite, or null, so it can tidy up that
						// suite's display alongside setting up the new one.
						reader = addSuite.Invoke (suite, dropSuite, lastSuite);
					} finally {
						bodyUI.GraphUI.EndCanvasUpdate();
					}
					LayoutPaneBySetup();


					// An eviction leaves the page count equal to the new suite count, so a page is
					// added only when nothing was dropped. Every suite has shifted one place, so
					// all titles are rewritten: with suites [B, A] plus C, there are three pages
					// titled C, B, A.
					if (dropSuite == null) { pages.Add (new TabPage()); }

					for (int pageIndex = 0;  pageIndex < suites.Count;  pageIndex++) {
						string t = suites[pageIndex].Suite.Setup.Title;
						pages[pageIndex].Text        = t;
						pages[pageIndex].ToolTipText = t;
					}

					title = pages[0].Text;

					// タブ表示への切り替え
					if (suites.Count >= 2) {
						tabControl.SelectedIndex  = 0;
						tabControl.Visible        = true;
					} else {
						tabControl.Visible        = false;
					}

					lastFocusedIndex = 0;

					// Runs after the pages are final; MoveBodyUI throws if its index is not below
					// the page count.
					MoveBodyUI (0);

					return reader;
				} else {
					// Reached only when every held suite is locked and the list is full.
					return null;
				}
			} finally {
				StartDrawing();
				tabControl.Invalidate (false);
				this.ResumeLayout();
				BackUpPaneState();
				this.tabOperating = false;
				if (title != null) { SetTitle (title); }
			}
		}

		/// <summary>
		/// Resets the list to the single given suite with one hidden page; unlike AddImpl it does
		/// not pause redraw.
		/// </summary>
		private IDisplayController  RenewImpl (IAnalysisSuite suite, IAnalysisSuite lastSuite) {
			Throw.ForNull (suite);

			this.tabOperating = true;

			try {
				this.SuspendLayout();
				suites.Clear();
				suites.Add  (suite);
				focusedSuite = suite;

				DataReader reader = null;
				//フリーズしないようにchartを触る前に実行する必要があるため
				bodyUI.GraphUI.BeginCanvasUpdate();
				bodyUI.Update();
				try {
					// No dropped suite is passed because the cleared suites are not handed to the
					// hook.
					reader = addSuite.Invoke (suite, null, lastSuite); 
				} finally {
					bodyUI.GraphUI.EndCanvasUpdate();
				}

				LayoutPaneBySetup();


				TabPage page = new TabPage();
				string t = suite.Setup.Title;
				page.Text = t;
				page.ToolTipText = t;

				tabControl.Visible      = false;
				tabControl.TabPages.Clear();
				tabControl.TabPages.Add (page);

				SetTitle (t);

				lastFocusedIndex = 0;
				MoveBodyUI (0);

				return reader;
			} finally {
				tabControl.Invalidate (false);
				this.ResumeLayout();
				BackUpPaneState();
				this.tabOperating = false;
			}
		}

		/// <summary>
		/// Focus moves to the suite that slides into the removed slot, or to the new last suite.
		/// For example, from [A, B, C], removing C (index 2) leaves 2 items and nextIndex 1 (B);
		/// removing A leaves nextIndex 0 (B). Removing the only suite gives nextIndex -1 and a null
		/// focusedSuite.
		/// </summary>
		private void RemoveImpl (IAnalysisSuite suite) {
			Throw.ForNull (suite);

			this.tabOperating = true;

			try {
				this.SuspendLayout();
				StopDrawing();

				int index = suites.IndexOf (suite);
				suites.RemoveAt (index);
				int nextIndex = Math.Min (index, suites.Count - 1);

				lastFocusedIndex = nextIndex;
				focusedSuite     = (nextIndex >= 0) ? suites[nextIndex].Suite : null;

				// The hook gets the removed suite and the new focus, which is null when nothing
				// remains.
				removeSuite.Invoke (suite, focusedSuite);

				LayoutPaneByLastState (nextIndex);
				// Tabs are removed before MoveBodyUI so nextIndex is checked against the reduced
				// page count.
				RemoveTabAt (index, nextIndex);
				MoveBodyUI  (nextIndex);
				SetTitle ((focusedSuite != null) ? focusedSuite.Setup.Title : string.Empty);
			} finally {
				tabControl.Invalidate (false);
				StartDrawing ();
				this.ResumeLayout();
				this.tabOperating = false;
			}
		}

		/// <summary>
		/// pages.Count still includes the page being removed, so pages.Count - 1 is the number of
		/// tabs left. With two or more left the tabs stay visible; otherwise the tab control is
		/// hidden. When index differs from nextIndex, the removed page was the last one, and its
		/// left neighbour is selected before removal.
		/// </summary>
		private void RemoveTabAt (int index, int nextIndex) {

			TabControl.TabPageCollection pages = tabControl.TabPages;

			// Closes the auto-analysis setup dialog before the displayed suite changes under it.
			coordinator.Vector.Graph.CloseAutoAnalysisSetupForm(null, null);
			if (pages.Count - 1 >= 2) {
				if (index != nextIndex) {
					tabControl.SelectedIndex = nextIndex;
					pages.Remove (pages[index]);
					return;
				} else {
					pages.Remove (pages[index]);
					// The page that slides into the removed one's place keeps the selected index,
					// so it is selected afresh for the control to show it.
					tabControl.SelectedIndex = -1;
					tabControl.SelectedIndex = nextIndex;
					return;
				}
			} else {
				if (index != nextIndex) {
					tabControl.SelectedIndex = nextIndex;
				}
				pages.Remove (pages[index]);
				if (index == nextIndex) {
					// As above: the page that stays is selected afresh, so that the control shows it
					// when it is shown again.
					tabControl.SelectedIndex = -1;
					tabControl.SelectedIndex = nextIndex;
				}
				tabControl.Visible = false;

			}
		}


		/// <summary>
		/// The body UI is detached (index -1) and pages cleared before the clear hook runs. The
		/// suite list is only emptied after the hook, so the hook still sees the old suites.
		/// </summary>
		private void ClearImpl() {
			this.tabOperating = true;
			tabControl.Visible = false;
			try {
				this.SuspendLayout();

				MoveBodyUI (-1);

				tabControl.TabPages.Clear();

				SetTitle (string.Empty);

				clearSuite.Invoke();

				focusedSuite     = null;
				lastFocusedIndex = (-1);
				suites.Clear();
			} finally {
				this.ResumeLayout();
				this.tabOperating = false;
			}
		}

		#endregion

		#region body UI

		/// <summary>
		/// Adopts the UI only if it has no parent. With two or more suites it goes into the focused
		/// suite's page, or page 0 when that suite is not found, because IndexOf's -1 is raised to
		/// 0 by Math.Max. Otherwise it goes into the content panel below the toolbar. The close
		/// button is disabled and the pin button is wired to the lock toggle.
		/// </summary>
		protected override void SetBodyUI (DataDisplayUI value) {
			Throw.ForNull (value);
			if (value.Parent == null) {
				bodyUI = value;
				bodyUI.Dock = DockStyle.Fill;

				if (suites.Count >= 2) {
					int pageIndex = Math.Max (suites.IndexOf (focusedSuite), 0);
					tabControl.TabPages[pageIndex].Controls.Add (bodyUI);

					bodyUI.TitleUI.PinButton.Visible = true;
					bodyUI.TitleUI.PinButtonPushed   = suites[pageIndex].Locked;
				} else {
					// ここを通過するのは初回のみ。
					// 以下は toolBar の Z オーダーを BodyUI ＜ ToolBar とすることが目的。
					toolStripContainer.ContentPanel.Controls.Remove (toolBar);
					toolStripContainer.ContentPanel.Controls.Add (bodyUI);
					toolStripContainer.ContentPanel.Controls.Add (toolBar);

					bodyUI.TitleUI.PinButton.Visible = false;
				}

				bodyUI.TitleUI.CloseButton.Enabled = false;
				bodyUI.TitleUI.PinButton.Click += new EventHandler (this.TitlePanePinButton_Click);

				AssignBodyUIEvents();
			}
		}

		protected override void RemoveBodyUI() {
			if (bodyUI != null) {
				RemoveBodyUIEvents();
				// A new delegate for the same method on this instance compares equal, so this
				// removes the handler added in SetBodyUI.
				bodyUI.TitleUI.PinButton.Click -= new EventHandler (this.TitlePanePinButton_Click);

				Control parent = bodyUI.Parent;
				if (parent != null) { parent.Controls.Remove (bodyUI); }
				bodyUI = null;
			}
		}


		/// <summary>
		/// Index -1 detaches the body UI; an index at or beyond the page count throws. With one
		/// suite the UI is mounted in the content panel with the pin hidden; with two or more it is
		/// mounted in pages[index] with the pin shown and pushed to match that suite's lock.
		/// </summary>
		private void MoveBodyUI(int index) {
			TabControl.TabPageCollection pages = tabControl.TabPages;
			if (index >= pages.Count)  { throw new ArgumentOutOfRangeException(); }
			if (bodyUI == null) { return; }
			if (index < 0)  {
				if (bodyUI.Parent != null) {
					bodyUI.Parent.Controls.Remove (bodyUI);
				}
				return;
			}
			if (suites.Count < 0) { return; }
			StopDrawing();
			try {
				if (suites.Count == 1) {
					// スイートが 1 個以下の場合、ツールストリップコンテナにマウントする.
					// タブコントロール表示に切り替わる場合には「パネルが移動する」という意識を持つ。
					try {
						if (bodyUI.Parent != null) {
							if (bodyUI.Parent.Equals (this)) { return; }
							bodyUI.Parent.Controls.Remove (bodyUI);
						}

						// Removing and re-adding the toolbar after the body UI keeps the toolbar
						// above the body UI in z-order; the other branch only adds whichever
						// control is missing.
						if (optimizeRedrawEvents) {
							// ディスプレイ Z-Order の「底」に向かって引きずりおろす
							toolStripContainer.ContentPanel.Controls.Remove (toolBar);
							toolStripContainer.ContentPanel.Controls.Add (bodyUI);
							toolStripContainer.ContentPanel.Controls.Add (toolBar);
						} else {
							Control.ControlCollection ctrls = toolStripContainer.ContentPanel.Controls;
							if (!ctrls.Contains (bodyUI)) {
								ctrls.Add (bodyUI);
							}
							if (!ctrls.Contains (toolBar)) {
								ctrls.Add (toolBar);
							}
						}
					} finally {
						bodyUI.TitleUI.PinButton.Visible = false;
					}
				} else if (suites.Count >= 2) {
					// スイートが 1 個を越えるの場合、タブページにマウントする.
					try {
						if (bodyUI.Parent != null) {
							// Already on the right page: the early return still passes through
							// both finally blocks, so the pin state is refreshed and drawing
							// resumes.
							if (bodyUI.Parent.Equals (pages[index])) { return; }
							bodyUI.Parent.Controls.Remove (bodyUI);
						}
						pages[index].Controls.Add (bodyUI);
					} finally {
						bodyUI.TitleUI.PinButton.Visible = true;
						bodyUI.TitleUI.PinButtonPushed = suites[index].Locked;
					}
				}
			} finally {
				StartDrawing();
			}
		}

		private void InvalidateTabControl() {
			tabControl.Invalidate (false);
		}

		#endregion

		#region pane state

		/// <summary>
		/// Both overrides save the new pane visibility into the current suite's item after the base
		/// class applies the change.
		/// </summary>
		protected override void DisplaySetupChanged (object sender, EventArgs e) {
			base.DisplaySetupChanged (sender, e);
			BackUpPaneState();
		}

		protected override void OperatePaneLayout (bool graphVisible, bool listVisible, bool scalarVisible) {
			base.OperatePaneLayout (graphVisible, listVisible, scalarVisible);
			BackUpPaneState();
		}


		/// <summary>現在アクティブなスイートに、画面表示状態を記録する.</summary>
		private void BackUpPaneState() {
			if (suites.Count == 0) { return; }
			// スイートごとにペイン表示状態を保持する.
			int  pageIndex = (suites.Count == 1) ? 0 : tabControl.SelectedIndex;
			suites[pageIndex].GraphPaneVisible  = bodyUI.GraphPaneVisible;
			suites[pageIndex].ListPaneVisible   = bodyUI.ListPaneVisible;
			suites[pageIndex].ScalarPaneVisible = bodyUI.ScalarPaneVisible;
		}

		/// <summary>前回のスイートの表示状態を復元する.</summary>
		private void LayoutPaneByLastState (int tabIndex) {
			// tabIndex must be a valid suite index whenever the list is not empty.
			if (suites.Count == 0) { return; }
			StopDrawing();
			LayoutPanes (suites[tabIndex].GraphPaneVisible, suites[tabIndex].ListPaneVisible, suites[tabIndex].ScalarPaneVisible);
			if (coordinator != null) {
				coordinator.Vector.Graph.ApplyInitialTransform();
			}
			StartDrawing();
		}

		#endregion
		#endregion
		#endregion
		#region tab page event handling

		#region private

		/// <summary>
		/// Redraw is paused before the handlers run. If they cancel, no Changed event will follow,
		/// so drawing resumes here; otherwise TabControl_SelectedIndexChanged resumes it.
		/// </summary>
		private void TabControl_SelectedIndexChanging(object sender, System.ComponentModel.CancelEventArgs args) {
			StopDrawing();
			ce.Invoke (this, args);
			if (args.Cancel) {
				StartDrawing (true);
			}
		}

		private void TabControl_SelectedIndexChanged(object sender, EventArgs e) {
			if (this.tabOperating) { return; }

			// オートアナライザのセットアップダイアログが 開いていたら、閉じる。
			coordinator.Vector.Graph.CloseAutoAnalysisSetupForm(sender, e);
			this.SuspendLayout();
            try {
				// view 切替の際、メソッドタブまでが切り替わってしまうのを防ぐ.
				if (this.tabOperatable) {
					FocusAt (tabControl.SelectedIndex);
				} else {
					tabControl.SelectedIndex = lastFocusedIndex;
				}
			} finally {
				this.ResumeLayout();
				StartDrawing (true);
			}
		}

		/// <summary>
		/// Throws unless 0 &lt;= index &lt;= Count - 1. The body UI is moved into the page before
		/// the focus hook runs inside a canvas update. Saved panes are then restored, and the
		/// title, tab text and lastFocusedIndex updated. The final Invalidate repaints the headers
		/// so the bold tab follows the focus.
		/// </summary>
		private void FocusAt (int index) {
			Throw.ForOutOfRange (index, 0, suites.Count - 1);
			focusedSuite = suites[index].Suite;

			MoveBodyUI (index);
			bodyUI.GraphUI.BeginCanvasUpdate();
			bodyUI.Update();
			try {
				focusSuite.Invoke (focusedSuite);
			} finally {
				bodyUI.GraphUI.EndCanvasUpdate();
			}

			LayoutPaneByLastState (index);

			string title = focusedSuite.Setup.Title;
			SetTitle (title);

			if (suites.Count >= 2) {
				tabControl.SelectedIndex = index;
				tabControl.TabPages[index].Text = title;
				tabControl.TabPages[index].ToolTipText = title;
			}

			lastFocusedIndex = index;

			tabControl.Invalidate (false);
		}

		#endregion

		#region tab header event handling

		private void TabControl_DrawItem(object sender, DrawItemEventArgs e) {
			// Pages without a matching suite are left unpainted.
			if (e.Index < suites.Count) {
				Graphics g = e.Graphics;
				string text = " " + (sender as TabControl).TabPages[e.Index].Text;

				bool bold = (e.Index == lastFocusedIndex);
				Font font = new Font (e.Font, bold ? FontStyle.Bold : FontStyle.Regular);
				Rectangle fitSize = e.Bounds;
				fitSize.Y += 1;	// 表示の都合上.

				StringFormat sformat = new StringFormat ();
				sformat.LineAlignment = StringAlignment.Center;

				if (!CanRenderFullText (g, font, sformat, text)) {
					text = GetAdjustedAbbreviation (g, font, sformat, text);
				}

				bool locked = suites[e.Index].Locked;

				// The row is chosen by switching state and lock. For example, with switching
				// enabled and a locked tab, row 1 paints Control-coloured text on RoyalBlue.
				Color[][] fontAndBackColors = {						// 文字色/背景色
							new Color[]{ Color.Black, SystemColors.Control              },	// 0 操作可能/非ロック
							new Color[]{ SystemColors.Control, Color.RoyalBlue          },	// 1 操作可能/ロック
							new Color[]{ SystemColors.ControlDark, SystemColors.Control },	// 2 操作不可/非ロック
							new Color[]{ SystemColors.Control, SystemColors.ControlDark }	// 3 操作不可/ロック
						};
				int fontColorIndex;

				if (tabOperatable) {
					fontColorIndex = locked ? 1 : 0;
				} else {
					fontColorIndex = locked ? 3 : 2;
				}

				Brush fontBrush = new SolidBrush (fontAndBackColors[fontColorIndex][0]);
				Brush backBrush = new SolidBrush (fontAndBackColors[fontColorIndex][1]);

				g.FillRectangle (backBrush, e.Bounds);
				g.DrawString (text, font, fontBrush, fitSize, sformat);

				font.Dispose();
				fontBrush.Dispose();
				backBrush.Dispose();
			}
		}

		/// <summary>
		/// Fits when the measured width is under 184 pixels (tab width 189 minus 5).
		/// </summary>
		private bool CanRenderFullText (Graphics g, Font font, StringFormat format, string text) {
			Throw.ForNullArgs (new object[] { g, font, format, text });

			SizeF size = g.MeasureString (text, font, this.Width, format);
			// 5 は微調整.
			return (size.Width < tabSize.Width - 5);

		}

		/// <summary>
		/// Builds candidates one character at a time and returns the last one that measured within
		/// 184 pixels, or an empty string if even the first is too wide. Each of the first three
		/// characters adds a dot, and later characters are inserted before the dots. For " Method"
		/// the sequence is " ", " .", " M.", " M..", " Me..", " Me...", " Met...", and so on.
		/// </summary>
		private string GetAdjustedAbbreviation (Graphics g, Font font, StringFormat format, string text) {
			Throw.ForNullArgs (new object[] { g, font, format, text });

			// Microsoft Excel を参考に、メソッドのフル名から略称を自動生成する.
			// まず、先頭３文字 1,2,3、以下よりフル名を adjust : 1adj2adj3adj,4,5...15,16.
			StringBuilder buff = new StringBuilder (50);	// 50 は controlName の最大長.
			SizeF size = SizeF.Empty;
			string  result   = string.Empty;
			int width  = this.Width;
			int adjust = tabSize.Width - 5;	// 5 は微調整.

			for (int i = 0;  i < Math.Min (3, text.Length);  i++) {
				buff.Insert (i, text[i]);
				size = g.MeasureString (buff.ToString(), font, width, format);
				if (size.Width > adjust) { return result; }
				result = buff.ToString();

				buff.Append (".");
				size = g.MeasureString (buff.ToString(), font, width, format);
				if (size.Width > adjust) { return result; }
				result = buff.ToString();
			}

			for (int i = 3;  i < text.Length;  i++) {
				buff.Insert (i, text[i]);
				size = g.MeasureString (buff.ToString(), font, width, format);
				if (size.Width > adjust) { return result; }

				result = buff.ToString();
			}
			return result;
		}


		/// <summary>
		/// Double-clicking toggles the lock of the selected tab. Lock can refuse when too many
		/// suites are already locked; then nothing changes. The pin button is kept in step with the
		/// lock.
		/// </summary>
		private void TabControl_DoubleClick (object sender, EventArgs e) {
			int col = tabControl.SelectedIndex;

			if ( suites[col].Locked) {
				suites.Unlock (col);
				tabControl.Invalidate (false);

				if (bodyUI != null) {
					bodyUI.TitleUI.PinButtonPushed = false;
				}
			} else {
				if (suites.Lock (col)) {
					tabControl.Invalidate (false);

					if (bodyUI != null) {
						bodyUI.TitleUI.PinButtonPushed = true;
					}
				}
            }
		}

		/// <summary>
		/// Follows the pin button's new pushed state: pushed tries to lock the selected suite,
		/// released unlocks it.
		/// </summary>
		private void TitlePanePinButton_Click (object sender, EventArgs e) {
			int i = tabControl.SelectedIndex;
			if (bodyUI.TitleUI.PinButtonPushed) {
				if (suites.Lock (i)) {
					tabControl.Invalidate (false);
				}
			} else {
				suites.Unlock (i);
				tabControl.Invalidate (false);
            }
		}

		#endregion

		#endregion
		
		#region BLC表示 tv0007コード

		/// <summary>
		/// Works like MoveBodyUI on the focused suite's index, but also sets tab visibility.
		/// Because &amp;&amp; binds tighter than ||, only visible false with force true moves the
		/// UI to the content panel while several suites are held. With one suite it goes there in
		/// every case, and with two or more it otherwise goes into the focused page with tabs
		/// shown.
		/// </summary>
		public void ChangeTabControlVisibility (bool visible, bool force) {
			// キャプションの隠蔽・見せかけ処理はここだけからしか呼ばれないので
			// ここに記述しています. 

			int index = suites.IndexOf (focusedSuite);
			TabControl.TabPageCollection pages = tabControl.TabPages;
			if (index >= pages.Count)  { throw new ArgumentOutOfRangeException(); }
			if (bodyUI == null) { return; }
			if (index < 0)  {
				if (bodyUI.Parent != null) {
					bodyUI.Parent.Controls.Remove (bodyUI);
				}
				return;
			}
			if (suites.Count < 0) { return; }
			if (suites.Count == 1  ||  visible == false  &&  force != false) {
				// スイートが 1 個以下の場合、ツールストリップコンテナにマウントする.
				// タブコントロール表示に切り替わる場合には「パネルが移動する」という意識を持つ。
				try {
					if (bodyUI.Parent != null) {
						if (bodyUI.Parent.Equals (this)) { return; }
						bodyUI.Parent.Controls.Remove (bodyUI);
					}
					// ディスプレイ Z-Order の「底」に向かって引きずりおろす
					toolStripContainer.ContentPanel.Controls.Remove (toolBar);
					toolStripContainer.ContentPanel.Controls.Add (bodyUI);
					toolStripContainer.ContentPanel.Controls.Add (toolBar);
				} finally {
					bodyUI.TitleUI.PinButton.Visible = false;
				}
				tabControl.Visible = false;

			} else if (suites.Count >= 2  ||  visible != false  &&  force != false) {
				// スイートが 1 個を越えるの場合、タブページにマウントする.
				try {
					if (bodyUI.Parent != null) {
						if (bodyUI.Parent.Equals (pages[index])) { return; }
						bodyUI.Parent.Controls.Remove (bodyUI);
					}
					pages[index].Controls.Add (bodyUI);
				} finally {
					bodyUI.TitleUI.PinButton.Visible = true;
					bodyUI.TitleUI.PinButtonPushed = suites[index].Locked;
				}
				tabControl.Visible = true;
			}
		}
		#endregion

		#region Windows Form Designer generated code

		/// <summary>
		/// デザイナ サポートに必要なメソッドです。
		/// このメソッドの内容を、
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this.toolStripContainer.SuspendLayout();
			this.SuspendLayout();
			// 
			// toolBar
			// 
			this.toolBar.Size = new System.Drawing.Size( 945, 36 );
			// 
			// toolStripContainer.ContentPanel
			// 
			this.toolStripContainer.ContentPanel.Size = new System.Drawing.Size( 945, 439 );
			this.toolStripContainer.Location = new System.Drawing.Point( 0, 36 );
			this.toolStripContainer.Size = new System.Drawing.Size( 945, 439 );

			// 
			// DataDisplayTabbedForm
			// 
			this.ClientSize = new System.Drawing.Size(945, 475);
			this.Name = "DataDisplayTabbedForm";
			this.toolStripContainer.ResumeLayout( false );
			this.toolStripContainer.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// If the variable is missing or not an integer, the option stays true; "0" turns it off
		/// and any other integer keeps it on.
		/// </summary>
		private void getOptimizeRedrawEventsOption() {
			optimizeRedrawEvents = true;
			int val = 1;
			if (Int32.TryParse(Environment.GetEnvironmentVariable("EE_DATADISPLAY_OPTIMIZE_REDRAW_EVENTS"), out val)){
			    optimizeRedrawEvents = ((val == 0) ? false : true);
			}
		}
		/// <summary>
		/// Skipped while the form is minimized or hidden; the redraw-off message is sent only for
		/// the outermost call.
		/// </summary>
		private void StopDrawing() {
			if (!optimizeRedrawEvents) {
				return;
			}
			// Window が最小化されていれば何もしない.
			// 見えない状態であれば何もしない.
			if (this.WindowState == FormWindowState.Minimized || !this.Visible) {
				return;
			}

			if (stopDrawingCount == 0) {
				SendMessage(this.Handle, WM_SETREDRAW, 0, 0);
			}
			stopDrawingCount++;
		}
		private void StartDrawing() {
			StartDrawing(false);
		}
		/// <summary>
		/// Uses the same minimized/hidden check as StopDrawing. It sets the counter to zero, so one
		/// call ends all nested stops, then re-enables redraw and refreshes both the body UI and
		/// the form.
		/// </summary>
		private void StartDrawing(bool force) {
			if (!optimizeRedrawEvents) {
				return;
			}
			// Window が最小化されていれば何もしない.
			// 見えない状態であれば何もしない.
			if ( this.WindowState == FormWindowState.Minimized || !this.Visible) {
				return;
			}
			stopDrawingCount--;
			stopDrawingCount = 0;

			SendMessage(this.Handle, WM_SETREDRAW, 1, 0);

			coordinator.UI.Refresh();
			this.Refresh();
		}
	}
}

/*
 * Hosts three editor panes for result display setup: an XY graph pane on top, a list pane at
 * bottom left and a scalar pane at bottom right. It reports user actions through the Applying and
 * Refreshing events and does not write any values itself. SetProxy clears the editors in each pane
 * and rebuilds them from the given proxies, and the EditorAdded handlers hand each new editor the
 * current itemizer and messenger. SetItemizer swaps the shared itemizer and pushes it to the
 * editors that already exist. OK raises Applying and then closes, and Apply raises Applying and
 * then Refreshing while blocking re-entry; in both cases an InvalidAxisValueRangeException from a
 * subscriber is shown through the messenger. The pane layout is recomputed on every resize, and a
 * title-bar double click collapses or restores the form.
 */
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;
using Agilent.BELDEREX.GuiModels;
using Agilent.BELDEREX.GuiModels.Applications;
using Agilent.BELDEREX.GuiModels.Composition;
using Agilent.BELDEREX.Nls;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Agilent.BELDEREX.Analysis.Operation
{
	public partial class DisplaySetupDialog : AutoForm, IItemizing
	{
		#region Fields
		/// <summary>
		/// Fallback itemizer created in the constructor. SetItemizer returns to it when passed
		/// null, so itemizer is never null.
		/// </summary>
		private IItemizer defaultItemizer;
		private IItemizer itemizer;
		/// <summary>
		/// Created once in the constructor. It is handed to editors as they are added and shows
		/// axis range errors thrown by Applying subscribers.
		/// </summary>
		private IMessenger messenger;

		/// <summary>
		/// True while ApplyButton_Click runs Applying and Refreshing, so a click that arrives
		/// during that work is ignored. It is reset in finally, even when a handler throws.
		/// </summary>
		private volatile bool applyBlocked;

		// フォームのサイズ制御に利用するフィールド
		private Size sizeBuffer;
		/// <summary>
		/// Together with sizeBuffer, this is saved by WndProc before collapsing, so the next double
		/// click can restore both the full size and the original minimum size.
		/// </summary>
		private Size minimumSizeBuffer;
		#endregion

		#region Constructors
		/// <summary>
		/// InitializeComponent has to run first because it creates the panes that the later lines
		/// subscribe to. The EditorAdded handlers are attached before any SetProxy call can add
		/// editors.
		/// </summary>
		public DisplaySetupDialog()
		{
			////////////////////////////////////////////////////////////////////////////////
			// コンポーネントを初期化する
			InitializeComponent();

			// まずはデフォルトのItemizerで運用します
			this.defaultItemizer = new ItemizerBase();
			// Because the dialog starts with the default itemizer, editors added before any
			// SetItemizer call still receive a non-null itemizer.
			this.itemizer = this.defaultItemizer;

			// まずはデフォルトのMessengerで運用します
			this.messenger = new DefaultMessenger(this, true);

			////////////////////////////////////////////////////////////////////////////////
			// このフォーム上のボタンにハンドラを登録する
			this.okButton.Click += new EventHandler(OKButton_Click);
			this.cancelButton.Click += new EventHandler(CancelButton_Click);
			this.applyButton.Click += new EventHandler(ApplyButton_Click);

			// フォームにEditorが追加登録されたときの処理
			this.graphPane.YAxis_Editors.EditorAdded += new ParamEditEventHandler(YAxisEditors_EditorAdded);
			this.listPane.Editors.EditorAdded += new ParamEditEventHandler(ListEditors_EditorAdded);
			this.scalarPane.Editors.EditorAdded += new ParamEditEventHandler(ScalarEditors_EditorAdded);

			// AutoScalingのチェックボックスを消す
			graphPane.CheckBox_AutoScaling.Visible = false;
			// Replaces the designer's fixed pane positions with the computed split straight away;
			// later size changes go through the Resize handler.
			SetPaneSize();
		}
		#endregion

		#region Properties
		/// <summary>
		/// Exposes the graph pane only through its coordinator interface. ListPane and ScalarPane
		/// below do the same for their panes.
		/// </summary>
		public IXYGraphParamsEditCoordinatorUI GraphPane
		{
			get { return this.graphPane; }
		}
		public IListDisplayParamsEditCoordinatorUI ListPane
		{
			get { return this.listPane; }
		}
		public IOutputParamsEditCoordinatorUI ScalarPane
		{
			get { return this.scalarPane; }
		}
		#endregion

		#region Public methods
		/// <summary>
		/// Itemizerを設定する。このItemizerはSetup画面全ての部品に共通して設定される。
		/// Setup画面のenglish/japanese切り替えに利用される。
		/// </summary>
		/// <param name="itemizer">Itemizer</param>
		public void SetItemizer(IItemizer itemizer)
		{
			// A null argument falls back to the default itemizer. The chosen itemizer is then
			// pushed to the X-axis editor and to every current Y-axis, list and scalar editor.
			this.itemizer = itemizer != null ? itemizer : this.defaultItemizer;
			ApplyItemizerToEditorUI();
		}

		/// <summary>
		/// Setup Paneを設定する。既存の項目を削除し、Proxyの値から項目を再構築する。
		/// </summary>
		/// <param name="graphEnabled">グラフの表示</param>
		/// <param name="xAxisProxy">Xaxis</param>
		/// <param name="yAxesProxies">Y axis</param>
		/// <param name="listProxies">結果リスト表示</param>
		/// <param name="scalarProxies">スカラー表示</param>
		public void SetProxy(bool graphEnabled
			, AxisSetupProxy xAxisProxy, AxisSetupProxy[] yAxesProxies
			, ListSetupProxy[] listProxies, ScalarSetupProxy[] scalarProxies)
		{
			// The argument check runs before any editor is removed, so if it throws, the panes
			// keep their current contents.
			Throw.ForNullArgs(xAxisProxy, yAxesProxies, listProxies, scalarProxies);
			#region グラフ項目の削除
			// Removes from the last index down, so each RemoveAt leaves the indices still to visit
			// unchanged; with 3 editors it removes 2, then 1, then 0.
			for (int i = this.graphPane.YAxis_Editors.Count - 1; i >= 0; i--)
			{
				this.graphPane.YAxis_Editors.RemoveAt(i);
			}
			#endregion
			#region リスト項目とスカラー項目の削除
			for (int i = this.listPane.Editors.Count - 1; i >= 0; i--)
			{
				this.listPane.Editors.RemoveAt(i);
			}
			for (int i = this.scalarPane.Editors.Count - 1; i >= 0; i--)
			{
				this.scalarPane.Editors.RemoveAt(i);
			}
			#endregion
			#region グラフ項目の追加
			// The single X-axis editor is assigned in place instead of being cleared and re-added
			// like the Y-axis editors.
			this.graphPane.XAxis_Editor.Assign(xAxisProxy);
			for (int i = 0; i < yAxesProxies.Length; i++)
			{
				this.graphPane.YAxis_Editors.Add(yAxesProxies[i]);
			}
			#endregion
			#region リスト項目とスカラー項目の追加
			for (int i = 0; i < listProxies.Length; i++)
			{
				this.listPane.Editors.Add(listProxies[i]);
			}
			for (int i = 0; i < scalarProxies.Length; i++)
			{
				this.scalarPane.Editors.Add(scalarProxies[i]);
			}
			#endregion
			#region グラフが無効の場合の設定
			// When the graph is disabled, only the Y-axis editor controls are disabled; the X-axis
			// editor and the list and scalar panes stay editable.
			if (graphEnabled == false)
			{
				for (int i = 0; i < this.graphPane.YAxis_Editors.Count; i++)
				{
					this.graphPane.YAxis_Editors[i].Control.Enabled = false;
				}
			}
			#endregion
			#region Yの上限を8に制限する
			// Adding a Y axis is allowed only when the graph is enabled and fewer than 8 Y proxies
			// were passed in, so 7 allows one more and 8 does not. The count comes from the
			// argument array, not from later additions.
			graphPane.Add_Enabled = (graphEnabled == true) && yAxesProxies.Length < 8  ;
			#endregion
			#region グラフに削除、移動を禁止する
			// Rows rebuilt here cannot be deleted or reordered in any pane. Only the graph's Add
			// flag depends on the inputs; the list and scalar Add flags keep their earlier values.
			graphPane.Delete_Enabled = graphPane.Up_Enabled = graphPane.Down_Enabled = false;
			#endregion
			#region リストに削除、移動を禁止する
			listPane.Delete_Enabled = listPane.Up_Enabled = listPane.Down_Enabled = false;
			#endregion
			#region スカラーに削除、移動を禁止する
			scalarPane.Delete_Enabled = scalarPane.Up_Enabled = scalarPane.Down_Enabled = false;
			#endregion
		}
		#endregion

		#region Events
		/// <summary>
		/// No-op handler that seeds applying and refreshing, so OnApplying and OnRefreshing can
		/// invoke the delegate without a null check even when nobody has subscribed.
		/// </summary>
		private static void Fallback(object sender, EventArgs e) { }

		private EventHandler applying = new EventHandler(Fallback);
		public event EventHandler Applying
		{
			add { applying += value; }
			remove { applying -= value; }
		}
		private void OnApplying()
		{
			// Runs subscribers synchronously. An exception from any of them propagates to the
			// button handler that raised the event.
			this.applying.Invoke(this, EventArgs.Empty);
		}

		private EventHandler refreshing = new EventHandler(Fallback);
		public event EventHandler Refreshing
		{
			add { refreshing += value; }
			remove { refreshing -= value; }
		}
		private void OnRefreshing()
		{
			this.refreshing.Invoke(this, EventArgs.Empty);
		}
		#endregion

		#region EventHandler
		private void OKButton_Click(object sender, EventArgs e)
		{
			////////////////////////////////////////////////////////////////////////////////
			// OKボタンを押したときの挙動
			try
			{
				// If a subscriber throws InvalidAxisValueRangeException, the error is shown and
				// the dialog stays open so the value can be corrected; other exception types are
				// not caught here.
				OnApplying();
			}
			catch (InvalidAxisValueRangeException ex)
			{
				this.messenger.Notify(ex);
				return;
			}

			////////////////////////////////////////////////////////////////////////////////
			// 適用できたらダイアログを閉じる
			this.Close();
		}

		private void CancelButton_Click(object sender, EventArgs e)
		{
			////////////////////////////////////////////////////////////////////////////////
			// Cancelボタンを押したときの挙動
			this.Close();
		}

		/// <summary>
		/// Unlike OK, Apply keeps the dialog open and raises Refreshing after a successful
		/// Applying. If Applying throws an axis range error, Refreshing is skipped.
		/// </summary>
		private void ApplyButton_Click(object sender, EventArgs e)
		{
			// ボタンを押した直後に再度押すことを防ぐ
			if (this.applyBlocked == false)
			{
				// Set before the events are raised, so a click that reaches this handler while
				// they are still running returns without doing anything.
				this.applyBlocked = true;
				try
				{
					////////////////////////////////////////////////////////////////////////////////
					// Applyボタンを押したときの挙動
					OnApplying();

					////////////////////////////////////////////////////////////////////////////////
					// 適用後に表示を更新する
					OnRefreshing();
				}
				catch (InvalidAxisValueRangeException ex)
				{
					this.messenger.Notify(ex);
				}
				finally
				{
					this.applyBlocked = false;
				}
			}
		}
		#endregion

		#region Event handlers
		// Y軸に追加されたときに動く
		private void YAxisEditors_EditorAdded(object sender, ParamEditEventArgs target)
		{
			// A newly added Y-axis editor receives the dialog's current itemizer and messenger at
			// once, matching the editors that already existed.
			ApplyItemizerToEditorUI(target.Target);
			ApplyMessengerToEditorUI(target.Target);
		}

		// Listに追加されたときに動く
		private void ListEditors_EditorAdded(object sender, ParamEditEventArgs target)
		{
			ApplyItemizerToEditorUI(target.Target);
			ApplyMessengerToEditorUI(target.Target);
		}

		// Scalarに追加されたときに動く
		private void ScalarEditors_EditorAdded(object sender, ParamEditEventArgs target)
		{
			ApplyItemizerToEditorUI(target.Target);
			ApplyMessengerToEditorUI(target.Target);
		}
		#endregion

		#region Private methods
/////////////////////////////////////////////////////////////////////////////
// Itemizerに起因する処理
/////////////////////////////////////////////////////////////////////////////
		private void ApplyItemizerToEditorUI()
		{
			///////////////////////////////////////////////////////////////////////
			// 個々のEditorにItemizerを登録する(IItemizingの処理)
			ApplyItemizerToEditorUI(this.graphPane.XAxis_Editor as XYGraphParamEditor);
			// These foreach loops cast each element to the pane's editor type, so an element of
			// another type would throw InvalidCastException. The X-axis editor is cast with as, so
			// a non-matching editor becomes null and the overload skips it.
			foreach (XYGraphParamEditor editor in this.graphPane.YAxis_Editors)
			{
				ApplyItemizerToEditorUI(editor);
			}
			foreach (ListDisplayParamEditor editor in this.listPane.Editors)
			{
				ApplyItemizerToEditorUI(editor);
			}
			foreach (OutputParamEditor editor in this.scalarPane.Editors)
			{
				ApplyItemizerToEditorUI(editor);
			}
		}
		/// <summary>
		/// Editors that do not implement IItemizing are skipped silently; ApplyMessengerToEditorUI
		/// follows the same pattern with IMessaging.
		/// </summary>
		private void ApplyItemizerToEditorUI(IParamEditorUI editor)
		{
			IItemizing itemizing = editor as IItemizing;
			if (itemizing != null)
			{
				itemizing.SetItemizer(this.itemizer);
			}
		}

/////////////////////////////////////////////////////////////////////////////
// Messengerに起因する処理
/////////////////////////////////////////////////////////////////////////////
		private void ApplyMessengerToEditorUI(IParamEditorUI editor)
		{
			IMessaging messaging = editor as IMessaging;
			if (messaging != null)
			{
				messaging.SetMessenger(this.messenger);
			}
		}

/////////////////////////////////////////////////////////////////////////////
// タイトルバーのダブルクリックに伴う処理
/////////////////////////////////////////////////////////////////////////////
		/// <summary>タイトルバーのダブルクリックでフォームを折りたたみ、または元のサイズに戻す処理</summary>
		protected override void WndProc(ref Message m)
		{
			// Only the title-bar double-click message is intercepted, and base.WndProc is not
			// called for it, so the default double-click behaviour is suppressed.
			switch (m.Msg)
			{
				// タイトルバーのダブルクリック時にサイズを切り替え、既定の処理を抑制する
				case 0xA3:
					Size s;
					s = ClientSize;
					// A client height above 50 counts as expanded. The current size and minimum
					// size are saved, the minimum is dropped to zero so the form may shrink, and
					// the height is cut by the client height. For example, a window 450 high with
					// a 416 client area becomes 34 high. Otherwise the saved size and minimum are
					// restored.
					if (s.Height > 50)
					{
						minimumSizeBuffer = MinimumSize;
						sizeBuffer = Size;
						MinimumSize = new Size(0, 0);
						Size = new Size(Size.Width, Size.Height - ClientSize.Height);
					}
					else
					{
						Size = sizeBuffer;
						MinimumSize = minimumSizeBuffer;
					}
					break;
				default:
					base.WndProc(ref m);
					break;
			}
		}

/////////////////////////////////////////////////////////////////////////////
// Resizeに伴うUIの再配置処理
/////////////////////////////////////////////////////////////////////////////
		private void DisplaySetupDialog_Resize(object sender, EventArgs e)
		{
			SetPaneSize();
		}

		/// <summary>
		/// Splits setupPanel so the graph pane takes the full width and upper half, and the list
		/// and scalar panes share the rest side by side. Remainders go to the lower and right
		/// panes: a 623x367 panel gives graph 623x183, list 311x184, and scalar 312x184 at x=311.
		/// </summary>
		private void SetPaneSize()
		{
			graphPane.Top = 0;
			graphPane.Left = 0;
			graphPane.Width = setupPanel.Width;
			graphPane.Height = setupPanel.Height / 2;

			// The list and scalar positions read graphPane.Bottom and listPane.Right, so the graph
			// pane and then the list pane must be sized first.
			listPane.Top = graphPane.Bottom;
			listPane.Left = 0;
			listPane.Height = setupPanel.Height - graphPane.Height;
			listPane.Width = setupPanel.Width / 2;

			scalarPane.Top = graphPane.Bottom;
			scalarPane.Left = listPane.Right;
			scalarPane.Height = listPane.Height;
			scalarPane.Width = setupPanel.Width - listPane.Width;
		}
		#endregion
	}
}

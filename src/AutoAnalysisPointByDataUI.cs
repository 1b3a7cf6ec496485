/*
 * Shows a one-row editor: a datum field and a value field, plus an After check box that enables a
 * second datum/value pair. SetProxy binds the four text fields to sub-proxies of an
 * AutoAnalysisPointByDataProxy. The check box state goes through HasAfter into the proxy's
 * StartAt. Focus events from every child control, and calls to SetEditMenu, choose a MenuStateList
 * array from the focused control and the stored user account state, then raise
 * EditMenuChangeRequest with it. Resize scales the field widths against the 648-pixel design
 * width.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

namespace Agilent.BELDEREX.Analysis.Operation
{
	public class AutoAnalysisPointByDataUI : System.Windows.Forms.UserControl,
											 Agilent.BELDEREX.GuiModels.IItemizing,
											 Agilent.BELDEREX.GuiModels.IMessaging,
											 Agilent.BELDEREX.GuiModels.IEditMenu
	{
		/// <summary>
		/// Design-time pixel widths of each control; Resize multiplies each by the current width
		/// and divides by totalWidthBasis.
		/// </summary>
		private static readonly
			int contidionLabelWidthBasis = 72;

		private static readonly
			int datumFieldWidthBasis = 80;

		private static readonly
			int equalLabelWidthBasis = 8;


		private static readonly
			int valueFieldWidthBasis = 150;

		/// <summary>
		/// Used both as the check box's fixed width and to shift its left edge as the control
		/// grows.
		/// </summary>
		private static readonly
			int afterCheckBoxWidthBasis = 55;

		private static readonly
			int afterDatumFieldWidthBasis = 80;

		private static readonly
			int afterEqualLabelWidthBasis = 8;

		private static readonly
			int afterValueFieldWidthBasis = 150;

		/// <summary>
		/// Margins are added as fixed pixels in Resize and never scaled.
		/// </summary>
		private static readonly
			int marginWidthBasis = 5;

		/// <summary>
		/// Works out to 72+80+5+8+5+150+5+5+55-5+80+5+8+5+150+5+5+5+5 = 648, the designer width of
		/// the control, so at Width 648 every scaled width equals its basis.
		/// </summary>
		private static readonly
			int totalWidthBasis
			= contidionLabelWidthBasis
			+ datumFieldWidthBasis
			+ marginWidthBasis
			+ equalLabelWidthBasis
			+ marginWidthBasis
			+ valueFieldWidthBasis
			+ marginWidthBasis
			+ marginWidthBasis
			+ afterCheckBoxWidthBasis
			- marginWidthBasis
			+ afterDatumFieldWidthBasis
			+ marginWidthBasis
			+ afterEqualLabelWidthBasis
			+ marginWidthBasis
			+ afterValueFieldWidthBasis
			+ marginWidthBasis
			+ marginWidthBasis
			+ marginWidthBasis
			+ marginWidthBasis;

        #region 定義(削除不可)
        //EditMenu制御用デリゲート
        private event Agilent.BELDEREX.GuiModels.EditMenuChangeRequestEventHandler editMenuChangeRequest;
        #endregion
        /// <summary> 
        /// 必要なデザイナ変数です。
        /// </summary>
		private System.Windows.Forms.Label contidionLabel;
		private System.Windows.Forms.Label equalLabel;
		private System.Windows.Forms.Label afterEqualLabel;
		private System.Windows.Forms.CheckBox afterCheckBox;
		private Agilent.BELDEREX.GuiModels.TextBoxStringField datumField;
		private Agilent.BELDEREX.GuiModels.TextBoxStringField valueField;
		private Agilent.BELDEREX.GuiModels.TextBoxStringField afterDatumField;
		private Agilent.BELDEREX.GuiModels.TextBoxStringField afterValueField;

        #region 定義(削除不可)
        private AutoAnalysisPointByDataProxy proxy;
        /// <summary>
        /// Supplies the int arrays passed to changeMenu as menu states.
        /// </summary>
        private Agilent.BELDEREX.GuiModels.MenuStateList stateList = new Agilent.BELDEREX.GuiModels.MenuStateList();
        /// <summary>
        /// Holds the last value given to SetEditMenu; until then it has the enum's default value,
        /// which the focus handlers compare against READONLY.
        /// </summary>
        private Agilent.BELDEREX.GuiModels.MenuStateList.UserAccountState userAccountState;
        #endregion
		private System.ComponentModel.Container components = null;

		public AutoAnalysisPointByDataUI()
		{
			// この呼び出しはデザイナ操作に必要です。
			InitializeComponent();
			// The chained assignment runs right to left: Checked becomes false first. Because the
			// box starts unchecked, CheckedChanged should not fire, and both After fields start
			// disabled.
			this.afterDatumField.Enabled
				= this.afterValueField.Enabled
				= this.afterCheckBox.Checked
				= false;
			// With no proxy bound, HasAfter changes only the controls.
			this.proxy = null;

            // Must run after InitializeComponent so the child controls exist, and only once,
            // because each call attaches another Enter and Leave handler to every child.
            setFocusCallbacks(this);
		}

		public void SetItemizer(Agilent.BELDEREX.GuiModels.IItemizer itemizer)
		{
			// The same itemizer instance is shared by all four field coordinators.
			this.datumField.Coordinator.Itemizer
				= this.valueField.Coordinator.Itemizer
				= this.afterDatumField.Coordinator.Itemizer
				= this.afterValueField.Coordinator.Itemizer
				= itemizer;
		}

		public void SetMessenger(Agilent.BELDEREX.GuiModels.IMessenger messenger)
		{
			this.datumField.Coordinator.Messenger
				= this.valueField.Coordinator.Messenger
				= this.afterDatumField.Coordinator.Messenger
				= this.afterValueField.Coordinator.Messenger
				= messenger;
		}

		internal void SetProxy(AutoAnalysisPointByDataProxy argProxy)
		{
			// A proxy is required; a null argument throws before any binding changes.
			if (argProxy == null)
				throw new ArgumentNullException();
			this.proxy = argProxy;

			// Each text field's coordinator reads and writes its value through the matching
			// sub-proxy of the bound proxy.
			this.datumField.Coordinator.Proxy = this.proxy.DatumProxy;
			this.valueField.Coordinator.Proxy = this.proxy.ValueProxy;
			this.afterDatumField.Coordinator.Proxy = this.proxy.StartAtDatumProxy;
			this.afterValueField.Coordinator.Proxy = this.proxy.StartAtValueProxy;
			// If StartAt differs from the box, CheckedChanged fires and HasAfter writes the value
			// back and enables or disables the After fields. If it is already equal, the fields
			// keep their current Enabled state.
			this.afterCheckBox.Checked = this.proxy.StartAt;
		}

		public bool HasAfter
		{
			get { return this.afterCheckBox.Checked; }
			set
			{
				// The value is written to the proxy and then read back, so the controls show
				// whatever StartAt holds after the write rather than the requested value.
				if (this.proxy != null)
				{
					this.proxy.StartAt = value;
					value = this.proxy.StartAt;
				}
				// When called from CheckedChanged with an unchanged value, setting Checked again
				// does not raise the event, so there is no loop. A read-back value that differs
				// raises it once more.
				this.afterDatumField.Enabled
					= this.afterValueField.Enabled
					= this.afterCheckBox.Checked
					= value;
			}
		}

		private void afterCheckBox_CheckedChanged(object sender, System.EventArgs e)
		{
			// Routes user clicks, and toggles made by IEditMenu.Select, through HasAfter so the
			// proxy and the After fields stay in step with the box.
			this.HasAfter = this.afterCheckBox.Checked;
		}

		private void AutoAnalysisPointByDataUI_Resize(object sender, System.EventArgs e)
		{

			// Layout is skipped until all four text fields exist.
			if (datumField != null
				&& valueField != null
				&& afterDatumField != null
				&& afterValueField != null)
			{
				// The width left after the label's offset is what gets scaled; the label itself
				// keeps its 72-pixel width.
				int totalWidth = this.Width - contidionLabel.Left;

				datumField.Left = contidionLabel.Right;
				// Integer math truncates. For example, at totalWidth 648 this gives 80*648/648 =
				// 80, and at 1296 it gives 160.
				datumField.Width = totalWidth * datumFieldWidthBasis / totalWidthBasis;

				equalLabel.Left = datumField.Right + marginWidthBasis;
				equalLabel.Width = totalWidth * equalLabelWidthBasis / totalWidthBasis;

				valueField.Left = equalLabel.Right + marginWidthBasis;
				valueField.Width = totalWidth * valueFieldWidthBasis / totalWidthBasis;

				// At totalWidth 648 this is 320+5+5+55-55 = 330, the designer position. Wider
				// controls move the fixed-width box right by the scaled extra space.
				afterCheckBox.Left = valueField.Right + marginWidthBasis + marginWidthBasis
									+ totalWidth * afterCheckBoxWidthBasis
									/ totalWidthBasis - afterCheckBoxWidthBasis;

				// The After datum field overlaps the check box by one margin, which matches the
				// minus-margin term in totalWidthBasis.
				afterDatumField.Left = afterCheckBox.Right - marginWidthBasis;
				afterDatumField.Width = totalWidth * afterDatumFieldWidthBasis / totalWidthBasis;

				afterEqualLabel.Left = afterDatumField.Right + marginWidthBasis;
				afterEqualLabel.Width = totalWidth * afterEqualLabelWidthBasis / totalWidthBasis;

				afterValueField.Left = afterEqualLabel.Right + marginWidthBasis;
				afterValueField.Width = totalWidth * afterValueFieldWidthBasis / totalWidthBasis;
			}
		}
        #region 定義(削除不可)
        /// <summary>
        /// EditMenu制御のためのコールバック定義
        /// </summary>
        public event Agilent.BELDEREX.GuiModels.EditMenuChangeRequestEventHandler EditMenuChangeRequest
        {
            add
            {
                // Explicit accessors store handlers in the private delegate so changeMenu can
                // check it for null before invoking it.
                editMenuChangeRequest += value;
            }
            remove
            {
                editMenuChangeRequest -= value;
            }
        }
        #endregion
        #region 定義(削除不可)
        /// <summary>
        /// マウス制御によってコールされる
        /// </summary>
        /// <param name="userState">ユーザー状態</param>
        public void SetEditMenu(Agilent.BELDEREX.GuiModels.MenuStateList.UserAccountState userState)
        {
            // The state is stored even when nothing is raised, so later focus events use it.
            userAccountState = userState;
            // Raises a request only when a handler is attached and focus is inside this control.
            if (editMenuChangeRequest != null && this.ContainsFocus)
            {
                if (userAccountState == Agilent.BELDEREX.GuiModels.MenuStateList.UserAccountState.READONLY)
                {
                    //フィールド入力(CheckBoxは除外)
                    if (this.datumField.Focused)
                    {
                        // A text field passes itself as the IEditMenu target; the check box passes
                        // this control, whose Select toggles the box.
                        changeMenu(this.stateList.MenuEditReadOnlyBoxState, this.datumField);
                    }
                    if (this.valueField.Focused)
                    {
                        changeMenu(this.stateList.MenuEditReadOnlyBoxState, this.valueField);
                    }
                    if (this.afterDatumField.Focused)
                    {
                        changeMenu(this.stateList.MenuEditReadOnlyBoxState, this.afterDatumField);
                    }
                    if (this.afterValueField.Focused)
                    {
                        changeMenu(this.stateList.MenuEditReadOnlyBoxState, this.afterValueField);
                    }

                    if (this.afterCheckBox.Focused)
                    {
                        changeMenu(this.stateList.MenuEditInitState, this);
                    }
                }
                else
                {
                    //フィールド入力(CheckBoxは除外)
                    if (this.datumField.Focused)
                    {
                        changeMenu(this.stateList.MenuEditTextBoxSelectState, this.datumField);
                    }
                    if (this.valueField.Focused)
                    {
                        changeMenu(this.stateList.MenuEditTextBoxSelectState, this.valueField);
                    }
                    if (this.afterDatumField.Focused)
                    {
                        changeMenu(this.stateList.MenuEditTextBoxSelectState, this.afterDatumField);
                    }
                    if (this.afterValueField.Focused)
                    {
                        changeMenu(this.stateList.MenuEditTextBoxSelectState, this.afterValueField);
                    }

                    if (this.afterCheckBox.Focused)
                    {
                        changeMenu(stateList.MenuEditCheckBoxSelectState, this);
                    }
                }
            }
        }
        #endregion
        #region 定義(削除不可)
        /// <summary>
        /// UserControl内のすべてのコントロールにGotFocus,LostFocusメソッドを追加
        /// </summary>
        /// <param name="parent">親</param>
        private void setFocusCallbacks(Control parent)
        {
            // Recurses depth first so nested children are wired too; this control's own Enter and
            // Leave are wired in InitializeComponent instead.
            foreach (Control c in parent.Controls)
            {
                if (c.Controls != null)
                {
                    setFocusCallbacks(c);
                }
                c.Enter += gotFocus;
                c.Leave += lostFocus;
            }
        }
        /// <summary>
        /// フォーカスゲット
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">Event引数</param>
        private void gotFocus(object sender, System.EventArgs e)
        {
            //GotFocus引数送信元判別
            if (sender is Agilent.BELDEREX.GuiModels.TextBoxStringField)
            {
                Agilent.BELDEREX.GuiModels.TextBoxStringField val
                    = (Agilent.BELDEREX.GuiModels.TextBoxStringField)sender;
                // Senders are matched by Name rather than by reference; the names set in
                // InitializeComponent are all distinct.
                if (this.datumField.Name.Equals(val.Name))
                {
                    if (userAccountState == Agilent.BELDEREX.GuiModels.MenuStateList.UserAccountState.READONLY)
                    {
                        changeMenu(this.stateList.MenuEditReadOnlyBoxState, this.datumField);
                    }
                    else
                    {
                        changeMenu(this.stateList.MenuEditTextBoxSelectState, this.datumField);
                    }
                }
                if (this.valueField.Name.Equals(val.Name))
                {
                    if (userAccountState == Agilent.BELDEREX.GuiModels.MenuStateList.UserAccountState.READONLY)
                    {
                        changeMenu(this.stateList.MenuEditReadOnlyBoxState, this.valueField);
                    }
                    else
                    {
                        changeMenu(this.stateList.MenuEditTextBoxSelectState, this.valueField);
                    }
                }
                if (this.afterDatumField.Name.Equals(val.Name))
                {
                    if (userAccountState == Agilent.BELDEREX.GuiModels.MenuStateList.UserAccountState.READONLY)
                    {
                        changeMenu(this.stateList.MenuEditReadOnlyBoxState, this.afterDatumField);
                    }
                    else
                    {
                        changeMenu(this.stateList.MenuEditTextBoxSelectState, this.afterDatumField);
                    }
                }
                if (this.afterValueField.Name.Equals(val.Name))
                {
                    if (userAccountState == Agilent.BELDEREX.GuiModels.MenuStateList.UserAccountState.READONLY)
                    {
                        changeMenu(this.stateList.MenuEditReadOnlyBoxState, this.afterValueField);
                    }
                    else
                    {
                        changeMenu(this.stateList.MenuEditTextBoxSelectState, this.afterValueField);
                    }
                }
            }
            // Any CheckBox sender takes this path; afterCheckBox is the only one created here.
            if (sender is CheckBox)
            {
                if (userAccountState == Agilent.BELDEREX.GuiModels.MenuStateList.UserAccountState.READONLY)
                {
                    changeMenu(stateList.MenuEditInitState, this);
                }
                else
                {
                    changeMenu(stateList.MenuEditCheckBoxSelectState, this);
                }
                return;
            }
        }
        /// <summary>
        /// フォーカスロスト
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">Event引数</param>
        private void lostFocus(object sender, System.EventArgs e)
        {
            //LostFocus引数送信元判別
            if (sender is Agilent.BELDEREX.GuiModels.TextBoxStringField)
            {
                Agilent.BELDEREX.GuiModels.TextBoxStringField val
                    = (Agilent.BELDEREX.GuiModels.TextBoxStringField)sender;
                if (this.datumField.Name.Equals(val.Name))
                {
                    // Leaving any text field resets the menu to the initial state, whatever the
                    // user account state.
                    changeMenu(this.stateList.MenuEditInitState, this.datumField);
                }
                if (this.valueField.Name.Equals(val.Name))
                {
                    changeMenu(this.stateList.MenuEditInitState, this.valueField);
                }
                if (this.afterDatumField.Name.Equals(val.Name))
                {
                    changeMenu(this.stateList.MenuEditInitState, this.afterDatumField);
                }
                if (this.afterValueField.Name.Equals(val.Name))
                {
                    changeMenu(this.stateList.MenuEditInitState, this.afterValueField);
                }
            }
            if (sender is CheckBox)
            {
                changeMenu(this.stateList.MenuEditInitState, this);
                return;
            }
        }
        /// <summary>
        /// 制御用のスレッドを経由して、Menu操作を実行する
        /// </summary>
        /// <param name="list">MenuのEnabled配列</param>
        /// <param name="menu">IEditMenuインターフェース</param>
        private void changeMenu(int[] list, Agilent.BELDEREX.GuiModels.IEditMenu menu)
        {
            // Focus events that arrive before any handler is attached do nothing.
            if (editMenuChangeRequest != null)
            {
                editMenuChangeRequest(list, menu);
            }
        }
        #endregion
        #region EditMenu未使用メソッド
        /// <summary>
        /// 未使用
        /// </summary>
        public void Cut()
        {
        }
        /// <summary>
        /// 未使用
        /// </summary>
        public void Copy()
        {
        }
        /// <summary>
        /// 未使用
        /// </summary>
        public void Paste()
        {
        }
        /// <summary>
        /// 未使用
        /// </summary>
        public void Rename()
        {
        }
        /// <summary>
        /// 未使用
        /// </summary>
        public void Delete()
        {
        }
        /// <summary>
        /// 未使用
        /// </summary>
        public void DeleteAll()
        {
        }
        /// <summary>
        /// チェックボックスの状態を切り替える
        /// </summary>
        void Agilent.BELDEREX.GuiModels.IEditMenu.Select()
        {
            //チェックボックス制御
            this.afterCheckBox.Checked = !this.afterCheckBox.Checked;
        }
        /// <summary>
        /// 未使用
        /// </summary>
        public void SelectAll()
        {
        }
        /// <summary>
        /// 未使用
        /// </summary>
        public void UnSelectAll()
        {
        }
        /// <summary>
        /// 未使用
        /// </summary>
        public void Extended()
        {
        }
        /// <summary>
        /// 未使用
        /// </summary>
        public void RemarkFlag()
        {
        }
        #endregion

		/// <summary> 
		/// 使用されているリソースに後処理を実行します。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			// Base disposal also disposes the child controls added in InitializeComponent.
			base.Dispose( disposing );
		}

		#region コンポーネント デザイナで生成されたコード 
		/// <summary> 
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this.contidionLabel = new System.Windows.Forms.Label();
			this.equalLabel = new System.Windows.Forms.Label();
			this.valueField = new Agilent.BELDEREX.GuiModels.TextBoxStringField();
			this.afterCheckBox = new System.Windows.Forms.CheckBox();
			this.afterValueField = new Agilent.BELDEREX.GuiModels.TextBoxStringField();
			this.afterEqualLabel = new System.Windows.Forms.Label();
			this.datumField = new Agilent.BELDEREX.GuiModels.TextBoxStringField();
			this.afterDatumField = new Agilent.BELDEREX.GuiModels.TextBoxStringField();
			this.SuspendLayout();
			// 
			// contidionLabel
			// 
			this.contidionLabel.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.contidionLabel.Location = new System.Drawing.Point(0, 4);
			this.contidionLabel.Name = "contidionLabel";
			this.contidionLabel.Size = new System.Drawing.Size(72, 20);
			this.contidionLabel.TabIndex = 0;
			this.contidionLabel.Text = "Condition :";
			this.contidionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// equalLabel
			// 
			this.equalLabel.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.equalLabel.Location = new System.Drawing.Point(157, 4);
			this.equalLabel.Name = "equalLabel";
			this.equalLabel.Size = new System.Drawing.Size(8, 20);
			this.equalLabel.TabIndex = 2;
			this.equalLabel.Text = "=";
			this.equalLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// valueField
			// 
			this.valueField.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.valueField.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.valueField.Location = new System.Drawing.Point(170, 4);
			this.valueField.Name = "valueField";
			this.valueField.ReadOnly = false;
			this.valueField.Size = new System.Drawing.Size(150, 20);
			this.valueField.TabIndex = 1;
			// 
			// afterCheckBox
			// 
			this.afterCheckBox.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.afterCheckBox.Location = new System.Drawing.Point(330, 4);
			this.afterCheckBox.Name = "afterCheckBox";
			this.afterCheckBox.Size = new System.Drawing.Size(55, 20);
			this.afterCheckBox.TabIndex = 2;
			this.afterCheckBox.Text = "After";
			this.afterCheckBox.CheckedChanged += new System.EventHandler(this.afterCheckBox_CheckedChanged);
			// 
			// afterValueField
			// 
			this.afterValueField.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.afterValueField.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.afterValueField.Location = new System.Drawing.Point(478, 4);
			this.afterValueField.Name = "afterValueField";
			this.afterValueField.ReadOnly = false;
			this.afterValueField.Size = new System.Drawing.Size(150, 20);
			this.afterValueField.TabIndex = 4;
			// 
			// afterEqualLabel
			// 
			this.afterEqualLabel.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.afterEqualLabel.Location = new System.Drawing.Point(465, 4);
			this.afterEqualLabel.Name = "afterEqualLabel";
			this.afterEqualLabel.Size = new System.Drawing.Size(8, 20);
			this.afterEqualLabel.TabIndex = 6;
			this.afterEqualLabel.Text = "=";
			this.afterEqualLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// datumField
			// 
			this.datumField.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.datumField.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.datumField.Location = new System.Drawing.Point(72, 4);
			this.datumField.Name = "datumField";
			this.datumField.ReadOnly = false;
			this.datumField.Size = new System.Drawing.Size(80, 20);
			this.datumField.TabIndex = 0;
			// 
			// afterDatumField
			// 
			this.afterDatumField.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.afterDatumField.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.afterDatumField.Location = new System.Drawing.Point(380, 4);
			this.afterDatumField.Name = "afterDatumField";
			this.afterDatumField.ReadOnly = false;
			this.afterDatumField.Size = new System.Drawing.Size(80, 20);
			this.afterDatumField.TabIndex = 3;
			// 
			// AutoAnalysisPointByDataUI
			// 
			this.Controls.Add(this.afterDatumField);
			this.Controls.Add(this.datumField);
			this.Controls.Add(this.afterValueField);
			this.Controls.Add(this.afterEqualLabel);
			this.Controls.Add(this.afterCheckBox);
			this.Controls.Add(this.valueField);
			this.Controls.Add(this.equalLabel);
			this.Controls.Add(this.contidionLabel);
			this.Name = "AutoAnalysisPointByDataUI";
			this.Size = new System.Drawing.Size(648, 28);
			this.Enter += new System.EventHandler(this.AutoAnalysisPointByDataUI_Enter);
			this.Leave += new System.EventHandler(this.AutoAnalysisPointByDataUI_Leave);
			this.Resize += new System.EventHandler(this.AutoAnalysisPointByDataUI_Resize);
			this.ResumeLayout(false);

		}
		#endregion

        #region EditMenu制御用メソッド
        /// <summary>
        /// フォーカスが入る
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">イベント引数</param>
        private void AutoAnalysisPointByDataUI_Enter(object sender, System.EventArgs e)
        {
            //フィールド入力(CheckBoxは除外)
            if (this.datumField.Focused)
            {
                // Gives the same menu state as the child's own Enter handler: read-only for
                // READONLY users, otherwise text selection.
                if (userAccountState == Agilent.BELDEREX.GuiModels.MenuStateList.UserAccountState.READONLY)
                {
                    changeMenu(this.stateList.MenuEditReadOnlyBoxState, this.datumField);
                }
                else
                {
                    changeMenu(this.stateList.MenuEditTextBoxSelectState, this.datumField);
                }
            }
            if (this.valueField.Focused)
            {
                if (userAccountState == Agilent.BELDEREX.GuiModels.MenuStateList.UserAccountState.READONLY)
                {
                    changeMenu(this.stateList.MenuEditReadOnlyBoxState, this.valueField);
                }
                else
                {
                    changeMenu(this.stateList.MenuEditTextBoxSelectState, this.valueField);
                }
            }
            if (this.afterDatumField.Focused)
            {
                if (userAccountState == Agilent.BELDEREX.GuiModels.MenuStateList.UserAccountState.READONLY)
                {
                    changeMenu(this.stateList.MenuEditReadOnlyBoxState, this.afterDatumField);
                }
                else
                {
                    changeMenu(this.stateList.MenuEditTextBoxSelectState, this.afterDatumField);
                }
            }
            if (this.afterValueField.Focused)
            {
                if (userAccountState == Agilent.BELDEREX.GuiModels.MenuStateList.UserAccountState.READONLY)
                {
                    changeMenu(this.stateList.MenuEditReadOnlyBoxState, this.afterValueField);
                }
                else
                {
                    changeMenu(this.stateList.MenuEditTextBoxSelectState, this.afterValueField);
                }
            }

            if (this.afterCheckBox.Focused)
            {
                // For READONLY users the check box gets the initial state, so the Select toggle is
                // not offered.
                if (userAccountState == Agilent.BELDEREX.GuiModels.MenuStateList.UserAccountState.READONLY)
                {
                    changeMenu(this.stateList.MenuEditInitState, this);
                }
                else
                {
                    changeMenu(this.stateList.MenuEditCheckBoxSelectState, this);
                }
            }
        }

        /// <summary>
        /// フォーカスが出る
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">イベント引数</param>
        private void AutoAnalysisPointByDataUI_Leave(object sender, System.EventArgs e)
        {
            //フィールド入力(CheckBoxは除外)
            if (this.datumField.Focused)
            {
                // Leaving the control resets the menu for whichever child still reports focus.
                changeMenu(this.stateList.MenuEditInitState, this.datumField);
            }
            if (this.valueField.Focused)
            {
                changeMenu(this.stateList.MenuEditInitState, this.valueField);
            }
            if (this.afterDatumField.Focused)
            {
                changeMenu(this.stateList.MenuEditInitState, this.afterDatumField);
            }
            if (this.afterValueField.Focused)
            {
                changeMenu(this.stateList.MenuEditInitState, this.afterValueField);
            }

            if (this.afterCheckBox.Focused)
            {
                changeMenu(this.stateList.MenuEditInitState, this);
            }
        }
        #endregion

	}
}

/*
 * A user control that edits list display preferences held by a ListPreferenceEditProxy: two check
 * boxes for data status and units, one radio pair for number format and one for display position.
 * SetProxy copies the proxy's values into the controls and only then stores the proxy, so the
 * CheckedChanged handlers fired during loading find the field null and write nothing back. After
 * that, each user change is written to the proxy at once. Calls to SetProxy must come before the
 * control can update any proxy.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;


namespace Agilent.BELDEREX.Analysis.Operation
{
    public class ListPreferenceEditUI : UserControl
    {
        #region フィールド

        /// <summary>
        /// Null until SetProxy finishes. Every handler checks it, so changes made before then stay
        /// in the controls only.
        /// </summary>
        private ListPreferenceEditProxy proxy;
        #endregion //フィールド

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ListPreferenceEditUI()
        {
            InitializeComponent();
        }
        #endregion //コンストラクタ

        /// <summary>
        /// 設定項目を初期化する
        /// </summary>
        /// <param name="proxy">プロキシー</param>
        public void  SetProxy(ListPreferenceEditProxy proxy)
        {
            Throw.ForNull(proxy);

            //表示する
            statusCheckBox.Checked = proxy.DataStatusVisible;

            //単位表示スタイルに応じて、単位表示チェック状態を設定する
            unitCheckBox.Checked = proxy.UnitDisplayStyle.Equals(
                ListDisplayUnitDisplayStyle.Value);

            //数値書式に応じて、数値書式ラジオボタンの選択状態を設定する
            if (proxy.NumberFormat.Equals(
                NumberDisplayFormat.EngineeringFormat))
            {
                // Both format buttons share one group box, so checking one unchecks the other. If
                // neither format matches, the previous selection is left as it is.
                this.engFormatRadioButton.Checked = true;
            }
            if (proxy.NumberFormat.Equals(NumberDisplayFormat.Scientific))
            {
                this.scientificRadioButton.Checked = true;
            }

            //表示位置に応じて、表示位置ラジオボタンの選択状態を設定する
            if (proxy.DisplayPosition.Equals(
                ListDisplayPosition.BottomLeftAlignment))
            {
                // Same rule for the position pair: a value matching neither button leaves the
                // current selection unchanged.
                this.bottomRadioButton.Checked = true;
            }
            if (proxy.DisplayPosition.Equals(
                ListDisplayPosition.RightTopAlignment))
            {
                this.rightRadioButton.Checked = true;
            }

            // Stored last on purpose. Moving this above the assignments would make their
            // CheckedChanged events write the loaded values straight back to the proxy.
            this.proxy = proxy;
        }

        /// <summary>
        /// 設定エディットが使用するフォントを取得／設定する
        /// </summary>
        public Font InputComponentFont
        {
            get 
            {
                // The data status box's font stands for all six input controls, which the setter
                // keeps in step.
                return statusCheckBox.Font;
            }
            set 
            {
                // The group boxes and the control keep their own bold font; only the check boxes
                // and radio buttons change.
                if (!(statusCheckBox.Font.Equals(value)))
                {
                    statusCheckBox.Font = value;
                    unitCheckBox.Font = value;
                    engFormatRadioButton.Font = value;
                    scientificRadioButton.Font = value;
                    bottomRadioButton.Font = value;
                    rightRadioButton.Font = value;
                }
            }
        }

        #region イベントハンドラ
        /// <summary>
        /// ステータスの有効状態が変更された
        /// </summary>
        /// <param name="sender">イベントの送信元</param>
        /// <param name="e">イベントの引数</param>
        private void statusCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (proxy != null)
            {
                proxy.DataStatusVisible = statusCheckBox.Checked;
            }
        }

        /// <summary>
        /// 単位の有効状態が変更された
        /// </summary>
        /// <param name="sender">イベントの送信元</param>
        /// <param name="e">イベントの引数</param>
        private void unitCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (proxy != null)
            {
                // Unchecking maps to No. A style loaded by SetProxy that is neither Value nor No
                // is replaced once the user toggles the box.
                proxy.UnitDisplayStyle = (unitCheckBox.Checked) ?
                    ListDisplayUnitDisplayStyle.Value :
                    ListDisplayUnitDisplayStyle.No;
            }
        }

        /// <summary>
        /// 数値書式ラジオボタンがクリックされた
        /// </summary>
        /// <param name="sender">イベントの送信元</param>
        /// <param name="e">イベントの引数</param>
        private void engFormatRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            // CheckedChanged fires on both buttons of a pair when the selection moves. The Checked
            // test makes sure only the newly selected button writes to the proxy.
            if (proxy != null && engFormatRadioButton.Checked)
            {
                // Eng Format
                proxy.NumberFormat = NumberDisplayFormat.EngineeringFormat;
            }
        }

        /// <summary>
        /// 数値書式ラジオボタンがクリックされた
        /// </summary>
        /// <param name="sender">イベントの送信元</param>
        /// <param name="e">イベントの引数</param>
        private void scientificRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            if (proxy != null && scientificRadioButton.Checked)
            {
                // Scientific
                proxy.NumberFormat = NumberDisplayFormat.Scientific;
            }
        }

        /// <summary>
        /// 表示位置ラジオボタンがクリックされた
        /// </summary>
        /// <param name="sender">イベントの送信元</param>
        /// <param name="e">イベントの引数</param>
        private void bottomRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            if (proxy != null && bottomRadioButton.Checked)
            {
                // BottomLeft
                proxy.DisplayPosition = ListDisplayPosition.BottomLeftAlignment;
            }
        }

        /// <summary>
        /// 表示位置ラジオボックスがクリックされた
        /// </summary>
        /// <param name="sender">イベントの送信元</param>
        /// <param name="e">イベントの引数</param>
        private void rightRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            if (proxy != null && rightRadioButton.Checked)
            {
                // TopRight
                proxy.DisplayPosition =
                    ListDisplayPosition.RightTopAlignment;
            }
        }
        #endregion //イベントハンドラ

        #region コンポーネントデザイナ生成コード
        /// <summary> 
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary> 
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            // Designer pattern: the container is released only on an explicit dispose, then the
            // base class releases the child controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// デザイナ サポートに必要なメソッドです。
        /// このメソッドの内容を 
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.positionGroup = new System.Windows.Forms.GroupBox();
            this.rightRadioButton = new System.Windows.Forms.RadioButton();
            this.bottomRadioButton = new System.Windows.Forms.RadioButton();
            this.numberFormatGroup = new System.Windows.Forms.GroupBox();
            this.scientificRadioButton = new System.Windows.Forms.RadioButton();
            this.engFormatRadioButton = new System.Windows.Forms.RadioButton();
            this.displayGroup = new System.Windows.Forms.GroupBox();
            this.unitCheckBox = new System.Windows.Forms.CheckBox();
            this.statusCheckBox = new System.Windows.Forms.CheckBox();
            this.positionGroup.SuspendLayout();
            this.numberFormatGroup.SuspendLayout();
            this.displayGroup.SuspendLayout();
            this.SuspendLayout();
            // 
            // positionGroup
            // 
            this.positionGroup.Controls.Add(this.rightRadioButton);
            this.positionGroup.Controls.Add(this.bottomRadioButton);
            this.positionGroup.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold);
            this.positionGroup.Location = new System.Drawing.Point(8, 185);
            this.positionGroup.Margin = new System.Windows.Forms.Padding(4);
            this.positionGroup.Name = "positionGroup";
            this.positionGroup.Padding = new System.Windows.Forms.Padding(4);
            this.positionGroup.Size = new System.Drawing.Size(376, 96);
            this.positionGroup.TabIndex = 6;
            this.positionGroup.TabStop = false;
            this.positionGroup.Text = "Position";
            // 
            // rightRadioButton
            // 
            this.rightRadioButton.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rightRadioButton.Location = new System.Drawing.Point(24, 56);
            this.rightRadioButton.Margin = new System.Windows.Forms.Padding(4);
            this.rightRadioButton.Name = "rightRadioButton";
            this.rightRadioButton.Size = new System.Drawing.Size(139, 32);
            this.rightRadioButton.TabIndex = 6;
            this.rightRadioButton.Text = "Right";
            this.rightRadioButton.CheckedChanged += new System.EventHandler(this.rightRadioButton_CheckedChanged);
            // 
            // bottomRadioButton
            // 
            this.bottomRadioButton.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bottomRadioButton.Location = new System.Drawing.Point(24, 24);
            this.bottomRadioButton.Name = "bottomRadioButton";
            this.bottomRadioButton.Size = new System.Drawing.Size(104, 24);
            this.bottomRadioButton.TabIndex = 5;
            this.bottomRadioButton.Text = "Bottom";
            this.bottomRadioButton.CheckedChanged += new System.EventHandler(this.bottomRadioButton_CheckedChanged);
            // 
            // numberFormatGroup
            // 
            this.numberFormatGroup.Controls.Add(this.scientificRadioButton);
            this.numberFormatGroup.Controls.Add(this.engFormatRadioButton);
            this.numberFormatGroup.Location = new System.Drawing.Point(8, 80);
            this.numberFormatGroup.Name = "numberFormatGroup";
            this.numberFormatGroup.Size = new System.Drawing.Size(376, 96);
            this.numberFormatGroup.TabIndex = 1;
            this.numberFormatGroup.TabStop = false;
            this.numberFormatGroup.Text = "Number Format";
            // 
            // scientificRadioButton
            // 
            this.scientificRadioButton.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.scientificRadioButton.Location = new System.Drawing.Point(24, 56);
            this.scientificRadioButton.Name = "scientificRadioButton";
            this.scientificRadioButton.Size = new System.Drawing.Size(328, 24);
            this.scientificRadioButton.TabIndex = 4;
            this.scientificRadioButton.Text = "Scientific &Notation";
            this.scientificRadioButton.CheckedChanged += new System.EventHandler(this.scientificRadioButton_CheckedChanged);
            // 
            // engFormatRadioButton
            // 
            this.engFormatRadioButton.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.engFormatRadioButton.Location = new System.Drawing.Point(24, 24);
            this.engFormatRadioButton.Name = "engFormatRadioButton";
            this.engFormatRadioButton.Size = new System.Drawing.Size(328, 24);
            this.engFormatRadioButton.TabIndex = 3;
            this.engFormatRadioButton.Text = "&Engineering Format (with Unit Prefix)";
            this.engFormatRadioButton.CheckedChanged += new System.EventHandler(this.engFormatRadioButton_CheckedChanged);
            // 
            // displayGroup
            // 
            this.displayGroup.Controls.Add(this.unitCheckBox);
            this.displayGroup.Controls.Add(this.statusCheckBox);
            this.displayGroup.Location = new System.Drawing.Point(8, 8);
            this.displayGroup.Name = "displayGroup";
            this.displayGroup.Size = new System.Drawing.Size(376, 64);
            this.displayGroup.TabIndex = 0;
            this.displayGroup.TabStop = false;
            this.displayGroup.Text = "Display";
            // 
            // unitCheckBox
            // 
            this.unitCheckBox.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.unitCheckBox.Location = new System.Drawing.Point(200, 24);
            this.unitCheckBox.Name = "unitCheckBox";
            this.unitCheckBox.Size = new System.Drawing.Size(120, 24);
            this.unitCheckBox.TabIndex = 2;
            this.unitCheckBox.Text = "Physical &Unit";
            this.unitCheckBox.CheckedChanged += new System.EventHandler(this.unitCheckBox_CheckedChanged);
            // 
            // statusCheckBox
            // 
            this.statusCheckBox.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.statusCheckBox.Location = new System.Drawing.Point(40, 24);
            this.statusCheckBox.Name = "statusCheckBox";
            this.statusCheckBox.Size = new System.Drawing.Size(120, 24);
            this.statusCheckBox.TabIndex = 1;
            this.statusCheckBox.Text = "Data &Status";
            this.statusCheckBox.CheckedChanged += new System.EventHandler(this.statusCheckBox_CheckedChanged);
            // 
            // ListPreferenceEditUI
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.positionGroup);
            this.Controls.Add(this.numberFormatGroup);
            this.Controls.Add(this.displayGroup);
            this.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "ListPreferenceEditUI";
            this.Size = new System.Drawing.Size(397, 290);
            this.positionGroup.ResumeLayout(false);
            this.numberFormatGroup.ResumeLayout(false);
            this.displayGroup.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        private GroupBox positionGroup;
        private RadioButton rightRadioButton;
        private RadioButton bottomRadioButton;
        private GroupBox numberFormatGroup;
        private RadioButton scientificRadioButton;
        private RadioButton engFormatRadioButton;
        private GroupBox displayGroup;
        private CheckBox unitCheckBox;
        private CheckBox statusCheckBox;
    }
}

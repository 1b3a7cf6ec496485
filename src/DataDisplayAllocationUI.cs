/*
 * A user control whose single checkbox stands for the Multiple setting: reading or writing
 * Multiple reads or sets the box's checked state, and each change of that state, from the user or
 * from code, raises MultipleChanged.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Agilent.BELDEREX.DataModels;
using Agilent.BELDEREX.GuiModels.Applications;

namespace Agilent.BELDEREX.Analysis.Operation
{
	/// <summary>
	/// Agilent.BELDEREX.Analysis.Operation.DataDisplayAllocationUI の概要の説明です。
	/// </summary>
	public class DataDisplayAllocationUI : UserControl, IDataDisplayAllocationUI
	{
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.CheckBox checkBox_AllocateDisplayForEachTest;
		private event EventHandler	onMultipleChanged;

		public DataDisplayAllocationUI()
		{
			InitializeComponent();
			// Starting the event with a no-op handler keeps the invoke in the CheckedChanged
			// handler from meeting null when nobody has subscribed.
			this.onMultipleChanged = new EventHandler(Fallback);
			this.checkBox_AllocateDisplayForEachTest.CheckedChanged +=new EventHandler(checkBox_AllocateDisplayForEachTest_CheckedChanged);
		}
		public event EventHandler	MultipleChanged
		{
			add {
				onMultipleChanged += value;
			}
			remove {
				onMultipleChanged -= value;
			}
		}

		public bool		Multiple
		{
			get {
				return this.checkBox_AllocateDisplayForEachTest.Checked;
			}
			set {
				// A CheckBox raises CheckedChanged only when the state actually changes, so
				// setting the same value raises no MultipleChanged.
				this.checkBox_AllocateDisplayForEachTest.Checked		= value;
			}
		}

		private void checkBox_AllocateDisplayForEachTest_CheckedChanged(object sender, EventArgs args)
		{
			this.onMultipleChanged( this, EventArgs.Empty );
		}

		static private void Fallback( object sender, EventArgs args )
		{}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region コンポーネント デザイナで生成されたコード
		/// <summary> 
		/// デザイナ サポートに必要なメソッドです。
		/// このメソッドの内容をコード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
            this.checkBox_AllocateDisplayForEachTest = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // checkBox_AllocateDisplayForEachTest
            // 
            this.checkBox_AllocateDisplayForEachTest.Dock = System.Windows.Forms.DockStyle.Fill;
            this.checkBox_AllocateDisplayForEachTest.Location = new System.Drawing.Point(0, 0);
            this.checkBox_AllocateDisplayForEachTest.Name = "checkBox_AllocateDisplayForEachTest";
            this.checkBox_AllocateDisplayForEachTest.Size = new System.Drawing.Size(264, 24);
            this.checkBox_AllocateDisplayForEachTest.TabIndex = 3;
            this.checkBox_AllocateDisplayForEachTest.Text = "Allocate Data Display for each test";
            // 
            // DataDisplayAllocationUI
            // 
            this.Controls.Add(this.checkBox_AllocateDisplayForEachTest);
            this.Name = "DataDisplayAllocationUI";
            this.Size = new System.Drawing.Size(264, 24);
            this.ResumeLayout(false);

		}
		#endregion
	}
}

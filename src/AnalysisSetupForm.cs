/*
 * A tool window that edits an auto-analysis setup for either a primitive test setup or an
 * application test setup, and applies this form's analysis suite on a background thread. Each
 * constructor builds the designer controls first, binds an AutoAnalysisSetupEditor to the embedded
 * AutoAnalysisSetupUI, then calls Initialize to fix the width and bound the height. The Apply
 * button runs ProcessApplyAutoAnalysis asynchronously; the primitive path briefly swaps the
 * setup's suite for this form's suite and restores it afterwards. WndProc intercepts one window
 * message to collapse the form to its frame and later restore the saved size.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.Remoting.Messaging;
using System.Windows.Forms;
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;
using Agilent.BELDEREX.InterOpModels;
using Agilent.BELDEREX.Test.Methods.ApplicationTest.ServiceInterface;
using Agilent.BELDEREX.Test.Methods.PrimitiveTest.ServiceInterface;

namespace Agilent.BELDEREX.Analysis.Operation
{
	public class AnalysisSetupForm : Form
	{
		#region フィールド

		/// <summary>
		/// Null in the application-test path; ProcessApplyAutoAnalysis chooses its branch by
		/// testing this field.
		/// </summary>
		private IPrimitiveTestSetup testSetup = null;
		private IApplicationTestSetup appTestSetup = null;
		private IAnalysisSuite analysisSuite = null;
		private AutoAnalysisSetupEditor autoAnalysisEditor;
		/// <summary>
		/// Set only by the application-test constructor; the primitive path edits
		/// testSetup.AutoAnalysis instead.
		/// </summary>
		private IAutoAnalysisSetup autoAnalysisSetup = null;
		protected EventHandler onAutoAnalysisSetupChanged;
		/// <summary>
		/// Size and minimum size saved by WndProc before collapsing, and put back on the next
		/// intercepted message.
		/// </summary>
		private Size sizeBuffer;
		private Size minimumSizeBuffer;
		private IContainer components = null;
		private SplitContainer splitContainer1;
		private AutoAnalysisSetupUI autoAnalysisSetupUI;
		private Button applyButton;
		private Button closeButton;
		/// <summary>
		/// Serializes the save, swap and restore of testSetup.AnalysisSuite when Apply is clicked
		/// again before a previous run finishes.
		/// </summary>
		private readonly object applyLock = new object();
		#endregion

		#region プロパティ

		public IAnalysisSuite AnalysisSuite
		{
			get { return this.analysisSuite; }
		}

		#endregion

		#region コンストラクタ

		public AnalysisSetupForm(IPrimitiveTestSetup testSetup, IAnalysisSuite suite, EventHandler onChanged)
		{
			this.InitializeComponent();
			this.testSetup = testSetup;
			this.analysisSuite = suite;
			// autoAnalysisSetupUI exists only after InitializeComponent, so the designer call must
			// come first.
			this.autoAnalysisEditor = new AutoAnalysisSetupEditor(testSetup.AutoAnalysis, this.autoAnalysisSetupUI);
			this.onAutoAnalysisSetupChanged = onChanged;
			this.Initialize();
		}

		public AnalysisSetupForm(IApplicationTestSetup testSetup, IAnalysisSuite suite, EventHandler onChanged)
		{
			this.InitializeComponent();
			this.appTestSetup = testSetup;
			this.autoAnalysisSetup = testSetup.GetAutoAnalysisSetup();
			this.testSetup = null;
			this.analysisSuite = suite;
			this.autoAnalysisEditor = new AutoAnalysisSetupEditor(this.autoAnalysisSetup, this.autoAnalysisSetupUI);
			this.onAutoAnalysisSetupChanged = onChanged;
			this.Initialize();
		}

		private void Initialize()
		{
			int autoAnalysisSetupUIHeight = this.autoAnalysisSetupUI.Height;
			int uiHeight = this.splitContainer1.Panel1.ClientSize.Height;
			// The form can grow until Panel1 shows the whole setup UI: with the designer sizes, UI
			// height 496 and Panel1 about 207 high, the form may grow by about 289 pixels. Width
			// is locked because maximum and minimum share it.
			this.MaximumSize = new Size(this.Width, this.Height + autoAnalysisSetupUIHeight - uiHeight);
			this.MinimumSize = new Size(this.Width, this.Height);
		}

		#endregion

		#region イベント ハンドラ

		private void applyButton_Click(object sender, EventArgs e)
		{
			WaitUIProcessDelegate caller = new WaitUIProcessDelegate(this.ProcessApplyAutoAnalysis);
			// Runs the apply on a thread-pool thread so the window stays responsive; the
			// completion callback does nothing.
			caller.BeginInvoke(FinishApplyAutoAnalysis, null);
		}

		private void ProcessApplyAutoAnalysis()
		{
			if (testSetup != null)
			{
				lock (this.applyLock)
				{
					// Saves the setup's own suite so it can be put back; the using block scopes an
					// AutoRef on it for the whole swap.
					IAnalysisSuite analysisSuiteBuffer = testSetup.AnalysisSuite;
					using (new AutoRef(analysisSuiteBuffer))
					{
						testSetup.AnalysisSuite = this.analysisSuite;
						try
						{
							testSetup.ApplyAutoAnalysis(true);
						}
						finally
						{
							// Restores the original suite in finally, so it returns even when
							// ApplyAutoAnalysis throws.
							testSetup.AnalysisSuite = analysisSuiteBuffer;
						}
					}
				}
			}
			else
			{
				// The application path passes the setup and suite directly, with no swap and no
				// lock.
				appTestSetup.ApplyAutoAnalysis(this.autoAnalysisSetup, this.analysisSuite);
			}
		}

		private void FinishApplyAutoAnalysis(IAsyncResult asyncResult)
		{
		}

		/// <summary>
		/// 非同期処理の終了時処理を行う.
		/// </summary>
		/// <param name="asyncResult">非同期処理の結果が格納されたIAsyncResult型のデータを指定します.</param>
		/// <param name="method">非同期処理の終了後に実行したい処理が定義されたデリゲートを指定します.</param>
		/// <remarks>
		/// 本メソッドは非同期処理の終了時に実行されたい処理を実行させます.
		/// </remarks>
		protected void FinishAsyncProcess(IAsyncResult asyncResult, System.Delegate method)
		{
			try
			{
				// The cast holds only for results from a delegate's BeginInvoke, whose
				// AsyncDelegate must be a WaitUIProcessDelegate.
				WaitUIProcessDelegate caller = (WaitUIProcessDelegate)((AsyncResult)asyncResult).AsyncDelegate;
				caller.EndInvoke(asyncResult);
				if (method != null)
				{
					// The callback runs on a worker thread, so the method is posted to the UI
					// thread through the control.
					autoAnalysisSetupUI.BeginInvoke(method);
				}
			}
			catch
			{
			}
		}


		private void closeButton_Click(object sender, EventArgs e)
		{
			// closeButton is also the CancelButton, so Escape closes the form the same way.
			this.Close();
		}

		private void splitContainer1_Panel1_Paint(object sender, PaintEventArgs e)
		{

		}

		protected override void WndProc(ref Message m)
		{
			// The message never reaches base.WndProc. With a client height above 50 the form
			// collapses: the minimum drops to zero and the height shrinks by the client height,
			// for example 254, leaving only the frame; the next message sees a client height of 0
			// and restores both saved sizes.
			if (m.Msg == 0x00A3)
			{
				//AutoAnalysisSetupFormのサイズがあまり小さくなくなったとき
				Size clientSize = ClientSize;
				if (clientSize.Height > 50)
				{
					this.minimumSizeBuffer = this.MinimumSize;
					this.sizeBuffer = this.Size;
					this.MinimumSize = new Size(0, 0);
					this.Size = new Size(Size.Width, Size.Height - ClientSize.Height);
				}
				else
				{
					this.Size = sizeBuffer;
					this.MinimumSize = minimumSizeBuffer;
				}

			}
			else
			{
				base.WndProc(ref m);
			}
		}

		#endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Panel2 holding the buttons is fixed, so resizing changes only Panel1, which scrolls
		/// because the 496-high UI is taller than it.
		/// </summary>
		private void InitializeComponent()
		{
			this.splitContainer1 = new SplitContainer();
			this.autoAnalysisSetupUI = new AutoAnalysisSetupUI();
			this.applyButton = new Button();
			this.closeButton = new Button();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			this.SuspendLayout();
			this.splitContainer1.Dock = DockStyle.Fill;
			this.splitContainer1.FixedPanel = FixedPanel.Panel2;
			this.splitContainer1.IsSplitterFixed = true;
			this.splitContainer1.Location = new Point(0, 0);
			this.splitContainer1.Name = "splitContainer1";
			this.splitContainer1.Orientation = Orientation.Horizontal;
			this.splitContainer1.Panel1.AutoScroll = true;
			this.splitContainer1.Panel1.Controls.Add(this.autoAnalysisSetupUI);
			this.splitContainer1.Panel1.Paint += this.splitContainer1_Panel1_Paint;
			this.splitContainer1.Panel2.Controls.Add(this.applyButton);
			this.splitContainer1.Panel2.Controls.Add(this.closeButton);
			this.splitContainer1.Size = new Size(673, 254);
			this.splitContainer1.SplitterDistance = 207;
			this.splitContainer1.TabIndex = 3;
			this.autoAnalysisSetupUI.Dock = DockStyle.Top;
			this.autoAnalysisSetupUI.Font = new Font("Tahoma", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.autoAnalysisSetupUI.Location = new Point(0, 0);
			this.autoAnalysisSetupUI.Name = "autoAnalysisSetupUI";
			this.autoAnalysisSetupUI.Size = new Size(656, 496);
			this.autoAnalysisSetupUI.TabIndex = 1;
			this.applyButton.Location = new Point(496, 11);
			this.applyButton.Name = "applyButton";
			this.applyButton.Size = new Size(75, 23);
			this.applyButton.TabIndex = 4;
			this.applyButton.Text = "Apply";
			this.applyButton.UseVisualStyleBackColor = true;
			this.applyButton.Click += this.applyButton_Click;
			this.closeButton.DialogResult = DialogResult.Cancel;
			this.closeButton.Location = new Point(589, 11);
			this.closeButton.Name = "closeButton";
			this.closeButton.Size = new Size(75, 23);
			this.closeButton.TabIndex = 3;
			this.closeButton.Text = "Close";
			this.closeButton.UseVisualStyleBackColor = true;
			this.closeButton.Click += this.closeButton_Click;
			this.AcceptButton = this.applyButton;
			this.AutoScaleDimensions = new SizeF(6f, 13f);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.CancelButton = this.closeButton;
			this.ClientSize = new Size(673, 254);
			this.Controls.Add(this.splitContainer1);
			this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AnalysisSetupForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Text = "Analysis Setup";
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel2.ResumeLayout(false);
			this.splitContainer1.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#region デリゲート型

		/// <summary>
		/// Parameterless signature used with BeginInvoke and EndInvoke for background work.
		/// </summary>
		protected delegate void WaitUIProcessDelegate();

		#endregion
	}
}

/*
 * A print-options dialog that mirrors a DataDisplayPrintProxy. SetProxy copies the proxy's range,
 * target, scaling and keep-aspect settings into the radio buttons and checkbox. Each click handler
 * then writes the chosen option back into that same proxy. The scaling percentage field is bound
 * to the proxy's numeric proxy instead of being handled here. Until SetProxy is called the proxy
 * is null, so the handlers only update control state and skip the write.
 */
namespace Agilent.BELDEREX.Analysis.Operation
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;

	public class DataDisplayPrintDialog : Agilent.BELDEREX.GuiModels.AutoForm
	{
		public const string PrintFormTitle = "Print";
		public const string PreviewFormTitle = "Print Preview";

		public const string PreviewButtonText = "Pre&view";
		public const string NextButtonText = "&Next";

		private DataDisplayPrintProxy proxy;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.GroupBox printRangeGroupBox;
		private System.Windows.Forms.RadioButton rangeAllRadioButton;
		private System.Windows.Forms.RadioButton rangeGraphRadioButton;
		private System.Windows.Forms.GroupBox printTargetGroupBox;
		private System.Windows.Forms.RadioButton targetCurrentRadioButton;
		private System.Windows.Forms.RadioButton targetAllRadioButton;
		private System.Windows.Forms.Button nextButton;
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.GroupBox scalingGroupBox;
		private System.Windows.Forms.RadioButton adjustRadioButton;
		private System.Windows.Forms.Label normalSizeLabel;
		private System.Windows.Forms.RadioButton fitToPageRadioButton;
		private System.Windows.Forms.CheckBox keepAspectCheckBox;
		private Agilent.BELDEREX.GuiModels.TextBoxNumericField scalingValueField;

		public DataDisplayPrintDialog() : this(false)
		{
		}

		public DataDisplayPrintDialog(bool previewMode)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// In preview mode the data-to-print choice is locked, whatever target the proxy later
			// reports.
			this.printTargetGroupBox.Enabled = !previewMode;

			// setup event handlers
			this.rangeAllRadioButton.Click += new EventHandler(this.RangeAllRadioButton_Click);
			// These handlers hang on Click, not CheckedChanged, so setting Checked from code in
			// SetProxy does not write back into the proxy.
			this.rangeGraphRadioButton.Click += new EventHandler(this.RangeGraphRadioButton_Click);
			this.targetCurrentRadioButton.Click += new EventHandler(this.TargetCurrentRadioButton_Click);
			this.targetAllRadioButton.Click += new EventHandler(this.TargetAllRadioButton_Click);
			this.adjustRadioButton.Click += new EventHandler(this.AdjustRadioButton_Click);
			this.fitToPageRadioButton.Click += new EventHandler(this.FitToPageRadioButton_Click);
			this.keepAspectCheckBox.Click += new EventHandler(this.KeepAspectCheckBox_Click);
			
			// initialize dependents
			this.proxy = null;
		}

		/// <summary>
		/// The dialog's options only take effect once this is called; a null argument throws on the
		/// first property read. Each pair of radio buttons is set by equality with one enum value,
		/// so a value matching neither leaves both unchecked. Keep-aspect is enabled only for
		/// FitToPage, which is the same rule the Adjust and FitToPage handlers apply later.
		/// </summary>
		public void SetProxy(DataDisplayPrintProxy argProxy)
		{
			// storage new proxy
			this.proxy = argProxy;
			
			// refresh new ranges
			this.rangeGraphRadioButton.Checked = this.proxy.Range.Equals(PrintRange.GraphOnly);
			this.rangeAllRadioButton.Checked = this.proxy.Range.Equals(PrintRange.Whole);
			
			// refresh new targets
			this.targetCurrentRadioButton.Checked = this.proxy.Target.Equals(PrintTarget.CurrentOnly);
			this.targetAllRadioButton.Checked = this.proxy.Target.Equals(PrintTarget.All);
			
			// refresh new scalings
			this.adjustRadioButton.Checked = this.proxy.Scaling.Equals(PrintScaling.AdjustTo);
			this.fitToPageRadioButton.Checked = this.proxy.Scaling.Equals(PrintScaling.FitToPage);
			
			// refresh scaling percentage
			this.keepAspectCheckBox.Checked = this.proxy.KeepAspect;
			this.keepAspectCheckBox.Enabled = this.proxy.Scaling.Equals(PrintScaling.FitToPage);
			// Binds the numeric text field to the proxy's scaling-percentage proxy, so this dialog
			// never reads or writes the percentage itself.
			this.scalingValueField.Coordinator.Proxy = this.proxy.ScalingValueProxy;
		}

		/// <summary>
		/// Setting the title also picks the accept button's label: exactly PreviewFormTitle gives
		/// "Pre&amp;view", and any other title gives "&amp;Next". InitializeComponent assigns Text
		/// only after nextButton exists, so this setter is safe to reach during construction. A
		/// null title throws on Equals.
		/// </summary>
		public override String Text
		{
			get
			{
				return base.Text;
			}
			set
			{
				base.Text = value;

				if (value.Equals(DataDisplayPrintDialog.PreviewFormTitle))
				{
					this.nextButton.Text = DataDisplayPrintDialog.PreviewButtonText;
				}
				else
				{
					this.nextButton.Text = DataDisplayPrintDialog.NextButtonText;
				}
			}
		}

		private void RangeAllRadioButton_Click(object sender, EventArgs e)
		{
			if (this.proxy != null) 
			{
				this.proxy.Range = PrintRange.Whole;
			}
		}

		private void RangeGraphRadioButton_Click(object sender, EventArgs e)
		{
			if (this.proxy != null) 
			{
				this.proxy.Range = PrintRange.GraphOnly;
			}
		}

		private void TargetCurrentRadioButton_Click(object sender, EventArgs e)
		{
			if (this.proxy != null) 
			{
				this.proxy.Target = PrintTarget.CurrentOnly;
			}	
		}

		private void TargetAllRadioButton_Click(object sender, EventArgs e)
		{
			if (this.proxy != null) 
			{
				this.proxy.Target = PrintTarget.All;
			}	
		}

		private void AdjustRadioButton_Click(object sender, EventArgs e)
		{
			if (this.proxy != null) 
			{
				this.proxy.Scaling = PrintScaling.AdjustTo;
			}
			// Adjust-to scaling uses a fixed percentage, so keep-aspect has no role and is
			// disabled; this runs even when no proxy is set.
			this.keepAspectCheckBox.Enabled = false;
		}

		private void FitToPageRadioButton_Click(object sender, EventArgs e)
		{
			if (this.proxy != null) 
			{
				this.proxy.Scaling = PrintScaling.FitToPage;
			}
			this.keepAspectCheckBox.Enabled = true;
		}

		private void KeepAspectCheckBox_Click(object sender, EventArgs e)
		{
			if (this.proxy != null) 
			{
				// A CheckBox toggles its Checked state before raising Click, so this copies the
				// new value, not the old one.
				this.proxy.KeepAspect = this.keepAspectCheckBox.Checked;
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.printTargetGroupBox = new System.Windows.Forms.GroupBox();
			this.targetAllRadioButton = new System.Windows.Forms.RadioButton();
			this.targetCurrentRadioButton = new System.Windows.Forms.RadioButton();
			this.nextButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.printRangeGroupBox = new System.Windows.Forms.GroupBox();
			this.rangeGraphRadioButton = new System.Windows.Forms.RadioButton();
			this.rangeAllRadioButton = new System.Windows.Forms.RadioButton();
			this.scalingGroupBox = new System.Windows.Forms.GroupBox();
			this.keepAspectCheckBox = new System.Windows.Forms.CheckBox();
			this.fitToPageRadioButton = new System.Windows.Forms.RadioButton();
			this.normalSizeLabel = new System.Windows.Forms.Label();
			this.scalingValueField = new Agilent.BELDEREX.GuiModels.TextBoxNumericField();
			this.adjustRadioButton = new System.Windows.Forms.RadioButton();
			this.printTargetGroupBox.SuspendLayout();
			this.printRangeGroupBox.SuspendLayout();
			this.scalingGroupBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// printTargetGroupBox
			// 
			this.printTargetGroupBox.Controls.Add(this.targetAllRadioButton);
			this.printTargetGroupBox.Controls.Add(this.targetCurrentRadioButton);
			this.printTargetGroupBox.Location = new System.Drawing.Point(8, 96);
			this.printTargetGroupBox.Name = "printTargetGroupBox";
			this.printTargetGroupBox.Size = new System.Drawing.Size(376, 80);
			this.printTargetGroupBox.TabIndex = 1;
			this.printTargetGroupBox.TabStop = false;
			this.printTargetGroupBox.Text = "Data to print";
			// 
			// targetAllRadioButton
			// 
			this.targetAllRadioButton.Location = new System.Drawing.Point(48, 48);
			this.targetAllRadioButton.Name = "targetAllRadioButton";
			this.targetAllRadioButton.Size = new System.Drawing.Size(184, 24);
			this.targetAllRadioButton.TabIndex = 4;
			this.targetAllRadioButton.Text = "&All opened Data Display";
			// 
			// targetCurrentRadioButton
			// 
			this.targetCurrentRadioButton.Location = new System.Drawing.Point(48, 24);
			this.targetCurrentRadioButton.Name = "targetCurrentRadioButton";
			this.targetCurrentRadioButton.Size = new System.Drawing.Size(184, 24);
			this.targetCurrentRadioButton.TabIndex = 3;
			this.targetCurrentRadioButton.Text = "&Current Data Display";
			// 
			// nextButton
			// 
			this.nextButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.nextButton.Location = new System.Drawing.Point(206, 296);
			this.nextButton.Name = "nextButton";
			this.nextButton.Size = new System.Drawing.Size(86, 24);
			this.nextButton.TabIndex = 101;
			this.nextButton.Text = DataDisplayPrintDialog.NextButtonText;
			// 
			// cancelButton
			// 
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(298, 296);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(86, 24);
			this.cancelButton.TabIndex = 102;
			this.cancelButton.Text = "Cancel";
			// 
			// printRangeGroupBox
			// 
			this.printRangeGroupBox.Controls.Add(this.rangeGraphRadioButton);
			this.printRangeGroupBox.Controls.Add(this.rangeAllRadioButton);
			this.printRangeGroupBox.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.printRangeGroupBox.Location = new System.Drawing.Point(8, 8);
			this.printRangeGroupBox.Name = "printRangeGroupBox";
			this.printRangeGroupBox.Size = new System.Drawing.Size(376, 80);
			this.printRangeGroupBox.TabIndex = 0;
			this.printRangeGroupBox.TabStop = false;
			this.printRangeGroupBox.Text = "Print Range";
			// 
			// rangeGraphRadioButton
			// 
			this.rangeGraphRadioButton.Location = new System.Drawing.Point(48, 48);
			this.rangeGraphRadioButton.Name = "rangeGraphRadioButton";
			this.rangeGraphRadioButton.Size = new System.Drawing.Size(184, 24);
			this.rangeGraphRadioButton.TabIndex = 2;
			this.rangeGraphRadioButton.Text = "&Graph Only";
			// 
			// rangeAllRadioButton
			// 
			this.rangeAllRadioButton.Location = new System.Drawing.Point(48, 24);
			this.rangeAllRadioButton.Name = "rangeAllRadioButton";
			this.rangeAllRadioButton.Size = new System.Drawing.Size(184, 24);
			this.rangeAllRadioButton.TabIndex = 1;
			this.rangeAllRadioButton.Text = "&Whole DataDisplay";
			// 
			// scalingGroupBox
			// 
			this.scalingGroupBox.Controls.Add(this.keepAspectCheckBox);
			this.scalingGroupBox.Controls.Add(this.fitToPageRadioButton);
			this.scalingGroupBox.Controls.Add(this.normalSizeLabel);
			this.scalingGroupBox.Controls.Add(this.scalingValueField);
			this.scalingGroupBox.Controls.Add(this.adjustRadioButton);
			this.scalingGroupBox.Location = new System.Drawing.Point(8, 184);
			this.scalingGroupBox.Name = "scalingGroupBox";
			this.scalingGroupBox.Size = new System.Drawing.Size(376, 104);
			this.scalingGroupBox.TabIndex = 6;
			this.scalingGroupBox.TabStop = false;
			this.scalingGroupBox.Text = "Scaling";
			// 
			// keepAspectCheckBox
			// 
			this.keepAspectCheckBox.Location = new System.Drawing.Point(80, 72);
			this.keepAspectCheckBox.Name = "keepAspectCheckBox";
			this.keepAspectCheckBox.Size = new System.Drawing.Size(144, 24);
			this.keepAspectCheckBox.TabIndex = 8;
			this.keepAspectCheckBox.Text = "Keep Aspect &Ratio";
			// 
			// fitToPageRadioButton
			// 
			this.fitToPageRadioButton.Location = new System.Drawing.Point(48, 48);
			this.fitToPageRadioButton.Name = "fitToPageRadioButton";
			this.fitToPageRadioButton.Size = new System.Drawing.Size(104, 24);
			this.fitToPageRadioButton.TabIndex = 6;
			this.fitToPageRadioButton.Text = "&Fit To Page";
			// 
			// normalSizeLabel
			// 
			this.normalSizeLabel.Location = new System.Drawing.Point(208, 26);
			this.normalSizeLabel.Name = "normalSizeLabel";
			this.normalSizeLabel.Size = new System.Drawing.Size(100, 16);
			this.normalSizeLabel.TabIndex = 2;
			this.normalSizeLabel.Text = "%  Normal Size";
			// 
			// scalingValueField
			// 
			this.scalingValueField.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.scalingValueField.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.scalingValueField.Location = new System.Drawing.Point(144, 24);
			this.scalingValueField.Name = "scalingValueField";
			this.scalingValueField.ReadOnly = false;
			this.scalingValueField.Size = new System.Drawing.Size(64, 24);
			this.scalingValueField.TabIndex = 7;
			this.scalingValueField.ToggledNumericKeyPadButton = false;
			// 
			// adjustRadioButton
			// 
			this.adjustRadioButton.Location = new System.Drawing.Point(48, 24);
			this.adjustRadioButton.Name = "adjustRadioButton";
			this.adjustRadioButton.Size = new System.Drawing.Size(104, 24);
			this.adjustRadioButton.TabIndex = 5;
			this.adjustRadioButton.Text = "A&djust To:";
			// 
			// DataDisplayPrintDialog
			// 
			this.AcceptButton = this.nextButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 16);
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(394, 328);
			this.Controls.Add(this.scalingGroupBox);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.nextButton);
			this.Controls.Add(this.printTargetGroupBox);
			this.Controls.Add(this.printRangeGroupBox);
			this.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DataDisplayPrintDialog";
			this.Text = DataDisplayPrintDialog.PrintFormTitle;
			this.printTargetGroupBox.ResumeLayout(false);
			this.printRangeGroupBox.ResumeLayout(false);
			this.scalingGroupBox.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}

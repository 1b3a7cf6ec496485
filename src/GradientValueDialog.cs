using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Agilent.BELDEREX.GuiModels;

namespace Agilent.BELDEREX.Analysis.Operation
{
	/// <summary>
	/// Dialog that takes the gradient of an analysis line. OK closes it with DialogResult.OK, and
	/// the caller then copies the gradient from the proxy; Cancel leaves the line as it was.
	/// </summary>
	public class GradientValueDialog : AutoForm
	{
		private Label gradientLabel;
		private TextBoxNumericField gradientField;
		protected Button okButton;
		protected Button cancelButton;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// The constructor.
		/// </summary>
		public GradientValueDialog()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Binds the gradient field to the proxy's gradient.
		/// </summary>
		public void SetProxy(GradientValueProxy proxy)
		{
			// A null proxy is rejected before the field is bound.
			Throw.ForNull(proxy);

			gradientField.Coordinator.Proxy = proxy.GradientProxy;
		}

		/// <summary>
		/// The messenger tells the user why a typed gradient was refused.
		/// </summary>
		public void SetMessenger(IMessenger messenger)
		{
			gradientField.Coordinator.Messenger = messenger;
		}

		/// <summary>
		/// Clean up any resources being used.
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
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.gradientLabel = new System.Windows.Forms.Label();
			this.gradientField = new Agilent.BELDEREX.GuiModels.TextBoxNumericField();
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// gradientLabel
			// 
			this.gradientLabel.Location = new System.Drawing.Point(16, 18);
			this.gradientLabel.Name = "gradientLabel";
			this.gradientLabel.Size = new System.Drawing.Size(80, 20);
			this.gradientLabel.TabIndex = 0;
			this.gradientLabel.Text = "&Gradient :";
			this.gradientLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// gradientField
			// 
			this.gradientField.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.gradientField.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.gradientField.Location = new System.Drawing.Point(104, 16);
			this.gradientField.Name = "gradientField";
			this.gradientField.ReadOnly = false;
			this.gradientField.Size = new System.Drawing.Size(160, 24);
			this.gradientField.TabIndex = 1;
			this.gradientField.ToggledNumericKeyPadButton = false;
			// 
			// okButton
			// 
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.Location = new System.Drawing.Point(86, 56);
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size(86, 24);
			this.okButton.TabIndex = 2;
			this.okButton.Text = "OK";
			// 
			// cancelButton
			// 
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(178, 56);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(86, 24);
			this.cancelButton.TabIndex = 3;
			this.cancelButton.Text = "Cancel";
			// 
			// GradientValueDialog
			// 
			this.AcceptButton = this.okButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 16);
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(280, 92);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.gradientField);
			this.Controls.Add(this.gradientLabel);
			this.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "GradientValueDialog";
			this.ShowInTaskbar = false;
			this.Text = "Gradient";
			this.ResumeLayout(false);

		}
	}
}

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Agilent.BELDEREX.Analysis.Operation
{
	/// <summary>
	/// Title strip of a result: the title of the shown setup, a pin button that keeps the result
	/// when newer ones arrive, and a close button. The pin button toggles its pushed state itself
	/// before any other Click handler runs, so handlers read the new state.
	/// </summary>
	public class SetupTitleUI : UserControl
	{
		private string title;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label titleLabel;
		private System.Windows.Forms.CheckBox pinButton;
		private System.Windows.Forms.Button closeButton;
		private System.Windows.Forms.ToolTip toolTip;

		public SetupTitleUI()
		{
			this.title = string.Empty;
			InitializeComponent();
		}

		/// <summary>
		/// The title shown in the strip, never null. It may be set from any thread: off the UI
		/// thread the label is updated later on the UI thread, without waiting. The getter returns
		/// the stored string at once, so callers may lock on it.
		/// </summary>
		[Browsable(true)]
		public override string Text
		{
			get { return this.title; }
			set
			{
				string text = (value != null) ? value : string.Empty;
				this.title = text;
				if (this.InvokeRequired && this.IsHandleCreated)
				{
					this.BeginInvoke(new MethodInvoker(this.ShowTitle));
				}
				else
				{
					this.ShowTitle();
				}
			}
		}

		/// <summary>
		/// A toggle button, hidden until a window with several results shows it: each click flips
		/// PinButtonPushed before the Click handlers run.
		/// </summary>
		public CheckBox PinButton
		{
			get { return this.pinButton; }
		}

		public Button CloseButton
		{
			get { return this.closeButton; }
		}

		/// <summary>
		/// Whether the pin button shows pushed. Setting it raises no Click.
		/// </summary>
		public bool PinButtonPushed
		{
			get { return this.pinButton.Checked; }
			set { this.pinButton.Checked = value; }
		}

		private void ShowTitle()
		{
			if (this.IsDisposed)
			{
				return;
			}
			this.titleLabel.Text = this.title;
			this.toolTip.SetToolTip(this.titleLabel, this.title);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (this.components != null)
				{
					this.components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.titleLabel = new System.Windows.Forms.Label();
			this.pinButton = new System.Windows.Forms.CheckBox();
			this.closeButton = new System.Windows.Forms.Button();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.SuspendLayout();
			//
			// titleLabel
			//
			this.titleLabel.AutoEllipsis = true;
			this.titleLabel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.titleLabel.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.titleLabel.Location = new System.Drawing.Point(0, 0);
			this.titleLabel.Name = "titleLabel";
			this.titleLabel.Padding = new System.Windows.Forms.Padding(4, 0, 0, 0);
			this.titleLabel.Size = new System.Drawing.Size(736, 34);
			this.titleLabel.TabIndex = 0;
			this.titleLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			// pinButton
			//
			this.pinButton.Appearance = System.Windows.Forms.Appearance.Button;
			this.pinButton.Dock = System.Windows.Forms.DockStyle.Right;
			this.pinButton.Location = new System.Drawing.Point(736, 0);
			this.pinButton.Name = "pinButton";
			this.pinButton.Size = new System.Drawing.Size(34, 34);
			this.pinButton.TabIndex = 1;
			this.pinButton.TabStop = false;
			this.pinButton.Text = "Pin";
			this.pinButton.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.pinButton.Visible = false;
			this.toolTip.SetToolTip(this.pinButton, "Pin: keep this result when new results arrive");
			//
			// closeButton
			//
			this.closeButton.Dock = System.Windows.Forms.DockStyle.Right;
			this.closeButton.Location = new System.Drawing.Point(770, 0);
			this.closeButton.Name = "closeButton";
			this.closeButton.Size = new System.Drawing.Size(26, 34);
			this.closeButton.TabIndex = 2;
			this.closeButton.TabStop = false;
			this.closeButton.Text = "X";
			this.toolTip.SetToolTip(this.closeButton, "Close this result");
			//
			// SetupTitleUI
			//
			this.Controls.Add(this.titleLabel);
			this.Controls.Add(this.pinButton);
			this.Controls.Add(this.closeButton);
			this.Name = "SetupTitleUI";
			this.Size = new System.Drawing.Size(796, 34);
			this.ResumeLayout(false);

		}
		#endregion
	}
}

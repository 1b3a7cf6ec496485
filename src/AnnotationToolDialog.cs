/*
 * A small, fixed-size tool window with seven icon buttons for working on a text annotation. It
 * keeps no state of its own: each public event forwards straight to one button's Click, so
 * subscribers are attached to the buttons themselves. The buttons are 30 pixels square and sit in
 * one row at x = 0, 32, 64, 96, 128, 160 and 192. Their tab order runs left to right, matching
 * these positions. InitializeComponent has to run in the constructor before anyone subscribes,
 * because every event accessor dereferences its button field.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;

using Agilent.BELDEREX.GuiModels;

namespace Agilent.BELDEREX.Analysis.Operation
{
	public class AnnotationToolDialog : AutoForm
	{
		private System.Windows.Forms.ToolTip toolTip;
		private System.Windows.Forms.Button textEditButton;
		private System.Windows.Forms.Button textSizeButton;
		private System.Windows.Forms.Button fontButton;
		private System.Windows.Forms.Button foreColorButton;
		private System.Windows.Forms.Button backColorButton;
		private System.Windows.Forms.Button frameVisibleButton;
		private System.Windows.Forms.Button deleteButton;

		private System.ComponentModel.IContainer components;

		public AnnotationToolDialog()
		{
			InitializeComponent();		
		}

		/// <summary>
		/// Notifies text edit action is selected
		/// </summary>
		public event System.EventHandler TextEditActionSelected {
			// Handlers are added to the button, not to this form, so the sender they receive is
			// the Button that was clicked, not the dialog.
			add{textEditButton.Click += value;}
			remove{textEditButton.Click -= value;}
		}

		/// <summary>
		/// Notifies text size action is selected
		/// </summary>
		public event System.EventHandler TextSizeActionSelected {
			add{textSizeButton.Click += value;}
			remove{textSizeButton.Click -= value;}
		}

		/// <summary>
		/// Notifies font action is selected
		/// </summary>
		public event System.EventHandler FontActionSelected {
			add{fontButton.Click += value;}
			remove{fontButton.Click -= value;}
		}

		/// <summary>
		/// Notifies fore ground color action is selected
		/// </summary>
		public event System.EventHandler ForeColorActionSelected {
			add{foreColorButton.Click += value;}
			remove{foreColorButton.Click -= value;}
		}

		/// <summary>
		/// Notifies back ground color action is selected
		/// </summary>
		public event System.EventHandler BackColorActionSelected {
			add{backColorButton.Click += value;}
			remove{backColorButton.Click -= value;}
		}

		/// <summary>
		/// Notifies frame visible/invisible action is selected
		/// </summary>
		public event System.EventHandler FrameVisibleButtonSelected {
			add{frameVisibleButton.Click += value;}
			remove{frameVisibleButton.Click -= value;}
		}

		/// <summary>
		/// Notifies delete action is selected
		/// </summary>
		public event System.EventHandler DeleteActionSelected {
			add{deleteButton.Click += value;}
			remove{deleteButton.Click -= value;}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only the container is disposed here; it owns the tooltip. The buttons are child
			// controls, so the base Form disposal releases them through the Controls collection.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AnnotationToolDialog));
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.textEditButton = new System.Windows.Forms.Button();
			this.fontButton = new System.Windows.Forms.Button();
			this.foreColorButton = new System.Windows.Forms.Button();
			this.backColorButton = new System.Windows.Forms.Button();
			this.deleteButton = new System.Windows.Forms.Button();
			this.frameVisibleButton = new System.Windows.Forms.Button();
			this.textSizeButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// textEditButton
			// 
			this.textEditButton.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.textEditButton.Image = ((System.Drawing.Image)(resources.GetObject("textEditButton.Image")));
			this.textEditButton.ImageAlign = System.Drawing.ContentAlignment.BottomRight;
			this.textEditButton.Location = new System.Drawing.Point(0, 0);
			this.textEditButton.Name = "textEditButton";
			this.textEditButton.Size = new System.Drawing.Size(30, 30);
			this.textEditButton.TabIndex = 0;
			this.toolTip.SetToolTip(this.textEditButton, "Edit Mode");
			// 
			// fontButton
			// 
			this.fontButton.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.fontButton.Image = ((System.Drawing.Image)(resources.GetObject("fontButton.Image")));
			this.fontButton.ImageAlign = System.Drawing.ContentAlignment.BottomRight;
			this.fontButton.Location = new System.Drawing.Point(64, 0);
			this.fontButton.Name = "fontButton";
			this.fontButton.Size = new System.Drawing.Size(30, 30);
			this.fontButton.TabIndex = 2;
			this.toolTip.SetToolTip(this.fontButton, "Font");
			// 
			// foreColorButton
			// 
			this.foreColorButton.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.foreColorButton.Image = ((System.Drawing.Image)(resources.GetObject("foreColorButton.Image")));
			this.foreColorButton.ImageAlign = System.Drawing.ContentAlignment.BottomRight;
			this.foreColorButton.Location = new System.Drawing.Point(96, 0);
			this.foreColorButton.Name = "foreColorButton";
			this.foreColorButton.Size = new System.Drawing.Size(30, 30);
			this.foreColorButton.TabIndex = 3;
			this.toolTip.SetToolTip(this.foreColorButton, "Text Color");
			// 
			// backColorButton
			// 
			this.backColorButton.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.backColorButton.Image = ((System.Drawing.Image)(resources.GetObject("backColorButton.Image")));
			this.backColorButton.ImageAlign = System.Drawing.ContentAlignment.BottomRight;
			this.backColorButton.Location = new System.Drawing.Point(128, 0);
			this.backColorButton.Name = "backColorButton";
			this.backColorButton.Size = new System.Drawing.Size(30, 30);
			this.backColorButton.TabIndex = 4;
			this.toolTip.SetToolTip(this.backColorButton, "Background Color");
			// 
			// deleteButton
			// 
			this.deleteButton.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.deleteButton.Image = ((System.Drawing.Image)(resources.GetObject("deleteButton.Image")));
			this.deleteButton.ImageAlign = System.Drawing.ContentAlignment.BottomRight;
			this.deleteButton.Location = new System.Drawing.Point(192, 0);
			this.deleteButton.Name = "deleteButton";
			this.deleteButton.Size = new System.Drawing.Size(30, 30);
			this.deleteButton.TabIndex = 6;
			this.toolTip.SetToolTip(this.deleteButton, "Delete");
			// 
			// frameVisibleButton
			// 
			this.frameVisibleButton.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.frameVisibleButton.Image = ((System.Drawing.Image)(resources.GetObject("frameVisibleButton.Image")));
			this.frameVisibleButton.ImageAlign = System.Drawing.ContentAlignment.BottomRight;
			this.frameVisibleButton.Location = new System.Drawing.Point(160, 0);
			this.frameVisibleButton.Name = "frameVisibleButton";
			this.frameVisibleButton.Size = new System.Drawing.Size(30, 30);
			this.frameVisibleButton.TabIndex = 5;
			this.toolTip.SetToolTip(this.frameVisibleButton, "Show/Hide Frame");
			// 
			// textSizeButton
			// 
			this.textSizeButton.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.textSizeButton.Image = ((System.Drawing.Image)(resources.GetObject("textSizeButton.Image")));
			this.textSizeButton.ImageAlign = System.Drawing.ContentAlignment.BottomRight;
			this.textSizeButton.Location = new System.Drawing.Point(32, 0);
			this.textSizeButton.Name = "textSizeButton";
			this.textSizeButton.Size = new System.Drawing.Size(30, 30);
			this.textSizeButton.TabIndex = 1;
			this.toolTip.SetToolTip(this.textSizeButton, "Size");
			// 
			// AnnotationToolDialog
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 16);
			this.ClientSize = new System.Drawing.Size(220, 27);
			this.Controls.Add(this.frameVisibleButton);
			this.Controls.Add(this.deleteButton);
			this.Controls.Add(this.backColorButton);
			this.Controls.Add(this.foreColorButton);
			this.Controls.Add(this.fontButton);
			this.Controls.Add(this.textSizeButton);
			this.Controls.Add(this.textEditButton);
			this.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.MaximizeBox = false;
			this.MaximumSize = new System.Drawing.Size(226, 54);
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(226, 54);
			this.Name = "AnnotationToolDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "Text";
			this.toolTip.SetToolTip(this, "Show/Hide Frame");
			this.ResumeLayout(false);

		}
		#endregion
	}
}

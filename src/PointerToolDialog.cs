/*
 * Small tool window with three 30-pixel buttons for shape, description visibility and delete, plus
 * a RotaryKnob. Each public event passes subscriptions straight to a button's Click or to the
 * knob's step events, so handlers receive the button or knob as the sender. The form disposes the
 * knob and its designer components with itself.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Agilent.BELDEREX.GuiModels;

namespace Agilent.BELDEREX.Analysis.Operation
{
	/// <summary>
	/// Marker ツールウィンドウ
	/// </summary>
	public class PointerToolDialog : AutoForm {
		private RotaryKnob knob;

		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button shapeButton;
		private System.Windows.Forms.Button descriptionVisibleButton;
		private System.Windows.Forms.Button deleteButton;
		private System.Windows.Forms.ToolTip toolTip;
		public PointerToolDialog()
		{
			InitializeComponent();
			// The knob is created after InitializeComponent so the form is fully built when it is
			// passed in.
			this.knob = new RotaryKnob (this);
			// Overrides the designer's 116-pixel width. The buttons sit at x 0, 32 and 64 and are
			// 30 wide, so the last one ends at 94.
			this.ClientSize = new Size (94, 30);
		}
		
		public event EventHandler ShapeActionSelected {
			add { shapeButton.Click += value; }
			remove { shapeButton.Click -= value; }
		}
		
		public event EventHandler DescriptionVisibleSelected {
			add { descriptionVisibleButton.Click += value; }
			remove { descriptionVisibleButton.Click -= value; }
		}
		
		public event EventHandler DeleteActionSelected {
			add { deleteButton.Click += value; }
			remove { deleteButton.Click -= value; }
		}

		public event RotaryKnob.StepEventHandler KnobSteppedLeft {
			add { this.knob.OnSteppedLeft += value; }
			remove { this.knob.OnSteppedLeft -= value; }
		}
		
		public event RotaryKnob.StepEventHandler KnobSteppedRight {
			add { this.knob.OnSteppedRight += value; }
			remove { this.knob.OnSteppedRight -= value; }
		}

		/// <summary>
		/// 使用されているリソースに後処理を実行します。
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if (disposing) {
				this.knob.Dispose();
				if ( components != null ) {
					components.Dispose();
				}
			}
			
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PointerToolDialog));
			this.shapeButton = new System.Windows.Forms.Button();
			this.deleteButton = new System.Windows.Forms.Button();
			this.descriptionVisibleButton = new System.Windows.Forms.Button();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.SuspendLayout();
			// 
			// shapeButton
			// 
			this.shapeButton.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.shapeButton.Image = ((System.Drawing.Image)(resources.GetObject("shapeButton.Image")));
			this.shapeButton.ImageAlign = System.Drawing.ContentAlignment.BottomRight;
			this.shapeButton.Location = new System.Drawing.Point(0, 0);
			this.shapeButton.Name = "shapeButton";
			this.shapeButton.Size = new System.Drawing.Size(30, 30);
			this.shapeButton.TabIndex = 1;
			this.toolTip.SetToolTip(this.shapeButton, "Shape");
			// 
			// deleteButton
			// 
			this.deleteButton.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.deleteButton.Image = ((System.Drawing.Image)(resources.GetObject("deleteButton.Image")));
			this.deleteButton.ImageAlign = System.Drawing.ContentAlignment.BottomRight;
			this.deleteButton.Location = new System.Drawing.Point(64, 0);
			this.deleteButton.Name = "deleteButton";
			this.deleteButton.Size = new System.Drawing.Size(30, 30);
			this.deleteButton.TabIndex = 3;
			this.toolTip.SetToolTip(this.deleteButton, "Delete");
			// 
			// descriptionVisibleButton
			// 
			this.descriptionVisibleButton.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.descriptionVisibleButton.Image = ((System.Drawing.Image)(resources.GetObject("descriptionVisibleButton.Image")));
			this.descriptionVisibleButton.ImageAlign = System.Drawing.ContentAlignment.BottomRight;
			this.descriptionVisibleButton.Location = new System.Drawing.Point(32, 0);
			this.descriptionVisibleButton.Name = "descriptionVisibleButton";
			this.descriptionVisibleButton.Size = new System.Drawing.Size(30, 30);
			this.descriptionVisibleButton.TabIndex = 2;
			this.toolTip.SetToolTip(this.descriptionVisibleButton, "Show/Hide Description");
			// 
			// PointerToolDialog
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 16);
			this.ClientSize = new System.Drawing.Size(116, 30);
			this.Controls.Add(this.descriptionVisibleButton);
			this.Controls.Add(this.deleteButton);
			this.Controls.Add(this.shapeButton);
			this.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PointerToolDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "Pointer";
			this.toolTip.SetToolTip(this, "Show/Hide Description");
			this.ResumeLayout(false);
		}
	}
}

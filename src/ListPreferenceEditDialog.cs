/*
 * A modal form that hosts a ListPreferenceEditUI bound to a proxy through SetProxy, with OK,
 * Cancel, Apply and a hidden Save as Default button. Apply raises Applying. OK raises Applying and
 * then closes. Cancel only closes and raises nothing. Double-clicking the caption toggles the form
 * between its full size and a caption-only height.
 */
namespace Agilent.BELDEREX.Analysis.Operation
{
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Agilent.BELDEREX.Analysis.Methods;
using Agilent.BELDEREX.Analysis.Methods.ListDisplayMethods;
using Agilent.BELDEREX.GuiModels;
using Agilent.BELDEREX.GuiModels.Composition;

public class ListPreferenceEditDialog : Agilent.BELDEREX.GuiModels.AutoForm
{
	// Standard Fields
	private ListPreferenceEditProxy			proxy= null;

	// Auto GenManager Fields
	private System.ComponentModel.Container components = null;
	protected System.Windows.Forms.Button saveButton;
	protected System.Windows.Forms.Button okButton;
	protected System.Windows.Forms.Button cancelButton;
	protected System.Windows.Forms.Button applyButton;
	private ListPreferenceEditUI listPreferenceEditUI;

	event EventHandler applying;
	private void Fallback (object sender, System.EventArgs e) {}
	public event System.EventHandler SaveAsDefault;
	
	// Constructor
	public ListPreferenceEditDialog()
	{
		InitializeComponent();
		this.proxy= null;
		// Keeps the applying delegate non-null so that OnApplying can call it directly.
		this.applying+= new EventHandler(this.Fallback);
		// Fixes the designer size as the maximum, and WndProc treats that maximum as the expanded
		// state.
		this.MaximumSize = this.Size;
	}
	#region Implementation

	public void SetProxy(ListPreferenceEditProxy proxy)
	{
		Throw.ForNull(proxy);
		this.proxy= proxy;
		this.listPreferenceEditUI.SetProxy(proxy);
	}

	#endregion
	
	#region Events

	public event EventHandler Applying
	{
		add { this.applying+= value; }
		remove { this.applying-= value; }
	}

	private void OnApplying()
	{
		this.applying(this, EventArgs.Empty);
	}

	private void OKButton_Click(object sender, System.EventArgs e)
	{
		// Applying is raised before Close so that subscribers act while the dialog is still open.
		this.OnApplying();
		this.Close();
	}

	private void CancelButton_Click(object sender, System.EventArgs e)
	{
		this.Close();
	}

	private void ApplyButton_Click(object sender, System.EventArgs e)
	{
		this.OnApplying();
	}
	#endregion

	#region Windows Form Designer generated code
	private void InitializeComponent()
	{
		this.applyButton = new System.Windows.Forms.Button();
		this.cancelButton = new System.Windows.Forms.Button();
		this.okButton = new System.Windows.Forms.Button();
		this.saveButton = new System.Windows.Forms.Button();
		this.listPreferenceEditUI = new Agilent.BELDEREX.Analysis.Operation.ListPreferenceEditUI();
		this.SuspendLayout();
		// 
		// applyButton
		// 
		this.applyButton.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
		this.applyButton.Location = new System.Drawing.Point(298, 290);
		this.applyButton.Name = "applyButton";
		this.applyButton.Size = new System.Drawing.Size(86, 24);
		this.applyButton.TabIndex = 103;
		this.applyButton.Text = "&Apply";
		this.applyButton.Click += new System.EventHandler(this.ApplyButton_Click);
		// 
		// cancelButton
		// 
		this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		this.cancelButton.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
		this.cancelButton.Location = new System.Drawing.Point(206, 290);
		this.cancelButton.Name = "cancelButton";
		this.cancelButton.Size = new System.Drawing.Size(86, 24);
		this.cancelButton.TabIndex = 102;
		this.cancelButton.Text = "Cancel";
		this.cancelButton.Click += new System.EventHandler(this.CancelButton_Click);
		// 
		// okButton
		// 
		this.okButton.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
		this.okButton.Location = new System.Drawing.Point(114, 290);
		this.okButton.Name = "okButton";
		this.okButton.Size = new System.Drawing.Size(86, 24);
		this.okButton.TabIndex = 101;
		this.okButton.Text = "OK";
		this.okButton.Click += new System.EventHandler(this.OKButton_Click);
		// 
		// saveButton
		// 
		this.saveButton.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
		this.saveButton.Location = new System.Drawing.Point(12, 290);
		this.saveButton.Name = "saveButton";
		this.saveButton.Size = new System.Drawing.Size(119, 24);
		this.saveButton.TabIndex = 90;
		this.saveButton.Text = "&Save as Default";
		this.saveButton.Visible = false;
		this.saveButton.Click += new System.EventHandler(this.saveButton_Click);
		// 
		// listPreferenceEditUI
		// 
		this.listPreferenceEditUI.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold);
		this.listPreferenceEditUI.Location = new System.Drawing.Point(0, 0);
		this.listPreferenceEditUI.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
		this.listPreferenceEditUI.Name = "listPreferenceEditUI";
		this.listPreferenceEditUI.Size = new System.Drawing.Size(392, 283);
		this.listPreferenceEditUI.TabIndex = 1;
		// 
		// ListPreferenceEditDialog
		// 
		this.AcceptButton = this.okButton;
		this.AutoScaleBaseSize = new System.Drawing.Size(7, 16);
		this.CancelButton = this.cancelButton;
		this.ClientSize = new System.Drawing.Size(392, 325);
		this.Controls.Add(this.listPreferenceEditUI);
		this.Controls.Add(this.applyButton);
		this.Controls.Add(this.cancelButton);
		this.Controls.Add(this.okButton);
		this.Controls.Add(this.saveButton);
		this.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
		this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.Name = "ListPreferenceEditDialog";
		this.ShowInTaskbar = false;
		this.Text = "List Display Preference";
		this.ResumeLayout(false);

	}
	#endregion

	protected override void WndProc(ref Message m)
	{
		const int WM_NCLBUTTONDBLCLK = 0xA3;
		switch (m.Msg)
		{
			// Toggle the form's size if its caption is double clicked.
			case WM_NCLBUTTONDBLCLK:
				System.Drawing.Size size= this.Size;
				if (size.Equals(this.MaximumSize))
				{
					// Subtracting the client height leaves only the caption and borders. For
					// example, an outer height of 360 with a client height of 325 collapses to 35.
					this.Size= new Size(this.Size.Width, this.Size.Height- this.ClientSize.Height);
				}
				else
				{
					this.Size= this.MaximumSize;
				}
				break;
			default:
				// All other messages, including other non-client clicks, get normal handling.
				base.WndProc(ref m);
				break;
		}
	}


	private void saveButton_Click(object sender, System.EventArgs e)
	{
		this.SaveAsDefault(sender, e);
	}

	// Dispose
	protected override void Dispose( bool disposing )
	{
		if( disposing && components != null ) components.Dispose();
		base.Dispose(disposing);
	}
}

}

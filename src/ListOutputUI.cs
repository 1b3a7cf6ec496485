/*
 * A user control that shows a banner, a drop-down "Preference" button and an owner-drawn details
 * ListView whose contents are driven by a ChainedListDisplay built over that ListView. Cell text
 * is drawn by hand. Selected rows are filled with the highlight colour, or dark gray when the list
 * lacks focus. Text follows each column header's alignment and is cut short with "..." to fit the
 * cell. The button drops down a menu whose Edit and Save as Default items are exposed so a host
 * can attach handlers. Disposing the control also disposes the display.
 */
namespace Agilent.BELDEREX.Analysis.Operation
{
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Agilent.BELDEREX.Nls;
using Agilent.BELDEREX.Analysis.Methods.ListDisplayMethods;
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;
using Agilent.BELDEREX.GuiModels;
using Agilent.BELDEREX.GuiModels.Applications;
using Agilent.BELDEREX.GuiModels.Composition;
using Agilent.BELDEREX.GuiModels.Plot;
using Agilent.BELDEREX.DataModels;
using Agilent.BELDEREX.DataModels.Output;
using Agilent.BELDEREX.DataModels.Analysis;
using Agilent.BELDEREX.Scripting.Operation;


public class ListOutputUI : System.Windows.Forms.UserControl
{
	// Standard Fields
	private System.ComponentModel.Container components = null;
	private System.Windows.Forms.Label	bannerLabel;
	private System.Windows.Forms.ListView	vectorListView;
	private System.Windows.Forms.ColumnHeader	indexColumn;
	private System.Windows.Forms.Button preferenceButton;
	private System.Windows.Forms.ImageList imageList;
	private System.Windows.Forms.ContextMenuStrip preferenceMenu;
	private System.Windows.Forms.ToolStripMenuItem editToolStripMenuItem;
	private System.Windows.Forms.ToolStripMenuItem saveToolStripMenuItem;


	#region Accessors
	public System.Windows.Forms.ToolStripMenuItem EditToolStripMenuItem
	{
		get { return(editToolStripMenuItem); }
	}
	public System.Windows.Forms.ToolStripMenuItem SaveAsDefaultToolStripMenuItem
	{
		get { return(saveToolStripMenuItem); }
	}
	#endregion

	// Constructor
	public ListOutputUI()
	{
		InitializeComponent();
		// The display can only be built after InitializeComponent, because it needs the ListView
		// instance; Dispose releases it together with the control.
		display= new ChainedListDisplay(vectorListView);
	}

	private static void Fallback(object sender, System.EventArgs e)
	{
	}

	protected override void OnLoad(EventArgs e)
	{
		base.OnLoad(e);
		// Banner styling is applied at load time. The list background is then reset to the system
		// window colour, which replaces the FloralWhite set in the designer code.
		BannerTraits traits= new BannerTraits();
		traits.ApplyTo(bannerLabel);
		vectorListView.BackColor= SystemColors.Window;
	}

	#region Display
	/// <summary>
	/// Reports the list's focus rather than the control's own, which is what lets DrawSubItem gray
	/// out the selection when the list is not focused.
	/// </summary>
	public override bool Focused
	{
		get { return(vectorListView.Focused); }
	}

	private ChainedListDisplay display;
	public ChainedListDisplay Display
	{
		get { return(display); }
	}
	#endregion

	#region Implementation
	public Button PropertyButton
	{
		get {return(preferenceButton); }
	}

	private  void vectorListView_DrawColumnHeader(object sender, DrawListViewColumnHeaderEventArgs e)
	{
		// Headers keep default drawing; only sub-items are custom drawn.
		e.DrawDefault = true;
	}

	private void vectorListView_DrawSubItem(object sender, DrawListViewSubItemEventArgs e)
	{
		if (e.Item.Selected)
			e.Graphics.FillRectangle(Focused ? SystemBrushes.Highlight : Brushes.DarkGray, e.Bounds);
		else
			e.DrawBackground();
 
		using (StringFormat fmt = new StringFormat())
		    using (SolidBrush brush= new SolidBrush(vectorListView.ForeColor))
		{
			// Left alignment needs no case because StringFormat already defaults to Near.
			switch (e.Header.TextAlign)
			{
			case HorizontalAlignment.Center: fmt.Alignment= StringAlignment.Center; break;
			case HorizontalAlignment.Right:	 fmt.Alignment= StringAlignment.Far; break;
			}
			string text = this.truncate(e.SubItem.Text, vectorListView.Font, e.Bounds.Width);
			e.Graphics.DrawString(text, vectorListView.Font, brush, e.Bounds, fmt);
		}
	}

	/// <summary>
	/// Removes one trailing character at a time, appends "..." and re-measures until the result
	/// fits the width. For example, an over-wide "ABCDEF" becomes "ABCDE...", then "ABCD...", and
	/// so on. If even the one-character prefix plus "..." is too wide, the loop stops and the
	/// original text is returned unchanged, leaving it to the layout rectangle in DrawString.
	/// </summary>
	private string truncate(string text, Font font, int width)
	{
		string temp = string.Empty;
		int index= 0;
		bool hasSubstring = false;

		SizeF size= this.measureString(text, font);
		while (size.Width > width)
		{
			index++;
			if (index >= text.Length) { hasSubstring = false; break; }
			hasSubstring = true;
			temp = text.Substring(0, text.Length - index) + "...";
			size= this.measureString(temp, font);
		}
		if (!hasSubstring) temp = text;
		return temp;
	}

	/// <summary>
	/// Every call creates a throwaway PictureBox and Graphics set to pixel units at scale 1, so the
	/// width it returns is comparable with the cell width in pixels.
	/// </summary>
	private SizeF measureString(string text, Font font)
	{
		using (PictureBox pictureBox = new PictureBox())
		using (Graphics graphics = pictureBox.CreateGraphics())
		{
			PaintEventArgs paintEventArgs = new PaintEventArgs(graphics, new Rectangle());
			paintEventArgs.Graphics.PageUnit = GraphicsUnit.Pixel;
			paintEventArgs.Graphics.PageScale = 1.0f;
			SizeF size = paintEventArgs.Graphics.MeasureString(text, font);
			return size;
		}
	}

	private void propertyButton_Click(object sender, System.EventArgs e)
	{
		Control host = sender as Control;
		if (host != null)
		{
			// Opens the menu at the button's left edge, directly below it.
			this.preferenceMenu.Show(host, 0, host.Height);
		}
	}

	delegate void AddListViewColumnMethod(System.Windows.Forms.ColumnHeader value);
	delegate void AddListViewItemMethod(System.Windows.Forms.ListViewItem value)    ;
	delegate void AddListViewItemsMethod(System.Windows.Forms.ListViewItem [] values);
	delegate void RemoveListViewColumnMethod(int columnIndex);
	delegate void SetListViewItemsMethod(System.Windows.Forms.ListViewItem [] values);
	delegate void SetSelectedIndexMethod(int value);
	#endregion

	// Dispose
	protected override void Dispose( bool disposing)
	{
		// The display is disposed only on an explicit Dispose, not from a finalizer.
		if(disposing)
		{
			if(components != null) components.Dispose();
			display.Dispose();
		}
		base.Dispose(disposing);
	}

	// Auto GenManager Code
	#region Windows Form Designer generated code
	private void InitializeComponent()
	{
		this.components = new System.ComponentModel.Container();
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GraphOutputUI));
		this.vectorListView = new System.Windows.Forms.ListView();
		this.indexColumn = new System.Windows.Forms.ColumnHeader();
		this.bannerLabel = new System.Windows.Forms.Label();
		this.preferenceButton = new System.Windows.Forms.Button();
		this.imageList = new System.Windows.Forms.ImageList(this.components);
		this.preferenceMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
		this.editToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
		this.saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
		this.preferenceMenu.SuspendLayout();
		this.SuspendLayout();
		// 
		// vectorListView
		// 
		this.vectorListView.AllowColumnReorder = true;
		this.vectorListView.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
		this.vectorListView.BackColor = System.Drawing.Color.FloralWhite;
		this.vectorListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
												this.indexColumn});
		this.vectorListView.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
		this.vectorListView.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(1)));
		this.vectorListView.FullRowSelect = true;
		this.vectorListView.HideSelection = false;
		this.vectorListView.Location = new System.Drawing.Point(0, 23);
		this.vectorListView.MultiSelect = false;
		this.vectorListView.Name = "vectorListView";
		this.vectorListView.OwnerDraw = true;
		this.vectorListView.Size = new System.Drawing.Size(800, 77);
		this.vectorListView.TabIndex = 80;
		this.vectorListView.UseCompatibleStateImageBehavior = false;
		this.vectorListView.View = System.Windows.Forms.View.Details;
		this.vectorListView.DrawColumnHeader += new System.Windows.Forms.DrawListViewColumnHeaderEventHandler(this.vectorListView_DrawColumnHeader);
		this.vectorListView.DrawSubItem += new System.Windows.Forms.DrawListViewSubItemEventHandler(this.vectorListView_DrawSubItem);
		// 
		// indexColumn
		// 
		this.indexColumn.Text = "Index";
		// 
		// bannerLabel
		// 
		this.bannerLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		this.bannerLabel.Dock = System.Windows.Forms.DockStyle.Top;
		this.bannerLabel.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
		this.bannerLabel.Location = new System.Drawing.Point(0, 0);
		this.bannerLabel.Name = "bannerLabel";
		this.bannerLabel.Size = new System.Drawing.Size(800, 23);
		this.bannerLabel.TabIndex = 81;
		this.bannerLabel.Text = "List Display";
		this.bannerLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		// 
		// preferenceButton
		// 
		this.preferenceButton.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
		this.preferenceButton.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
		this.preferenceButton.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
		this.preferenceButton.ImageIndex = 0;
		this.preferenceButton.ImageList = this.imageList;
		this.preferenceButton.Location = new System.Drawing.Point(680, 2);
		this.preferenceButton.Name = "preferenceButton";
		this.preferenceButton.Size = new System.Drawing.Size(100, 19);
		this.preferenceButton.TabIndex = 0;
		this.preferenceButton.Text = "Preference";
		this.preferenceButton.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		this.preferenceButton.Click += new System.EventHandler(this.propertyButton_Click);
		// 
		// imageList
		// 
		this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
		this.imageList.TransparentColor = System.Drawing.Color.White;
		this.imageList.Images.SetKeyName(0, "DropDownArrow");
		// 
		// preferenceMenu
		// 
		this.preferenceMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
												this.editToolStripMenuItem,
												this.saveToolStripMenuItem});
		this.preferenceMenu.Name = "propertiesMenu";
		this.preferenceMenu.Size = new System.Drawing.Size(154, 40);
		// 
		// editToolStripMenuItem
		// 
		this.editToolStripMenuItem.Name = "editToolStripMenuItem";
		this.editToolStripMenuItem.Size = new System.Drawing.Size(153, 22);
		this.editToolStripMenuItem.Text = "&Edit...";
		// 
		// saveToolStripMenuItem
		// 
		this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
		this.saveToolStripMenuItem.Size = new System.Drawing.Size(153, 22);
		this.saveToolStripMenuItem.Text = "&Save as Default";
		// 
		// ListOutputUI
		// 
		this.Controls.Add(this.preferenceButton);
		this.Controls.Add(this.bannerLabel);
		this.Controls.Add(this.vectorListView);
		this.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(1)));
		this.Name = "ListOutputUI";
		this.Size = new System.Drawing.Size(800, 100);
		this.preferenceMenu.ResumeLayout(false);
		this.ResumeLayout(false);

	}
	#endregion
}
}

/*
 * Provides a fixed-size dialog for editing preview graph settings: a graph title, X and Y1 to Y8
 * axis titles, eight plot dash styles and two line dash styles. SetProxy hands each field's
 * Coordinator its matching proxy item, and the buttons only raise events for the owner to act on.
 * OK and Apply raise Applying, with OK then closing. Reset raises ResetRequested and then
 * Refreshing, and the color button raises ColorCustomizing. The style combo boxes are owner-drawn,
 * so each item shows a dash sample chosen by its index, and a title-bar double click folds or
 * restores the window.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Agilent.BELDEREX.GuiModels;
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;

namespace Agilent.BELDEREX.Analysis.Operation
{
	/// <summary>
	/// Setup dialog for Preview panels of Analysis measurements.
	/// </summary>
	public class PreviewSetupDialog : AutoForm
	{
		/// <summary>
		/// Occurs when Apply button or OK button is pressed.
		/// </summary>
		public	event EventHandler 	Applying = delegate{};

		/// <summary>
		/// Occurs when Reset button is pressed.
		/// </summary>
		public	event EventHandler 	ResetRequested = delegate{};

		/// <summary>
		/// raises an event.
		/// </summary>
		private	void	OnApplying()
		{
			// Each event starts with an empty handler, so this call and the other raisers never
			// meet a null delegate.
			Applying(this, EventArgs.Empty);
		}

		/// <summary>
		/// raises an event.
		/// </summary>
		private	void	OnResetRequested()
		{
			ResetRequested(this, EventArgs.Empty);
		}
		
		/// <summary>
		/// Occurs when start to setup graph.
		/// </summary>
		public	event EventHandler	Refreshing = delegate{};
		
		/// <summary>
		/// Occurs when color setup is requested.
		/// </summary>
		public	event EventHandler	ColorCustomizing = delegate{};

		/// <summary>
		/// raises an event.
		/// </summary>
		private void	OnRefreshing()
		{
			Refreshing(this, EventArgs.Empty);
		}
		
		private void	OnColorCustomizing()
		{
			ColorCustomizing(this, EventArgs.Empty);
		}		
		
		private Panel generalPane;
		private Label generalLabel;
		private Label graphTitleLabel;
		private TextBoxStringField titleField;
		private Panel axisTitlePane;
		private Label axisTitleLabel;
		private Label xTitleLabel;
		private TextBoxStringField			xTitleField;
		private Label y1TitleLabel;
		private Label y2TitleLabel;
		private Label y3TitleLabel;
		private Label y4TitleLabel;
		private Label y5TitleLabel;
		private Label y6TitleLabel;
		private Label y7TitleLabel;
		private Label y8TitleLabel;
		private TextBoxStringField			y1TitleField;
		private TextBoxStringField			y2TitleField;
		private TextBoxStringField			y3TitleField;
		private TextBoxStringField			y4TitleField;
		private TextBoxStringField			y5TitleField;
		private TextBoxStringField			y6TitleField;
		private TextBoxStringField			y7TitleField;
		private TextBoxStringField			y8TitleField;
		private Panel lineStylePane;
		private Label lineStyleLabel;
		private Label line1StyleLabel;
		private Label line2StyleLabel;
		private ComboBoxDescriptorField		line2StyleField;
		private ComboBoxDescriptorField		line1StyleField;
		private Label y2StyleLabel;
		private Label y3StyleLabel;
		private Label y4StyleLabel;
		private Label y5StyleLabel;
		private Label y6StyleLabel;
		private Label y7StyleLabel;
		private Label y8StyleLabel;
		private Label y1StyleLabel;
		private ComboBoxDescriptorField		y3StyleField;
		private ComboBoxDescriptorField		y5StyleField;
		private ComboBoxDescriptorField		y8StyleField;
		private ComboBoxDescriptorField		y6StyleField;
		private ComboBoxDescriptorField		y4StyleField;
		private ComboBoxDescriptorField		y2StyleField;
		private ComboBoxDescriptorField		y7StyleField;
		private ComboBoxDescriptorField		y1StyleField;
		private TextBoxStringField[]		yAxisTitleFields;
		private ComboBoxDescriptorField[]	yPlotStyleFields;
		private	PlotDashStyles		plotDashStyles;
		private	LineDashStyles		lineDashStyles;
		private Button colorButton;
		protected Button okButton;
		protected Button cancelButton;
		protected Button applyButton;
		protected Button resetButton;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// The constructor.
		/// </summary>
		public PreviewSetupDialog()
		{
			InitializeComponent();

			// Array position is the index passed to the proxy getters in SetProxy, so slot 0 must
			// stay Y1 and slot 7 must stay Y8.
			yAxisTitleFields =
				new TextBoxStringField[]
			{y1TitleField, y2TitleField, y3TitleField, y4TitleField,
				y5TitleField, y6TitleField, y7TitleField, y8TitleField};

			yPlotStyleFields =
				new ComboBoxDescriptorField[]
			{y1StyleField, y2StyleField, y3StyleField, y4StyleField,
				y5StyleField, y6StyleField, y7StyleField, y8StyleField};

			// These settings override the designer's SelectionOnly false and DrawMode Normal, so
			// each item is painted by the DrawItem handler instead of as text.
			foreach(ComboBoxDescriptorField field in yPlotStyleFields)
			{
				field.SelectionOnly = true;
				field.DrawMode      = DrawMode.OwnerDrawFixed;
				field.DrawItem     += PlotStyleField_DrawItem;
			}
			line1StyleField.SelectionOnly = true;
			line1StyleField.DrawMode      = DrawMode.OwnerDrawFixed;
			line1StyleField.DrawItem     += LineStyleField_DrawItem;

			line2StyleField.SelectionOnly = true;
			line2StyleField.DrawMode      = DrawMode.OwnerDrawFixed;
			line2StyleField.DrawItem     += LineStyleField_DrawItem;

			Applying			+= delegate{};
			ResetRequested      += delegate{};
			Refreshing			+= delegate{};
			ColorCustomizing	+= delegate{};

			// The draw handlers index these lists with the combo item index, so item order in each
			// combo must match its list.
			plotDashStyles = new PlotDashStyles();
			lineDashStyles = new LineDashStyles();

			// The full designed size is recorded here, after InitializeComponent; WndProc compares
			// against it to decide between folding and restoring.
			MaximumSize	= this.Size;
		}

		/// <summary>
		/// Applies the banner and field set styles to the panes.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			BannerTraits bannerTraits = new BannerTraits();
			bannerTraits.ApplyTo(generalLabel);
			bannerTraits.ApplyTo(axisTitleLabel);
			bannerTraits.ApplyTo(lineStyleLabel);

			FieldSetTraits fieldSetTraits = new FieldSetTraits();
			fieldSetTraits.ApplyTo(generalPane);
			fieldSetTraits.ApplyTo(axisTitlePane);
			fieldSetTraits.ApplyTo(lineStylePane);
		}

		/// <summary>
		/// PreviewSetupDialogのPropertyにDataModelをセットする。
		/// </summary>
		public void SetProxy(PreviewSetupProxy proxy)
		{
			Throw.ForNull(proxy);

			titleField.Coordinator.Proxy		= proxy.Title;
			xTitleField.Coordinator.Proxy		= proxy.XAxisTitle;

			// Runs i from 0 to 7 over the arrays built in the constructor, so the proxy must serve
			// Y indexes 0 through 7.
			for(int i = 0; i < yAxisTitleFields.Length; i++)
			{
				yAxisTitleFields[i].Coordinator.Proxy = proxy.GetYAxisTitle(i);
			}

			for(int i = 0; i < yPlotStyleFields.Length; i++)
			{
				yPlotStyleFields[i].Coordinator.Proxy = proxy.GetYPlotStyle(i);
			}

			line1StyleField.Coordinator.Proxy	= proxy.Line1Style;
			line2StyleField.Coordinator.Proxy	= proxy.Line2Style;
		}

		private void PlotStyleField_DrawItem(object sender, DrawItemEventArgs e)
		{
			// The index is -1 when there is no item to paint, and this check skips any index
			// outside the style list instead of throwing.
			if((e.Index >= 0) && (e.Index < plotDashStyles.Count))
				DrawLineSample(e.Graphics, e.Bounds, plotDashStyles[e.Index]);
		}

		private void LineStyleField_DrawItem(object sender, DrawItemEventArgs e)
		{
			if((e.Index >= 0) && (e.Index < lineDashStyles.Count))
				DrawLineSample(e.Graphics, e.Bounds, lineDashStyles[e.Index]);
		}

		/// <summary>
		/// Draws a 2-pixel black horizontal line inset 5 pixels from each side and centred
		/// vertically; for bounds Left 0, Right 120, Top 22, Height 22, it runs from x 5 to x 115
		/// at y 33.
		/// </summary>
		private void DrawLineSample(Graphics g, Rectangle rect, DashStyle style)
		{
			if(g != null)
			{
				Pen newPen = new Pen(Brushes.Black, 2F);

				// DashPattern values scale with pen width, so {6, 2} at width 2 gives 12-pixel
				// dashes and 4-pixel gaps; a style matching no case keeps the pen's default solid
				// line.
				if(style.Equals(DashStyle.Solid)) 
					newPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
				if(style.Equals(DashStyle.FineDash))
					newPen.DashPattern = new float[2]{3F, 1F};
				if(style.Equals(DashStyle.Dash))
					newPen.DashPattern = new float[2]{6F, 2F};
				if(style.Equals(DashStyle.FineDashDot))
					newPen.DashPattern = new float[4]{3F, 1F, 1F, 1F};
				if(style.Equals(DashStyle.DashDot))
					newPen.DashPattern = new float[4]{6F, 2F, 2F, 2F};

				int x1 = rect.Left  + 5; int x2	= rect.Right - 5;
				int y  = rect.Top   + rect.Height/2;

				g.DrawLine(newPen, x1, y, x2, y);
				newPen.Dispose();
			}
		}

		private void OKButton_Click(object sender, EventArgs e)
		{
			// Applying is raised before Close, so handlers read the fields while the dialog is
			// still open.
			OnApplying();
			this.Close();
		}

		private void CancelButton_Click(object sender, EventArgs e)
		{
			// Cancel raises no event; it only closes.
			this.Close();
		}
      
		private void ApplyButton_Click(object sender, EventArgs e)
		{
			OnApplying();
		}

		private void ResetButton_Click(object sender, EventArgs e)
		{
			// Reset handlers run first, so Refreshing handlers see the state after the reset.
			OnResetRequested();
			OnRefreshing();
		}

		private void ColorButton_Click(object sender, EventArgs e)
		{
			OnColorCustomizing();			
		}

        /// <summary>
		/// 最小化の状態を制御する
		/// </summary>
		protected override void WndProc(ref Message m)
		{
			// The message is consumed and never reaches base.WndProc. At full size, the height
			// shrinks by the client height, leaving only the frame and title bar; for a client
			// height of 344, Height drops by 344. Any other size snaps back to MaximumSize.
			if(m.Msg == 0xA3)		// WM_NCDBLCLK
			{
				Size realSize = this.Size;
				if(realSize.Equals(this.MaximumSize))
				{
					this.Size = new Size(this.Size.Width,
						this.Size.Height - this.ClientSize.Height);
				}
				else
				{
					this.Size = this.MaximumSize;
				}
			}
			else
				base.WndProc(ref m);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The components container stays null unless designer code creates it, so the check
			// guards its disposal.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		/// <summary>
		/// Builds the three panes and five buttons. The DrawMode and SelectionOnly values set here
		/// are replaced in the constructor, so change owner-draw behaviour there, not in this
		/// layout.
		/// </summary>
		private void InitializeComponent()
		{
			this.generalPane = new System.Windows.Forms.Panel();
			this.graphTitleLabel = new System.Windows.Forms.Label();
			this.titleField = new Agilent.BELDEREX.GuiModels.TextBoxStringField();
			this.generalLabel = new System.Windows.Forms.Label();
			this.axisTitlePane = new System.Windows.Forms.Panel();
			this.xTitleField = new Agilent.BELDEREX.GuiModels.TextBoxStringField();
			this.xTitleLabel = new System.Windows.Forms.Label();
			this.y2TitleLabel = new System.Windows.Forms.Label();
			this.y3TitleLabel = new System.Windows.Forms.Label();
			this.y4TitleLabel = new System.Windows.Forms.Label();
			this.y5TitleLabel = new System.Windows.Forms.Label();
			this.y6TitleLabel = new System.Windows.Forms.Label();
			this.y7TitleLabel = new System.Windows.Forms.Label();
			this.y8TitleLabel = new System.Windows.Forms.Label();
			this.y1TitleLabel = new System.Windows.Forms.Label();
			this.y2TitleField = new Agilent.BELDEREX.GuiModels.TextBoxStringField();
			this.y3TitleField = new Agilent.BELDEREX.GuiModels.TextBoxStringField();
			this.y6TitleField = new Agilent.BELDEREX.GuiModels.TextBoxStringField();
			this.y8TitleField = new Agilent.BELDEREX.GuiModels.TextBoxStringField();
			this.y7TitleField = new Agilent.BELDEREX.GuiModels.TextBoxStringField();
			this.y4TitleField = new Agilent.BELDEREX.GuiModels.TextBoxStringField();
			this.y5TitleField = new Agilent.BELDEREX.GuiModels.TextBoxStringField();
			this.y1TitleField = new Agilent.BELDEREX.GuiModels.TextBoxStringField();
			this.axisTitleLabel = new System.Windows.Forms.Label();
			this.lineStylePane = new System.Windows.Forms.Panel();
			this.line1StyleLabel = new System.Windows.Forms.Label();
			this.line2StyleLabel = new System.Windows.Forms.Label();
			this.line2StyleField = new Agilent.BELDEREX.GuiModels.ComboBoxDescriptorField();
			this.line1StyleField = new Agilent.BELDEREX.GuiModels.ComboBoxDescriptorField();
			this.y2StyleLabel = new System.Windows.Forms.Label();
			this.y3StyleLabel = new System.Windows.Forms.Label();
			this.y4StyleLabel = new System.Windows.Forms.Label();
			this.y5StyleLabel = new System.Windows.Forms.Label();
			this.y6StyleLabel = new System.Windows.Forms.Label();
			this.y7StyleLabel = new System.Windows.Forms.Label();
			this.y8StyleLabel = new System.Windows.Forms.Label();
			this.y1StyleLabel = new System.Windows.Forms.Label();
			this.y3StyleField = new Agilent.BELDEREX.GuiModels.ComboBoxDescriptorField();
			this.y5StyleField = new Agilent.BELDEREX.GuiModels.ComboBoxDescriptorField();
			this.y8StyleField = new Agilent.BELDEREX.GuiModels.ComboBoxDescriptorField();
			this.y6StyleField = new Agilent.BELDEREX.GuiModels.ComboBoxDescriptorField();
			this.y4StyleField = new Agilent.BELDEREX.GuiModels.ComboBoxDescriptorField();
			this.y2StyleField = new Agilent.BELDEREX.GuiModels.ComboBoxDescriptorField();
			this.y7StyleField = new Agilent.BELDEREX.GuiModels.ComboBoxDescriptorField();
			this.y1StyleField = new Agilent.BELDEREX.GuiModels.ComboBoxDescriptorField();
			this.lineStyleLabel = new System.Windows.Forms.Label();
			this.cancelButton = new System.Windows.Forms.Button();
			this.okButton = new System.Windows.Forms.Button();
			this.applyButton = new System.Windows.Forms.Button();
			this.resetButton = new System.Windows.Forms.Button();
			this.colorButton = new System.Windows.Forms.Button();
			this.generalPane.SuspendLayout();
			this.axisTitlePane.SuspendLayout();
			this.lineStylePane.SuspendLayout();
			this.SuspendLayout();
			// 
			// generalPane
			// 
			this.generalPane.BackColor = System.Drawing.Color.FloralWhite;
			this.generalPane.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.generalPane.Controls.Add(this.graphTitleLabel);
			this.generalPane.Controls.Add(this.titleField);
			this.generalPane.Controls.Add(this.generalLabel);
			this.generalPane.Location = new System.Drawing.Point(0, 0);
			this.generalPane.Name = "generalPane";
			this.generalPane.Size = new System.Drawing.Size(728, 80);
			this.generalPane.TabIndex = 0;
			// 
			// graphTitleLabel
			// 
			this.graphTitleLabel.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.graphTitleLabel.Location = new System.Drawing.Point(39, 40);
			this.graphTitleLabel.Name = "graphTitleLabel";
			this.graphTitleLabel.Size = new System.Drawing.Size(88, 23);
			this.graphTitleLabel.TabIndex = 0;
			this.graphTitleLabel.Text = "Graph &Title :";
			this.graphTitleLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// titleField
			// 
			this.titleField.BackColor = System.Drawing.Color.FloralWhite;
			this.titleField.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.titleField.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.titleField.Location = new System.Drawing.Point(136, 40);
			this.titleField.Name = "titleField";
			this.titleField.ReadOnly = false;
			this.titleField.Size = new System.Drawing.Size(496, 24);
			this.titleField.TabIndex = 1;
			// 
			// generalLabel
			// 
			this.generalLabel.BackColor = System.Drawing.SystemColors.Control;
			this.generalLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.generalLabel.Dock = System.Windows.Forms.DockStyle.Top;
			this.generalLabel.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.generalLabel.Location = new System.Drawing.Point(0, 0);
			this.generalLabel.Name = "generalLabel";
			this.generalLabel.Size = new System.Drawing.Size(724, 23);
			this.generalLabel.TabIndex = 1;
			this.generalLabel.Text = "General";
			this.generalLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// axisTitlePane
			// 
			this.axisTitlePane.BackColor = System.Drawing.Color.FloralWhite;
			this.axisTitlePane.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.axisTitlePane.Controls.Add(this.xTitleField);
			this.axisTitlePane.Controls.Add(this.xTitleLabel);
			this.axisTitlePane.Controls.Add(this.y2TitleLabel);
			this.axisTitlePane.Controls.Add(this.y3TitleLabel);
			this.axisTitlePane.Controls.Add(this.y4TitleLabel);
			this.axisTitlePane.Controls.Add(this.y5TitleLabel);
			this.axisTitlePane.Controls.Add(this.y6TitleLabel);
			this.axisTitlePane.Controls.Add(this.y7TitleLabel);
			this.axisTitlePane.Controls.Add(this.y8TitleLabel);
			this.axisTitlePane.Controls.Add(this.y1TitleLabel);
			this.axisTitlePane.Controls.Add(this.y2TitleField);
			this.axisTitlePane.Controls.Add(this.y3TitleField);
			this.axisTitlePane.Controls.Add(this.y6TitleField);
			this.axisTitlePane.Controls.Add(this.y8TitleField);
			this.axisTitlePane.Controls.Add(this.y7TitleField);
			this.axisTitlePane.Controls.Add(this.y4TitleField);
			this.axisTitlePane.Controls.Add(this.y5TitleField);
			this.axisTitlePane.Controls.Add(this.y1TitleField);
			this.axisTitlePane.Controls.Add(this.axisTitleLabel);
			this.axisTitlePane.Location = new System.Drawing.Point(0, 80);
			this.axisTitlePane.Name = "axisTitlePane";
			this.axisTitlePane.Size = new System.Drawing.Size(328, 224);
			this.axisTitlePane.TabIndex = 1;
			// 
			// xTitleField
			// 
			this.xTitleField.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.xTitleField.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.xTitleField.Location = new System.Drawing.Point(48, 40);
			this.xTitleField.Name = "xTitleField";
			this.xTitleField.ReadOnly = false;
			this.xTitleField.Size = new System.Drawing.Size(112, 24);
			this.xTitleField.TabIndex = 2;
			// 
			// xTitleLabel
			// 
			this.xTitleLabel.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.xTitleLabel.Location = new System.Drawing.Point(8, 40);
			this.xTitleLabel.Name = "xTitleLabel";
			this.xTitleLabel.Size = new System.Drawing.Size(32, 23);
			this.xTitleLabel.TabIndex = 19;
			this.xTitleLabel.Text = "X :";
			this.xTitleLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// y2TitleLabel
			// 
			this.y2TitleLabel.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.y2TitleLabel.Location = new System.Drawing.Point(168, 88);
			this.y2TitleLabel.Name = "y2TitleLabel";
			this.y2TitleLabel.Size = new System.Drawing.Size(34, 23);
			this.y2TitleLabel.TabIndex = 17;
			this.y2TitleLabel.Text = "Y2 :";
			this.y2TitleLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// y3TitleLabel
			// 
			this.y3TitleLabel.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.y3TitleLabel.Location = new System.Drawing.Point(8, 120);
			this.y3TitleLabel.Name = "y3TitleLabel";
			this.y3TitleLabel.Size = new System.Drawing.Size(34, 23);
			this.y3TitleLabel.TabIndex = 16;
			this.y3TitleLabel.Text = "Y3 :";
			this.y3TitleLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// y4TitleLabel
			// 
			this.y4TitleLabel.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.y4TitleLabel.Location = new System.Drawing.Point(168, 120);
			this.y4TitleLabel.Name = "y4TitleLabel";
			this.y4TitleLabel.Size = new System.Drawing.Size(34, 23);
			this.y4TitleLabel.TabIndex = 15;
			this.y4TitleLabel.Text = "Y4 :";
			this.y4TitleLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// y5TitleLabel
			// 
			this.y5TitleLabel.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.y5TitleLabel.Location = new System.Drawing.Point(8, 152);
			this.y5TitleLabel.Name = "y5TitleLabel";
			this.y5TitleLabel.Size = new System.Drawing.Size(34, 23);
			this.y5TitleLabel.TabIndex = 14;
			this.y5TitleLabel.Text = "Y5 :";
			this.y5TitleLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// y6TitleLabel
			// 
			this.y6TitleLabel.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.y6TitleLabel.Location = new System.Drawing.Point(168, 152);
			this.y6TitleLabel.Name = "y6TitleLabel";
			this.y6TitleLabel.Size = new System.Drawing.Size(34, 23);
			this.y6TitleLabel.TabIndex = 13;
			this.y6TitleLabel.Text = "Y6 :";
			this.y6TitleLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// y7TitleLabel
			// 
			this.y7TitleLabel.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.y7TitleLabel.Location = new System.Drawing.Point(8, 184);
			this.y7TitleLabel.Name = "y7TitleLabel";
			this.y7TitleLabel.Size = new System.Drawing.Size(34, 23);
			this.y7TitleLabel.TabIndex = 12;
			this.y7TitleLabel.Text = "Y7 :";
			this.y7TitleLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// y8TitleLabel
			// 
			this.y8TitleLabel.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.y8TitleLabel.Location = new System.Drawing.Point(168, 184);
			this.y8TitleLabel.Name = "y8TitleLabel";
			this.y8TitleLabel.Size = new System.Drawing.Size(34, 23);
			this.y8TitleLabel.TabIndex = 11;
			this.y8TitleLabel.Text = "Y8 :";
			this.y8TitleLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// y1TitleLabel
			// 
			this.y1TitleLabel.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.y1TitleLabel.Location = new System.Drawing.Point(8, 88);
			this.y1TitleLabel.Name = "y1TitleLabel";
			this.y1TitleLabel.Size = new System.Drawing.Size(34, 23);
			this.y1TitleLabel.TabIndex = 10;
			this.y1TitleLabel.Text = "Y1 :";
			this.y1TitleLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// y2TitleField
			// 
			this.y2TitleField.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.y2TitleField.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.y2TitleField.Location = new System.Drawing.Point(208, 88);
			this.y2TitleField.Name = "y2TitleField";
			this.y2TitleField.ReadOnly = false;
			this.y2TitleField.Size = new System.Drawing.Size(112, 24);
			this.y2TitleField.TabIndex = 4;
			// 
			// y3TitleField
			// 
			this.y3TitleField.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.y3TitleField.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.y3TitleField.Location = new System.Drawing.Point(48, 120);
			this.y3TitleField.Name = "y3TitleField";
			this.y3TitleField.ReadOnly = false;
			this.y3TitleField.Size = new System.Drawing.Size(112, 24);
			this.y3TitleField.TabIndex = 5;
			// 
			// y6TitleField
			// 
			this.y6TitleField.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.y6TitleField.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.y6TitleField.Location = new System.Drawing.Point(208, 152);
			this.y6TitleField.Name = "y6TitleField";
			this.y6TitleField.ReadOnly = false;
			this.y6TitleField.Size = new System.Drawing.Size(112, 24);
			this.y6TitleField.TabIndex = 8;
			// 
			// y8TitleField
			// 
			this.y8TitleField.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.y8TitleField.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.y8TitleField.Location = new System.Drawing.Point(208, 184);
			this.y8TitleField.Name = "y8TitleField";
			this.y8TitleField.ReadOnly = false;
			this.y8TitleField.Size = new System.Drawing.Size(112, 24);
			this.y8TitleField.TabIndex = 10;
			// 
			// y7TitleField
			// 
			this.y7TitleField.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.y7TitleField.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.y7TitleField.Location = new System.Drawing.Point(48, 184);
			this.y7TitleField.Name = "y7TitleField";
			this.y7TitleField.ReadOnly = false;
			this.y7TitleField.Size = new System.Drawing.Size(112, 24);
			this.y7TitleField.TabIndex = 9;
			// 
			// y4TitleField
			// 
			this.y4TitleField.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.y4TitleField.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.y4TitleField.Location = new System.Drawing.Point(208, 120);
			this.y4TitleField.Name = "y4TitleField";
			this.y4TitleField.ReadOnly = false;
			this.y4TitleField.Size = new System.Drawing.Size(112, 24);
			this.y4TitleField.TabIndex = 6;
			// 
			// y5TitleField
			// 
			this.y5TitleField.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.y5TitleField.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.y5TitleField.Location = new System.Drawing.Point(48, 152);
			this.y5TitleField.Name = "y5TitleField";
			this.y5TitleField.ReadOnly = false;
			this.y5TitleField.Size = new System.Drawing.Size(112, 24);
			this.y5TitleField.TabIndex = 7;
			// 
			// y1TitleField
			// 
			this.y1TitleField.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.y1TitleField.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.y1TitleField.Location = new System.Drawing.Point(48, 88);
			this.y1TitleField.Name = "y1TitleField";
			this.y1TitleField.ReadOnly = false;
			this.y1TitleField.Size = new System.Drawing.Size(112, 24);
			this.y1TitleField.TabIndex = 3;
			// 
			// axisTitleLabel
			// 
			this.axisTitleLabel.BackColor = System.Drawing.SystemColors.Control;
			this.axisTitleLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.axisTitleLabel.Dock = System.Windows.Forms.DockStyle.Top;
			this.axisTitleLabel.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.axisTitleLabel.Location = new System.Drawing.Point(0, 0);
			this.axisTitleLabel.Name = "axisTitleLabel";
			this.axisTitleLabel.Size = new System.Drawing.Size(324, 23);
			this.axisTitleLabel.TabIndex = 1;
			this.axisTitleLabel.Text = "X/Y Axis Title";
			this.axisTitleLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lineStylePane
			// 
			this.lineStylePane.BackColor = System.Drawing.Color.FloralWhite;
			this.lineStylePane.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lineStylePane.Controls.Add(this.line1StyleLabel);
			this.lineStylePane.Controls.Add(this.line2StyleLabel);
			this.lineStylePane.Controls.Add(this.line2StyleField);
			this.lineStylePane.Controls.Add(this.line1StyleField);
			this.lineStylePane.Controls.Add(this.y2StyleLabel);
			this.lineStylePane.Controls.Add(this.y3StyleLabel);
			this.lineStylePane.Controls.Add(this.y4StyleLabel);
			this.lineStylePane.Controls.Add(this.y5StyleLabel);
			this.lineStylePane.Controls.Add(this.y6StyleLabel);
			this.lineStylePane.Controls.Add(this.y7StyleLabel);
			this.lineStylePane.Controls.Add(this.y8StyleLabel);
			this.lineStylePane.Controls.Add(this.y1StyleLabel);
			this.lineStylePane.Controls.Add(this.y3StyleField);
			this.lineStylePane.Controls.Add(this.y5StyleField);
			this.lineStylePane.Controls.Add(this.y8StyleField);
			this.lineStylePane.Controls.Add(this.y6StyleField);
			this.lineStylePane.Controls.Add(this.y4StyleField);
			this.lineStylePane.Controls.Add(this.y2StyleField);
			this.lineStylePane.Controls.Add(this.y7StyleField);
			this.lineStylePane.Controls.Add(this.y1StyleField);
			this.lineStylePane.Controls.Add(this.lineStyleLabel);
			this.lineStylePane.Location = new System.Drawing.Point(328, 80);
			this.lineStylePane.Name = "lineStylePane";
			this.lineStylePane.Size = new System.Drawing.Size(400, 224);
			this.lineStylePane.TabIndex = 2;
			// 
			// line1StyleLabel
			// 
			this.line1StyleLabel.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.line1StyleLabel.Location = new System.Drawing.Point(4, 40);
			this.line1StyleLabel.Name = "line1StyleLabel";
			this.line1StyleLabel.Size = new System.Drawing.Size(60, 23);
			this.line1StyleLabel.TabIndex = 31;
			this.line1StyleLabel.Text = "Line1 :";
			this.line1StyleLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// line2StyleLabel
			// 
			this.line2StyleLabel.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.line2StyleLabel.Location = new System.Drawing.Point(198, 40);
			this.line2StyleLabel.Name = "line2StyleLabel";
			this.line2StyleLabel.Size = new System.Drawing.Size(60, 23);
			this.line2StyleLabel.TabIndex = 30;
			this.line2StyleLabel.Text = "Line2 :";
			this.line2StyleLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// line2StyleField
			// 
			this.line2StyleField.DrawMode = System.Windows.Forms.DrawMode.Normal;
			this.line2StyleField.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.line2StyleField.Items = new object[0];
			this.line2StyleField.Location = new System.Drawing.Point(264, 40);
			this.line2StyleField.Name = "line2StyleField";
			this.line2StyleField.SelectedIndex = -1;
			this.line2StyleField.SelectionLength = 0;
			this.line2StyleField.SelectionOnly = false;
			this.line2StyleField.SelectionStart = 0;
			this.line2StyleField.Size = new System.Drawing.Size(120, 22);
			this.line2StyleField.TabIndex = 12;
			// 
			// line1StyleField
			// 
			this.line1StyleField.DrawMode = System.Windows.Forms.DrawMode.Normal;
			this.line1StyleField.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.line1StyleField.Items = new object[0];
			this.line1StyleField.Location = new System.Drawing.Point(72, 40);
			this.line1StyleField.Name = "line1StyleField";
			this.line1StyleField.SelectedIndex = -1;
			this.line1StyleField.SelectionLength = 0;
			this.line1StyleField.SelectionOnly = false;
			this.line1StyleField.SelectionStart = 0;
			this.line1StyleField.Size = new System.Drawing.Size(120, 22);
			this.line1StyleField.TabIndex = 11;
			// 
			// y2StyleLabel
			// 
			this.y2StyleLabel.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.y2StyleLabel.Location = new System.Drawing.Point(224, 88);
			this.y2StyleLabel.Name = "y2StyleLabel";
			this.y2StyleLabel.Size = new System.Drawing.Size(34, 23);
			this.y2StyleLabel.TabIndex = 25;
			this.y2StyleLabel.Text = "Y2 :";
			this.y2StyleLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// y3StyleLabel
			// 
			this.y3StyleLabel.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.y3StyleLabel.Location = new System.Drawing.Point(32, 120);
			this.y3StyleLabel.Name = "y3StyleLabel";
			this.y3StyleLabel.Size = new System.Drawing.Size(34, 23);
			this.y3StyleLabel.TabIndex = 24;
			this.y3StyleLabel.Text = "Y3 :";
			this.y3StyleLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// y4StyleLabel
			// 
			this.y4StyleLabel.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.y4StyleLabel.Location = new System.Drawing.Point(224, 120);
			this.y4StyleLabel.Name = "y4StyleLabel";
			this.y4StyleLabel.Size = new System.Drawing.Size(34, 23);
			this.y4StyleLabel.TabIndex = 23;
			this.y4StyleLabel.Text = "Y4 :";
			this.y4StyleLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// y5StyleLabel
			// 
			this.y5StyleLabel.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.y5StyleLabel.Location = new System.Drawing.Point(32, 152);
			this.y5StyleLabel.Name = "y5StyleLabel";
			this.y5StyleLabel.Size = new System.Drawing.Size(34, 23);
			this.y5StyleLabel.TabIndex = 22;
			this.y5StyleLabel.Text = "Y5 :";
			this.y5StyleLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// y6StyleLabel
			// 
			this.y6StyleLabel.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.y6StyleLabel.Location = new System.Drawing.Point(224, 152);
			this.y6StyleLabel.Name = "y6StyleLabel";
			this.y6StyleLabel.Size = new System.Drawing.Size(34, 23);
			this.y6StyleLabel.TabIndex = 21;
			this.y6StyleLabel.Text = "Y6 :";
			this.y6StyleLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// y7StyleLabel
			// 
			this.y7StyleLabel.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.y7StyleLabel.Location = new System.Drawing.Point(32, 184);
			this.y7StyleLabel.Name = "y7StyleLabel";
			this.y7StyleLabel.Size = new System.Drawing.Size(34, 23);
			this.y7StyleLabel.TabIndex = 20;
			this.y7StyleLabel.Text = "Y7 :";
			this.y7StyleLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// y8StyleLabel
			// 
			this.y8StyleLabel.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.y8StyleLabel.Location = new System.Drawing.Point(224, 184);
			this.y8StyleLabel.Name = "y8StyleLabel";
			this.y8StyleLabel.Size = new System.Drawing.Size(34, 23);
			this.y8StyleLabel.TabIndex = 19;
			this.y8StyleLabel.Text = "Y8 :";
			this.y8StyleLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// y1StyleLabel
			// 
			this.y1StyleLabel.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.y1StyleLabel.Location = new System.Drawing.Point(32, 88);
			this.y1StyleLabel.Name = "y1StyleLabel";
			this.y1StyleLabel.Size = new System.Drawing.Size(34, 23);
			this.y1StyleLabel.TabIndex = 18;
			this.y1StyleLabel.Text = "Y1 :";
			this.y1StyleLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// y3StyleField
			// 
			this.y3StyleField.DrawMode = System.Windows.Forms.DrawMode.Normal;
			this.y3StyleField.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.y3StyleField.Items = new object[0];
			this.y3StyleField.Location = new System.Drawing.Point(72, 120);
			this.y3StyleField.Name = "y3StyleField";
			this.y3StyleField.SelectedIndex = -1;
			this.y3StyleField.SelectionLength = 0;
			this.y3StyleField.SelectionOnly = false;
			this.y3StyleField.SelectionStart = 0;
			this.y3StyleField.Size = new System.Drawing.Size(120, 22);
			this.y3StyleField.TabIndex = 15;
			// 
			// y5StyleField
			// 
			this.y5StyleField.DrawMode = System.Windows.Forms.DrawMode.Normal;
			this.y5StyleField.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.y5StyleField.Items = new object[0];
			this.y5StyleField.Location = new System.Drawing.Point(72, 152);
			this.y5StyleField.Name = "y5StyleField";
			this.y5StyleField.SelectedIndex = -1;
			this.y5StyleField.SelectionLength = 0;
			this.y5StyleField.SelectionOnly = false;
			this.y5StyleField.SelectionStart = 0;
			this.y5StyleField.Size = new System.Drawing.Size(120, 22);
			this.y5StyleField.TabIndex = 17;
			// 
			// y8StyleField
			// 
			this.y8StyleField.DrawMode = System.Windows.Forms.DrawMode.Normal;
			this.y8StyleField.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.y8StyleField.Items = new object[0];
			this.y8StyleField.Location = new System.Drawing.Point(264, 184);
			this.y8StyleField.Name = "y8StyleField";
			this.y8StyleField.SelectedIndex = -1;
			this.y8StyleField.SelectionLength = 0;
			this.y8StyleField.SelectionOnly = false;
			this.y8StyleField.SelectionStart = 0;
			this.y8StyleField.Size = new System.Drawing.Size(120, 22);
			this.y8StyleField.TabIndex = 20;
			// 
			// y6StyleField
			// 
			this.y6StyleField.DrawMode = System.Windows.Forms.DrawMode.Normal;
			this.y6StyleField.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.y6StyleField.Items = new object[0];
			this.y6StyleField.Location = new System.Drawing.Point(264, 152);
			this.y6StyleField.Name = "y6StyleField";
			this.y6StyleField.SelectedIndex = -1;
			this.y6StyleField.SelectionLength = 0;
			this.y6StyleField.SelectionOnly = false;
			this.y6StyleField.SelectionStart = 0;
			this.y6StyleField.Size = new System.Drawing.Size(120, 22);
			this.y6StyleField.TabIndex = 18;
			// 
			// y4StyleField
			// 
			this.y4StyleField.DrawMode = System.Windows.Forms.DrawMode.Normal;
			this.y4StyleField.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.y4StyleField.Items = new object[0];
			this.y4StyleField.Location = new System.Drawing.Point(264, 120);
			this.y4StyleField.Name = "y4StyleField";
			this.y4StyleField.SelectedIndex = -1;
			this.y4StyleField.SelectionLength = 0;
			this.y4StyleField.SelectionOnly = false;
			this.y4StyleField.SelectionStart = 0;
			this.y4StyleField.Size = new System.Drawing.Size(120, 22);
			this.y4StyleField.TabIndex = 16;
			// 
			// y2StyleField
			// 
			this.y2StyleField.DrawMode = System.Windows.Forms.DrawMode.Normal;
			this.y2StyleField.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.y2StyleField.Items = new object[0];
			this.y2StyleField.Location = new System.Drawing.Point(264, 88);
			this.y2StyleField.Name = "y2StyleField";
			this.y2StyleField.SelectedIndex = -1;
			this.y2StyleField.SelectionLength = 0;
			this.y2StyleField.SelectionOnly = false;
			this.y2StyleField.SelectionStart = 0;
			this.y2StyleField.Size = new System.Drawing.Size(120, 22);
			this.y2StyleField.TabIndex = 14;
			// 
			// y7StyleField
			// 
			this.y7StyleField.DrawMode = System.Windows.Forms.DrawMode.Normal;
			this.y7StyleField.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.y7StyleField.Items = new object[0];
			this.y7StyleField.Location = new System.Drawing.Point(72, 184);
			this.y7StyleField.Name = "y7StyleField";
			this.y7StyleField.SelectedIndex = -1;
			this.y7StyleField.SelectionLength = 0;
			this.y7StyleField.SelectionOnly = false;
			this.y7StyleField.SelectionStart = 0;
			this.y7StyleField.Size = new System.Drawing.Size(120, 22);
			this.y7StyleField.TabIndex = 19;
			// 
			// y1StyleField
			// 
			this.y1StyleField.DrawMode = System.Windows.Forms.DrawMode.Normal;
			this.y1StyleField.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.y1StyleField.Items = new object[0];
			this.y1StyleField.Location = new System.Drawing.Point(72, 88);
			this.y1StyleField.Name = "y1StyleField";
			this.y1StyleField.SelectedIndex = -1;
			this.y1StyleField.SelectionLength = 0;
			this.y1StyleField.SelectionOnly = false;
			this.y1StyleField.SelectionStart = 0;
			this.y1StyleField.Size = new System.Drawing.Size(120, 22);
			this.y1StyleField.TabIndex = 13;
			// 
			// lineStyleLabel
			// 
			this.lineStyleLabel.BackColor = System.Drawing.SystemColors.Control;
			this.lineStyleLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lineStyleLabel.Dock = System.Windows.Forms.DockStyle.Top;
			this.lineStyleLabel.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lineStyleLabel.Location = new System.Drawing.Point(0, 0);
			this.lineStyleLabel.Name = "lineStyleLabel";
			this.lineStyleLabel.Size = new System.Drawing.Size(396, 23);
			this.lineStyleLabel.TabIndex = 1;
			this.lineStyleLabel.Text = "Line Style";
			this.lineStyleLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// cancelButton
			// 
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(444, 312);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(86, 24);
			this.cancelButton.TabIndex = 103;
			this.cancelButton.Text = "Cancel";
			this.cancelButton.Click += new System.EventHandler(this.CancelButton_Click);
			// 
			// okButton
			// 
			this.okButton.Location = new System.Drawing.Point(352, 312);
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size(86, 24);
			this.okButton.TabIndex = 102;
			this.okButton.Text = "OK";
			this.okButton.Click += new System.EventHandler(this.OKButton_Click);
			// 
			// applyButton
			// 
			this.applyButton.Location = new System.Drawing.Point(536, 312);
			this.applyButton.Name = "applyButton";
			this.applyButton.Size = new System.Drawing.Size(86, 24);
			this.applyButton.TabIndex = 104;
			this.applyButton.Text = "&Apply";
			this.applyButton.Click += new System.EventHandler(this.ApplyButton_Click);
			// 
			// resetButton
			// 
			this.resetButton.Location = new System.Drawing.Point(628, 312);
			this.resetButton.Name = "resetButton";
			this.resetButton.Size = new System.Drawing.Size(86, 24);
			this.resetButton.TabIndex = 105;
			this.resetButton.Text = "&Reset";
			this.resetButton.Click += new System.EventHandler(this.ResetButton_Click);
			// 
			// colorButton
			// 
			this.colorButton.Location = new System.Drawing.Point(16, 312);
			this.colorButton.Name = "colorButton";
			this.colorButton.Size = new System.Drawing.Size(172, 24);
			this.colorButton.TabIndex = 101;
			this.colorButton.Text = "&Color and Thickness...";
			this.colorButton.Click += new System.EventHandler(this.ColorButton_Click);
			// 
			// PreviewSetupDialog
			// 
			this.AcceptButton = this.okButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 16);
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(726, 344);
			this.Controls.Add(this.colorButton);
			this.Controls.Add(this.resetButton);
			this.Controls.Add(this.applyButton);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.lineStylePane);
			this.Controls.Add(this.axisTitlePane);
			this.Controls.Add(this.generalPane);
			this.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PreviewSetupDialog";
			this.ShowInTaskbar = false;
			this.Text = "Preview Settings";
			this.generalPane.ResumeLayout(false);
			this.axisTitlePane.ResumeLayout(false);
			this.lineStylePane.ResumeLayout(false);
			this.ResumeLayout(false);

		}
	}
}

/*
 * Builds a header of two check boxes, a column header and the fixed X axis row, and keeps the Y
 * axis rows in a collection on the Rows panel. Ticking the graph box enables or disables the X row
 * and every existing Y row, then raises ParamEnabled_Changed. A row made later takes the box's
 * state from its factory. The auto-scaling box writes its state to each axis row that has a proxy,
 * the X row included.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Agilent.BELDEREX.GuiModels.Applications
{
	/// <summary>
	/// The pane that edits the graph: whether it is shown, its X axis, and its Y axes, one per
	/// row. The axes can be edited only while the graph is shown.
	/// </summary>
	public class XYGraphParamCollectionEditPane : ParamCollectionEditPane, IXYGraphParamsEditCoordinatorUI
	{
		private readonly CheckBox paramEnabledCheckBox = new CheckBox();
		private readonly CheckBox autoScalingCheckBox = new CheckBox();
		private readonly XYGraphParamEditor xAxisEditor = new XYGraphParamEditor();
		private readonly ParamEditorCollection<XYGraphParamEditor, IGraphAxisParamProxy> yAxisEditors;

		public XYGraphParamCollectionEditPane()
			: base("Graph")
		{
			Panel switches = new Panel();
			switches.Height = 24;
			this.paramEnabledCheckBox.Text = "Graph";
			this.paramEnabledCheckBox.Bounds = new Rectangle(8, 2, 90, 20);
			this.paramEnabledCheckBox.CheckedChanged += this.ParamEnabledCheckBox_CheckedChanged;
			this.autoScalingCheckBox.Text = "Run-time auto scaling";
			this.autoScalingCheckBox.Bounds = new Rectangle(104, 2, 180, 20);
			this.autoScalingCheckBox.CheckedChanged += this.AutoScalingCheckBox_CheckedChanged;
			switches.Controls.Add(this.paramEnabledCheckBox);
			switches.Controls.Add(this.autoScalingCheckBox);
			this.AddToHeader(switches);
			this.AddToHeader(ParamEditorBase.CreateHeader(XYGraphParamEditor.Titles, XYGraphParamEditor.Weights));
			this.xAxisEditor.Caption = "X";
			this.xAxisEditor.Control.Height = ParamEditorBase.RowHeight;
			this.AddToHeader(this.xAxisEditor.Control);

			this.yAxisEditors = new ParamEditorCollection<XYGraphParamEditor, IGraphAxisParamProxy>(this.Rows,
				delegate(IGraphAxisParamProxy proxy)
				{
					XYGraphParamEditor editor = new XYGraphParamEditor();
					editor.Assign(proxy);
					// The CheckedChanged handler reaches only rows that already exist, so a new
					// row must copy the current state here.
					editor.Control.Enabled = this.ParamEnabled;
					return editor;
				},
				delegate(int index) { return "Y" + (index + 1); });
		}

		/// <summary>Raised when the graph is switched on or off.</summary>
		public event EventHandler ParamEnabled_Changed;

		/// <summary>Whether the graph is shown; the axis rows are enabled only then.</summary>
		public bool ParamEnabled
		{
			get { return this.paramEnabledCheckBox.Checked; }
			// CheckBox raises CheckedChanged only on a real change, so setting the current value
			// neither touches the rows nor raises ParamEnabled_Changed.
			set { this.paramEnabledCheckBox.Checked = value; }
		}

		/// <summary>Whether every axis follows the data while it is measured.</summary>
		public bool AutoScaling
		{
			get { return this.autoScalingCheckBox.Checked; }
			// A change here runs the handler below, so setting this also writes the value into
			// every axis proxy.
			set { this.autoScalingCheckBox.Checked = value; }
		}

		public CheckBox CheckBox_AutoScaling
		{
			get { return this.autoScalingCheckBox; }
		}

		public XYGraphParamEditor XAxis_Editor
		{
			get { return this.xAxisEditor; }
		}

		public ParamEditorCollection<XYGraphParamEditor, IGraphAxisParamProxy> YAxis_Editors
		{
			get { return this.yAxisEditors; }
		}

		protected override IParamEditorUI SelectedEditor
		{
			get
			{
				int[] selected = this.yAxisEditors.SelectedIndices;
				// The X row is not in the collection, so it is never the selected editor. The
				// result is null when no Y row has been clicked.
				return selected.Length > 0 ? this.yAxisEditors[selected[0]] : null;
			}
		}

		private void ParamEnabledCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			bool enabled = this.paramEnabledCheckBox.Checked;
			this.xAxisEditor.Control.Enabled = enabled;
			foreach (XYGraphParamEditor editor in this.yAxisEditors)
			{
				editor.Control.Enabled = enabled;
			}
			EventHandler handler = this.ParamEnabled_Changed;
			if (handler != null)
			{
				handler(this, EventArgs.Empty);
			}
		}

		/// <summary>The user's choice goes to every axis shown.</summary>
		private void AutoScalingCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			bool autoScaling = this.autoScalingCheckBox.Checked;
			// A row whose editor was assigned null, or never assigned, has no proxy and is
			// skipped.
			if (this.xAxisEditor.Proxy != null)
			{
				this.xAxisEditor.Proxy.RunTimeAutoScale = autoScaling;
			}
			foreach (XYGraphParamEditor editor in this.yAxisEditors)
			{
				if (editor.Proxy != null)
				{
					editor.Proxy.RunTimeAutoScale = autoScaling;
				}
			}
		}
	}
}

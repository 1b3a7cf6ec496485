/*
 * Shows a fixed dialog that lists data displays as checkbox rows, each row tagged with its
 * DataDisplay and titled from its DataDisplayForm. Callers fill the list through the Items setter.
 * The user ticks rows by hand or with the select-all and unselect-all buttons. The Close button
 * removes every ticked row and returns OK. Reading Items afterwards walks the list view again, so
 * it yields the displays whose rows are still present and unticked, not the array that was set.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

using Agilent.BELDEREX.GuiModels;
using Agilent.BELDEREX.GuiModels.Applications;

namespace Agilent.BELDEREX.Analysis.Operation
{
	public class ClosingDisplaySelectorUI : AutoForm
	{
		/// <summary>
		/// Shown in the title column when a display's form is not a DataDisplayForm or its title is
		/// empty.
		/// </summary>
		private const string Untitled = "(Untitled)";
		/// <summary>
		/// Holds the last array given to the setter; the getter never reads it and rebuilds its
		/// result from the list view instead.
		/// </summary>
		private DataDisplay[] items;

		#region constructor

		public ClosingDisplaySelectorUI()
		{
			InitializeComponent();

			// initializes members
			items = new DataDisplay[0];
		}

		#endregion

		#region properties

		public DataDisplay[] Items
		{
			get { return GetItems(); }
			set { SetItems(value); }
		}

		#endregion

		#region event handler

		protected override void OnLoad(EventArgs args)
		{
			base.OnLoad(args);

			BannerTraits container = new BannerTraits();
			container.ApplyTo(label_DataDisplays);
		}

		#endregion

		#region methods

		private DataDisplay[] GetItems()
		{
			ArrayList target = new ArrayList();
			ListView.ListViewItemCollection views = listView_SelectClosingDisplays.Items;

			// Rows are read in list order, so the result keeps the setter's order with removed and
			// ticked rows left out.
			for (int i = 0; i < views.Count; i++)
			{
				if (!views[i].Checked)
				{
					target.Add(views[i].Tag);
				}
			}
			return (DataDisplay[])target.ToArray(typeof(DataDisplay));
		}

		private void SetItems(DataDisplay[] value)
		{
			// Runs before the list is cleared, so if it throws, the current rows stay.
			Throw.ForNullArgs(value);
			this.items = value;
			listView_SelectClosingDisplays.Items.Clear();

			ListViewItem[] listViewItems = new ListViewItem[items.Length];

			for (int i = 0; i < items.Length; i++)
			{
				// The row's own text stays empty and fills the checkbox column; the sub-item added
				// below fills the title column.
				listViewItems[i] = new ListViewItem();
				listViewItems[i].Tag = items[i];

				DataDisplayForm dataForm = items[i].Form as DataDisplayForm;
				string displayName = (dataForm != null && dataForm.Title.Length > 0
					? dataForm.Title : Untitled);

				listViewItems[i].SubItems.Add(displayName);
			}

			listView_SelectClosingDisplays.Items.AddRange(listViewItems);
		}

		private void ChangeViewItemsChecked(bool viewItemChecked)
		{
			ListView.ListViewItemCollection views = listView_SelectClosingDisplays.Items;

			for (int i = 0; i < views.Count; i++)
			{
				views[i].Checked = viewItemChecked; 
			}
		}

		#endregion

		#region UI interaction

		private void button_SelectAll_Click(object sender, EventArgs args)
		{
			ChangeViewItemsChecked(true);
		}

		private void button_UnselectAll_Click(object sender, EventArgs args)
		{
			ChangeViewItemsChecked(false);
		}

		private void button_Close_Click(object sender, EventArgs args)
		{
			// Rows are copied out first, because removing from the live collection while indexing
			// it would shift later rows and skip some of them.
			ListViewItem[] copy = new ListViewItem[listView_SelectClosingDisplays.Items.Count];
			listView_SelectClosingDisplays.Items.CopyTo(copy, 0);

			for (int i = 0; i < copy.Length; i++)
			{
				if (copy[i].Checked)
				{
					listView_SelectClosingDisplays.Items.Remove(copy[i]);
				}
			}

			// Setting DialogResult ends a modal ShowDialog call with OK once the ticked rows are
			// gone.
			base.DialogResult = DialogResult.OK;
		}

		#endregion

        #region Windows Form Designer
        /// <summary>
        /// Holds designer components for disposal; nothing here adds to it, so Dispose skips it
        /// while it is null.
        /// </summary>
        private System.ComponentModel.Container components = null;
        private System.Windows.Forms.Label label_Description;
        private System.Windows.Forms.GroupBox group_SelectClosingDisplays;
        private System.Windows.Forms.Button button_UnselectAll;
        private System.Windows.Forms.Button button_Close;
        private System.Windows.Forms.Button button_SelectAll;
        private System.Windows.Forms.Panel panel_selectClosingDisplays;
        private System.Windows.Forms.Label label_DataDisplays;
        private System.Windows.Forms.ListView listView_SelectClosingDisplays;
        private System.Windows.Forms.ColumnHeader columnHeader_Close;
        private System.Windows.Forms.ColumnHeader columnHeader_Title;


        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls with layout suspended and takes their text, sizes and positions from
        /// the form's resources through ApplyResources.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ClosingDisplaySelectorUI));
            this.group_SelectClosingDisplays = new System.Windows.Forms.GroupBox();
            this.panel_selectClosingDisplays = new System.Windows.Forms.Panel();
            this.listView_SelectClosingDisplays = new System.Windows.Forms.ListView();
            this.columnHeader_Close = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_Title = new System.Windows.Forms.ColumnHeader();
            this.label_DataDisplays = new System.Windows.Forms.Label();
            this.button_SelectAll = new System.Windows.Forms.Button();
            this.button_UnselectAll = new System.Windows.Forms.Button();
            this.button_Close = new System.Windows.Forms.Button();
            this.label_Description = new System.Windows.Forms.Label();
            this.group_SelectClosingDisplays.SuspendLayout();
            this.panel_selectClosingDisplays.SuspendLayout();
            this.SuspendLayout();
            // 
            // group_SelectClosingDisplays
            // 
            this.group_SelectClosingDisplays.Controls.Add(this.panel_selectClosingDisplays);
            this.group_SelectClosingDisplays.Controls.Add(this.button_SelectAll);
            this.group_SelectClosingDisplays.Controls.Add(this.button_UnselectAll);
			resources.ApplyResources(this.group_SelectClosingDisplays, "group_SelectClosingDisplays");
            this.group_SelectClosingDisplays.Name = "group_SelectClosingDisplays";
            this.group_SelectClosingDisplays.TabStop = false;
            // 
            // panel_selectClosingDisplays
            // 
            this.panel_selectClosingDisplays.Controls.Add(this.listView_SelectClosingDisplays);
            this.panel_selectClosingDisplays.Controls.Add(this.label_DataDisplays);
			resources.ApplyResources(this.panel_selectClosingDisplays, "panel_selectClosingDisplays");
            this.panel_selectClosingDisplays.Name = "panel_selectClosingDisplays";
            // 
            // listView_SelectClosingDisplays
            // 
            this.listView_SelectClosingDisplays.AutoArrange = false;
            this.listView_SelectClosingDisplays.CheckBoxes = true;
            this.listView_SelectClosingDisplays.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader_Close,
            this.columnHeader_Title});
            this.listView_SelectClosingDisplays.Cursor = System.Windows.Forms.Cursors.Default;
			resources.ApplyResources(this.listView_SelectClosingDisplays, "listView_SelectClosingDisplays");
            this.listView_SelectClosingDisplays.FullRowSelect = true;
            this.listView_SelectClosingDisplays.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.listView_SelectClosingDisplays.Name = "listView_SelectClosingDisplays";
            this.listView_SelectClosingDisplays.UseCompatibleStateImageBehavior = false;
            this.listView_SelectClosingDisplays.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader_Close
            // 
			resources.ApplyResources(this.columnHeader_Close, "columnHeader_Close");
            // 
            // columnHeader_Title
            // 
			resources.ApplyResources(this.columnHeader_Title, "columnHeader_Title");
            // 
            // label_DataDisplays
            // 
            this.label_DataDisplays.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			resources.ApplyResources(this.label_DataDisplays, "label_DataDisplays");
            this.label_DataDisplays.Name = "label_DataDisplays";
            // 
            // button_SelectAll
            // 
			resources.ApplyResources(this.button_SelectAll, "button_SelectAll");
            this.button_SelectAll.Name = "button_SelectAll";
            this.button_SelectAll.Click += new System.EventHandler(this.button_SelectAll_Click);
            // 
            // button_UnselectAll
            // 
			resources.ApplyResources(this.button_UnselectAll, "button_UnselectAll");
            this.button_UnselectAll.Name = "button_UnselectAll";
            this.button_UnselectAll.Click += new System.EventHandler(this.button_UnselectAll_Click);
            // 
            // button_Close
            // 
			resources.ApplyResources(this.button_Close, "button_Close");
            this.button_Close.Name = "button_Close";
            this.button_Close.Click += new System.EventHandler(this.button_Close_Click);
            // 
            // label_Description
            // 
			resources.ApplyResources(this.label_Description, "label_Description");
            this.label_Description.Name = "label_Description";
            // 
            // ClosingDisplaySelectorUI
            // 
			resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.Controls.Add(this.label_Description);
            this.Controls.Add(this.group_SelectClosingDisplays);
            this.Controls.Add(this.button_Close);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ClosingDisplaySelectorUI";
            this.ShowInTaskbar = false;
            this.group_SelectClosingDisplays.ResumeLayout(false);
            this.panel_selectClosingDisplays.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

    }
}

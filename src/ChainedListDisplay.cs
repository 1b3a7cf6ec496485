namespace Agilent.BELDEREX.Analysis.Operation
{
	using System;
	using System.Collections;
	using System.IO;
	using System.Text;
	using System.Windows.Forms;

	/// <summary>
	/// Represents a delegating display that can manage multple displays.
	/// </summary>
	public class ChainedListDisplay : ILayeredListDisplay, IDisposable
	{
		#region Delegates

		private delegate int SelectedIndexGetMethod(int displayIndex);
		private delegate void SelectedIndexSetMethod(int displayIndex, int value);
		private delegate void DisplayOperationMethod(DelegatingListDisplay display);
		private delegate void ValueWriteMethod(IListDisplay display, string[][] values, bool sequential);
		private delegate void ValueRewriteMethod(IListDisplay display, string[][] values);
		private delegate IListDisplay DisplayCreationMethod();
		private delegate void ColumnHeadersSetMethod(string[] values);
		private delegate void ListViewImitationMethod(ListView org);

		#endregion

		#region Consts

		private const string indexHeaderLabel = "Index";

		#endregion

		#region Private fields

		/// <summary>
		/// Child displays form stacked sections of one ListView, in list order.
		/// </summary>
		ArrayList displays;
		/// <summary>
		/// Start row of each section, plus one trailing entry. The invariant is startIndices.Count
		/// == displays.Count + 1, entry i is the first row of section i, and the last entry is the
		/// total number of section rows. For example, sections of 3 and 2 rows give [0, 3, 5].
		/// </summary>
		ArrayList startIndices;
		ListView listView;
		DateTime lastEnsureVisible;
		bool disposed;
		/// <summary>
		/// Auto-scrolling during sequential writes happens at most once per 400 ms, so fast
		/// streaming does not scroll on every block.
		/// </summary>
		TimeSpan ensureVisibleInterval = TimeSpan.FromMilliseconds(400);

		/// <summary>
		/// These proxies normally call ListView.BeginUpdate and EndUpdate. While an outer
		/// BeginUpdate is active they are swapped to no-ops, so internal operations do not nest
		/// update calls.
		/// </summary>
		MethodInvoker beginUpdateProxy;
		MethodInvoker endUpdateProxy;

		#endregion

		#region Events

		private event EventHandler selectedIndexChanged;

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the ChainedListDisplay class.
		/// </summary>
		/// <param name="listView">
		/// an instance of ListView class you are using in your UI
		/// </param>
		public ChainedListDisplay(ListView listView)
			: base()
		{
			Throw.ForNull(listView);

			this.displays = new ArrayList(DataDisplay.MaxLayers);
			this.startIndices = new ArrayList(DataDisplay.MaxLayers + 1);
			// Holds the trailing total-rows entry for the empty chain.
			this.startIndices.Add(0);
			listView.SelectedIndexChanged +=
				new EventHandler(ListView_SelectedIndexChanged);
			this.listView = listView;
			this.lastEnsureVisible = DateTime.Now;

			this.beginUpdateProxy = new MethodInvoker(this.BeginUpdateImpl);
			this.endUpdateProxy = new MethodInvoker(this.EndUpdateImpl);

			// A no-op handler is always subscribed, so OnSelectedIndexChanged can raise the event
			// without a null check even when no one else has subscribed.
			this.selectedIndexChanged = new EventHandler(Fallback);
		}

		static void Fallback(object sender, EventArgs e)
		{
		}

		static void Fallback()
		{
		}

		#endregion

		#region Disposal

		/// <summary>
		/// Disposes the instance.
		/// </summary>
		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Disposes resources.
		/// </summary>
		/// <param name="disposing">True if Dispose method is called directly.</param>
		protected virtual void Dispose(bool disposing)
		{
			if (!this.disposed)
			{
				if (disposing)
				{
					// Delegate equality lets a new delegate for the same method and target
					// unsubscribe the handler added in the constructor.
					this.listView.SelectedIndexChanged -=
						new EventHandler(ListView_SelectedIndexChanged);
					this.listView = null;
					for (int i = 0; i < this.displays.Count; i++)
					{
						DelegatingListDisplay display = displays[i] as DelegatingListDisplay;
						if (display != null)
						{
							this.DetachDisplayMethods(display);
						}
					}
					this.displays.Clear();
					this.startIndices.Clear();
				}
				this.disposed = true;
			}
		}

		#endregion

		#region Operations

		/// <summary>
		/// Copies the display setting from given display to this instance.
		/// </summary>
		/// <param name="org">a display to be copied from</param>
		public void Imitate(ChainedListDisplay org)
		{
			Throw.ForNull(org);

			this.ImitateListView(org.listView);
		}

		/// <summary>
		/// Appends new child display at the end of the children.
		/// </summary>
		/// <returns>Allocated display object</returns>
		public IListDisplay AppendDisplay()
		{
			return this.AppendDisplayImpl();
		}

		/// <summary>
		/// Inserts new child display into specified position.
		/// </summary>
		/// <param name="index">the position to be inserted</param>
		/// <returns>Allocated display object</returns>
		public IListDisplay InsertDisplay(int index)
		{
			return this.InsertDisplayImpl(index);
		}

		/// <summary>
		/// Removes a child display.
		/// </summary>
		/// <param name="display">the display to be removed</param>
		public void RemoveDisplay(IListDisplay display)
		{
			this.RemoveDisplayImpl(display as DelegatingListDisplay);
		}

		/// <summary>
		/// Gets the index of given child display.
		/// </summary>
		/// <param name="display">the child display</param>
		/// <returns>index of the child display</returns>
		public int IndexOf(IListDisplay display)
		{
			return displays.IndexOf(display);
		}

		/// <summary>
		/// Removes all child displays.
		/// </summary>
		public void RemoveAllDisplays()
		{
			this.RemoveAllDisplaysImpl();
		}

		/// <summary>
		/// Clears the display and removes child displays.
		/// </summary>
		public void Clear()
		{
			this.ClearItems();
		}

		/// <summary>
		/// Clears the display, removes child displays and changes the column labels.
		/// </summary>
		/// <param name="columnsLabel">
		/// new lanels for columns conatained by the display
		/// </param>
		public void Clear(string[] columnsLabel)
		{
			Throw.ForNull(columnsLabel);

			this.ClearAndSetColumns(columnsLabel);
		}

		/// <summary>
		/// Gets selected index of the specified child display.
		/// </summary>
		/// <param name="displayIndex">index of the child display</param>
		/// <returns>selected index of the child display</returns>
		public int GetSelectedIndex(int displayIndex)
		{
			return this.GetSelectedIndexImpl(displayIndex);
		}

		/// <summary>
		/// Selects an index of the specified child display.
		/// </summary>
		/// <param name="displayIndex">index of the child display</param>
		/// <param name="value">a value of the selected index</param>
		public void SetSelectedIndex(int displayIndex, int value)
		{
			this.SetSelectedIndexImpl(displayIndex, value);
		}

		/// <summary>
		/// Writes values to specified child display.
		/// </summary>
		/// <param name="display">a child display to be updated</param>
		/// <param name="values">new data</param>
		private void WriteValues(DelegatingListDisplay display, string[][] values)
		{
			// Writes are queued asynchronously when called off the UI thread. On the UI thread
			// they run immediately.
			this.BeginInvoke(new ChainedListDisplay.ValueWriteMethod(this.WriteListViewItems),
				display, values, false);
		}

		/// <summary>
		/// Writes values to specified child display in sequential fashion.
		/// </summary>
		/// <param name="display">a child display to be updated</param>
		/// <param name="values">new data</param>
		private void WriteValuesSequentially(DelegatingListDisplay display, string[][] values)
		{
			this.BeginInvoke(new ChainedListDisplay.ValueWriteMethod(this.WriteListViewItems),
				display, values, true);
		}

		/// <summary>
		/// Rewrites values to specified child display.
		/// </summary>
		/// <param name="display">a child display to be updated</param>
		/// <param name="values">new data</param>
		private void RewriteValues(DelegatingListDisplay display, string[][] values)
		{
			this.BeginInvoke(new ChainedListDisplay.ValueRewriteMethod(this.RewriteListViewItems),
				display, values);
		}

		/// <summary>
		/// Clears values of specified child display.
		/// </summary>
		/// <param name="display">a child display to be cleared</param>
		private void ClearValues(DelegatingListDisplay display)
		{
			// Clearing is synchronous, unlike the writes, so the section is empty before the
			// caller continues.
			this.Invoke(new ChainedListDisplay.DisplayOperationMethod(this.ClearListViewItems),
				display);
		}

		/// <summary>
		/// Disables the procedure of updating the display.
		/// </summary>
		public void BeginUpdate()
		{
			// The proxies are made no-ops before the real BeginUpdate, so the whole batch runs
			// inside one update pair.
			this.beginUpdateProxy = new MethodInvoker(Fallback);
			this.endUpdateProxy = new MethodInvoker(Fallback);
			this.Invoke(new MethodInvoker(this.BeginUpdateImpl));
		}

		/// <summary>
		/// Enables the procedure of updating the display.
		/// </summary>
		public void EndUpdate()
		{
			this.Invoke(new MethodInvoker(this.EndUpdateImpl));
			// The real proxies are restored only after the outer EndUpdate has run.
			this.beginUpdateProxy = new MethodInvoker(this.BeginUpdateImpl);
			this.endUpdateProxy = new MethodInvoker(this.EndUpdateImpl);
		}

		/// <summary>
		/// Gets the exported CSV-like string of the datum in the display.
		/// </summary>
		/// <param name="separator">Separator to be used between values in a line</param>
		/// <returns>CSV data</returns>
		public string CreateXsv(string separator)
		{
			// No columns means an empty result, even if there are items. Values are written as
			// they are, with only the separator placed between them.
			ListView.ColumnHeaderCollection headers = this.listView.Columns;
			if (headers.Count < 1)
			{
				return String.Empty;
			}
			ListView.ListViewItemCollection items = this.listView.Items;
			StringWriter output = new StringWriter(
				new StringBuilder(headers.Count * items.Count * 10));
			output.Write(headers[0].Text);
			for (int i = 1; i < headers.Count; i++)
			{
				output.Write(separator + headers[i].Text);
			}
			output.WriteLine();
			for (int i = 0; i < items.Count; i++)
			{
				ListViewItem.ListViewSubItemCollection subItems = items[i].SubItems;
				// Rows with no subitems produce no line at all.
				if (subItems.Count >= 1)
				{
					output.Write(subItems[0].Text);
					for (int j = 1; j < subItems.Count; j++)
					{
						output.Write(separator + subItems[j].Text);
					}
					output.WriteLine();
				}
			}
			return output.ToString();
		}

		/// <summary>
		/// Occurs when the selected index of one of the children has been changed.
		/// </summary>
		public event EventHandler SelectedIndexChanged
		{
			add { this.selectedIndexChanged += value; }
			remove { this.selectedIndexChanged -= value; }
		}

		/// <summary>
		/// Raises the SelectedIndexChanged event.
		/// </summary>
		protected void OnSelectedIndexChanged()
		{
			this.selectedIndexChanged(this, EventArgs.Empty);
		}

		/// <summary>
		/// Handles the SelectedIndexChanged event of the ListView control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">A EventArgs instance that contains the event data.</param>
		private void ListView_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			this.OnSelectedIndexChanged();
		}

		#endregion

		#region Invocation Control Methods

		/// <summary>
		/// Gets a value indicating whether the caller must call Invoke method.
		/// </summary>
		public bool InvokeRequired
		{
			get { return this.listView.InvokeRequired; }
		}

		/// <summary>
		/// Executes the specified delegate on the underlying window's message queue.
		/// </summary>
		/// <param name="method">A delegate to a method that takes parameters.</param>
		/// <returns>An Object that represents the return value from the delegate.</returns>
		public object Invoke(Delegate method)
		{
			if (this.listView.InvokeRequired)
			{
				return this.listView.Invoke(method);
			}
			// On the UI thread the delegate runs directly through DynamicInvoke, so any exception
			// it throws comes back wrapped.
			return method.DynamicInvoke();
		}

		/// <summary>
		/// Executes the specified delegate with the specified arguments on the underlying window's message queue.
		/// </summary>
		/// <param name="method">A delegate to a method that takes parameters.</param>
		/// <param name="args">An array of objects to pass as arguments to the specified method.</param>
		/// <returns>An Object that represents the return value from the delegate.</returns>
		public object Invoke(Delegate method, params object[] args)
		{
			if (this.listView.InvokeRequired)
			{
				return this.listView.Invoke(method, args);
			}
			return method.DynamicInvoke(args);
		}

		/// <summary>
		/// Executes the specified delegate on the underlying window's message queue.
		/// </summary>
		/// <param name="method">A delegate to a method that takes parameters.</param>
		public void BeginInvoke(Delegate method)
		{
			if (this.listView.InvokeRequired)
			{
				this.listView.BeginInvoke(method);
			}
			else
			{
				method.DynamicInvoke();
			}
		}

		/// <summary>
		/// Executes the specified delegate with the specified arguments on the underlying window's message queue.
		/// </summary>
		/// <param name="method">A delegate to a method that takes parameters.</param>
		/// <param name="args">An array of objects to pass as arguments to the specified method.</param>
		public void BeginInvoke(Delegate method, params object[] args)
		{
			if (this.listView.InvokeRequired)
			{
				this.listView.BeginInvoke(method, args);
			}
			else
			{
				method.DynamicInvoke(args);
			}
		}

		#endregion

		#region Internal imprementations

		IListDisplay AppendDisplayImpl()
		{
			DelegatingListDisplay display = new DelegatingListDisplay();
			this.AttachDisplayMethods(display);
			this.displays.Add(display);
			// A new last section starts at the current row count and holds no rows yet, so its end
			// is also the last entry in startIndices. The entry appended here is the new total.
			this.startIndices.Add(this.listView.Items.Count);
			return display;
		}

		IListDisplay InsertDisplayImpl(int index)
		{
			DelegatingListDisplay display = new DelegatingListDisplay();
			this.AttachDisplayMethods(display);
			this.displays.Insert(index, display);
			// An inserted section is empty, so its start equals the start of the section it pushes
			// down. For example, [0, 3, 5] with an insert at 1 becomes [0, 3, 3, 5].
			this.startIndices.Insert(index, this.startIndices[index]);
			return display;
		}

		void RemoveDisplayImpl(DelegatingListDisplay display)
		{
			int displayIndex = this.displays.IndexOf(display);
			if (displayIndex < 0)
			{
				return;
			}

			this.DetachDisplayMethods(display);
			this.displays.Remove(display);
			// startIndices has not changed yet, so displayIndex still addresses the removed
			// section's bounds.
			int displayStart = (int)this.startIndices[displayIndex];
			int displayCount = (int)this.startIndices[displayIndex + 1] - displayStart;
			this.beginUpdateProxy();
			try
			{
				// If the section owns every row, a single Clear replaces removing them one at a
				// time.
				if (this.listView.Items.Count == displayCount)
				{
					this.listView.Items.Clear();
				}
				else
				{
					for (int i = 0; i < displayCount; i++)
					{
						// The same position is removed repeatedly because each removal shifts the
						// following rows up.
						this.listView.Items.RemoveAt(displayStart);
					}
				}
			}
			finally
			{
				this.endUpdateProxy();
			}
			// Later sections move up by the removed count before the entry is dropped. For
			// example, removing section 0 from [0, 3, 5] gives [0, 2].
			for (int i = displayIndex + 1; i < this.startIndices.Count; i++)
			{
				this.startIndices[i] = (int)this.startIndices[i] - displayCount;
			}
			this.startIndices.RemoveAt(displayIndex);
		}

		void RemoveAllDisplaysImpl()
		{
			for (int i = 0; i < this.displays.Count; i++)
			{
				DelegatingListDisplay display = displays[i] as DelegatingListDisplay;
				if (display != null)
				{
					this.DetachDisplayMethods(display);
				}
			}
			this.displays.Clear();
			this.beginUpdateProxy();
			try
			{
				this.listView.Items.Clear();
				this.listView.Columns.Clear();
			}
			finally
			{
				this.endUpdateProxy();
			}
			// Resets to the single trailing entry, matching zero displays.
			this.startIndices.Clear();
			this.startIndices.Add(0);
		}

		void ClearItems()
		{
			this.beginUpdateProxy();
			try
			{
				this.listView.Items.Clear();
			}
			finally
			{
				this.endUpdateProxy();
			}
			// Every section is kept but left empty, so all starts, including the total, become 0.
			for (int i = 0; i < this.startIndices.Count; i++)
			{
				this.startIndices[i] = 0;
			}
		}

		void ClearAndSetColumns(string[] values)
		{
			Throw.ForNull(values);

			this.beginUpdateProxy();
			try
			{
				this.listView.Items.Clear();
				this.listView.Columns.Clear();
				for (int i = 0; i < this.startIndices.Count; i++)
				{
					this.startIndices[i] = 0;
				}
				// Empty labels leave the table with no columns at all. Otherwise an "Index" column
				// of width 50 comes first, then one column of width 120 per label.
				if (values.Length > 0)
				{
					this.listView.Columns.Add(CreateColumn(indexHeaderLabel, 50));
					for (int i = 0; i < values.Length; i++)
					{
						this.listView.Columns.Add(CreateColumn(values[i], 120));
					}
				}
			}
			finally
			{
				this.endUpdateProxy();
			}
		}

		ColumnHeader CreateColumn(string name, int width)
		{
			return new ColumnHeader()
			{
				Text = name == null ? String.Empty : name,
				TextAlign = HorizontalAlignment.Right,
				Width = width
			};
		}

		void WriteListViewItems(IListDisplay display, string[][] values, bool sequential)
		{
			Throw.ForNullArgs(display, values);
			int displayIndex = this.displays.IndexOf(display);
			if (displayIndex < 0)
			{
				return;
			}
			int displayEnd = (int)this.startIndices[displayIndex + 1];
			// When this section ends at the total row count, nothing follows it, so rows are
			// appended. Otherwise they are inserted at the section's end, before the next section.
			if (displayEnd == (int)this.startIndices[this.startIndices.Count - 1])
			{
				if (sequential)
				{
					this.AddListViewItemsSequentially(values);
				}
				else
				{
					this.AddListViewItems(values);
				}
			}
			else
			{
				if (sequential)
				{
					this.InsertListViewItemsSequentially(displayEnd, values);
				}
				else
				{
					this.InsertListViewItems(displayEnd, values);
				}
			}
			// Every following start, including the trailing total, moves down by the number of
			// rows written.
			for (int i = displayIndex + 1; i < this.startIndices.Count; i++)
			{
				this.startIndices[i] = (int)this.startIndices[i] + values.Length;
			}
		}

		ListViewItem[] CreateListViewItems(string[][] values)
		{
			ListViewItem[] items = new ListViewItem[values.Length];
			for (int i = 0; i < values.Length; i++)
			{
				items[i] = new ListViewItem(values[i]);
			}
			return items;
		}

		void AddListViewItems(string[][] values)
		{
			this.beginUpdateProxy();
			try
			{
				listView.Items.AddRange(this.CreateListViewItems(values));
			}
			finally
			{
				this.endUpdateProxy();
			}
		}

		void AddListViewItemsSequentially(string[][] values)
		{
			this.beginUpdateProxy();
			try
			{
				this.listView.Items.AddRange(this.CreateListViewItems(values));
				// Scrolls to the last row only if 400 ms have passed since the previous scroll.
				if (DateTime.Now - this.lastEnsureVisible > this.ensureVisibleInterval)
				{
					int i = this.listView.Items.Count - 1;
					if (i >= 0)
					{
						this.listView.EnsureVisible(i);
					}
					this.lastEnsureVisible = DateTime.Now;
				}
			}
			finally
			{
				this.endUpdateProxy();
			}
		}

		void InsertListViewItems(int index, string[][] values)
		{
			this.beginUpdateProxy();
			try
			{
				for (int i = 0; i < values.Length; i++, index++)
				{
					this.listView.Items.Insert(index, new ListViewItem(values[i]));
				}
			}
			finally
			{
				this.endUpdateProxy();
			}
		}

		void InsertListViewItemsSequentially(int index, string[][] values)
		{
			this.beginUpdateProxy();
			try
			{
				for (int i = 0; i < values.Length; i++, index++)
				{
					this.listView.Items.Insert(index, new ListViewItem(values[i]));
				}
				if (DateTime.Now - this.lastEnsureVisible > this.ensureVisibleInterval)
				{
					// index has already advanced past the inserted block, so index - 1 is the last
					// row inserted.
					int i = index - 1;
					if (i >= 0 && i < this.listView.Items.Count)
					{
						this.listView.EnsureVisible(i);
					}
					this.lastEnsureVisible = DateTime.Now;
				}
			}
			finally
			{
				this.endUpdateProxy();
			}
		}

		void RewriteListViewItems(IListDisplay display, string[][] values)
		{
			Throw.ForNullArgs(display, values);
			int displayIndex = this.displays.IndexOf(display);
			if (displayIndex < 0)
			{
				return;
			}
			int displayStart = (int)this.startIndices[displayIndex];
			int displayCountOld = (int)this.startIndices[displayIndex + 1] - displayStart;
			ListViewItem[] itemsNew = new ListViewItem[values.Length];
			for (int i = 0; i < values.Length; i++)
			{
				itemsNew[i] = new ListViewItem(values[i]);
			}
			// The rows before and after the section are captured before Clear, then re-added
			// around the new rows. For example, starts [0, 3, 5] with section 0 rewritten to 4
			// rows gives [0, 4, 6].
			ListViewItem[] itemsOld = new ListViewItem[displayStart];
			for (int i = 0; i < itemsOld.Length; i++)
			{
				itemsOld[i] = this.listView.Items[i];
			}
			ListViewItem[] itemsFoll = new ListViewItem[this.listView.Items.Count - (displayStart + displayCountOld)];
			for (int i = 0; i < itemsFoll.Length; i++)
			{
				itemsFoll[i] = this.listView.Items[displayStart + displayCountOld + i];
			}
			this.beginUpdateProxy();
			try
			{
				this.listView.Items.Clear();
				this.listView.Items.AddRange(itemsOld);
				this.listView.Items.AddRange(itemsNew);
				this.listView.Items.AddRange(itemsFoll);
				int delta = values.Length - displayCountOld;
				for (int i = displayIndex + 1; i < this.startIndices.Count; i++)
				{
					this.startIndices[i] = (int)this.startIndices[i] + delta;
				}
			}
			finally
			{
				this.endUpdateProxy();
			}
		}

		void ClearListViewItems(DelegatingListDisplay display)
		{
			Throw.ForNull(display);

			int displayIndex = displays.IndexOf(display);
			if (displayIndex < 0)
			{
				return;
			}
			int displayStart = (int)this.startIndices[displayIndex];
			int displayCount = (int)this.startIndices[displayIndex + 1] - displayStart;
			this.beginUpdateProxy();
			try
			{
				// Same fast path as removal. Unlike removal, the section's own entry in
				// startIndices stays in place.
				if (this.listView.Items.Count == displayCount)
				{
					this.listView.Items.Clear();
				}
				else
				{
					for (int i = 0; i < displayCount; i++)
					{
						this.listView.Items.RemoveAt(displayStart);
					}
				}
			}
			finally
			{
				this.endUpdateProxy();
			}
			for (int i = displayIndex + 1; i < this.startIndices.Count; i++)
			{
				this.startIndices[i] = (int)this.startIndices[i] - displayCount;
			}
		}

		int GetSelectedIndexImpl(int displayIndex)
		{
			if (displayIndex < 0 || displayIndex >= this.displays.Count)
			{
				return -1;
			}

			ListView.SelectedIndexCollection indices = this.listView.SelectedIndices;
			if (indices.Count > 0)
			{
				// Only the first selected row counts. The result is relative to the section start,
				// or -1 when that row lies in another section.
				int i = indices[0];
				if (i >= (int)this.startIndices[displayIndex]
					&& i < (int)this.startIndices[displayIndex + 1])
				{
					return i - (int)this.startIndices[displayIndex];
				}
			}
			return -1;
		}

		void SetSelectedIndexImpl(int displayIndex, int value)
		{
			if (displayIndex < 0 || displayIndex >= this.displays.Count)
			{
				return;
			}
			// value is relative to the section start. A result outside the list is ignored without
			// selecting anything.
			int index = (int)this.startIndices[displayIndex] + value;
			if (index >= 0 && index < this.listView.Items.Count)
			{
				// The handler is unhooked so a programmatic selection does not raise
				// SelectedIndexChanged.
				this.listView.SelectedIndexChanged -=
					new EventHandler(ListView_SelectedIndexChanged);
				this.beginUpdateProxy();
				try
				{
					this.listView.Items[index].Selected = true;
				}
				finally
				{
					this.endUpdateProxy();
				}
				// Scrolled after the update ends: Mono's ListView ignores EnsureVisible while updating.
				this.listView.EnsureVisible(index);
				this.lastEnsureVisible = DateTime.Now;
				this.listView.SelectedIndexChanged +=
					new EventHandler(ListView_SelectedIndexChanged);
			}
			return;
		}

		void BeginUpdateImpl()
		{
			this.listView.BeginUpdate();
		}

		void EndUpdateImpl()
		{
			this.listView.EndUpdate();
		}

		void AttachDisplayMethods(DelegatingListDisplay display)
		{
			display.SetValueWriteMethod(this.WriteValues);
			display.SetSequentialValueWriteMethod(this.WriteValuesSequentially);
			display.SetValueRewriteMethod(this.RewriteValues);
			display.SetClearMethod(this.ClearValues);
		}

		void DetachDisplayMethods(DelegatingListDisplay display)
		{
			display.SetValueWriteMethod(null);
			display.SetSequentialValueWriteMethod(null);
			display.SetValueRewriteMethod(null);
			display.SetClearMethod(null);
		}

		void ImitateListView(ListView org)
		{
			Throw.ForNull(org);
			ColumnHeader[] ch = null;
			ListViewItem[] lvi = null;
			// Columns and items are cloned, so this list does not share objects with the source
			// list.
			lock (org)
			{
				ch = new ColumnHeader[org.Columns.Count];
				for (int i = 0; i < ch.Length; i++)
				{
					ch[i] = (ColumnHeader)org.Columns[i].Clone();
				}
				lvi = new ListViewItem[org.Items.Count];
				for (int i = 0; i < lvi.Length; i++)
				{
					lvi[i] = (ListViewItem)org.Items[i].Clone();
				}
			}
			if (ch == null || lvi == null)
			{
				return;
			}
			this.beginUpdateProxy();
			try
			{
				this.listView.Items.Clear();
				this.listView.Columns.Clear();
				this.listView.Columns.AddRange(ch);
				this.listView.Items.AddRange(lvi);
			}
			finally
			{
				this.endUpdateProxy();
			}
		}

		#endregion
	}
}

// Stand-in for the spreadsheet application: its collection of open workbooks.
using System;
using System.Collections.Generic;

namespace Stubs.Spreadsheet
{
	/// <summary>
	/// The open workbooks of the application. Add opens a new, empty workbook named "Book1",
	/// "Book2", ... (numbered through the application's life); Close on a workbook removes it.
	/// </summary>
	public class Workbooks
	{
		private readonly Application application;
		private readonly List<Workbook> books = new List<Workbook>();
		private int created;

		internal Workbooks(Application application)
		{
			this.application = application;
		}

		public int Count
		{
			get { return this.books.Count; }
		}

		/// <summary>
		/// The open workbook at a position from 1.
		/// </summary>
		public Workbook this[object index]
		{
			get
			{
				int position = Convert.ToInt32(index);
				if (position < 1 || position > this.books.Count)
				{
					throw new ArgumentOutOfRangeException("index");
				}
				return this.books[position - 1];
			}
		}

		public Workbook Add()
		{
			this.created++;
			Workbook book = new Workbook(this, "Book" + this.created);
			this.books.Add(book);
			return book;
		}

		internal void Remove(Workbook book)
		{
			this.books.Remove(book);
		}

		internal void CloseAll()
		{
			this.books.Clear();
		}
	}
}

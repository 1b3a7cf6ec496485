/*
 * A PrintDocument that carries the chosen print options and hands each page's drawing to the
 * handler registered for the current range. Callers register PrintRangeHandling items keyed by
 * RangeId. OnPrintPage looks one up by Range, raising the internal Printing event before the
 * handler and Printed after it, and numbers the pages of a job. SetPrinterMargins asks GDI for the
 * printer's device capabilities and sets the default margins to the edges of the printable area.
 * The defaults are whole range, current target, fit to page at 100% with aspect kept, in
 * landscape.
 */
namespace Agilent.BELDEREX.Analysis.Operation
{
	using System;
	using System.Runtime.InteropServices;
	using System.ComponentModel;
	using System.Drawing;
	using System.Drawing.Printing;

	public class DataDisplayPrintDocument : PrintDocument
	{
		// members for range handling
		private PrintRangeHandlingCollection handlingSet;

		// options of printing
		private PrintRange range;
		private PrintTarget target;
		private PrintScaling scaling;
		private int scalingPercentage;
		private bool keepAspect;

		private Int32 pageCount;

		/// <summary>
		/// Standard GDI GetDeviceCaps indices for the sizes, offsets and resolutions, in device
		/// pixels, that GetPrinterMargins reads.
		/// </summary>
		private class GetDeviceCapsArguments
		{
			public const Int32 HORZRES = 8;
			public const Int32 VERTRES = 10;
			public const Int32 LOGPIXELSX = 88;
			public const Int32 LOGPIXELSY = 90;
			public const Int32 PHYSICALWIDTH = 110;
			public const Int32 PHYSICALHEIGHT = 111;
			public const Int32 PHYSICALOFFSETX = 112;
			public const Int32 PHYSICALOFFSETY = 113;
		}
		
		[DllImport("gdi32.dll")]
		private static extern Int32 GetDeviceCaps(IntPtr hDC, Int32 nIndex);		

		/// <summary>
		/// Both events start with the no-op Fallback subscribed, so OnPrinting and OnPrinted can
		/// invoke them without a null check.
		/// </summary>
		private event PrintPageEventHandler printing;
		private event PrintPageEventHandler printed;

		private static void Fallback(object sender, PrintPageEventArgs e)
		{}

		public DataDisplayPrintDocument() : base()
		{
			this.handlingSet = new PrintRangeHandlingCollection();

			this.range = PrintRange.Whole;
			this.target = PrintTarget.CurrentOnly;
			this.scaling = PrintScaling.FitToPage;
			this.scalingPercentage = 100;
			this.keepAspect = true;

			// GetPrinterMargins reads this flag to rotate the margins, so any orientation change
			// must come before SetPrinterMargins.
			this.DefaultPageSettings.Landscape = true;

			this.pageCount = 0;

			this.printing = new PrintPageEventHandler(DataDisplayPrintDocument.Fallback);
			this.printed = new PrintPageEventHandler(DataDisplayPrintDocument.Fallback);
		}

		/// <summary>
		/// A null array throws ArgumentNullException before anything is added.
		/// </summary>
		internal void AddRangeHandling(PrintRangeHandling[] items)
		{
			if (items == null)
			{
				throw new ArgumentNullException();
			}

			foreach (PrintRangeHandling i in items)
			{
				this.handlingSet.Add(i);
			}
		}

		internal void RemoveRangeHandling(PrintRangeHandling[] items)
		{
			if (items == null)
			{
				throw new ArgumentNullException();
			}

			foreach (PrintRangeHandling i in items)
			{
				// Removal goes by each item's RangeId, not by the instance passed.
				this.handlingSet.Remove(i.RangeId);
			}
		}

		/// <summary>
		/// Opens a measurement Graphics on the current printer and hands its device context to
		/// GetPrinterMargins. If there is no valid printer, measurement graphics are unsupported,
		/// or the GDI query fails, DefaultPageSettings.Margins keep their previous value. The
		/// finally block frees whatever was acquired, even on other exceptions.
		/// </summary>
		public void SetPrinterMargins()
		{
			// temporal resource
			Graphics measurement = null;
			IntPtr hDC = IntPtr.Zero;

			try
			{
				try
				{
					// retrieve its margins
					measurement = this.PrinterSettings.CreateMeasurementGraphics();
					hDC = measurement.GetHdc();
					
					try
					{
						this.DefaultPageSettings.Margins = this.GetPrinterMargins(hDC);
					}
					catch (Win32Exception)
					{}  // it works even if Win32Exception
				}
				catch (InvalidPrinterException)
				{
				}
				catch (NotImplementedException)
				{
				}  // Mono has no measurement graphics of a printer; the default margins stay
			}
			finally
			{
				// cleanup temporal resources
				if (measurement != null)
				{
					// The HDC is released before the Graphics is disposed; the zero check covers
					// GetHdc having thrown.
					if (hDC != IntPtr.Zero)
					{
						measurement.ReleaseHdc(hDC);
					}
					measurement.Dispose();
				}
			}
		}

		#region Property members
		public PrintRange Range
		{
			get
			{
				return this.range;
			}
			set
			{
				this.range = value;
			}
		}

		public PrintTarget Target
		{
			get
			{
				return this.target;
			}
			set
			{
				this.target = value;
			}
		}

		public PrintScaling Scaling
		{
			get
			{
				return this.scaling;
			}
			set
			{
				this.scaling = value;
			}
		}

		public Int32 ScalingPercentage
		{
			get
			{
				return this.scalingPercentage;
			}
			set
			{
				// Values below 1 become 1 (0 or -5 gives 1); unlike the proxy's 400, there is no
				// upper bound here.
				this.scalingPercentage = Math.Max(value, 1);
			}
		}

		public bool KeepAspect
		{
			get
			{
				return this.keepAspect;
			}
			set
			{
				this.keepAspect = value;
			}
		}

		public Int32 PageCount
		{
			get
			{
				return this.pageCount;
			}
		}
		#endregion

		#region Event handling members
		/// <summary>
		/// pageCount is 0 between jobs and becomes 1 on the first page, so handlers see the current
		/// page number through PageCount. A page with HasMorePages increments it, and the last page
		/// resets it. For a three-page job it reads 1, 2 and 3 during the pages, then 0. The base
		/// call raises the public PrintPage event first. Printing is raised even when no handler
		/// matches the range, and Printed is raised in the finally block even if the handler
		/// throws.
		/// </summary>
		protected override void OnPrintPage(PrintPageEventArgs e)
		{
			if (this.pageCount == 0)
			{
				this.pageCount = 1;
			}

			base.OnPrintPage(e);

			// raise "printing" even against pseudo-page
			this.OnPrinting(e);

			try
			{
				PrintRangeHandling handling = this.handlingSet.Find(this.range);

				if (handling != null)
				{
					// invoke filling and set-up current media
					handling.Handler(this, e);
				}
			}
			catch
			{
				throw;
			}
			finally
			{
				// raise "printed" even if pseudo-page
				this.OnPrinted(e);

				// update page count
				if (e.HasMorePages)
				{
					this.pageCount++;
				}
				else
				{
					this.pageCount = 0;
				}
			}
		}

		internal event PrintPageEventHandler Printing
		{
			add
			{
				this.printing += value;
			}
			remove
			{
				this.printing -= value;
			}
		}

		protected void OnPrinting(PrintPageEventArgs e)
		{
			this.printing(this, e);
		}

		internal event PrintPageEventHandler Printed
		{
			add
			{
				this.printed += value;
			}
			remove
			{
				this.printed -= value;
			}
		}

		protected void OnPrinted(PrintPageEventArgs e)
		{
			this.printed(this, e);
		}

		#endregion

		#region Printer Page Scaling
		/// <summary>
		/// Converts device-pixel distances to the hundredths of an inch that Margins uses, rounding
		/// up. Left is the physical X offset, for example 50 px at 600 dpi gives 8.33, then 9.
		/// Right is whatever remains past the printable width: width 5100, offset 100 and printable
		/// 4800 at 600 dpi give 200/600*100 = 33.3, then 34.
		/// </summary>
		private Margins GetPrinterMargins(IntPtr printerHDC)
		{
			const double toInch = 100.0;

			Size logicalPageSize = new Size(
				DataDisplayPrintDocument.GetDeviceCaps(printerHDC,
				GetDeviceCapsArguments.HORZRES),
				DataDisplayPrintDocument.GetDeviceCaps(printerHDC,
				GetDeviceCapsArguments.VERTRES));

			Size physicalSize = new Size(
				DataDisplayPrintDocument.GetDeviceCaps(printerHDC,
				GetDeviceCapsArguments.PHYSICALWIDTH),
				DataDisplayPrintDocument.GetDeviceCaps(printerHDC,
				GetDeviceCapsArguments.PHYSICALHEIGHT));

			Point physicalOffset = new Point(
				DataDisplayPrintDocument.GetDeviceCaps(printerHDC,
				GetDeviceCapsArguments.PHYSICALOFFSETX),
				DataDisplayPrintDocument.GetDeviceCaps(printerHDC,
				GetDeviceCapsArguments.PHYSICALOFFSETY));

			Point logicalResolution = new Point(
				DataDisplayPrintDocument.GetDeviceCaps(printerHDC,
				GetDeviceCapsArguments.LOGPIXELSX),
				DataDisplayPrintDocument.GetDeviceCaps(printerHDC,
				GetDeviceCapsArguments.LOGPIXELSY));

			int left = (int)Math.Ceiling(
				(double)physicalOffset.X / (double)logicalResolution.X * toInch);

			int right = (int)Math.Ceiling(
				(double)(physicalSize.Width - physicalOffset.X - logicalPageSize.Width)
				/ (double)logicalResolution.X * toInch);

			int top = (int)Math.Ceiling(
				(double)physicalOffset.Y / (double)logicalResolution.Y * toInch);

			int bottom = (int)Math.Ceiling(
				(double)(physicalSize.Height - physicalOffset.Y - logicalPageSize.Height)
				/ (double)logicalResolution.Y * toInch);

			// In landscape the margins are reordered: the printer's top and bottom become the
			// page's left and right, its right becomes the top, and its left becomes the bottom.
			if (DefaultPageSettings.Landscape == false)
			{
				return new Margins(left, right, top, bottom);
			}
			else
			{
				return new Margins(top, bottom, right, left);  // in Landscape mode
			}
		}
		#endregion
	}

}

/*
 * Wraps a printer failure in an exception whose user message is the InvalidPrintingException text,
 * with the printer's own message filled in and kept across serialization.
 */
using System;
using System.Drawing.Printing;
using System.Runtime.Serialization;

using Agilent.BELDEREX.Nls;

namespace Agilent.BELDEREX.Analysis.Operation
{
	/// <summary>
	/// Thrown when the chosen printer cannot print; its message carries the printer's own one.
	/// </summary>
	[Serializable]
	public class InvalidPrintingException : NlsException
	{
		private readonly string printerMessage;

		public InvalidPrintingException(InvalidPrinterException inner)
		{
			this.printerMessage = inner.Message;
		}

		public InvalidPrintingException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			// Reads the same class-qualified key that GetObjectData writes, so both sides must use
			// the same name.
			this.printerMessage = info.GetString(this.Qualify("PrinterMessage"));
		}

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			info.AddValue(this.Qualify("PrinterMessage"), this.printerMessage);
		}

		protected override NlsMessage CreateNlsMessage(string key)
		{
			// The printer's message becomes argument {0} of the text.
			return new NlsMessage(key, new object[] { this.printerMessage });
		}
	}
}

namespace Agilent.BELDEREX.Analysis.Operation
{
#region using directives
	using System;
	using System.Runtime.Serialization;
#endregion   


    /// <summary>
    /// Class to indicate applications raised exceptions that so far had been thrown inside Excel Interop calls.
    /// </summary>
    /// <remarks>
    /// Because of Excel's no-exception design.
    /// </remarks>
	public class ExcelWrapperException: Exception
	{
        /// <summary>
        /// Constructor
        /// </summary>
		public ExcelWrapperException() : base()
		{
		}
        /// <summary>
        /// Constructor. Can be set error message.
        /// </summary>
        /// <param name="message">Error message</param>
		public ExcelWrapperException(string message) : base(message)
		{
		}
        /// <summary>
        /// Constructor. Can be set exception.
        /// </summary>
        /// <param name="message">Error message</param>
        /// <param name="inner">Exception</param>
		public ExcelWrapperException(string message, Exception inner) : base(message, inner)
		{
		}
        /// <summary>
        /// Serialization constructor.
        /// </summary>
        /// <param name="info">Serialization info</param>
        /// <param name="context">Streaming context</param>
		protected ExcelWrapperException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
	}

    /// <summary>
    /// Class to indicate the export of data to Xls file could not be done because of invalid name of worksheet.
    /// </summary>
	public class ExcelInvalidWorksheetNameException: ExcelWrapperException
	{
        /// <summary>
        /// Error message format
        /// </summary>
        private const string ErrorMessage = "Invalid worksheet name : '{0}'\n\nExport has stopped. If necessary please export manually from Data Display.";

        /// <summary>
        /// Constructor
        /// </summary>
		public ExcelInvalidWorksheetNameException() : base()
		{
		}
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="message">Invalid worksheet name</param>
		public ExcelInvalidWorksheetNameException(string message)
            : base(String.Format(ErrorMessage,message))
		{
		}
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="message">Invalid worksheet name</param>
        /// <param name="inner">Exception object</param>
		public ExcelInvalidWorksheetNameException(string message, Exception inner)
            : base(String.Format(ErrorMessage, message), inner)
		{
		}
        /// <summary>
        /// Serialization constructor.
        /// </summary>
        /// <param name="info">Serialization info</param>
        /// <param name="context">Streaming context</param>
		protected ExcelInvalidWorksheetNameException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
	}
}

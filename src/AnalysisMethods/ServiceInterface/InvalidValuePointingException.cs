using System;
using System.Runtime.Serialization;
using Agilent.BELDEREX.Nls;

namespace Agilent.BELDEREX.Analysis.Methods.ServiceInterface
{
	/// <summary>Thrown when a pointer is to be placed where the data has no valid value.</summary>
	[Serializable]
	public class InvalidValuePointingException : NlsException
	{
		public InvalidValuePointingException()
		{
		}

		public InvalidValuePointingException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}
}

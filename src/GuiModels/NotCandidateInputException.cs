using System;
using System.Runtime.Serialization;

namespace Agilent.BELDEREX.GuiModels
{
	/// <summary>Thrown when a value that is not one of the choices is given where only a choice may be.</summary>
	[Serializable]
	public class NotCandidateInputException : Exception
	{
		public NotCandidateInputException()
			: base("The value is not one of the choices.")
		{
		}

		public NotCandidateInputException(string text)
			: base(string.Format("\"{0}\" is not one of the choices.", text))
		{
		}

		protected NotCandidateInputException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}
}

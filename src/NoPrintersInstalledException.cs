using System;
using System.Runtime.Serialization;

using Agilent.BELDEREX.Nls;

namespace Agilent.BELDEREX.Analysis.Operation
{
	/// <summary>
	/// Thrown when printing or page setup is asked for and no printer is installed; the command
	/// dispatcher shows its message to the user.
	/// </summary>
	[Serializable]
	public class NoPrintersInstalledException : NlsException
	{
		public NoPrintersInstalledException()
		{
		}

		public NoPrintersInstalledException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}
}

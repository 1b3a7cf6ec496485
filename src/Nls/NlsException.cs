using System;
using System.Runtime.Serialization;

namespace Agilent.BELDEREX.Nls
{
	/// <summary>
	/// Base class of the exceptions whose message is shown to the user: the message is the text of
	/// an <see cref="NlsMessage"/> keyed by the exception's class name. Subclasses supply the
	/// arguments by overriding <see cref="CreateNlsMessage"/>.
	/// </summary>
	[Serializable]
	public class NlsException : Exception
	{
		public NlsException()
		{
		}

		public NlsException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		public override string Message
		{
			get { return this.CreateNlsMessage(this.GetType().Name).Text; }
		}

		/// <summary>Creates the message for <paramref name="key"/>; the base has no arguments.</summary>
		protected virtual NlsMessage CreateNlsMessage(string key)
		{
			return new NlsMessage(key, new object[0]);
		}

		/// <summary>Qualifies a serialization key with the exception's class, so that subclasses do not clash.</summary>
		protected string Qualify(string name)
		{
			return this.GetType().FullName + "." + name;
		}

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
		}
	}
}

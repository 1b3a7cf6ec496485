/*
 * Reports the annotation limit in its localized message and keeps the limit across serialization.
 */
using System;
using System.Runtime.Serialization;
using Agilent.BELDEREX.Nls;

namespace Agilent.BELDEREX.Analysis.Methods.ServiceInterface
{
	/// <summary>Thrown when an annotation is to be added past the limit.</summary>
	[Serializable]
	public class TooManyAnnotationsException : NlsException
	{
		private readonly int maxCount;

		public TooManyAnnotationsException(int maxCount)
		{
			this.maxCount = maxCount;
		}

		public TooManyAnnotationsException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			// Reads the limit under the qualified key that GetObjectData writes; renaming one side
			// breaks deserialization.
			this.maxCount = info.GetInt32(this.Qualify("MaxCount"));
		}

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			info.AddValue(this.Qualify("MaxCount"), this.maxCount);
		}

		protected override NlsMessage CreateNlsMessage(string key)
		{
			// The limit is the message's only argument.
			return new NlsMessage(key, new object[] { this.maxCount });
		}
	}
}

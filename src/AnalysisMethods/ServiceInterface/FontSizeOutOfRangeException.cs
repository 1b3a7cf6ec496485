/*
 * Keeps the smallest and largest allowed font sizes and passes them to the localized message as
 * its two arguments. It also stores them in serialization data under keys built by Qualify, so a
 * deserialized exception keeps both bounds.
 */
using System;
using System.Runtime.Serialization;
using Agilent.BELDEREX.Nls;

namespace Agilent.BELDEREX.Analysis.Methods.ServiceInterface
{
	/// <summary>Thrown when a font size is set outside the sizes a text allows.</summary>
	[Serializable]
	public class FontSizeOutOfRangeException : NlsException
	{
		private readonly float minSize;
		private readonly float maxSize;

		public FontSizeOutOfRangeException(float minSize, float maxSize)
		{
			this.minSize = minSize;
			this.maxSize = maxSize;
		}

		/// <summary>
		/// The keys read here must match those GraphObjectData writes, or deserialization fails.
		/// </summary>
		public FontSizeOutOfRangeException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			this.minSize = info.GetSingle(this.Qualify("MinSize"));
			this.maxSize = info.GetSingle(this.Qualify("MaxSize"));
		}

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			info.AddValue(this.Qualify("MinSize"), this.minSize);
			info.AddValue(this.Qualify("MaxSize"), this.maxSize);
		}

		protected override NlsMessage CreateNlsMessage(string key)
		{
			return new NlsMessage(key, new object[] { this.minSize, this.maxSize });
		}
	}
}

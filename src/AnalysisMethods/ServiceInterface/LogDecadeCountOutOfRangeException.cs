/*
 * Carries the allowed decade range so the localized message can show both limits, and keeps them
 * across serialization.
 */
using System;
using System.Runtime.Serialization;
using Agilent.BELDEREX.Nls;

namespace Agilent.BELDEREX.Analysis.Methods.ServiceInterface
{
	/// <summary>Thrown when the number of ticked decades of a logarithmic axis is set outside its limits.</summary>
	[Serializable]
	public class LogDecadeCountOutOfRangeException : NlsException
	{
		private readonly int minCount;
		private readonly int maxCount;

		/// <summary>
		/// The two limits are kept as given; no order between them is checked.
		/// </summary>
		public LogDecadeCountOutOfRangeException(int minCount, int maxCount)
		{
			this.minCount = minCount;
			this.maxCount = maxCount;
		}

		/// <summary>
		/// Reads the limits back under the same qualified keys GetObjectData writes; the two must
		/// stay in step or deserialization fails.
		/// </summary>
		public LogDecadeCountOutOfRangeException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			this.minCount = info.GetInt32(this.Qualify("MinCount"));
			this.maxCount = info.GetInt32(this.Qualify("MaxCount"));
		}

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			info.AddValue(this.Qualify("MinCount"), this.minCount);
			info.AddValue(this.Qualify("MaxCount"), this.maxCount);
		}

		protected override NlsMessage CreateNlsMessage(string key)
		{
			// The limits become the message arguments, minimum first.
			return new NlsMessage(key, new object[] { this.minCount, this.maxCount });
		}
	}
}

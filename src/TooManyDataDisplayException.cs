/*
 * Signals that a data display limit was exceeded and keeps that limit in MaxCount, which feeds the
 * localized message text. The limit round-trips through serialization under a qualified key.
 */
using System;
using System.Runtime.Serialization;

using Agilent.BELDEREX.Nls;

namespace Agilent.BELDEREX.Analysis.Operation
{
	[Serializable]
	public class TooManyDataDisplayException : NlsException
	{
        #region private members

        private readonly int maxCount;

        #endregion

		/// <summary>cstr
		/// </summary>
		/// <param name="argMaxCount">the max count of the data.</param>
		public TooManyDataDisplayException(int argMaxCount)
		{
            this.maxCount = argMaxCount;
		}

		/// <summary>custom deserialization cstr
		/// </summary>
		public TooManyDataDisplayException(SerializationInfo info,
			StreamingContext context)
			: base(info, context)
		{
			// Reads the limit back under the same qualified key that GetObjectData writes.
			this.maxCount = info.GetInt32(this.Qualify("MaxCount"));
		}

		#region serialization members

		/// <summary>custom serialization
		/// </summary>
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData (info, context);
			// Stores the limit after the base fields; the key string must stay identical to the
			// one read above.
			info.AddValue(this.Qualify("MaxCount"), this.maxCount);
		}
		
		#endregion

        public int MaxCount
        {
            get {return this.maxCount;}
        }
        
        protected override NlsMessage CreateNlsMessage(string key)
        {
			// The limit is passed as the single message argument, so the message can show it.
			return new NlsMessage(key, new object[] {this.maxCount});
        }

	} // class declaration
} // namespace declaration

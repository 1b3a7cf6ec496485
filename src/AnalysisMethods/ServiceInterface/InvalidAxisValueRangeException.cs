/*
 * Exception for an axis range that its scale cannot show; it carries the axis name through
 * serialization and into its localized message.
 */
using System;
using System.Runtime.Serialization;
using Agilent.BELDEREX.Nls;

namespace Agilent.BELDEREX.Analysis.Methods.ServiceInterface
{
	/// <summary>Thrown when an axis range does not fit its scale, such as a logarithmic axis reaching 0.</summary>
	[Serializable]
	public class InvalidAxisValueRangeException : NlsException
	{
		private readonly string axisName;

		public InvalidAxisValueRangeException(string axisName)
		{
			this.axisName = axisName;
		}

		public InvalidAxisValueRangeException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			// Reads the name under the same qualified key that GetObjectData writes, so a
			// serialization round trip keeps it.
			this.axisName = info.GetString(this.Qualify("AxisName"));
		}

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			info.AddValue(this.Qualify("AxisName"), this.axisName);
		}

		protected override NlsMessage CreateNlsMessage(string key)
		{
			// The axis name is the message's only argument.
			return new NlsMessage(key, new object[] { this.axisName });
		}
	}
}

/*
 * Holds one scale setting, the most decades a logarithmic axis ticks, kept within 1..10 by the
 * LogTickedDecadeCount setter. SetValues and ReadXml both go through that setter, so a source or
 * stored count out of range throws LogDecadeCountOutOfRangeException and the current count stays
 * as it was. The constructor and Reset write the field directly with 3, skipping the check.
 */
using System;
using System.Xml;
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;

namespace Agilent.BELDEREX.Analysis.Methods
{
	/// <summary>The scale ticks of the graph: how many decades a logarithmic axis ticks at most.</summary>
	public class GraphScalePreferenceSetup : IGraphScalePreferenceSetup, ICloneable
	{
		public const int DefaultLogTickedDecadeCount = 3;
		public const int DefaultMinLogTickedDecadeCount = 1;
		public const int DefaultMaxLogTickedDecadeCount = 10;

		private int logTickedDecadeCount;

		public GraphScalePreferenceSetup()
		{
			this.logTickedDecadeCount = DefaultLogTickedDecadeCount;
		}

		/// <summary>LogDecadeCountOutOfRangeException outside MinLogTickedDecadeCount..MaxLogTickedDecadeCount.</summary>
		public int LogTickedDecadeCount
		{
			get { return this.logTickedDecadeCount; }
			set
			{
				// Both bounds are inclusive: 1 and 10 are accepted, while 0 or 11 throw before the
				// field changes.
				if (value < this.MinLogTickedDecadeCount || value > this.MaxLogTickedDecadeCount)
				{
					throw new LogDecadeCountOutOfRangeException(this.MinLogTickedDecadeCount, this.MaxLogTickedDecadeCount);
				}
				this.logTickedDecadeCount = value;
			}
		}

		public int MinLogTickedDecadeCount
		{
			get { return DefaultMinLogTickedDecadeCount; }
		}

		public int MaxLogTickedDecadeCount
		{
			get { return DefaultMaxLogTickedDecadeCount; }
		}

		public object Clone()
		{
			// A shallow copy is enough because the only state is one int.
			return this.MemberwiseClone();
		}

		internal void Reset()
		{
			this.logTickedDecadeCount = DefaultLogTickedDecadeCount;
		}

		internal void SetValues(IGraphScalePreferenceSetup source)
		{
			this.LogTickedDecadeCount = source.LogTickedDecadeCount;
		}

		internal void WriteXml(XmlElement element)
		{
			PreferenceXml.Write(element, "LogTickedDecadeCount", this.logTickedDecadeCount);
		}

		/// <summary>Reads what WriteXml wrote; a count out of range throws LogDecadeCountOutOfRangeException.</summary>
		internal void ReadXml(XmlElement element)
		{
			this.LogTickedDecadeCount = PreferenceXml.Read(element, "LogTickedDecadeCount", this.logTickedDecadeCount);
		}
	}
}

using System;
using Agilent.BELDEREX.DataModels;

namespace Agilent.BELDEREX.Analysis.Methods
{
	/// <summary>
	/// The range of an axis: the value at its left or bottom end (MinValue) and at its right or
	/// top end (MaxValue); MinValue is greater than MaxValue on a reversed axis.
	/// </summary>
	[Serializable]
	public class QualifiedDoubleRange : IQualifiedDoubleRange
	{
		private readonly IQualifiedDouble minValue;
		private readonly IQualifiedDouble maxValue;

		public QualifiedDoubleRange(double minValue, double maxValue)
			: this(new QualifiedDouble(minValue), new QualifiedDouble(maxValue))
		{
		}

		public QualifiedDoubleRange(IQualifiedDouble minValue, IQualifiedDouble maxValue)
		{
			if (minValue == null) throw new ArgumentNullException("minValue");
			if (maxValue == null) throw new ArgumentNullException("maxValue");
			this.minValue = minValue;
			this.maxValue = maxValue;
		}

		public IQualifiedDouble MinValue
		{
			get { return this.minValue; }
		}

		public IQualifiedDouble MaxValue
		{
			get { return this.maxValue; }
		}
	}
}

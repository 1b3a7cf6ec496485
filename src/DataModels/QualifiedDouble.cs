using System;

namespace Agilent.BELDEREX.DataModels
{
	/// <summary>A real qualified value.</summary>
	[Serializable]
	public class QualifiedDouble : QualifiedDoubleBase
	{
		/// <summary>A valid 0 of unlimited digits.</summary>
		public QualifiedDouble()
			: this(0.0)
		{
		}

		/// <summary>A valid value of unlimited digits and no resolution.</summary>
		public QualifiedDouble(double value)
			: base(value, int.MaxValue, 0, new ValidValidityQualifier())
		{
		}

		/// <summary>A copy of <paramref name="source"/>.</summary>
		public QualifiedDouble(IQualifiedDouble source)
			: base(source.Value, source.SignificantDigits, source.Resolution, source.Validity)
		{
		}

		public QualifiedDouble(double value, int significantDigits, double resolution, IValidityQualifier validity)
			: base(value, significantDigits, resolution, validity)
		{
		}

		/// <summary>A value of the given origin, with unlimited digits.</summary>
		public QualifiedDouble(double value, Constants.QualifiedValueType type, double resolution, IValidityQualifier validity)
			: base(value, int.MaxValue, resolution, validity)
		{
		}
	}
}

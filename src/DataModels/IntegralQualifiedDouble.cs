using System;

namespace Agilent.BELDEREX.DataModels
{
	/// <summary>A whole-number qualified value (resolution 1), such as a count or a percentage.</summary>
	[Serializable]
	public class IntegralQualifiedDouble : QualifiedDoubleBase
	{
		public IntegralQualifiedDouble(int value)
			: base(value, int.MaxValue, 1, new ValidValidityQualifier())
		{
		}
	}
}

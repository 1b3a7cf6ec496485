using System;

namespace Agilent.BELDEREX.DataModels
{
	/// <summary>The qualifier of a valid value.</summary>
	[Serializable]
	public class ValidValidityQualifier : IValidityQualifier
	{
		public bool Valid
		{
			get { return true; }
		}

		public string Description
		{
			get { return string.Empty; }
		}
	}
}

using System;

namespace Agilent.BELDEREX.DataModels
{
	/// <summary>The qualifier of an invalid value, with a short description of why.</summary>
	[Serializable]
	public class InvalidValidityQualifier : IValidityQualifier
	{
		private readonly string description;

		public InvalidValidityQualifier()
			: this("Invalid")
		{
		}

		public InvalidValidityQualifier(string description)
		{
			this.description = description;
		}

		public bool Valid
		{
			get { return false; }
		}

		public string Description
		{
			get { return this.description; }
		}
	}
}

using System;

namespace Agilent.BELDEREX.DataModels
{
	/// <summary>Thrown when an operation needs data and there is none.</summary>
	[Serializable]
	public class EmptyDataException : Exception
	{
		public EmptyDataException()
			: base("There is no data.")
		{
		}
	}
}

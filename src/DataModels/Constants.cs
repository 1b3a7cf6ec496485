namespace Agilent.BELDEREX.DataModels
{
	/// <summary>Constants of the data models.</summary>
	public static class Constants
	{
		/// <summary>Where a qualified value comes from.</summary>
		public enum QualifiedValueType
		{
			/// <summary>Measured by an instrument.</summary>
			Measured,
			/// <summary>Computed by an analysis method.</summary>
			MethodOutput,
		}
	}
}

namespace Agilent.BELDEREX.DataModels
{
	/// <summary>Tells whether a value is valid and, if not, a short description of why.</summary>
	public interface IValidityQualifier
	{
		bool Valid { get; }
		/// <summary>Empty for a valid value; a short status text otherwise.</summary>
		string Description { get; }
	}
}

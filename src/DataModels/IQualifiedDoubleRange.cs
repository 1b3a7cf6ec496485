namespace Agilent.BELDEREX.DataModels
{
	/// <summary>A range between two qualified values.</summary>
	public interface IQualifiedDoubleRange
	{
		IQualifiedDouble MinValue { get; }
		IQualifiedDouble MaxValue { get; }
	}
}

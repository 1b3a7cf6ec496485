namespace Agilent.BELDEREX.DataModels
{
	/// <summary>Names one datum (a column of measured data, or a scalar parameter).</summary>
	public interface IDatumDescriptor : IDescriptor
	{
	}
}

namespace Agilent.BELDEREX.DataModels
{
	/// <summary>
	/// Maps values of an axis to render coordinates - the axis range to 0..1, linearly or
	/// logarithmically - and back.
	/// </summary>
	public interface INormalizer
	{
		double Normalize(double value);
		double[] Normalize(double[] values);
		/// <summary>Normalizes every value of the array in place.</summary>
		void NormalizeOn(double[] values);
		double Denormalize(double normal);
	}
}

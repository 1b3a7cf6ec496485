using Agilent.BELDEREX.DataModels;
using Agilent.BELDEREX.InterOpModels;

namespace Agilent.BELDEREX.Analysis.Methods.ServiceInterface
{
	/// <summary>A pointer: a labelled mark on a data point, with a description text.</summary>
	public interface IPointer : IAutoReferable
	{
		string Label { get; }
		PointerShape Shape { get; set; }
		/// <summary>The index of the data point.</summary>
		double Index { get; set; }
		IPointAnnotation Description { get; }
		void GetData(out IQualifiedDouble x, out IQualifiedDouble y);
		/// <summary>Moves along the data by <paramref name="offset"/> points.</summary>
		void MoveOffset(float offset);
	}
}

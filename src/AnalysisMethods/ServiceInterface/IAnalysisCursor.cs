using Agilent.BELDEREX.DataModels;
using Agilent.BELDEREX.InterOpModels;

namespace Agilent.BELDEREX.Analysis.Methods.ServiceInterface
{
	/// <summary>A cursor: a free point of the plot, alone or as one end of an analysis line.</summary>
	public interface IAnalysisCursor : IAutoReferable
	{
		void Activate();
		void GetStatus(out bool enabled, out bool active);
		void GetNormalPoint(out double x, out double y);
		void SetNormalPoint(double x, double y);
		/// <summary>Moves to the given value on the X axis and the value <paramref name="y"/> on <paramref name="yAxis"/>.</summary>
		void SetPoint(double x, double y, IAxisSetup yAxis);
		void GoToMarker();
		/// <summary>The point in normalized coordinates and its values on the X axis and the two given Y axes.</summary>
		void GetProperties(int yIndex1, int yIndex2, out double x, out double y, out IQualifiedDouble xValue, out IQualifiedDouble yValue1, out IQualifiedDouble yValue2);
		IQualifiedDouble GetXValue();
		IQualifiedDouble GetYValue(int yIndex);
	}
}

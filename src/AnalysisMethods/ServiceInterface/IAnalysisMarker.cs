using Agilent.BELDEREX.DataModels;
using Agilent.BELDEREX.InterOpModels;

namespace Agilent.BELDEREX.Analysis.Methods.ServiceInterface
{
	/// <summary>The marker: a point of the data, on one curve, that the user moves.</summary>
	public interface IAnalysisMarker : IAutoReferable
	{
		bool Enabled { get; set; }
		bool Interpolation { get; set; }
		/// <summary>The index of the marker within all the data.</summary>
		double AbsoluteIndex { get; set; }
		/// <summary>The index of the marker within its curve.</summary>
		double CurrentIndex { get; set; }
		/// <summary>The last index of the current curve.</summary>
		float CurrentMaxIndex { get; }
		/// <summary>The curve the marker is on.</summary>
		int CurrentStep { get; set; }
		void GoToMaxValue();
		void GoToMinValue();
		/// <summary>Moves to the first point of the current curve where the axis reaches the value.</summary>
		void SetValue(IAxisSetup axis, double value);
		/// <summary>Moves to the point nearest to the given values of two axes.</summary>
		void SetValue(IAxisSetup xAxis, double x, IAxisSetup yAxis, double y);
		IQualifiedDouble GetXValue();
		IQualifiedDouble[] GetYValues();
	}
}

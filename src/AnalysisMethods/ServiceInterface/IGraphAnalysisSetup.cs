using System;
using System.Drawing;
using Agilent.BELDEREX.DataModels;
using Agilent.BELDEREX.InterOpModels;

namespace Agilent.BELDEREX.Analysis.Methods.ServiceInterface
{
	/// <summary>The graph of a result: its axes and their scaling history, and its marker, cursor, lines, annotations and pointers.</summary>
	public interface IGraphAnalysisSetup : IAutoReferable
	{
		string Name { get; }
		bool Enabled { get; set; }
		/// <summary>The columns of the data.</summary>
		IDatumDescriptorSet Descriptors { get; }
		/// <summary>The number of rows of one curve; 0 or less: the data is not split.</summary>
		int PartitionSize { get; }
		IAxisSetup XAxis { get; }
		IAxisSetupCollection YAxes { get; }
		int ActiveYAxisIndex { get; set; }
		IAxisSetup ActiveYAxis { get; }
		int LeftYAxisIndex { get; }
		int RightYAxisIndex { get; set; }
		IAxisSetup LeftYAxis { get; }
		IAxisSetup RightYAxis { get; }
		void GetAxisIndex(out int active, out int left, out int right);
		IGraphOperationSetup Operation { get; }
		IGraphAnnotationSetup Annotations { get; }
		IGraphPointerSetup Pointers { get; }
		/// <summary>The rectangle selected for zooming, in normalized coordinates.</summary>
		RectangleF SelectedRect { get; set; }
		bool ZoomIn();
		bool ZoomOut();
		bool ZoomToRect(bool allYAxes);
		bool CanUndoScaling { get; }
		bool CanRedoScaling { get; }
		bool UndoScaling();
		bool RedoScaling();
		void ClearUndoScalingBuffer();
		void ClearRedoScalingBuffer();
		void AddCurrentRangeToUndoScalingBuffer();
		void SyncScalingBuffer(IGraphAnalysisSetup source);
		/// <summary>Restores the ranges of the setup.</summary>
		void RestoreAxesSet();
		/// <summary>Fits the axes to the data bands; false if nothing changed.</summary>
		bool OptimizeScales(DataBandSet xBand, DataBandSet[] yBands);
		/// <summary>Fits the X axis (if its band is not empty) and the Y axis <paramref name="yIndex"/> to the data bands.</summary>
		void OptimizeScales(DataBandSet xBand, DataBandSet yBand, int yIndex);
		/// <summary>Takes the ranges of the given axes for the axes showing the same data.</summary>
		void CoerceScale(IAxisSetup xAxis, IAxisSetup[] yAxes);
		/// <summary>As CoerceScale, for axes that show the data of the given ones; false if nothing changed.</summary>
		bool CoerceScaleByData(IAxisSetup xAxis, IAxisSetup[] yAxes);
		bool ReverseHorizontalAxisRange();
		bool ReverseVerticalAxisRange(bool allYAxes);
		bool SwitchHorizontalAxisScale();
		bool SwitchVerticalAxisScale(bool allYAxes);
		bool SwitchHorizontalAxisPolarity(AxisPolarity polarity);
		bool SwitchVerticalAxisPolarity(bool allYAxes, AxisPolarity polarity);
		AxisPolarity GetHorizontalPolarityByRange();
		AxisPolarity GetVerticalPolarityByRange();
		void CloneAxesSetup(out IAxisSetup xAxis, out IAxisSetup[] yAxes);
		void VerifyAxesSetup(IAxisSetup xAxis, IAxisSetup[] yAxes);
		void UpdateAxesSetup(IAxisSetup xAxis, IAxisSetup[] yAxes);
		string[] GetNotes();
		int IterationCount { get; }
		DateTime RecordTime { get; }
		double[] GetXAxisDoubleArray();
		double[,] GetYAxesDoubleArray();
	}
}

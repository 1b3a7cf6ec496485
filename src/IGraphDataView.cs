using System;

using Agilent.BELDEREX.DataModels;
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;

namespace Agilent.BELDEREX.Analysis.Operation
{
	/// <summary>
	/// This interface defines properties and methods that apply access functions
	/// for objects that are presenting collected result as graph.
	/// </summary>
	public interface IGraphDataView : IDisposable
	{
		/// <summary>
		/// AddDataRange adds data after what is already plotted, while SetData replaces it.
		/// </summary>
		void AddDataRange(IQualifiedDouble[][] data);
		void SetData(IQualifiedDouble[][] data);
		void BreakPlot();
		void Clear();
		bool Tracing { get; set; }
		DataBandSet XBand { get; }
		DataBandSet[] YBands { get; }
	}
}

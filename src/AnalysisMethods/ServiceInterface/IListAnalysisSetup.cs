using Agilent.BELDEREX.DataModels;
using Agilent.BELDEREX.InterOpModels;

namespace Agilent.BELDEREX.Analysis.Methods.ServiceInterface
{
	/// <summary>The list of a result: the columns it shows out of the columns of the data.</summary>
	public interface IListAnalysisSetup : IAutoReferable
	{
		/// <summary>The columns to show.</summary>
		IDatumDescriptor[] Descriptors { get; }
		/// <summary>The columns of the data rows.</summary>
		IDatumDescriptorSet SinkDescriptors { get; }
		bool IsEquivalentDescriptors(IListAnalysisSetup other);
		void SetValues(DatumDescriptor[] descriptors);
	}
}

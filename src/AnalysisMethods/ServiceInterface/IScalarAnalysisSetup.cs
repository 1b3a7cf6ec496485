using Agilent.BELDEREX.DataModels;
using Agilent.BELDEREX.InterOpModels;

namespace Agilent.BELDEREX.Analysis.Methods.ServiceInterface
{
	/// <summary>The scalar parameters of a result.</summary>
	public interface IScalarAnalysisSetup : IAutoReferable
	{
		int Count { get; }
		IScalarParameter this[int index] { get; }
		/// <summary>The parameters shown.</summary>
		IDatumDescriptor[] Descriptors { get; }
		/// <summary>The parameters that can be shown.</summary>
		IDatumDescriptorSet GetDataSetDescriptors();
		void SetValues(IDatumDescriptor[] descriptors);
		/// <summary>Takes the current values of the parameters.</summary>
		void CollectData();
	}
}

using Agilent.BELDEREX.DataModels;
using Agilent.BELDEREX.InterOpModels;

namespace Agilent.BELDEREX.Analysis.Methods.ServiceInterface
{
	/// <summary>One axis of a graph: the datum it shows, its scale type and range, and how values map to the plot.</summary>
	public interface IAxisSetup : IAutoReferable
	{
		IDescriptor Descriptor { get; set; }
		ScaleDescriptorBase ScaleType { get; set; }
		IQualifiedDoubleRange Range { get; set; }
		bool RunTimeAutoScale { get; set; }
		/// <summary>The scale group of the axis; axes of one group share their scale.</summary>
		string GroupName { get; set; }
		/// <summary>The group names an axis can take.</summary>
		string[] GroupNames { get; }
		INormalizer Normalizer { get; }
		/// <summary>Throws InvalidAxisValueRangeException if the range does not fit the scale type.</summary>
		void Verify();
		/// <summary>Brings the range within what the scale type can show.</summary>
		void ConformRange();
		/// <summary>A new axis setup with the same settings.</summary>
		IAxisSetup CreateSetup();
	}
}

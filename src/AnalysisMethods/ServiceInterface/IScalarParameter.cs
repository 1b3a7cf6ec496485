using Agilent.BELDEREX.DataModels;

namespace Agilent.BELDEREX.Analysis.Methods.ServiceInterface
{
	/// <summary>One scalar parameter of a result and its value.</summary>
	public interface IScalarParameter
	{
		IDatumDescriptor Descriptor { get; }
		IQualifiedDouble GetData();
	}
}

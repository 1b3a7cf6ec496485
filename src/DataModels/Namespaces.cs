// Namespaces of the program that module files import without using a type of them yet.

namespace Agilent.BELDEREX.DataModels.Output
{
	/// <summary>The output data of the program.</summary>
	internal static class NamespaceDoc { }
}

namespace Agilent.BELDEREX.DataModels.Analysis
{
	/// <summary>The data of the analysis.</summary>
	internal static class NamespaceDoc { }
}

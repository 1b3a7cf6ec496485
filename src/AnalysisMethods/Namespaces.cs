// Namespaces of the program that module files import without using a type of them yet.

namespace Agilent.BELDEREX.Analysis.Methods.Common
{
	/// <summary>What the analysis methods share.</summary>
	internal static class NamespaceDoc { }
}

namespace Agilent.BELDEREX.Analysis.Methods.ListDisplayMethods
{
	/// <summary>The methods of the list display.</summary>
	internal static class NamespaceDoc { }
}

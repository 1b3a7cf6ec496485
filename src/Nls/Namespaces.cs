// Namespaces of the program that module files import without using a type of them yet.

namespace Agilent.BELDEREX.Nls.Analysis.Operation
{
	/// <summary>The messages of the data display.</summary>
	internal static class NamespaceDoc { }
}

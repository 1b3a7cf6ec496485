// Namespaces of the program that module files import without using a type of them yet.

namespace Agilent.BELDEREX.Analysis.Service
{
	/// <summary>The services of the analysis.</summary>
	internal static class NamespaceDoc { }
}

namespace Agilent.BELDEREX.Util
{
	/// <summary>The program's utilities.</summary>
	internal static class NamespaceDoc { }
}

namespace Agilent.BELDEREX.Tool
{
	/// <summary>The program's tools.</summary>
	internal static class NamespaceDoc { }
}

// Namespaces of the program that module files import without using a type of them yet.

namespace Agilent.BELDEREX.InterOpModels.Operation.Actions
{
	/// <summary>The actions of the program's operations.</summary>
	internal static class NamespaceDoc { }
}

namespace Agilent.BELDEREX.InterOpModels.Forms
{
	/// <summary>Forms shared between the program's parts.</summary>
	internal static class NamespaceDoc { }
}

namespace Agilent.BELDEREX.InterOpModels.Details
{
	/// <summary>Details shared between the program's parts.</summary>
	internal static class NamespaceDoc { }
}

namespace Agilent.BELDEREX.InterOpModels.DataModels
{
	/// <summary>Data models shared between the program's parts.</summary>
	internal static class NamespaceDoc { }
}

// Namespaces of the program that module files import without using a type of them yet.

namespace Agilent.BELDEREX.GuiModels.Plot
{
	/// <summary>The plotting controls of the program.</summary>
	internal static class NamespaceDoc { }
}

namespace Agilent.BELDEREX.GuiModels.PanelOperation
{
	/// <summary>The operation of the program's front panel.</summary>
	internal static class NamespaceDoc { }
}

namespace Agilent.BELDEREX.GuiModels.Operation
{
	/// <summary>The user operations of the program's windows.</summary>
	internal static class NamespaceDoc { }
}

namespace Agilent.BELDEREX.GuiModels.Composition.InterOp
{
	/// <summary>The composition of editors across processes.</summary>
	internal static class NamespaceDoc { }
}

using Agilent.BELDEREX.DataModels;

namespace Agilent.BELDEREX.GuiModels
{
	/// <summary>A numeric value, shown with a unit prefix and its unit.</summary>
	public interface INumericProxy : IStringProxy
	{
		IQualifiedDouble Value { get; }
		/// <summary>The symbol of the value's unit; empty when it has none.</summary>
		string Unit { get; }
	}
}

namespace Agilent.BELDEREX.GuiModels.Applications
{
	/// <summary>An axis of a graph as its editor row edits it.</summary>
	public interface IGraphAxisParamProxy
	{
		/// <summary>The datum plotted on the axis.</summary>
		IDescriptorProxy NameProxy { get; }
		/// <summary>The group of Y axes that share their scale.</summary>
		IDescriptorProxy GroupNameProxy { get; }
		/// <summary>Linear or logarithmic.</summary>
		IDescriptorProxy ScaleTypeProxy { get; }
		INumericProxy MinProxy { get; }
		INumericProxy MaxProxy { get; }
		/// <summary>Whether the axis follows the data while it is measured.</summary>
		bool RunTimeAutoScale { get; set; }
	}
}

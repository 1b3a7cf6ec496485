namespace Agilent.BELDEREX.GuiModels.Applications
{
	/// <summary>A column of the list display as its editor row edits it.</summary>
	public interface IVectorOutputParamProxy
	{
		/// <summary>The datum shown in the column.</summary>
		IDescriptorProxy NameProxy { get; }
	}
}

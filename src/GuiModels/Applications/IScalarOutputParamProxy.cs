namespace Agilent.BELDEREX.GuiModels.Applications
{
	/// <summary>A parameter of the scalar display as its editor row edits it.</summary>
	public interface IScalarOutputParamProxy
	{
		/// <summary>The datum shown.</summary>
		IDescriptorProxy NameProxy { get; }
	}
}

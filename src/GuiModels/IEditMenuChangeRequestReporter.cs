namespace Agilent.BELDEREX.GuiModels
{
	/// <summary>An editor that tells its host how the Edit menu must look for its focused control.</summary>
	public interface IEditMenuChangeRequestReporter
	{
		event EditMenuChangeRequestEventHandler EditMenuChangeRequest;
	}
}

namespace Agilent.BELDEREX.GuiModels
{
	/// <summary>An object that tells the user about errors through the messenger it is given.</summary>
	public interface IMessaging
	{
		void SetMessenger(IMessenger messenger);
	}
}

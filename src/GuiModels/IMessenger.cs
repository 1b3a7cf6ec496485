using System;

namespace Agilent.BELDEREX.GuiModels
{
	/// <summary>Tells the user about an error that an operation met.</summary>
	public interface IMessenger
	{
		/// <summary>Shows the message of <paramref name="exception"/> to the user.</summary>
		void Notify(Exception exception);
	}
}

using System;
using System.Windows.Forms;

namespace Agilent.BELDEREX.GuiModels
{
	/// <summary>Binds an object to the control that edits it; the host shows <see cref="Gui"/>.</summary>
	public interface IObjectGuiMediator : IItemizing, IMessaging, IDisposable
	{
		/// <summary>The edited object.</summary>
		object Target { get; }
		/// <summary>The control that edits <see cref="Target"/>.</summary>
		Control Gui { get; }
	}
}

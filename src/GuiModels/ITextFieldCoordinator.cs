using System;

namespace Agilent.BELDEREX.GuiModels
{
	/// <summary>Binds a field to the proxy of the value it edits.</summary>
	public interface ITextFieldCoordinator
	{
		/// <summary>The edited value; null: the field is empty. A field takes only the kind of proxy it edits.</summary>
		IStringProxy Proxy { get; set; }
		/// <summary>Shows the choices of the field to the user.</summary>
		IItemizer Itemizer { get; set; }
		/// <summary>Tells the user why a typed value was refused.</summary>
		IMessenger Messenger { get; set; }
		/// <summary>Raised after the value has changed, by the user or by the owner of the proxy.</summary>
		event EventHandler ValueChanged;
	}
}

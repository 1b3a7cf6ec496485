namespace Agilent.BELDEREX.GuiModels
{
	/// <summary>
	/// Asks the host to enable its Edit menu items as <paramref name="states"/> says (a
	/// <see cref="MenuStateList"/> state) and to send the commands to <paramref name="menu"/>.
	/// </summary>
	public delegate void EditMenuChangeRequestEventHandler(int[] states, IEditMenu menu);
}

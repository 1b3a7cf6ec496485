namespace Agilent.BELDEREX.GuiModels.Composition
{
	/// <summary>The way an item of a list is moved.</summary>
	public enum MoveDirection
	{
		Up,
		Down
	}
}

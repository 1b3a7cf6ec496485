namespace Agilent.BELDEREX.GuiModels
{
	/// <summary>An object that shows its texts through the itemizer it is given.</summary>
	public interface IItemizing
	{
		void SetItemizer(IItemizer itemizer);
	}
}

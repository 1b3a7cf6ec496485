namespace Agilent.BELDEREX.GuiModels
{
	/// <summary>Makes the editors of the objects it knows.</summary>
	public interface IObjectGuiMediatorProvider
	{
		/// <summary>Whether this provider can edit <paramref name="target"/>.</summary>
		bool Test(object target);
		/// <summary>An editor of <paramref name="target"/>, or null if <see cref="Test"/> refuses it.</summary>
		IObjectGuiMediator Create(object target);
	}
}

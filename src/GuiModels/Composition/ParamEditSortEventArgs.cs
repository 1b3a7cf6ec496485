using Agilent.BELDEREX.GuiModels.Applications;

namespace Agilent.BELDEREX.GuiModels.Composition
{
	/// <summary>The user asks to move the editor of a parameter list up or down.</summary>
	public class ParamEditSortEventArgs : ParamEditEventArgs
	{
		private readonly MoveDirection direction;

		public ParamEditSortEventArgs(IParamEditorUI target, MoveDirection direction)
			: base(target)
		{
			this.direction = direction;
		}

		public MoveDirection Direction
		{
			get { return this.direction; }
		}
	}
}

using System;
using Agilent.BELDEREX.GuiModels.Applications;

namespace Agilent.BELDEREX.GuiModels.Composition
{
	/// <summary>An editor of a parameter list that the event is about.</summary>
	public class ParamEditEventArgs : EventArgs
	{
		private readonly IParamEditorUI target;

		/// <param name="target">The editor; null: none (e.g. nothing is selected).</param>
		public ParamEditEventArgs(IParamEditorUI target)
		{
			this.target = target;
		}

		public IParamEditorUI Target
		{
			get { return this.target; }
		}
	}
}

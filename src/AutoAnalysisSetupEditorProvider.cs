/*
 * Factory that builds an AutoAnalysisSetupEditor for any target implementing IAutoAnalysisSetup
 * and returns null for all other targets.
 */
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;
using Agilent.BELDEREX.GuiModels;

namespace Agilent.BELDEREX.Analysis.Operation
{
	public class AutoAnalysisSetupEditorProvider : IObjectGuiMediatorProvider
	{
		private AutoAnalysisSetupEditor CreateEditor(IAutoAnalysisSetup argSetup)
		{
			return new AutoAnalysisSetupEditor(argSetup);
		}

		#region IObjectGuiMediatorProvider メンバ

		public IObjectGuiMediator Create(object target)
		{
			if (Test(target) == false)
			{
				return null;
			}
			// Test has passed, so the as-cast cannot yield null.
			return CreateEditor(target as IAutoAnalysisSetup);
		}

		public bool Test(object target)
		{
			return target is IAutoAnalysisSetup;
		}

		#endregion
	}
}

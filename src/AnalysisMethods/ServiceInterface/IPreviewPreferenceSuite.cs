using Agilent.BELDEREX.InterOpModels;

namespace Agilent.BELDEREX.Analysis.Methods.ServiceInterface
{
	/// <summary>The look of the preview window and of print previews.</summary>
	public interface IPreviewPreferenceSuite : IAutoReferable
	{
		IGraphPreferenceSetup Graph { get; }
		IGraphPreviewPreferenceSetup GraphPreview { get; }
	}
}

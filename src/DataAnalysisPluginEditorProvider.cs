namespace Agilent.BELDEREX.Analysis.Operation {
  using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;
  using Agilent.BELDEREX.GuiModels;


  /// <summary>
  /// データ 解析 プラグイン 編集者 プロバイダー。
  /// </summary>
  public class DataAnalysisPluginEditorProvider : IObjectGuiMediatorProvider {

    /// <summary>
    /// 自動 解析 設定 編集者 プロバイダ。
    /// </summary>
    static readonly AutoAnalysisSetupEditorProvider autoAnalysis = new AutoAnalysisSetupEditorProvider();


    /// <summary>
    /// 判定。
    /// </summary>
    /// <param name="target">対象。</param>
    public bool Test(object target) {
      // Both conditions must hold: the target is a plug-in and the auto-analysis provider accepts
      // its Setup.
      return target is IAutoAnalysisPlugin && autoAnalysis.Test(((IAutoAnalysisPlugin)target).Setup);
    }

    /// <summary>
    /// 作成する。
    /// </summary>
    /// <param name="target">対象。</param>
    public IObjectGuiMediator Create(object target) {
      // Create returns null for any target Test rejects, so callers should call Test first or
      // check for null.
      return 
        this.Test(target) && 
        (target as IAutoAnalysisPlugin) is IAutoAnalysisPlugin 
          ? autoAnalysis.Create(((IAutoAnalysisPlugin)target).Setup) 
          : (IObjectGuiMediator)null;
    }
  }

}

namespace Agilent.BELDEREX.Analysis.Operation {
    using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;

    /// <summary>
    /// 目盛りの目盛りを生成するインターフェース
    /// </summary>
    public interface ITickProvider {

//==========================================<体裁メソッド>
		#region methods(ITickProvider)
		
		bool Test(ScaleDescriptorBase argDescriptor);

        /// <summary>
        /// 指定した数値範囲から，目盛りの目盛りを生成する。
        /// </summary>
        /// <param name="argSetup">数値範囲</param>
        /// <returns>目盛りの目盛り</returns>
        ITick Create(IAxisSetup argSetup, IGraphScalePreferenceSetup scaleSetup, bool fixNumber);
		#endregion
		
//==========================================</体裁メソッド>
	}
}

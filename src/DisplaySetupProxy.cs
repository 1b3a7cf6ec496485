/*
 * Holds references to a graph, list and scalar analysis setup and to a vector datum descriptor
 * set, each stored by its own setter. All four start as null. Dispose only sets the four
 * references back to null and does not dispose the referenced objects, so calling it more than
 * once has the same effect.
 */
using Agilent.BELDEREX.DataModels;
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;

namespace Agilent.BELDEREX.Analysis.Operation
{
	/// <summary>
	/// DisplaySetup用のSetupスキャン直後の状態を記録するProxyクラスです。
	/// </summary>
	public class DisplaySetupProxy
	{
		#region Fields
		// 状態識別用のフィールド
		IGraphAnalysisSetup graphSetup;
		IListAnalysisSetup listSetup;
		IScalarAnalysisSetup scalarSetup;

		// ベクトルデータの記述子
		IDatumDescriptorSet vectorDatum;
		#endregion

		#region Constructors
		public DisplaySetupProxy()
		{
			this.graphSetup = null;
			this.listSetup = null;
			this.scalarSetup = null;
			this.vectorDatum = null;
		}
		#endregion
		#region Public methods
		public void Dispose()
		{
			this.graphSetup = null;
			this.listSetup = null;
			this.scalarSetup = null;
			this.vectorDatum = null;
		}
		/// <summary>
		/// 各状態フィールドを登録するメソッド
		/// </summary>
		public void SetGraphSetup(IGraphAnalysisSetup graphSetup)
		{
			this.graphSetup = graphSetup;
		}
		public void SetListSetup(IListAnalysisSetup listSetup)
		{
			this.listSetup = listSetup;
		}
		public void SetScalarSetup(IScalarAnalysisSetup scalarSetup)
		{
			this.scalarSetup = scalarSetup;
		}
		public void SetVectorDatum(IDatumDescriptorSet vectorDatum)
		{
			this.vectorDatum = vectorDatum;
		}
		#endregion
	}
}

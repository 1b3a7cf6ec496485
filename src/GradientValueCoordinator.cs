/*
 * Edits an analysis line's gradient through a modal dialog. The gradient is copied into a proxy,
 * the dialog edits the proxy, and the proxy value is written back to the line only when the dialog
 * returns OK. SetUp returns true in that case, and otherwise returns false and leaves the line
 * unchanged.
 */
using System;
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;
using Agilent.BELDEREX.InterOpModels;
using Agilent.BELDEREX.GuiModels;

namespace Agilent.BELDEREX.Analysis.Operation
{
	public class GradientValueCoordinator
	{
		#region Constructors
		public GradientValueCoordinator() { }
		#endregion

		#region Public Methods
		public bool SetUp(IAnalysisLine line, IMessenger messenger)
		{
			Throw.ForNull(line);

			// Both lineRef and the dialog are disposed on every exit path, including the returns
			// inside the block.
			using (AutoRef lineRef = new AutoRef(line))
			using (GradientValueDialog form = new GradientValueDialog())
			{
				// フォームとマネージャークラスを用意して
				GradientValueProxy proxy = new GradientValueProxy();

				// データをProxyにコピーしてから
				proxy.Gradient = line.GetGradient();

				// 管理対象としてフォームにConnectする
				form.SetProxy(proxy);

				form.SetMessenger(messenger);

				// モーダルダイアロッグを表示して
				if (form.ShowDialog().Equals(System.Windows.Forms.DialogResult.OK))
				{
					// OKが押されたらProxyからデータをコピーする
					line.SetGradient(proxy.Gradient);
					return true;
				}
				else
				{
					// それ以外は変更せずに終了する
					return false;
				}
			}
		}
		#endregion
	}
}

/*
 * Subclasses the WinForms tab control to raise a cancellable SelectedIndexChanging event before
 * the selection moves. It fires when the left button is pressed on a tab other than the selected
 * one, and for a Left/Right arrow key that has a tab to move to. When a handler cancels, the
 * message or key is not passed on, so the selection stays.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;
using Agilent.BELDEREX.Analysis.Methods.Common;

// 暗黙的なタブページの並び替えに先立ち、強制的に表示コンポーネント操作 UI(暗黙的には BodyPanel) を表示コンポーネント <Panel:常時表示> から
// <TabPage:アクティブタブのパネル表示コンポーネント> に貼りなおす処理 をこのメソッドに記述する～.
	
namespace Agilent.BELDEREX.Analysis.Operation {
	partial class DataDisplayTabbedForm {

		class TabControl : System.Windows.Forms.TabControl {

			private const int WM_LBUTTONDOWN = 0x0201;
			private System.ComponentModel.CancelEventHandler onSelectedIndexChanging;

			public TabControl() {
				// Starts with a no-op handler so the event can be raised without a null check.
				onSelectedIndexChanging = new System.ComponentModel.CancelEventHandler (Fallback);
			}

			public event System.ComponentModel.CancelEventHandler SelectedIndexChanging {
				add    { onSelectedIndexChanging += value; }
				remove { onSelectedIndexChanging -= value; }
			}

			protected override void WndProc (ref Message msg) {
				if (msg.Msg == WM_LBUTTONDOWN) {
					// LParam packs the client x in its low 16 bits and y in its high 16 bits,
					// which this Point constructor splits.
					Point pt = new Point (msg.LParam.ToInt32());
					for (int i = 0;  i < this.TabPages.Count;  i++) {
						if (this.GetTabRect (i).Contains (pt)) {
							if (i != this.SelectedIndex) {
								// 選択中のタブ領域内でないことを確認し、呼出し先にバトンタッチ
								System.ComponentModel.CancelEventArgs cea = new System.ComponentModel.CancelEventArgs();
								onSelectedIndexChanging (this, cea);
								// キャンセルされた場合は強制終了
								if (cea.Cancel) { return; }
							}
							// Only the first tab whose rectangle holds the point is considered.
							break;
						}
                    }
				}
				base.WndProc (ref msg);
			}

			protected override void OnKeyDown (KeyEventArgs args) {
				// The bounds checks keep the event from firing when the arrow would not move the
				// selection, for example Left on tab 0.
				if (args.KeyCode == Keys.Right  &&  this.SelectedIndex + 1 < this.TabPages.Count  ||
					args.KeyCode == Keys.Left  &&  this.SelectedIndex - 1 > -1) {
					// 「キーボードによるタブ領域の移動」イベントは、
					// あらかじめ各グラフの画面表示領域を「入れ替え」ておくことで対応する.
					System.ComponentModel.CancelEventArgs cea = new System.ComponentModel.CancelEventArgs();
					onSelectedIndexChanging (this, cea);					
					// キャンセルされた場合は強制終了
					if (cea.Cancel) { return; }
                }
				base.OnKeyDown (args);
			}
            private static void Fallback (object sender, System.ComponentModel.CancelEventArgs args) {}
		}
	}
}

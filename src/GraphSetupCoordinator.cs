using System;
using System.Collections;
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;

namespace Agilent.BELDEREX.Analysis.Operation
{
	/// <summary>
	/// <ja>
	/// グラフ表示設定の反映を行うクラス
	/// </ja>
	/// <en>
	/// The class performs Setup of graph display.
	/// </en>
	/// </summary>
	public class GraphSetupCoordinator
	{

		#region member variables

		private IGraphAnalysisSetup setup;

		private AxisSetupProxy xProxy;

		private ArrayList yProxies;

		private bool graphEnabled;

		#endregion

		#region constructor

		/// <summary>
		/// The coordinator starts with no setup, an empty horizontal proxy and no vertical axes, so
		/// the property getters can be read before LoadSetup is ever called.
		/// </summary>
		public GraphSetupCoordinator()
		{
			this.setup = null;
			this.xProxy = new AxisSetupProxy();
			this.yProxies = new ArrayList();
			this.graphEnabled = false;
		}

		#endregion

		#region public methods

		/// <summary>
		/// <ja>
		/// 設定をロードする
		/// </ja>
		/// <en>
		/// Loads the setup.
		/// </en>
		/// </summary>
		/// <param name="setup"><ja>読み込む設定</ja><en>A setup</en></param>
		public void LoadSetup(IGraphAnalysisSetup setup)
		{
			// The vertical list is replaced on every load, including a null load, so axes from an
			// earlier setup never carry over.
			this.yProxies = new ArrayList();
			if (setup != null)
			{
				// A null setup leaves graphEnabled as it was; only a non-null setup overwrites it.
				this.graphEnabled = setup.Enabled;
				DataModels.IDatumDescriptorSet desSet = setup.Descriptors;
				IAxisSetup xSetup;
				IAxisSetup[] ySetups;
				// The proxies are built from cloned axis setups, so edits made through them reach
				// the setup only when SaveSetup hands them back.
				setup.CloneAxesSetup(out xSetup, out ySetups);
				this.xProxy = AxisSetupProxy.Create(xSetup, desSet);
				for (int i = 0; i < ySetups.Length; i++)
				{
					this.yProxies.Add(AxisSetupProxy.Create(ySetups[i], desSet));
				}
			}
			else
			{
				this.xProxy = new AxisSetupProxy();
			}
			// The setup is stored last, after the proxies are rebuilt; ReloadSetup depends on this
			// stored reference.
			this.setup = setup;
		}

		/// <summary>
		/// <ja>
		/// 設定を再ロードする
		/// </ja>
		/// <en>
		/// Reload the setup.
		/// </en>
		/// </summary>
		public void ReloadSetup()
		{
			// This re-runs LoadSetup on the stored setup and discards every unsaved proxy edit,
			// including added, removed or reordered vertical axes.
			if (this.setup != null)
			{
				LoadSetup(this.setup);
			}
		}

		/// <summary>
		/// <ja>
		/// 設定のエラーを検査する
		/// </ja>
		/// <en>
		/// Verifies setup errors.
		/// </en>
		/// </summary>
		public void VerifySetup()
		{
			// Verification is skipped when there is no setup or the graph is disabled, so a
			// disabled graph never reports axis errors.
			if (this.setup != null && this.graphEnabled)
			{
				IAxisSetup xSetup = this.xProxy.Setup;
				IAxisSetup[] ySetups = new IAxisSetup[this.yProxies.Count];
				for (int i = 0; i < this.yProxies.Count; i++)
				{
					// A list item that is not an AxisSetupProxy leaves a null slot, so ySetups
					// keeps the same length and order as yProxies.
					AxisSetupProxy proxy = this.yProxies[i] as AxisSetupProxy;
					if (proxy != null)
					{
						ySetups[i] = proxy.Setup;
					}
				}
				this.setup.VerifyAxesSetup(xSetup, ySetups);
			}
		}

		/// <summary>
		/// <ja>
		/// 設定を保存する
		/// </ja>
		/// <en>
		/// Saves the setup.
		/// </en>
		/// </summary>
		/// <exception cref="GuiAppException">
		/// <ja>入力エラーがあるとき</ja>
		/// <en>Setup confliction</en>
		/// </exception>
		public void SaveSetup()
		{
			if (this.setup != null)
			{
				// Axis edits are written back only while the graph is enabled; when it is disabled
				// only Enabled is cleared and the stored axes stay as they were.
				if (this.graphEnabled)
				{
					IAxisSetup xSetup = this.xProxy.Setup;
					IAxisSetup[] ySetups = new IAxisSetup[this.yProxies.Count];
					for (int i = 0; i < this.yProxies.Count; i++)
					{
						AxisSetupProxy proxy = this.yProxies[i] as AxisSetupProxy;
						if (proxy != null)
						{
							ySetups[i] = proxy.Setup;
						}
					}
					this.setup.Enabled = this.graphEnabled;
					// UpdateAxesSetup may throw GuiAppException on conflicting input, as the
					// summary says; Enabled has already been set by then.
					this.setup.UpdateAxesSetup(xSetup, ySetups);
				}
				else
				{
					this.setup.Enabled = false;
				}
			}
		}

		/// <summary>
		/// <ja>
		/// グラフスケールの有効状態を取得設定する
		/// </ja>
		/// <en>
		/// Gets or sets the graph enabled state.
		/// </en>
		/// </summary>
		public bool GraphEnabled
		{
			get
			{
				return this.graphEnabled;
			}
			set
			{
				this.graphEnabled = value;
			}
		}

		/// <summary>
		/// <ja>
		/// 横軸グラフスケールのセットアッププロキシを取得する
		/// </ja>
		/// <en>
		/// Gets the setup proxy of the horizontal axis.
		/// </en>
		/// </summary>
		public AxisSetupProxy XProxy
		{
			get
			{
				return this.xProxy;
			}
		}

		/// <summary>
		/// <ja>
		/// 縦軸グラフスケールのセットアッププロキシの配列を取得する
		/// </ja>
		/// <en>
		/// Gets the array of setup proxies of the vertical axis.
		/// </en>
		/// </summary>
		public AxisSetupProxy[] YProxies
		{
			get 
			{
				return (AxisSetupProxy[])this.yProxies.ToArray(typeof(AxisSetupProxy));
			}
		}

		/// <summary>
		/// <ja>
		/// 縦軸を追加する
		/// </ja>
		/// <en>
		/// Adds a vertical axis.
		/// </en>
		/// </summary>
		/// <returns><ja>追加された縦軸。追加できないとき null</ja>
		/// <en>The added vertical axis. null when it cannot add</en></returns>
		public AxisSetupProxy AddYAxis()
		{
			// At most eight vertical axes are allowed, and none can be added before a setup is
			// loaded; the caller receives null in both cases.
			if (this.setup != null && this.yProxies.Count < 8)
			{
				IAxisSetup parent = this.xProxy.Setup;
				// The new axis is created from the horizontal axis setup, so nothing is added
				// while the horizontal proxy has no setup.
				if (parent != null)
				{
					DataModels.IDatumDescriptorSet desSet = this.setup.Descriptors;
					IAxisSetup setup = parent.CreateSetup();
					// The new axis takes the first descriptor when one exists; with an empty
					// descriptor set it keeps the default from CreateSetup.
					if (desSet.Count > 0)
					{
						setup.Descriptor = desSet[0];
					}
					AxisSetupProxy proxy = AxisSetupProxy.Create(setup, desSet);
					this.yProxies.Add(proxy);
					return proxy;
				}
			}
			return null;
		}

		/// <summary>
		/// <ja>
		/// 指定位置の縦軸を削除する
		/// </ja>
		/// <en>
		/// Removes a vertical axis at the specified index.
		/// </en>
		/// </summary>
		/// <param name="index"><ja>削除する縦軸の位置</ja><en>The index of an axis to remove</en></param>
		/// <exception cref="ArgumentOutOfRangeException">
		/// index が有効な範囲外です。
		/// </exception>
		public void RemoveYAxisAt(int index)
		{
            // With no setup loaded the call does nothing, even for an index that would otherwise
            // be out of range.
            if (this.setup != null)
			{
				if (index >= 0 && index < this.yProxies.Count)
				{
					AxisSetupProxy proxy = this.yProxies[index] as AxisSetupProxy;
					if (proxy != null)
					{
						// The proxy is undefined before it leaves the list; RemoveAt then shifts
						// every later axis down by one.
						proxy.Undefine();
					}
					this.yProxies.RemoveAt(index);
				}
				else
				{
					throw new System.ArgumentOutOfRangeException();
				}
			}
		}

		/// <summary>
		/// <ja>
		/// 縦軸の順序を一つ上に移動する
		/// </ja>
		/// <en>
		/// Moves a vertical axis one order above.
		/// </en>
		/// </summary>
		/// <param name="index"><ja>移動させる軸のインデックス</ja>
		/// <en>The index of an axis to move</en></param>
		/// <exception cref="ArgumentOutOfRangeException">
		/// index が有効な範囲外です。
		/// </exception>
		public void MoveUpYAxis(int index)
		{
			// With no setup loaded the call does nothing and does not check the index.
			if (this.setup != null)
			{
				if (index >= 0 && index < this.yProxies.Count)
				{
					// Index 0 is already first and stays where it is. Reversing the two-item range
					// swaps neighbours; with index 2, items 1 and 2 trade places.
					if (index > 0)
					{
						this.yProxies.Reverse(index - 1, 2);
					}
				}
				else
				{
					throw new System.ArgumentOutOfRangeException();
				}
			}
		}

		/// <summary>
		/// <ja>
		/// 縦軸の順序を一つ下に移動する
		/// </ja>
		/// <en>
		/// Moves a vertical axis one order below.
		/// </en>
		/// </summary>
		/// <param name="index"><ja>移動させる軸のインデックス</ja>
		/// <en>The index of an axis to move</en></param>
		/// <exception cref="ArgumentOutOfRangeException">
		/// index が有効な範囲外です。
		/// </exception>
		public void MoveDownYAxis(int index)
		{
			if (this.setup != null)
			{
				if (index >= 0 && index < this.yProxies.Count)
				{
					// The last index is already at the bottom and stays where it is. Reversing the
					// range at index swaps it with the next item.
					if (index < this.yProxies.Count - 1)
					{
						this.yProxies.Reverse(index, 2);
					}
				}
				else
				{
					throw new System.ArgumentOutOfRangeException();
				}
			}
		}

		#endregion

	}
}

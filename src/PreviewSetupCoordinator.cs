/*
 * Runs a modal preview-settings dialog on clones of a preview setup and a graph setup, so the
 * originals change only when the user applies. SetUp clones both setups, builds the dialog and its
 * proxy around the preview clone, wires four dialog events, then blocks in ShowDialog. Applying
 * copies both clones onto the originals and raises SetupChanged, while reset and color editing
 * touch only the clones.
 */
using System;
using Agilent.BELDEREX.GuiModels;
using Agilent.BELDEREX.GuiModels.Applications;
using Agilent.BELDEREX.GuiModels.Composition;
using Agilent.BELDEREX.InterOpModels;
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;

namespace Agilent.BELDEREX.Analysis.Operation
{
	public class PreviewSetupCoordinator : MultiAutoRefHolder, IItemizing, IMessaging
	{
		IGraphPreviewPreferenceSetup	setup;
		IGraphPreviewPreferenceSetup	cloneSetup;
		IGraphPreferenceSetup			graphSetup;
		IGraphPreferenceSetup			cloneGraphSetup;

		private PreviewSetupDialog		dialog;
		private PreviewSetupProxy		proxy;

		/// <summary>
		/// Starting with a no-op handler lets OnSetupChanged invoke the delegate without a null
		/// check, even when nobody has subscribed.
		/// </summary>
		private event EventHandler setupChanged = new EventHandler(Fallback);
		private IItemizer itemizer = null;
		private IMessenger messenger = null;

		private static void Fallback(object sender, EventArgs e) { }
		#region Construction and Setups

		public PreviewSetupCoordinator()
		{
			setup	= null;
			cloneSetup = null;
			dialog	= null;
			proxy	= null;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (dialog != null) { dialog.Dispose(); dialog = null; }

				proxy = null;
				setup = null;
				cloneSetup	= null;
			}
			base.Dispose(disposing);
		}

		public void SetItemizer(IItemizer itemizer) { this.itemizer = itemizer; }

		public void SetMessenger(IMessenger messenger) { this.messenger = messenger; }

		public void SetUp(IGraphPreviewPreferenceSetup setup, IGraphPreferenceSetup graphSetup)
		{
			Throw.ForNull(setup);

			this.setup = setup;
			// The dialog edits only this clone, so cancelling without applying leaves the caller's
			// setup untouched.
			this.cloneSetup = (IGraphPreviewPreferenceSetup)((ICloneable)setup).Clone();

			this.graphSetup = graphSetup;
			this.cloneGraphSetup = (IGraphPreferenceSetup)((ICloneable)graphSetup).Clone();

			RenewAutoRefs
			(
					setup
				,	cloneSetup
				,	graphSetup
				,	cloneGraphSetup
			);

			try
			{
				dialog = new PreviewSetupDialog();
				proxy = new PreviewSetupProxy(cloneSetup);

				dialog.SetProxy(proxy);

				dialog.Applying += new EventHandler(Dialog_Applying);
				dialog.ResetRequested += new EventHandler(Dialog_ResetRequested);
				dialog.Refreshing += new EventHandler(Dialog_Refreshing);
				dialog.ColorCustomizing += new EventHandler(Dialog_ColorCustomizing);

				// ShowDialog blocks until the dialog closes, and the four event handlers run
				// during this call.
				dialog.ShowDialog();
				dialog.Dispose();
				dialog = null;
				proxy = null;
			}
			finally
			{
				// The finally block runs even if the dialog throws, and clearing setup and
				// cloneSetup makes any later Applying or reset event do nothing.
				RenewAutoRefs();

				this.setup = null;
				this.cloneSetup = null;
			}
		}

		private void Dialog_Applying(object sender, EventArgs e)
		{
			if((setup != null) && (cloneSetup != null))
			{
				setup.SetValues(cloneSetup);
				graphSetup.SetValues(cloneGraphSetup);
				OnSetupChanged();
			}
		}

		private void Dialog_ResetRequested(object sender, EventArgs e)
		{
			if(cloneSetup != null)
			{
				//プレビュー設定を変更したら表示色設定も忘れずに
				cloneSetup.Reset();
				cloneGraphSetup.Reset();
			}
		}

		private void Dialog_Refreshing(object sender, EventArgs e)
		{
			if ((dialog != null) && (proxy != null))
			{
				// Hands the same proxy back to the dialog so it can read the current clone values
				// again.
				dialog.SetProxy(proxy);
			}
		}
		#endregion	// Setups

		#region Customize Text Color
		/// <summary>
		/// 線幅設定変更対応のためPreviewGraphPreferenceEditDialogに変更
		/// </summary>
		private void Dialog_ColorCustomizing(object sender, EventArgs e)
		{
			PreferenceEditProxy proxy = new PreferenceEditProxy();
			// The nested dialog works on a proxy copy of cloneGraphSetup, which is written back
			// only on OK, and the original graph setup still changes only on Apply.
			proxy.ReadSetup(null, cloneGraphSetup);
			proxy.ActiveSideIndicatorVisible = false;

			PreviewGraphPreferenceEditDialog dialog = new PreviewGraphPreferenceEditDialog();
			dialog.SetProxy(proxy);
			dialog.SetItemizer(this.itemizer);
			dialog.SetMessenger(this.messenger);

			if (dialog.ShowDialog().Equals(System.Windows.Forms.DialogResult.OK))
			{
				proxy.WriteSetup(cloneGraphSetup);
			}

			dialog.Dispose();
		}
		#endregion	// Customize Text Color

		#region Notifications

		public event EventHandler SetupChanged { add { setupChanged += value; } remove { setupChanged -= value; } }

		/// <summary>
		/// Raised only from Dialog_Applying, after both originals have been overwritten.
		/// </summary>
		private void OnSetupChanged() { setupChanged(this, EventArgs.Empty); }
		#endregion	// Notifications
	}
}

/*
 * Mediator pairing an IAutoAnalysisSetup with its AutoAnalysisSetupUI: the constructor wraps the
 * setup in an AutoAnalysisSetupProxy, hands it to the UI and forwards the UI's edit-menu requests
 * to its own subscribers. The itemizer and messenger go straight to the UI, and Dispose releases
 * the proxy before the base.
 */
using System;
using Agilent.BELDEREX.InterOpModels;
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;
using System.Windows.Forms;
using EditMenuChangeRequestEventHandler = Agilent.BELDEREX.GuiModels.EditMenuChangeRequestEventHandler;

namespace Agilent.BELDEREX.Analysis.Operation
{
	public class AutoAnalysisSetupEditor : SingleAutoRefHolder, Agilent.BELDEREX.GuiModels.IObjectGuiMediator, Agilent.BELDEREX.GuiModels.IItemizing, Agilent.BELDEREX.GuiModels.IMessaging, Agilent.BELDEREX.GuiModels.IEditMenuChangeRequestReporter
	{
		private EditMenuChangeRequestEventHandler editMenuChangeRequest;
		private IAutoAnalysisSetup setup;
		private AutoAnalysisSetupProxy proxy;
		protected AutoAnalysisSetupUI editorUI;
		/// <summary>
		/// Creates a fresh UI when the caller supplies none.
		/// </summary>
		public AutoAnalysisSetupEditor(IAutoAnalysisSetup argSetup)
			: this(argSetup, new AutoAnalysisSetupUI())
		{
		}

		public AutoAnalysisSetupEditor(IAutoAnalysisSetup argSetup, AutoAnalysisSetupUI argGui)
			: base(argSetup)
		{
			// The base constructor has already received argSetup before this check runs.
			if (argSetup == null)
			{
				throw new ArgumentNullException();
			}
			setup = argSetup;
			proxy = new AutoAnalysisSetupProxy(setup);
			editorUI = argGui;
			editorUI.SetProxy(proxy);
			editorUI.EditMenuChangeRequest += editorUI_EditMenuChangeRequest;
		}

		public event EditMenuChangeRequestEventHandler EditMenuChangeRequest
		{
			add { editMenuChangeRequest += value; }
			remove { editMenuChangeRequest -= value; }
		}

		/// <summary>
		/// Relays the UI's request unchanged; it does nothing without subscribers.
		/// </summary>
		private void editorUI_EditMenuChangeRequest(int[] list, Agilent.BELDEREX.GuiModels.IEditMenu menu)
		{
			if (editMenuChangeRequest != null)
			{
				editMenuChangeRequest.Invoke(list, menu);
			}
		}

		/// <summary>
		/// Releases only the proxy; editorUI is not disposed here.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				proxy.Dispose();
			}
			base.Dispose(disposing);
		}

		public object Target
		{
			get { return setup; }
		}

		public Control Gui
		{
			get { return editorUI; }
		}

		public void SetItemizer(Agilent.BELDEREX.GuiModels.IItemizer itemizer)
		{
			editorUI.SetItemizer(itemizer);
		}

		public void SetMessenger(Agilent.BELDEREX.GuiModels.IMessenger messenger)
		{
			editorUI.SetMessenger(messenger);
		}

	}
}

/*
 * Runs a modal dialog that edits a graph preference setup, plus an optional analysis setup,
 * through two proxies. proxy holds the values to commit and previewProxy the values being tried
 * out. A preview writes previewProxy into the setups; Apply first copies previewProxy into proxy
 * and then writes proxy. OpenDialog fills the setup, proxy and dialog fields and clears them when
 * the dialog closes, so default and XML calls made from event handlers act on the open session.
 * Outside a session, the XML methods borrow the setup they are given.
 */
namespace Agilent.BELDEREX.Analysis.Operation
{
    using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;
    using Agilent.BELDEREX.GuiModels;
    using Agilent.BELDEREX.InterOpModels;
    using System;
    using System.Windows.Forms;

    public class PreferenceEditCoordinator : MultiAutoRefHolder, IItemizing, IMessaging
    {
        private IAnalysisPreferenceSetup analysisSetup;
        private IGraphPreferenceSetup graphSetup;
        /// <summary>
        /// Set by OpenDialog and cleared when the dialog closes; handlers check it to tell whether
        /// a dialog session is open.
        /// </summary>
        protected PreferenceEditDialog dialog;
        protected PreferenceEditProxy proxy;
        /// <summary>
        /// Holds the previewed values; unlike proxy, it is kept after OpenDialog and LoadSetup
        /// return.
        /// </summary>
        protected PreferenceEditProxy previewProxy;

        private event EventHandler preferenceChanged;

        private event PreferenceEditEventHandler loadDefaultRequested;

        private event PreferenceEditEventHandler loadFactoryDefaultRequested;

        private event PreferenceEditEventHandler saveAsDefaultRequested;

        private IItemizer itemizer;
        private IMessenger messenger;

        public PreferenceEditCoordinator()
        {
            this.analysisSetup = null;
            this.graphSetup = null;
            this.dialog = null;
            this.proxy = null;
            this.previewProxy = null;
            // Each event starts with a no-op handler, so the On* methods can raise it without a
            // null check.
            this.preferenceChanged = new EventHandler(this.Fallback);
            this.loadDefaultRequested = new PreferenceEditEventHandler(this.Fallback);
            this.saveAsDefaultRequested = new PreferenceEditEventHandler(this.Fallback);
            this.loadFactoryDefaultRequested = new PreferenceEditEventHandler(this.Fallback);
            this.itemizer = null;
            this.messenger = null;
        }

        protected virtual PreferenceEditDialog CreateDialogInstance() => 
            new PreferenceEditDialog();

        /// <summary>
        /// Apply: copies the previewed values into proxy, writes them to both setups, then raises
        /// PreferenceChanged. Does nothing when no dialog or proxy is set.
        /// </summary>
        protected virtual void Dialog_Applying(object sender, EventArgs e)
        {
            if ((this.dialog != null) && (this.proxy != null))
            {
                this.previewProxy.CopyValuesTo(this.proxy);
                this.proxy.WriteSetup(this.analysisSetup, this.graphSetup);
                this.OnPreferenceChanged();
            }
        }

        protected virtual void Dialog_LoadDefaultInvoking(object sender, EventArgs e)
        {
            this.OnLoadDefaultRequested();
        }

        protected virtual void Dialog_SaveDefaultInvoking(object sender, EventArgs e)
        {
            this.OnSaveAsDefaultRequested();
        }

        /// <summary>
        /// Preview: writes previewProxy straight into the setups and raises PreferenceChanged, so
        /// the setups already carry the trial values before Apply.
        /// </summary>
        protected virtual void Dialog_ShowingPreview(object sender, EventArgs e)
        {
            if ((this.dialog != null) && (this.previewProxy != null))
            {
                this.previewProxy.WriteSetup(this.analysisSetup, this.graphSetup);
                this.OnPreferenceChanged();
            }
        }

        protected virtual void dialog_LoadFactroyDefaultInvoking(object sender, EventArgs e)
        {
            this.OnLoadFactoryDefaultRequested();
        }

        /// <summary>
        /// Disposes the dialog only if Dispose runs while one is open; OpenDialog otherwise
        /// disposes it through its using block.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.dialog != null)
                {
                    this.dialog.Dispose();
                    this.dialog = null;
                }
                this.itemizer = null;
                this.messenger = null;
            }
            base.Dispose(disposing);
        }

        private void Fallback(object sender, EventArgs e)
        {
        }

        private void Fallback(object sender, PreferenceEditEventArgs e)
        {
        }

        /// <summary>
        /// Copies loadFrom into saveTo through a fresh proxy: as defaults (with the analysis part
        /// passed as null) when isAsDefault is true, or as the normal setup otherwise. proxy still
        /// refers to that new proxy afterwards.
        /// </summary>
        public void LoadAndSaveSetup(IGraphPreferenceSetup loadFrom, IGraphPreferenceSetup saveTo, bool isAsDefault)
        {
            this.proxy = new PreferenceEditProxy();
            this.proxy.ReadSetup(loadFrom);
            if (isAsDefault)
            {
                this.proxy.WriteDefaultSetup(null, saveTo);
            }
            else
            {
                this.proxy.WriteSetup(saveTo);
            }
        }

        /// <summary>
        /// Has an effect only while proxy is set, e.g. from a LoadDefaultRequested handler during
        /// OpenDialog; reloads proxy from the default setup and refreshes the open dialog.
        /// </summary>
        public void LoadDefaultSetup(IGraphPreferenceSetup defaultGraphSetup)
        {
            if (this.proxy != null)
            {
                this.proxy.ReadDefaultSetup(null, defaultGraphSetup);
                if (this.dialog != null)
                {
                    this.dialog.SetProxy(this.proxy);
                }
            }
        }

        /// <summary>
        /// Requires graphSetup to be set. After the file loads, values flow from the setups to
        /// proxy and then to previewProxy; then the dialog is refreshed and the preview and apply
        /// handlers each rewrite the setups and raise PreferenceChanged.
        /// </summary>
        private void LoadPreferenceFromXml(string filename)
        {
            this.graphSetup.LoadFromXml(filename);
            if (this.proxy != null)
            {
                this.proxy.ReadSetup(this.analysisSetup, this.graphSetup);
                if (this.previewProxy != null)
                {
                    this.proxy.CopyValuesTo(this.previewProxy);
                }
                if (this.dialog != null)
                {
                    this.dialog.SetProxy(this.proxy);
                    this.Dialog_ShowingPreview(null, new EventArgs());
                    this.Dialog_Applying(null, new EventArgs());
                }
            }
        }

        public void LoadPreferenceFromXmlWithDialog(IGraphPreferenceSetup graphPref)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = @"Xml files|*.xml|All files|*.*";
                dialog.FilterIndex = 0;
                dialog.DefaultExt = "xml";
                dialog.AddExtension = false;
                dialog.CheckFileExists = false;
                dialog.CheckPathExists = true;
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    // With no session open, the passed setup and a fresh proxy are borrowed for
                    // the load and cleared again; inside a session the open setups are used and
                    // graphPref is ignored.
                    bool flag = this.graphSetup == null;
                    if (flag)
                    {
                        this.graphSetup = graphPref;
                        this.proxy = new PreferenceEditProxy();
                    }
                    this.LoadPreferenceFromXml(dialog.FileName);
                    if (flag)
                    {
                        this.graphSetup = null;
                        this.proxy = null;
                    }
                }
            }
        }

        public void LoadSetup(IAnalysisPreferenceSetup analysisSetup, IGraphPreferenceSetup graphSetup)
        {
            Throw.ForNull(graphSetup);
            base.RenewAutoRefs(new object[] { analysisSetup, graphSetup });
            try
            {
                this.proxy = new PreferenceEditProxy();
                this.previewProxy = new PreferenceEditProxy();
                this.analysisSetup = analysisSetup;
                this.graphSetup = graphSetup;
                this.proxy.ReadSetup(analysisSetup, graphSetup);
                this.proxy.CopyValuesTo(this.previewProxy);
                // proxy is cleared, so only previewProxy keeps the values read here.
                this.analysisSetup = null;
                this.graphSetup = null;
                this.proxy = null;
            }
            finally
            {
                // Called with null on every exit, after the setups were passed in for the duration
                // of the load.
                base.RenewAutoRefs(null);
            }
        }

        /// <summary>
        /// Blocks until the modal dialog closes. Only graphSetup goes to Throw.ForNull;
        /// analysisSetup may be null.
        /// </summary>
        public void OpenDialog(IAnalysisPreferenceSetup analysisSetup, IGraphPreferenceSetup graphSetup)
        {
            Throw.ForNull(graphSetup);
            base.RenewAutoRefs(new object[] { analysisSetup, graphSetup });
            try
            {
                // Created through the virtual factory, so subclasses supply their own dialog.
                PreferenceEditDialog view = this.CreateDialogInstance();
                this.dialog = view;
                using (view)
                {
                    this.proxy = new PreferenceEditProxy();
                    this.previewProxy = new PreferenceEditProxy();
                    this.analysisSetup = analysisSetup;
                    this.graphSetup = graphSetup;
                    this.proxy.ReadSetup(analysisSetup, graphSetup);
                    // Both proxies start with the same values read from the setups.
                    this.proxy.CopyValuesTo(this.previewProxy);
                    this.dialog.SetProxy(this.proxy);
                    this.dialog.SetItemizer(this.itemizer);
                    this.dialog.SetMessenger(this.messenger);
                    this.dialog.SetPreviewProxy(this.previewProxy);
                    this.dialog.Applying += new EventHandler(this.Dialog_Applying);
                    this.dialog.LoadFactroyDefaultInvoking += new EventHandler(this.dialog_LoadFactroyDefaultInvoking);
                    this.dialog.LoadDefaultInvoking += new EventHandler(this.Dialog_LoadDefaultInvoking);
                    this.dialog.SaveDefaultInvoking += new EventHandler(this.Dialog_SaveDefaultInvoking);
                    this.dialog.PreferenceEditUI.ShowingPreview += new EventHandler(this.Dialog_ShowingPreview);
                    this.dialog.ShowDialog();
                    // The setups are cleared before the dialog is disposed; dialog and proxy after
                    // it, and previewProxy is left as it is.
                    this.analysisSetup = null;
                    this.graphSetup = null;
                }
                this.dialog = null;
                this.proxy = null;
            }
            finally
            {
                base.RenewAutoRefs(null);
            }
        }

        public event PreferenceEditEventHandler LoadDefaultRequested
        {
            add
            {
                this.loadDefaultRequested += value;
            }
            remove
            {
                this.loadDefaultRequested -= value;
            }
        }

        /// <summary>
        /// The event args are built on this coordinator, so a handler can call back, e.g. into
        /// LoadDefaultSetup, while proxy is still set.
        /// </summary>
        protected void OnLoadDefaultRequested()
        {
            this.loadDefaultRequested(this, new PreferenceEditEventArgs(this));
        }

        public event PreferenceEditEventHandler LoadFactoryDefaultRequested
        {
            add
            {
                this.loadFactoryDefaultRequested += value;
            }
            remove
            {
                this.loadFactoryDefaultRequested -= value;
            }
        }

        protected void OnLoadFactoryDefaultRequested()
        {
            this.loadFactoryDefaultRequested(this, new PreferenceEditEventArgs(this));
        }

        public event EventHandler PreferenceChanged
        {
            add
            {
                this.preferenceChanged += value;
            }
            remove
            {
                this.preferenceChanged -= value;
            }
        }

        protected void OnPreferenceChanged()
        {
            this.preferenceChanged(this, EventArgs.Empty);
        }

        public event PreferenceEditEventHandler SaveAsDefaultRequested
        {
            add
            {
                this.saveAsDefaultRequested += value;
            }
            remove
            {
                this.saveAsDefaultRequested -= value;
            }
        }

        protected void OnSaveAsDefaultRequested()
        {
            this.saveAsDefaultRequested(this, new PreferenceEditEventArgs(this));
        }

        /// <summary>
        /// Writes proxy's values as the default graph setup, again only while proxy is set.
        /// </summary>
        public void SaveDefaultSetup(IGraphPreferenceSetup defaultGraphSetup)
        {
            if (this.proxy != null)
            {
                this.proxy.WriteDefaultSetup(null, defaultGraphSetup);
            }
        }

        private void SavePreferenceToXml(string filename)
        {
            this.graphSetup.SaveToXml(filename);
        }

        /// <summary>
        /// AddExtension is true here, so a name typed without an extension gets .xml; the file is
        /// written straight from graphSetup.
        /// </summary>
        public void SavePreferenceToXmlWithDialog(IGraphPreferenceSetup graphPref)
        {
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                dialog.Filter = @"Xml files|*.xml|All files|*.*";
                dialog.FilterIndex = 0;
                dialog.DefaultExt = "xml";
                dialog.AddExtension = true;
                dialog.CheckFileExists = false;
                dialog.CheckPathExists = true;
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    // Same borrowing as the load path: graphPref is used only when no session
                    // setup is open, and the fields are cleared afterwards.
                    bool flag = this.graphSetup == null;
                    if (flag)
                    {
                        this.graphSetup = graphPref;
                        this.proxy = new PreferenceEditProxy();
                        this.proxy.ReadSetup(this.graphSetup);
                    }
                    this.SavePreferenceToXml(dialog.FileName);
                    if (flag)
                    {
                        this.graphSetup = null;
                        this.proxy = null;
                    }
                }
            }
        }

        /// <summary>
        /// Stored and handed to the next dialog OpenDialog creates; Dispose clears it.
        /// </summary>
        public void SetItemizer(IItemizer itemizer)
        {
            this.itemizer = itemizer;
        }

        public void SetMessenger(IMessenger messenger)
        {
            this.messenger = messenger;
        }
    }
}

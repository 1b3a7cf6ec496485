/*
 * Runs page setup, printing and print preview for data display documents. It keeps a private
 * document that carries the document name and serves as the default, plus a current document that
 * SetPrintDocument can replace. Print and Preview follow the same flow: check that a printer is
 * installed, edit the current document's settings through a proxy in a DataDisplayPrintDialog,
 * copy the private name across, then output either the current display or all displays. For the
 * current display, registered range handlers are attached to the document only for the duration of
 * the run. For all displays, the AllDisplayPrinting and AllDisplayPrinted subscribers bracket the
 * run.
 */
using System;
using System.Drawing.Printing;
using System.Windows.Forms;
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;

namespace Agilent.BELDEREX.Analysis.Operation
{
    public class DataDisplayPrintCoordinator
    {
        /// <summary>
        /// Created and disposed by this class and never replaced; the name set through
        /// SetDocumentName is stored here.
        /// </summary>
        private DataDisplayPrintDocument privateDocument;
        /// <summary>
        /// Either the private document or one passed to SetPrintDocument; every dialog and print
        /// run works on this one.
        /// </summary>
        private DataDisplayPrintDocument document;
        /// <summary>
        /// Range handlers stay registered here and are attached to a document only around each
        /// print or preview, or through AttachDocument.
        /// </summary>
        private PrintRangeHandlingCollection handlingSet;
        private PrintMethod allDisplayPrinting;
        private PrintMethod allDisplayPrinted;
        private bool previewMode;

        /// <summary>
        /// Seeded into both delegates so they can be invoked without a null check when nobody has
        /// subscribed.
        /// </summary>
        private static void Fallback(DataDisplayPrintDocument doc)
        {
            /* no-op */
        }

        public DataDisplayPrintCoordinator()
        {
            this.privateDocument = new DataDisplayPrintDocument();
            this.document = this.privateDocument;
            this.handlingSet = new PrintRangeHandlingCollection();
            this.previewMode = false;
            this.allDisplayPrinting = new PrintMethod(Fallback);
            this.allDisplayPrinted = new PrintMethod(Fallback);
        }

        public bool PreviewMode
        {
            get { return this.previewMode; }
            set { this.previewMode = value; }
        }

        /// <summary>
        /// Only the private document is disposed here; a document supplied through SetPrintDocument
        /// is left to its owner.
        /// </summary>
        public void Dispose()
        {
            if (this.privateDocument != null)
            {
                this.privateDocument.Dispose();
            }
        }

        public void SetDocumentName(string value)
        {
            this.privateDocument.DocumentName = value;
        }

        /// <summary>
        /// Passing null reverts to the private document. A supplied document has its printer
        /// margins set before it becomes current.
        /// </summary>
        internal void SetPrintDocument(DataDisplayPrintDocument argDocument)
        {
            if (argDocument == null)
            {
                this.document = this.privateDocument;
                return;
            }
            argDocument.SetPrinterMargins();
            this.document = argDocument;
        }

        internal void AddRangeHandling(PrintRange rangeId, PrintPageEventHandler handler)
        {
            this.handlingSet.Add(new PrintRangeHandling(rangeId, handler));
        }

        internal void RemoveRangeHandling(PrintRange rangeId)
        {
            this.handlingSet.Remove(rangeId);
        }

        internal void PageSetup()
        {
            if (PrinterSettings.InstalledPrinters.Count == 0)
            {
                // With no printer installed, a NoPrintersInstalledException is thrown before any
                // dialog opens.
                throw new NoPrintersInstalledException();
            }

            using (var dialog = new PageSetupDialog())
            {
                dialog.Document = this.document;
                Margins backupMargins = new Margins();

                try
                {
                    // The original margins are cloned so cancelling the dialog restores them. The
                    // dialog itself converts the margins to and from millimetres in metric regions.
                    backupMargins = (Margins)dialog.PageSettings.Margins.Clone();
                    dialog.EnableMetric = true;

                    if (dialog.ShowDialog() == DialogResult.Cancel)
                    {
                        dialog.PageSettings.Margins = backupMargins;
                    }
                }
                catch (InvalidPrinterException exception)
                {
                    // Printer errors surface as InvalidPrintingException, with the original
                    // exception passed to it.
                    throw new InvalidPrintingException(exception);
                }

            }
        }

        internal void Print(DataDisplayForm form)
        {
            // A null form is rejected even when the user would later choose to print all displays,
            // where the form is not used.
            if (form == null)
            {
                throw new ArgumentNullException();
            }
            if (PrinterSettings.InstalledPrinters.Count == 0)
            {
                throw new NoPrintersInstalledException();
            }

            DataDisplayPrintProxy proxy = new DataDisplayPrintProxy();
            // The dialog learns the preview flag, which the preview form sets on its printing
            // object.
            DataDisplayPrintDialog dialog = new DataDisplayPrintDialog(this.previewMode);
            proxy.Import(this.document);
            dialog.Text = "Print";
            dialog.SetProxy(proxy);
            DialogResult result = dialog.ShowDialog();
            dialog.Dispose();

            // On cancel, Export is never called, so the document keeps its previous settings.
            if (result == DialogResult.Cancel)
            {
                return;
            }

            proxy.Export(this.document);
            // The name lives on the private document, so it is copied in case the current document
            // is a separate one.
            this.document.DocumentName = this.privateDocument.DocumentName;

            // Only the CurrentOnly and All targets lead to printing; any other value ends the call
            // with nothing printed.
            switch (proxy.Target)
            {
                case PrintTarget.CurrentOnly:
                    PrintThisDisplay(form);
                    break;

                case PrintTarget.All:
                    PrintAllDisplay();
                    break;
            }
        }

        private void PrintThisDisplay(DataDisplayForm form)
        {
            // For the Whole range, the form renders its print image before the document prints.
            if (this.document.Range == PrintRange.Whole)
            {
                form.PreparePrintImage();
            }

            this.document.AddRangeHandling(this.handlingSet.ToArray());

            try
            {
                PrintImpl(this.document);
            }
            finally
            {
                // Removed in finally so the handlers do not stay attached, or pile up on the next
                // run, when printing throws.
                this.document.RemoveRangeHandling(this.handlingSet.ToArray());
            }
        }

        private void PrintAllDisplay()
        {
            // Subscribers prepare the document first; the Printed call in finally runs even if
            // printing fails.
            this.allDisplayPrinting(this.document);

            try
            {
                PrintImpl(this.document);
            }
            finally
            {
                this.allDisplayPrinted(this.document);
            }
        }

        private void PrintImpl(DataDisplayPrintDocument doc)
        {
            using (PrintDialog dialog = new PrintDialog())
            {
                dialog.Document = doc;
                // The print dialog and the preview leave their print controllers on the shared
                // document under Mono (a status wrapper, the preview's); each run starts from the
                // standard one.
                doc.PrintController = new StandardPrintController();

                try
                {
                    // A second, standard dialog lets the user pick the printer, and the document
                    // prints only on OK.
                    if (dialog.ShowDialog() == DialogResult.OK)
                    {
                        doc.Print();
                    }
                }
                catch (InvalidPrinterException exception)
                {
                    throw new InvalidPrintingException(exception);
                }
            }
        }

        internal void Preview(DataDisplayForm form)
        {
            if (form == null)
            {
                throw new ArgumentNullException();
            }
            if (PrinterSettings.InstalledPrinters.Count == 0)
            {
                throw new NoPrintersInstalledException();
            }

            DataDisplayPrintProxy proxy = new DataDisplayPrintProxy();
            DataDisplayPrintDialog dialog = new DataDisplayPrintDialog(this.previewMode);
            proxy.Import(this.document);
            dialog.Text = "Print Preview";
            dialog.SetProxy(proxy);
            DialogResult result = dialog.ShowDialog();
            dialog.Dispose();

            if (result == DialogResult.Cancel)
            {
                return;
            }

            proxy.Export(this.document);
            this.document.DocumentName = this.privateDocument.DocumentName;

            switch (proxy.Target)
            {
                case PrintTarget.CurrentOnly:
                    PreviewThisDisplay(form);
                    break;

                case PrintTarget.All:
                    PreviewAllDisplay();
                    break;
            }
        }

        private void PreviewThisDisplay(DataDisplayForm form)
        {
            if (this.document.Range == PrintRange.Whole)
            {
                form.PreparePrintImage();
            }

            this.document.AddRangeHandling(this.handlingSet.ToArray());

            try
            {
                PreviewImpl();
            }
            finally
            {
                this.document.RemoveRangeHandling(this.handlingSet.ToArray());
            }
        }

        private void PreviewAllDisplay()
        {
            this.allDisplayPrinting(this.document);

            try
            {
                PreviewImpl();
            }
            finally
            {
                this.allDisplayPrinted(this.document);
            }
        }

        private void PreviewImpl()
        {
            using (var dialog = new PrintPreviewDialog())
            {
                dialog.Document = this.document;
                // The print controller is reset here for the same reason as in PrintImpl.
                this.document.PrintController = new StandardPrintController();
                // The window keeps the paper's aspect ratio through the 1.414 factor: landscape
                // gives width 680 and height (int)(680 / 1.414) = 480, and portrait gives height
                // 680 and width 480.
                if (this.document.DefaultPageSettings.Landscape)
                {
                    dialog.Width = 680;
                    dialog.Height = (int)(dialog.Width / 1.414);
                }
                else
                {
                    dialog.Height = 680;
                    dialog.Width = (int)(dialog.Height / 1.414);
                }

                try
                {
                    dialog.ShowDialog();
                }
                catch (InvalidPrinterException exception)
                {
                    throw new InvalidPrintingException(exception);
                }
            }
        }

        internal void AttachDocument(DataDisplayPrintDocument doc)
        {
            // Lets another document use the handlers registered here; DetachDocument must be
            // called later with the same document to remove them.
            doc.AddRangeHandling(this.handlingSet.ToArray());
        }

        internal void DetachDocument(DataDisplayPrintDocument doc)
        {
            doc.RemoveRangeHandling(this.handlingSet.ToArray());
        }

        internal event PrintMethod AllDisplayPrinting
        {
            // Subscribers are combined with the Fallback delegate that is already present, so
            // removing every subscriber still leaves a delegate that can be invoked.
            add { this.allDisplayPrinting += value; }
            remove { this.allDisplayPrinting -= value; }
        }

        internal event PrintMethod AllDisplayPrinted
        {
            add { this.allDisplayPrinted += value; }
            remove { this.allDisplayPrinted -= value; }
        }

    }
}

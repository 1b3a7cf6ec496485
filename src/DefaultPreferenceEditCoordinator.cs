/*
 * Coordinator variant that opens DefaultPreferenceEditDialog and ignores the dialog's load-default
 * and save-default actions; factory defaults still use the base handler.
 */
namespace Agilent.BELDEREX.Analysis.Operation
{
    using System;

    public class DefaultPreferenceEditCoordinator : PreferenceEditCoordinator
    {
        protected override PreferenceEditDialog CreateDialogInstance()
        {
            return new DefaultPreferenceEditDialog();
        }

        protected override void Dialog_LoadDefaultInvoking(object sender, EventArgs e)
        {
        }

        protected override void Dialog_SaveDefaultInvoking(object sender, EventArgs e)
        {
        }
    }
}

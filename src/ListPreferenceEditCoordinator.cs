/*
 * Shows a modal ListPreferenceEditDialog over a given proxy and passes the dialog's Apply and Save
 * as Default events on to subscribers of this coordinator's own events. SetUp blocks until the
 * dialog closes. Proxy is non-null only during that call, so Applying handlers can read the edited
 * settings from it.
 */
namespace Agilent.BELDEREX.Analysis.Operation
{
using System;
using System.Drawing;
using System.Windows.Forms;
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;

/// <summary>
/// ListPreferenceEditCoordinator is used to edit list display preference parameters.
/// </summary>
///
public class ListPreferenceEditCoordinator
{
	// Standard Fields
	private ListPreferenceEditProxy proxy= null;

	private static void Fallback(object sender, System.EventArgs e)
	{
	}
	
	// Constructor
	public ListPreferenceEditCoordinator()
	{
		this.proxy= null;
		// The no-op subscriber means the applying delegate is never null, so OnApplying can invoke
		// it without a check.
		this.applying+= new EventHandler(Fallback);
	}

	public void SetUp(ListPreferenceEditProxy proxy, Form parentForm)
	{
		Throw.ForNull(proxy);
		this.proxy= proxy;

		ListPreferenceEditDialog dialog= new ListPreferenceEditDialog();
		if (null != parentForm)
		{
			// Aligns the dialog's right edge with the parent's right edge and its top with the
			// parent's top.
			Point point= new Point(parentForm.Right-dialog.Width, parentForm.Top);
			dialog.StartPosition= FormStartPosition.Manual;
			dialog.Location= point;
		}
		dialog.SetProxy(proxy);
		dialog.Applying+= new EventHandler(this.Dialog_Applying);
		dialog.SaveAsDefault+= new EventHandler(this.Dialog_SaveAsDefault);
		dialog.ShowDialog();
		// Handlers are detached and the proxy cleared only after ShowDialog returns, because the
		// dialog raises its events while it is still open.
		dialog.Applying-= new EventHandler(this.Dialog_Applying);
		dialog.SaveAsDefault-= new EventHandler(this.Dialog_SaveAsDefault);
		dialog.Dispose(); dialog= null;
		this.proxy= null;
	}

	#region Implementation

	private void Dialog_Applying(object sender, System.EventArgs e)
	{
		this.OnApplying();
	}

	private void Dialog_SaveAsDefault(object sender, System.EventArgs e)
	{
		this.saveAsDefault(sender, e);
	}

	#endregion

	#region Events
	public ListPreferenceEditProxy Proxy
	{
		get { return(this.proxy); }
	}

	private event EventHandler applying;
	public event EventHandler Applying
	{
		add { this.applying+= value; }
		remove { this.applying-= value; }
	}

	private void OnApplying()
	{
		this.applying(this, EventArgs.Empty);
	}

	private event EventHandler saveAsDefault;
	public event EventHandler SaveAsDefault
	{
		add { this.saveAsDefault+= value; }
		remove { this.saveAsDefault-= value; }
	}
	#endregion
}
}

/*
 * Wraps a WinForms ToolBarButton so that enabling, disabling, pushing and releasing it also switch
 * its ImageIndex among up to four image slots. Pushed images are used only when their index is
 * zero or more. Each public operation goes through Invoke, which queues the work on the toolbar
 * parent's thread with BeginInvoke when needed and otherwise runs it at once. Because BeginInvoke
 * does not wait, reading Enabled or Pushed just after setting them from another thread may still
 * return the old value.
 */
namespace Agilent.BELDEREX.Analysis.Operation {

using System;
using System.Windows.Forms;

internal class DataDisplayIconButton {
    private ToolBarButton button;
    private DataDisplayForm.ButtonId id;
    private int enabledImgIdx;
    private int disabledImgIdx;
    private int pushEnabledImgIdx;
    private int pushDisabledImgIdx;
    
    /// <summary>
    /// Create a normal icon button.
    /// </summary>
    internal DataDisplayIconButton(
            ToolBarButton argButton, DataDisplayForm.ButtonId argId, int argEnabledImgIdx, int argDisabledImgIdx) {
        if (argButton == null) { throw new ArgumentNullException(); }
        button = argButton;
        id = argId;
        enabledImgIdx = argEnabledImgIdx;
        disabledImgIdx = argDisabledImgIdx;
        // A value of -1 means there is no pushed image. Enable and Disable then fall back to the
        // normal images, and Push only sets Pushed.
        pushEnabledImgIdx = -1;
        pushDisabledImgIdx = -1;
    }

    /// <summary>
    /// Create a push button.
    /// </summary>
    internal DataDisplayIconButton(
            ToolBarButton argButton, DataDisplayForm.ButtonId argId, int argEnabledImgIdx, int argDisabledImgIdx,
            int argPushEnabledImgIdx, int argPushDisabledImgIdx) : this(argButton, argId, argEnabledImgIdx, argDisabledImgIdx) {
        pushEnabledImgIdx = argPushEnabledImgIdx;
        pushDisabledImgIdx = argPushDisabledImgIdx;
    }

    internal DataDisplayForm.ButtonId Id {
        get { return id; }
    }

    private void Invoke(MethodInvoker impl) {
        // With no parent, or when the caller is already on the UI thread, the change is applied
        // synchronously.
        if (button.Parent != null && button.Parent.InvokeRequired) {
            button.Parent.BeginInvoke(impl);
        } else {
            impl.Invoke();
        }
    }
    internal void Enable() { Invoke(new MethodInvoker(this.EnableImpl)); }
    private void EnableImpl() {
        button.Enabled = true;
        // For example, with the button pushed and pushEnabledImgIdx = 3, the index is 3. With
        // pushEnabledImgIdx = -1 it is enabledImgIdx.
        int imageIndex = button.Pushed && pushEnabledImgIdx >= 0 ? pushEnabledImgIdx : enabledImgIdx;
        if (button.ImageIndex != imageIndex) { button.ImageIndex = imageIndex; }
    }
    internal void Disable() { Invoke(new MethodInvoker(this.DisableImpl)); }
    private void DisableImpl() {
        button.Enabled = false;
        int imageIndex = button.Pushed && pushDisabledImgIdx >= 0 ? pushDisabledImgIdx : disabledImgIdx;
        if (button.ImageIndex != imageIndex) { button.ImageIndex = imageIndex; }
    }
    internal bool Enabled {
        get { return button.Enabled; }
        set { if (value) { this.Enable(); } else { this.Disable(); } }
    }

    internal void Push() { Invoke(new MethodInvoker(this.PushImpl)); }
    private void PushImpl() {
        button.Pushed = true;
        // If either pushed index is missing, the current image is kept; the pushed state is still
        // recorded.
        if (pushEnabledImgIdx < 0 || pushDisabledImgIdx < 0) { return; }
        int imageIndex = button.Enabled ? pushEnabledImgIdx : pushDisabledImgIdx;
        if (button.ImageIndex != imageIndex) { button.ImageIndex = imageIndex; }
    }
    internal void Release() { Invoke(new MethodInvoker(this.ReleaseImpl)); }
    private void ReleaseImpl() {
        button.Pushed = false;
        // Releasing always returns to the normal image for the current enabled state.
        int imageIndex = button.Enabled ? enabledImgIdx : disabledImgIdx;
        if (button.ImageIndex != imageIndex) { button.ImageIndex = imageIndex; }
    }
    internal bool Pushed {
        get { return button.Pushed; }
        set { if (value) { this.Push(); } else { this.Release(); } }
    }

}

}

/*
 * Manages the analysis data display windows: base displays, ordinary displays and a single preview
 * slot. Each base or ordinary display created here has its UpdateRequested, DisplayLosing and
 * RemoveRequested events forwarded to the pool's own events, and it is registered with a
 * DataDisplayCoordinator. When a display is unvisualized, an ordinary display is disposed. A base
 * display is only hidden while the isBaseDisplayUsing query returns true; otherwise it is disposed
 * and focus moves to the next coordinated display or to the parent form. The itemizer, the
 * messenger and the saved filter index are shared state, pushed into existing displays and into
 * each new one. Windows are placed at the parent control's screen position when that keeps the
 * title bar on a screen, and otherwise at the parent form's client origin.
 */
namespace Agilent.BELDEREX.Analysis.Operation {

using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;
using Agilent.BELDEREX.InterOpModels;
using Agilent.BELDEREX.GuiModels;

public class DataDisplayPool : SingleAutoRefHolder {
    /// <summary>
    /// Base and ordinary displays are counted separately against this limit, so the 17th of either
    /// kind throws.
    /// </summary>
    public static readonly int MaxCount = 16;
    /// <summary>
    /// This refresh interval is applied only to base displays; ordinary displays keep DataDisplay's
    /// default.
    /// </summary>
    private static readonly TimeSpan dataDisplayInterval = TimeSpan.FromMilliseconds(40);

    private IAnalysisPreferenceSuite preferences;
    private Control parentControl;
    private DataDisplayCoordinator displayCoord;
    private ArrayList baseDisplays;
    private ArrayList displays;
    private ArrayList previewDisplays;
    /// <summary>
    /// Until a query is set, Fallback answers false, so every base display that is closed gets
    /// disposed.
    /// </summary>
    private QueryUsing isBaseDisplayUsing;
    private IItemizer itemizer;
    private IMessenger messenger;
    private AnalysisSuiteEventHandler onUpdateRequested;
    private AnalysisSuiteEventHandler onDisplayLosing;
    private AnalysisSuiteEventHandler onRemoveRequested;
    /// <summary>
    /// -1 means no filter has been saved. New displays copy the value only when it is greater than
    /// 0.
    /// </summary>
    private int filterIndex = -1;

    public delegate bool QueryUsing(DataDisplay display);

    public DataDisplayPool(IAnalysisPreferenceSuite preferences, Control parentControl, bool desktop) : base(preferences) {
        if (preferences == null || parentControl == null) { throw new ArgumentNullException(); }
        this.preferences = preferences;
        this.parentControl = parentControl;

        // The desktop flag chooses whether the coordinator lays windows out on the screen or
        // inside the parent control.
        displayCoord = new DataDisplayCoordinator(this.preferences, parentControl,
            desktop ? DataDisplayCoordinator.LayoutTarget.Screen : DataDisplayCoordinator.LayoutTarget.ParentControl);

        baseDisplays = new ArrayList();
        displays = new ArrayList();
        previewDisplays = new ArrayList();
        // Each delegate starts as a no-op Fallback. The forwarding handlers and the usage query
        // can then be called without a null check, and subscribers are combined with it.
        isBaseDisplayUsing = new QueryUsing(Fallback);
        itemizer = null;
        messenger = new DefaultMessenger();
        onUpdateRequested = new AnalysisSuiteEventHandler(Fallback);
        onDisplayLosing = new AnalysisSuiteEventHandler(Fallback);
        onRemoveRequested = new AnalysisSuiteEventHandler(Fallback);

        // The first base display is wired like CreateBaseDisplay, but it is not positioned or
        // registered with displayCoord here. ToggleBaseDisplaysVisibility's Register call adds it
        // later.
        DataDisplay baseDisplay = new DataDisplay();
        baseDisplay.RefreshInterval = dataDisplayInterval;
        baseDisplay.Unvisualized += new EventHandler(this.UnvisualizedBaseDataDisplay);
        baseDisplay.UpdateRequested +=new AnalysisSuiteEventHandler(OnUpdateRequested);
        baseDisplay.DisplayLosing +=new AnalysisSuiteEventHandler(OnDisplayLosing);
        baseDisplay.RemoveRequested+=new AnalysisSuiteEventHandler(OnRemoveRequested);
        baseDisplay.Form.ResizeEnd += new EventHandler(this.UpdateBaseDataDisplaySetupPosition);
        baseDisplay.FilterSaveRequested += new EventHandler(this.FilterSaveRequested);
        baseDisplay.EnableRuntimeAutoScaleMenu();
        baseDisplay.SetMessenger(messenger);
        baseDisplays.Add(baseDisplay);
    }

    /// <summary>
    /// Subscribers are combined into the private delegates that OnUpdateRequested, OnDisplayLosing
    /// and OnRemoveRequested invoke.
    /// </summary>
    public event AnalysisSuiteEventHandler UpdateRequested {
        add { onUpdateRequested += value; }
        remove { onUpdateRequested -= value; }
    }
    public event AnalysisSuiteEventHandler DisplayLosing {
        add { onDisplayLosing += value; }
        remove { onDisplayLosing -= value; }
    }
    public event AnalysisSuiteEventHandler RemoveRequested {
        add { onRemoveRequested += value; }
        remove { onRemoveRequested -= value; }
    }

    /// <summary>
    /// Returns a snapshot array, so later changes to the pool do not show up in it.
    /// </summary>
    public DataDisplay[] BaseDisplays {
        get { return (DataDisplay[])baseDisplays.ToArray(typeof(DataDisplay)); }
    }
    public DataDisplay[] Displays {
        get { return (DataDisplay[])displays.ToArray(typeof(DataDisplay)); }
    }
    public bool BaseDisplaysVisibility {
        get {
            DataDisplay[] baseDisplay = (DataDisplay[])baseDisplays.ToArray(typeof(DataDisplay));
            foreach (DataDisplay elem in baseDisplay) {
                Form form = elem.Form;
                // Only a visible form in Normal state counts; minimized or maximized base displays
                // make this false.
                if (form.Visible && form.WindowState.Equals(FormWindowState.Normal)) { return true; }
            }
            return false;
        }
    }
    public void ToggleBaseDisplaysVisibility() {
        // Here we must not use BaseDisplays, since BaseDisplays can be empty even when Form.Visible is true.
        // A DataDisplay can be hidden by clicking the close button or clicking RemoveDataDisplay menu item,
        // and so removed from displayCoord. Moreover its Form.ParentControl needs to be set to null in Dispose.
        // Then we cannot rely only on its Form.Visible attribute for reshow and restart of such DataDisplay's tabs.
        DataDisplay[] baseDisplays = (DataDisplay[])this.baseDisplays.ToArray(typeof(DataDisplay));  // avoid side effect of reentrance
        // With no base display left, a new one is created, which also positions and registers it,
        // and then shown.
        if (baseDisplays.Length <= 0) { CreateBaseDisplay().Form.Show(); return; }
        Register(baseDisplays);    // to recover once-removed displays
        if (!ContainInvisible(baseDisplays)) {  // all displays visible
            DisplayBase(baseDisplays, GetDirectionOfState(baseDisplays));  // hide
        } else {                                // there are invisible displays
            DisplayBase(baseDisplays, FormWindowState.Normal);             // show
        }
    }

    /// <summary>
    /// A null query is rejected here, while SetItemizer and SetMessenger silently ignore null.
    /// </summary>
    public void SetIsBaseDisplayUsingQuery(QueryUsing isBaseDisplayUsing) {
        if (isBaseDisplayUsing == null) { throw new ArgumentNullException(); }
        this.isBaseDisplayUsing = isBaseDisplayUsing;
    }

    public void SetItemizer(IItemizer itemizer) {
        if (itemizer == null) { return; }
        // The value is stored first so that displays created later receive it in CreateBaseDisplay
        // and CreateDisplay.
        this.itemizer = itemizer;
        SetItemizer((DataDisplay[])baseDisplays.ToArray(typeof(DataDisplay)));
        SetItemizer((DataDisplay[])displays.ToArray(typeof(DataDisplay)));
    }
    public void SetMessenger(IMessenger messenger) {
        if (messenger == null) { return; }
        this.messenger = messenger;
        SetMessenger((DataDisplay[])baseDisplays.ToArray(typeof(DataDisplay)));
        SetMessenger((DataDisplay[])displays.ToArray(typeof(DataDisplay)));
    }

    /// <summary>
    /// Both getters always create a new display and throw once that kind already holds MaxCount.
    /// </summary>
    public DataDisplay GetBaseDisplay() {
        return CreateBaseDisplay();
    }
    public DataDisplay GetDisplay() {
        return CreateDisplay();
    }
    public DataDisplay GetAppendDisplay() {
        // Ordinary displays are searched before base displays; the first display in Append mode
        // wins, and null means none.
        foreach (DataDisplay display in displays) {
            if (display.DisplayMode == DataDisplayMode.Append) { return display; }
        }
        foreach (DataDisplay baseDisplay in baseDisplays) {
            if (baseDisplay.DisplayMode == DataDisplayMode.Append) { return baseDisplay; }
        }
        return null;
    }

    public void CleanupBaseDisplays() {
        // RepeatFlag is cleared on every base display. Only displays that are both unused and
        // hidden are removed and disposed.
        DataDisplay[] baseDisplays = (DataDisplay[])this.baseDisplays.ToArray(typeof(DataDisplay));  // avoid side effect of reentrance
        foreach (DataDisplay display in baseDisplays) {
            display.RepeatFlag = false;
            if (!isBaseDisplayUsing(display) && !display.Form.Visible) {
                displayCoord.Remove(display);
                this.baseDisplays.Remove(display);
                DisposeBaseDisplay(display);
            }
        }
    }

    public void ConfigureWindow() { displayCoord.ConfigureWindow(); }
    public void ConfigureDisplay() { displayCoord.ConfigureDisplay(); }

    protected override void Dispose(bool disposing) {
        // The coordinator is disposed before the displays; base displays have their pool handlers
        // detached before disposal.
        base.Dispose(disposing);
        displayCoord.Dispose();
        DisposeBaseDisplays();
        DisposeDisplays();
    }

    private bool ContainInvisible(DataDisplay[] displays) {
        for (int i = 0; i < displays.Length; i++) {
            if (!displays[i].Form.Visible) { return true; }
        }
        return false;
    }
    /// <summary>
    /// Chooses the state for all displays. With 3 displays: 2 minimized gives Minimized, 3
    /// minimized gives Normal, 1 minimized gives Normal, and 0 minimized gives Minimized. A uniform
    /// group is toggled, a mixed one follows the majority, and a tie gives Normal.
    /// </summary>
    private FormWindowState GetDirectionOfState(DataDisplay[] displays) {
        int minimized = 0, restored = 0;
        for (int i = 0; i < displays.Length; i++) {
            if (displays[i].Form.WindowState == FormWindowState.Minimized) { minimized += 1; } else { restored += 1; }
        }
        if (minimized > restored) {
            return minimized == displays.Length ? FormWindowState.Normal : FormWindowState.Minimized;
        } else {
            return restored == displays.Length ? FormWindowState.Minimized : FormWindowState.Normal;
        }
    }
    private void Register(DataDisplay[] displays) {
        for (int i = 0; i < displays.Length; i++) {
            // The Contains check keeps a display that is still registered from being added twice.
            if (!displayCoord.Contains(displays[i])) { displayCoord.Add(displays[i]); }
        }
    }
    private void DisplayBase(DataDisplay[] displays, FormWindowState windowState) {
        for (int i = 0; i < displays.Length; i++) {
            SetupPositionForBase(displays[i]);
            // Visible is set even when minimizing, so a hidden form reappears minimized rather
            // than staying hidden.
            displays[i].Form.Visible = true;
            displays[i].Form.WindowState = windowState;
            if (displays[i].Coordinator.UI.GraphCanvas != null) {
                // The saved filter index is reapplied here even while it is still -1.
                displays[i].Coordinator.UI.GraphCanvas.FillterIndex = filterIndex;
            }
        }
    }
    private void SetItemizer(DataDisplay[] displays) {
        for (int i = 0; i < displays.Length; i++) { displays[i].SetItemizer(itemizer); }
    }
    private void SetMessenger(DataDisplay[] displays) {
        for (int i = 0; i < displays.Length; i++) { displays[i].SetMessenger(messenger); }
    }

    private DataDisplay CreateBaseDisplay() {
        // This throws when the list already holds 16 displays, since 16 < 16 + 1.
        if (MaxCount < baseDisplays.Count + 1) { throw new TooManyBaseDataDisplayException(MaxCount); }
        DataDisplay display = new DataDisplay();
        display.RefreshInterval = dataDisplayInterval;
        display.Unvisualized += new EventHandler(this.UnvisualizedBaseDataDisplay);
        display.UpdateRequested +=new AnalysisSuiteEventHandler(OnUpdateRequested);
        display.DisplayLosing+=new AnalysisSuiteEventHandler(OnDisplayLosing);
        display.RemoveRequested+=new AnalysisSuiteEventHandler(OnRemoveRequested);
        display.FilterSaveRequested += new EventHandler(this.FilterSaveRequested);
        display.Form.ResizeEnd += new EventHandler(this.UpdateBaseDataDisplaySetupPosition);
        display.EnableRuntimeAutoScaleMenu();
        if (filterIndex > 0) { display.Coordinator.UI.GraphCanvas.FillterIndex = filterIndex; }
        if (itemizer != null) { display.SetItemizer(itemizer); }
        display.SetMessenger(messenger);
        // The display is added to the list before positioning and registration, so it already
        // counts toward MaxCount.
        baseDisplays.Add(display);
        SetupPositionForBase(display);
        displayCoord.Add(display);
        return display;
    }

    /// <summary>
    /// Ordinary displays get no refresh interval, ResizeEnd handler or runtime auto-scale menu.
    /// They are placed by SetupPosition rather than SetupPositionForBase.
    /// </summary>
    private DataDisplay CreateDisplay() {
        if (MaxCount < displays.Count + 1) { throw new TooManyDataDisplayException(MaxCount); }
        DataDisplay display = new DataDisplay();
        display.Unvisualized += new EventHandler(this.UnvisualizedDataDisplay);
        display.UpdateRequested +=new AnalysisSuiteEventHandler(OnUpdateRequested);
        display.DisplayLosing+=new AnalysisSuiteEventHandler(OnDisplayLosing);
        display.RemoveRequested+=new AnalysisSuiteEventHandler(OnRemoveRequested);
        display.FilterSaveRequested += new EventHandler(this.FilterSaveRequested);
        if (filterIndex > 0) { display.Coordinator.UI.GraphCanvas.FillterIndex = filterIndex; }
        if (itemizer != null) { display.SetItemizer(itemizer); }
        display.SetMessenger(messenger);
        displays.Add(display);
        SetupPosition(display);
        displayCoord.Add(display);
        return display;
    }

    public DataDisplay CreatePreviewDisplay() {
        DataDisplay display = new DataDisplay();
        // At most one preview is held. The new display has no pool handlers and is not registered
        // until AddPreviewDisplay.
        previewDisplays.Clear();
        previewDisplays.Add(display);
        return display;
    }
    
    /// <summary>Adds the preview PreviewDisplay into DataDisplayPool.displays and performs required setup.</summary>
    /// <remarks>Use CreatePreviewDisplay instead.</remarks>
    public void AddPreviewDisplay() {
        if (MaxCount < displays.Count + 1) { throw new TooManyDataDisplayException(MaxCount); }
        // This requires a preceding CreatePreviewDisplay, because an empty list makes the
        // ArrayList indexer throw. The display also stays in previewDisplays.
        DataDisplay display = (DataDisplay) previewDisplays[0];
        display.Unvisualized += new EventHandler(this.UnvisualizedDataDisplay);
        display.UpdateRequested +=new AnalysisSuiteEventHandler(OnUpdateRequested);
        display.DisplayLosing+=new AnalysisSuiteEventHandler(OnDisplayLosing);
        display.RemoveRequested+=new AnalysisSuiteEventHandler(OnRemoveRequested);
        display.FilterSaveRequested += new EventHandler(this.FilterSaveRequested);
    	if (filterIndex > 0) { display.Coordinator.UI.GraphCanvas.FillterIndex = filterIndex; }
        if (itemizer != null) { display.SetItemizer(itemizer); }
        display.SetMessenger(messenger);
        displays.Add(display);
        previewSetupPosition(display);
        displayCoord.Add(display);
    }
    
    /// <summary>Disposes of all preview data displays in previewDisplays.</summary>
    /// <remarks>DataDisplays remains in displays.</remarks>
    public void RemovePreviewDisplay() {
        // Disposes every preview display and empties the preview list.
        foreach (DataDisplay display in previewDisplays) {
            display.Dispose();
        }
        previewDisplays.Clear();
    }

    public void RefreshLayout(bool isDataDisplayDefault) {
        // Covers all three lists, so a preview that was also added to displays gets refreshed
        // twice. Positions are reset only when isDataDisplayDefault is true.
        ArrayList tempDisplays = new ArrayList();
        tempDisplays.AddRange(baseDisplays);
        tempDisplays.AddRange(displays);
        tempDisplays.AddRange(previewDisplays);
        foreach (DataDisplay display in tempDisplays) {
            display.RefreshLayout(preferences, isDataDisplayDefault);
            if (isDataDisplayDefault) { RefreshPosition(display); }
        }
    }

    private void previewSetupPosition(DataDisplay display) {
        // A preview that already has an owner keeps its place.
        if (display.Form.Owner != null) { return; }
        Form owner = parentControl.FindForm();
        if (owner != null) {
            Point parentLocation = GetScreenRect(owner).Location;
            // The preferred point is the parent control's top-left corner, converted to screen
            // coordinates through its Parent.
            Point preferedLocation = parentControl.Parent.PointToScreen(parentControl.Bounds.Location);
            // Unlike SetupPosition, the owner is set only for always-on-top previews.
            if (display.AlwaysTopFlag) { display.OwnerForm = owner; }
            if (IsLocationValid(display.Form, preferedLocation)) {
                display.Form.Location = preferedLocation;
            } else {
                display.Form.Location = parentLocation;
            }
        }
    }
    
    private void DisposeBaseDisplays() {
        foreach (DataDisplay display in baseDisplays) { DisposeBaseDisplay(display); }
        baseDisplays.Clear();
    }
    /// <summary>
    /// Detaches the handlers added at creation and then disposes. Callers remove the display from
    /// baseDisplays and displayCoord themselves.
    /// </summary>
    private void DisposeBaseDisplay(DataDisplay baseDisplay) {
        baseDisplay.Unvisualized -= new EventHandler(this.UnvisualizedBaseDataDisplay);
        baseDisplay.UpdateRequested -= new AnalysisSuiteEventHandler(OnUpdateRequested);
        baseDisplay.DisplayLosing -= new AnalysisSuiteEventHandler(OnDisplayLosing);
        baseDisplay.RemoveRequested -= new AnalysisSuiteEventHandler(OnRemoveRequested);
        baseDisplay.Form.ResizeEnd -= new EventHandler(this.UpdateBaseDataDisplaySetupPosition);
        baseDisplay.Dispose();
    }
    private void DisposeDisplays() {
        // Ordinary displays are unregistered from the coordinator and disposed, and the list is
        // emptied afterwards.
        foreach (DataDisplay display in displays) {
            displayCoord.Remove(display);
            display.Dispose();
        }
        displays.Clear();
    }

    /// <summary>Setup the position of the DataDisplay for Base.</summary>
    private void SetupPositionForBase(DataDisplay display) {
        // A display that is already owned, or owned without always-on-top, keeps its placement. If
        // it is hidden, its tool strip info is reloaded from the form.
        if (display.Form.Owner != null || (display.OwnerForm != null && !display.AlwaysTopFlag)) {
            if (display.Form.Visible == false && display.Coordinator != null) { display.Coordinator.Vector.Graph.LoadToolStripInfo(display.Form); }
            return;
        }
        Form form = parentControl.FindForm();
        if (form != null) {
            display.OwnerForm = form;
            IDisplayPreferenceSetup setup = preferences.DisplayPreference;
            using (new AutoRef(setup)) {
                Size restore = display.Form.Size;
                SizeF preferedSize = setup.Size;
                if (!float.IsNaN(preferedSize.Height) && !float.IsNaN(preferedSize.Width)) {
                    // The stored size is applied only when both values are numbers and the current
                    // width is not larger. For example, a 600-wide form with a stored 800x500
                    // becomes 800x500, while a 900-wide form keeps its size.
                    if (restore.Width <= (int)preferedSize.Width) {
                        display.Form.Size = Size.Round(preferedSize);
                    }
                }
                Point parentLocation = GetScreenRect(form).Location;
                Point preferedLocation = parentControl.Parent.PointToScreen(parentControl.Bounds.Location);
                if (IsLocationValid(display.Form, preferedLocation)) {
                    display.Form.Location = preferedLocation;
                } else {
                    // An off-screen stored location resets the preference and writes it back; the
                    // window then goes to the parent's client origin with its original size.
                    setup.Reset();
                    preferences.DisplayPreference = setup;
                    display.Form.Location = parentLocation;
                    display.Form.Size = restore;
                }
            }
        }
    }
    private bool IsLocationValid(Form target, Point location) {
        // Valid means the window rectangle touches some screen's working area, and the title bar
        // stays reachable on that screen both horizontally and vertically.
        Screen screen = GetScreen(new Rectangle(location, target.Size));
        if (screen == null) { return false; }
        return IsLocationXValid(target, location, screen) && IsLocationYValid(target, location, screen);
    }
    private Screen GetScreen(Rectangle target) {
        foreach (Screen screen in Screen.AllScreens) {
            // Returns the first screen, in Screen.AllScreens order, whose working area intersects
            // the target.
            if (screen.WorkingArea.IntersectsWith(target)) { return screen; }
        }
        return null;
    }
    private bool IsLocationXValid(Form target, Point location, Screen screen) {
        int anchor = (target.Size.Width - target.ClientSize.Width) / 2;  // anchor at the right edge of the active window
        // Example: width 816 and client width 800 give anchor 8. With 144 pixels of caption
        // buttons, a left edge of 0, a right edge of 1920 and a 16-pixel icon, X must lie strictly
        // between -664 and 1896.
        int left = screen.WorkingArea.Left - ((target.ClientSize.Width - GetCaptionControlBoxesWidth(target)) + anchor);  // invisible titlebar from the left edge of the active window
        int right = screen.WorkingArea.Right - (GetCaptionIconWidth(target) + anchor);  // visible titlebar from the right edge of the active window
        if (location.X > left && right > location.X) { return true; }
        return false;
    }
    private bool IsLocationYValid(Form target, Point location, Screen screen) {
        int borderWidth = (target.Size.Width - target.ClientSize.Width) / 2;  // border width
        int borderHeight = (target.Height - ((target.ClientSize.Height) + (borderWidth * 2)));  // border height
        // Example: width 816, client width 800, height 639 and client height 600 give a border of
        // 8 and a title height of 23. Y must then lie strictly between Top - 31 and Bottom - 8.
        int top = screen.WorkingArea.Top - (borderHeight + (borderWidth));  // Invisible titlebar and upper border is outside upper limtation
        int bottom = screen.WorkingArea.Bottom - (borderWidth);  // Visible titlebar and upper border is inside downward limtation
        if (location.Y > top && bottom > location.Y) { return true; }
        return false;
    }
    private int GetCaptionControlBoxesWidth(Form target) {
        // The control box adds two caption button widths on top of the maximize and minimize
        // buttons.
        return (target.MaximizeBox ? SystemInformation.CaptionButtonSize.Width : 0) +
            (target.MinimizeBox ? SystemInformation.CaptionButtonSize.Width : 0) +
            (target.ControlBox ? SystemInformation.CaptionButtonSize.Width * 2 : 0);
    }
    private int GetCaptionIconWidth(Form target) {
        if (!target.ShowIcon || target.Icon == null) { return 0; }  // From desktop detail, Control Box cannot be left without Icon
        // A form that hides its icon or has none contributes 0, which narrows nothing on the
        // right.
        return SystemInformation.SmallIconSize.Width;
    }

    /// <summary>Setup the position of the DataDisplay.</summary>
    private void SetupPosition(DataDisplay display) {
        if (display.Form.Owner != null) { return; }  // Floating : So keep previous relationship
        // The parent form always becomes the owner here, even for displays that are not always on
        // top.
        Form owner = parentControl.FindForm();
        if (owner != null) {
            Point parentLocation = GetScreenRect(owner).Location;
            Point preferedLocation = parentControl.Parent.PointToScreen(parentControl.Bounds.Location);
            display.OwnerForm = owner;
            if (IsLocationValid(display.Form, preferedLocation)) {
                display.Form.Location = preferedLocation;
            } else {
                display.Form.Location = parentLocation;
            }
        }
    }

    /// <summary>Setup of owner form</summary>
    private void RefreshPosition(DataDisplay display) {
        // Only displays with an owner are moved. The stored preference is neither read nor reset,
        // unlike SetupPositionForBase.
        if (display.OwnerForm != null) {
            Form owner = display.OwnerForm;
            Point parentLocation = GetScreenRect(owner).Location;
            Point preferedLocation = parentControl.Parent.PointToScreen(parentControl.Bounds.Location);
            if (IsLocationValid(display.Form, preferedLocation)) {
                display.Form.Location = preferedLocation;
            } else {
                display.Form.Location = parentLocation;
            }
        }
    }
    
    private void HideDisplay(DataDisplay display) {
        // The display is hidden but kept. Removing it from the coordinator keeps SwitchFocus from
        // picking it, and Register adds it back later.
        displayCoord.Remove(display);
        display.Form.Visible = false;
    }
    private void SwitchFocus() {
        // Focus goes to the coordinator's first display, or to the parent form when none is left;
        // Invoke marshals the call synchronously when needed.
        DataDisplay[] displays = displayCoord.Displays;
        if (displays.Length > 0) {
            Form topDisplayForm = displays[0].Form;
            if (topDisplayForm.InvokeRequired) {
                topDisplayForm.Invoke(new MethodInvoker(ActivateTopDataDisplay));
            } else {
                ActivateTopDataDisplay();
            }
        } else {
            if (parentControl.FindForm() != null) {
                if (parentControl.FindForm().InvokeRequired) {
                    parentControl.FindForm().Invoke(new MethodInvoker(FocusParentForm));
                } else {
                    FocusParentForm();
                }
            }
        }
    }
    private void ActivateTopDataDisplay() {
        DataDisplay[] displays = displayCoord.Displays;
        if (displays.Length > 0) { displays[0].Form.Activate(); }
    }
    private void FocusParentForm() { if (parentControl.FindForm() != null) { parentControl.FindForm().Focus(); } }

    private void UnvisualizedBaseDataDisplay(object sender, EventArgs args) {
        DataDisplay display = sender as DataDisplay;
        if (display != null) {
            // A base display that is still in use is only hidden, and focus is not moved in that
            // case.
            if (isBaseDisplayUsing(display)) {
                HideDisplay(display);
            } else {
                displayCoord.Remove(display);
                baseDisplays.Remove(display);
                DisposeBaseDisplay(display);
                SwitchFocus();
            }
        }
    }
    private void UnvisualizedDataDisplay(object sender, EventArgs args) {
        DataDisplay display = sender as DataDisplay;
        if (display != null) {
            // Ordinary displays are always removed and disposed when unvisualized.
            displayCoord.Remove(display);
            displays.Remove(display);
            display.Dispose();
            SwitchFocus();
        }
    }
    private void OnUpdateRequested(object sender, AnalysisSuiteEventArgs args) {
        // The original sender and arguments are passed on unchanged to the pool's subscribers.
        onUpdateRequested(sender, args);
    }
    private void OnDisplayLosing(object sender, AnalysisSuiteEventArgs args) {
        onDisplayLosing(sender, args);
    }
    private void OnRemoveRequested(object sender, AnalysisSuiteEventArgs args) {
        onRemoveRequested(sender, args);
    }
    
    /// <summary>
   	/// Update the location of OutputDataBaseDisplay
	/// </summary>
    private void UpdateBaseDataDisplaySetupPosition(object sender, EventArgs args) {
        // This will work only for base data displays, because value preferences are for base displays only.
        DataDisplayForm displayForm = sender as DataDisplayForm;
        if (displayForm != null) {
            // On resize end, the form's location and size are written back as the display
            // preference that SetupPositionForBase reads.
            IDisplayPreferenceSetup setup = preferences.DisplayPreference;
            using (new AutoRef(setup)) {
                setup.Location = displayForm.Location;
                setup.Size = displayForm.Size;
                preferences.DisplayPreference = setup;
            }
        }
    }
    
    private void FilterSaveRequested(object sender, EventArgs e) {
        // The direct cast throws for a sender of another type; the null check only covers a null
        // sender.
        GraphCanvas graphCanvas = (GraphCanvas) sender;
        if (graphCanvas != null) {
            // The index is stored for future displays and applied to every current ordinary and
            // base display.
            filterIndex = graphCanvas.FillterIndex;
            foreach (DataDisplay display in displays) {
                display.Coordinator.UI.GraphCanvas.FillterIndex = filterIndex;
            }
            foreach (DataDisplay display in baseDisplays) {
                display.Coordinator.UI.GraphCanvas.FillterIndex = filterIndex;
            }
        }
    }

    /// <summary>
    /// The fallback location is the top-left corner of the control's client area in screen
    /// coordinates.
    /// </summary>
    private static Rectangle GetScreenRect(Control control) { return control.RectangleToScreen(control.ClientRectangle); }

    /// <summary>
    /// No-op defaults used until real handlers or a usage query are supplied.
    /// </summary>
    private static void Fallback(object sender, AnalysisSuiteEventArgs args) { return; }
    private static bool Fallback(DataDisplay display) { return false; }
}
}

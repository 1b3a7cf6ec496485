#region using

using System;
using System.IO;
using System.Collections;
using System.Resources;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;

using Agilent.BELDEREX.InterOpModels;
using Agilent.BELDEREX.GuiModels;
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;

#endregion

#region datadisplaycoordinator

namespace Agilent.BELDEREX.Analysis.Operation {

#region DataDisplayCoordinator

public class DataDisplayCoordinator:SingleAutoRefHolder, IWindowLayouter, IItemizing, IMessaging {

// fields

private ArrayList displaySet;

private ArrayList minimizedSet;

private IAnalysisPreferenceSuite preferences;

private Control parentControl;

private LayoutTarget layoutTarget;

private WindowManagerProxy windowProxy;

private WindowManagerDialog windowDialog;

private DataDisplayPrintDocument printDocument;

private IItemizer itemizer;

private IMessenger messenger;

private ResourceManager resources;

private bool layouterFlag;

private bool overlaying;

private OverlayImageToolForm overlayTool;

// constructors

public DataDisplayCoordinator(IAnalysisPreferenceSuite argPreferences, Control argParentControl,
LayoutTarget argLayoutTarget):base(argPreferences){
Throw.ForNull(argPreferences);
displaySet = new ArrayList();
minimizedSet = new ArrayList();
preferences = argPreferences;
parentControl = argParentControl;
layoutTarget = argLayoutTarget;
windowProxy = null;
windowDialog = null;
printDocument = new DataDisplayPrintDocument();
itemizer = null;
messenger = null;
resources = new ResourceManager(typeof(DataDisplayCoordinator));
}

// dispose

protected override void Dispose(bool disposing){
if(disposing){
RemoveAll();
if(printDocument != null){
printDocument.Dispose();
}
preferences = null;
}
base.Dispose(disposing);
}

// itember and messenger instances providers

public void SetItemizer(IItemizer itemizer){
this.itemizer = itemizer;
}

public void SetMessenger(IMessenger messenger){
this.messenger = messenger;
}

// properties

public DataDisplay[] Displays {
get {
DataDisplay[] displays = new DataDisplay[displaySet.Count+minimizedSet.Count];
int index = 0;
for(int i=0;i<displaySet.Count;i++){
displays[index] = displaySet[i] as DataDisplay;
index++;
}
for(int i=0;i<minimizedSet.Count;i++){
displays[index] = minimizedSet[i] as DataDisplay;
index++;
}
return displays;
}
} // Displays

public int Count {
get {
return displaySet.Count + minimizedSet.Count;
}
} // Count

// methods

public void Add(DataDisplay display){
Throw.ForNull(display);
// Adding the same display twice does nothing, so events are never subscribed twice.
if(displaySet.Contains(display) || minimizedSet.Contains(display)){
return;
}

// At first, register the Display to its place
if(display.Form.WindowState.Equals(System.Windows.Forms.FormWindowState.Minimized)){
minimizedSet.Add(display);
}
else {
// New visible displays go to the front, matching the front-to-back order kept by the Activated
// handler.
displaySet.Insert(0, display);
}

// After that, initialize the Display
display.SetDefaultPreference(preferences);
display.SetPreviewPreference(preferences as IPreviewPreferenceSuite);
// Only one display may be in Append mode at a time. Turning it on for this one switches all the
// others to Overwrite.
if(display.DisplayMode.Equals(DataDisplayMode.Append)){
ExcludeAppendMode(display);
}

// After that, make some connections
AssignDataDisplayEvents(display);
display.Printing.SetPrintDocument(printDocument);
display.SetWindowLayouter(this);
}

public void Remove(DataDisplay display){

// At first, before staring removing the Display, manage the overlay effect.
for(int i=0; i<(displaySet.Count-1); i++){
if(displaySet[i].Equals(display)){
DataDisplay backwardDisplay = displaySet[i+1] as DataDisplay;
if(backwardDisplay.Transparent){
backwardDisplay.Transparent = false;
backwardDisplay.Form.Activate();
if((displaySet.Count - 1) > 1){
backwardDisplay.Transparent = true;
}
break;
}
else {
backwardDisplay.Form.Activate();
break;
}
}
}

// After that, remove the display from its container
if(displaySet.Contains(display)){
displaySet.Remove(display);
}
else if(minimizedSet.Contains(display)){
minimizedSet.Remove(display);
}
else {
// if absent, nothing to do
return;
}

// Remove the transparent mode if it is set
display.Transparent = false;

// Finally, disconnect these events
RemoveDataDisplayEvents(display);
display.Printing.SetPrintDocument(null);
display.SetWindowLayouter(null);
}

private void RemoveAll(){
// remove displays
foreach(DataDisplay display in displaySet){
// before emptying the container, remove the transparent mode if any of displays is set
display.Transparent = false;
// disconnect event
RemoveDataDisplayEvents(display);
display.Printing.SetPrintDocument(null);
}
displaySet.Clear();
// remove minimized displays
foreach(DataDisplay display in minimizedSet){
// disconect event
RemoveDataDisplayEvents(display);
display.Printing.SetPrintDocument(null);
}
minimizedSet.Clear();
}

private void AssignDataDisplayEvents(DataDisplay display){
display.Form.Activated += new EventHandler(DataDisplayForm_Activated);
display.Form.Resize += new EventHandler(DataDisplayForm_Resize);
display.Printing.AllDisplayPrinting += new PrintMethod(AllDataDisplayPrinting);
display.Printing.AllDisplayPrinted += new PrintMethod(AllDataDisplayPrinted);
display.DisplayModeChanged += new EventHandler(Display_DisplayModeChanged);
}

private void RemoveDataDisplayEvents(DataDisplay display){
// Removal with a new delegate works because delegates to the same method on the same instance
// compare equal.
display.Form.Activated -= new EventHandler(DataDisplayForm_Activated);
display.Form.Resize -= new EventHandler(DataDisplayForm_Resize);
display.Printing.AllDisplayPrinting -= new PrintMethod(AllDataDisplayPrinting);
display.Printing.AllDisplayPrinted -= new PrintMethod(AllDataDisplayPrinted);
display.DisplayModeChanged -= new EventHandler(Display_DisplayModeChanged);
}

public bool Contains(DataDisplay display){
return displaySet.Contains(display)||minimizedSet.Contains(display);
}

#region effective behavior for DataDiplay properties

private void Display_DisplayModeChanged(object sender, EventArgs e){
DataDisplay display = sender as DataDisplay;
if(display != null){
if(display.DisplayMode.Equals(DataDisplayMode.Append)){
ExcludeAppendMode(display);
}
}
}

#endregion

private void ExcludeAppendMode(DataDisplay exclusive){
Throw.ForNull(exclusive);
foreach(DataDisplay display in displaySet){
if(!display.Equals(exclusive)){
display.DisplayMode = DataDisplayMode.Overwrite;
}
}
foreach(DataDisplay display in minimizedSet){
if(!display.Equals(exclusive)){
display.DisplayMode = DataDisplayMode.Overwrite;
}
}
}

#region IWindowLayouter

public void ConfigureWindow(){
windowProxy = new WindowManagerProxy((DataDisplay[])displaySet.ToArray(typeof(DataDisplay))
, (DataDisplay[])minimizedSet.ToArray(typeof(DataDisplay)));
windowProxy.SetPickCloser(new WindowManagerProxy.CloserPickingMethod(PickCloser));

windowDialog = new WindowManagerDialog();
windowDialog.SetProxy(windowProxy);
windowDialog.Apply += new EventHandler(WindowConfig_Apply);

windowDialog.ShowDialog();

foreach(DataDisplay display in windowProxy.Displays){
if(!display.AlwaysTopFlag){
display.ResetOwnerForm();
}
}
windowDialog.Dispose();
windowProxy = null;
windowDialog = null;
}

public void ConfigureDisplay(){
IAnalysisPreferenceSetup currentAnalysisPreference = preferences.AnalysisPreference;
IGraphPreferenceSetup currentGraphPreference = preferences.GraphPreference;

using(DefaultPreferenceEditCoordinator coordinator = new DefaultPreferenceEditCoordinator()){
coordinator.SetItemizer(itemizer);
coordinator.SetMessenger(messenger);
coordinator.OpenDialog(currentAnalysisPreference, currentGraphPreference);
}
preferences.AnalysisPreference = currentAnalysisPreference;
preferences.GraphPreference = currentGraphPreference;
}

private void DataDisplayForm_Activated(object sender, EventArgs e){
// At first, before the statck order sorted, remove the overlay mode if it is set
if(overlaying){
foreach(DataDisplay display in displaySet){
(display.Form as DataDisplayTabbedForm).ChangeTabControlVisibility(true, false);
display.Transparent = false;
if(!display.AlwaysTopFlag){
display.ResetOwnerForm();
}
}
// close the OverlayImageToolForm of if it exists
if(overlayTool != null){
overlayTool.Dispose();
overlayTool = null;
}
overlaying = false;
}
// After that re-activate the form
foreach(DataDisplay display in displaySet){
if(display.Form.Equals(sender)){
// Moving the activated display to index 0 keeps displaySet ordered front to back. Layout, overlay
// and printing all rely on this order.
displaySet.Remove(display);
displaySet.Insert(0, display);
break;
}
}
}

private void DataDisplayForm_Resize(object sender, EventArgs e){
Form form = sender as Form;
if(form == null){ // safety guard
return;
}
FormWindowState state = form.WindowState;
// Minimizing moves a display to minimizedSet and restoring, to the Normal or the Maximized state,
// moves it back in front.
if(state.Equals(FormWindowState.Minimized)){
foreach(DataDisplay display in displaySet){
if(display.Form.Equals(sender)){
displaySet.Remove(display);
minimizedSet.Add(display);
break;
}
}
}
// If restored, meaning that event started by restoring...
else {
foreach(DataDisplay display in minimizedSet){
if(display.Form.Equals(sender)){
minimizedSet.Remove(display);
displaySet.Insert(0, display);
break;
}
}
}
}

void IWindowLayouter.LayoutTiling(){
Cursor current = Cursor.Current;
Cursor.Current = Cursors.WaitCursor;
// stop the event triggered by this user event   term for constructing the Owner chain
layouterFlag = true;
try {
// main process
LayoutWindowsTiling(displaySet, false);
}
finally {
// release the block
layouterFlag = false;
Cursor.Current = current;
}
}

void IWindowLayouter.LayoutStacking(){
Cursor current = Cursor.Current;
Cursor.Current = Cursors.WaitCursor;
// stop the event triggered by this user event   term for constructing the Owner chain
layouterFlag = true;
try {
// main process
LayoutWindowsStacking(displaySet, false);
}
finally {
// release the block
layouterFlag = false;
Cursor.Current = current;
}
}

void IWindowLayouter.LayoutOverlaying(){
Cursor current = Cursor.Current;
Cursor.Current = Cursors.WaitCursor;
try {
// main
LayoutWindowsOverlaying(displaySet, false);
}
finally {
Cursor.Current = current;
}
}

void IWindowLayouter.SaveOverlayingImage(){
// With zero displays, displaySet[0] throws, so this assumes at least one non-minimized display
// exists.
if(displaySet.Count <= 1){
// Save normal image if only one display works
DataDisplay firstDisplay = displaySet[0] as DataDisplay;
firstDisplay.Coordinator.Vector.Graph.Canvas.SaveImagefile();
}
else {
DataDisplay lastDisplay = displaySet[displaySet.Count - 1] as DataDisplay;
string filename = lastDisplay.Coordinator.Vector.Graph.Canvas.GetImageFileName();
// An empty name is treated as "no file chosen", and nothing is written.
if(filename != string.Empty){
// replace cursor if long time operation is processing
Cursor beforeCursor = Cursor.Current;
Cursor.Current = Cursors.WaitCursor;

try {
using(Bitmap result = new Bitmap(lastDisplay.Coordinator.Vector.Graph.Canvas.Width, lastDisplay.Coordinator.Vector.Graph.Canvas.Height)){
using(Bitmap work = new Bitmap(result.Width, result.Height)){

// prepare the drawing instance
using(Graphics totalGraphics = Graphics.FromImage(result)){

// determine the region of border Canvas and Graph
GraphCanvas canvas = lastDisplay.Coordinator.Vector.Graph.Canvas;
IDrawAreaInformer informer = canvas as IDrawAreaInformer;
RectangleF graphRatio = informer.GraphRatio;
RectangleF renderRatio = informer.RenderRatio;
// Rectangle of the plot area in pixels, built from canvas-relative ratios. Example: a 400x300
// canvas with GraphRatio (0.1, 0.1, 0.8, 0.8) gives (40, 30, 320, 240) before the render ratios
// are applied.
RectangleF borderRect = new RectangleF(
canvas.Width * graphRatio.X, canvas.Height * graphRatio.Y,
canvas.Width * graphRatio.Width, canvas.Height * graphRatio.Height
);
borderRect.Width *= renderRatio.Width;
borderRect.Height *= renderRatio.Height;
// The offset uses the already scaled width and height, so Width and Height must be scaled before X
// and Y are shifted.
borderRect.X += borderRect.Width * renderRatio.X;
borderRect.Y += borderRect.Height * renderRatio.Y;
// The Xor with the canvas bounds leaves only the band outside the plot rectangle, which is the
// clip used for the next draw.
Region borderRegion = new Region(canvas.Bounds);
borderRegion.Xor(borderRect);

// Last, plot background because this image determines the background
lastDisplay.Coordinator.Vector.Graph.Canvas.WriteCanvasImage(result);

// Second, plot rendering region of last Item on the background.
// This is done to remain the last Item out-range border area
Region clip = totalGraphics.Clip;
// Index 0 is drawn only into the border band, so its out-of-range marks outside the plot area stay
// visible over the background.
totalGraphics.Clip = borderRegion;
(displaySet[0]as DataDisplay).Coordinator.Vector.Graph.Canvas.WriteCanvasImage(work);
totalGraphics.DrawImage(work, 0, 0);
totalGraphics.Clip = clip;

// Finally plot the remaining Displays, expect the first one
for(int i=displaySet.Count - 2; i>=0; i--){
DataDisplay display = displaySet[i] as DataDisplay;
display.Coordinator.Vector.Graph.Canvas.WriteCanvasImage(work);
// MakeTransparent with no argument keys out the bitmap's lower-left pixel colour, so each
// display's background disappears and only its plotted content is layered onto the result.
work.MakeTransparent();
// Only the plot rectangle is copied from each upper layer; the axes and labels around it come
// solely from the last display's background.
totalGraphics.DrawImage(work, borderRect, borderRect, GraphicsUnit.Pixel);
}

SaveImageWithFormat(result, filename);
}
}
}
}
finally {
Cursor.Current = beforeCursor;
}
}
}
}

private void SaveImageWithFormat(Bitmap bmp, string filename){
string ext = Path.GetExtension(filename).ToLower();
// Extensions other than emf, bmp, gif and png are silently not saved.
if(ext.Equals(".emf")){
SaveImageAsMetafile(bmp, filename);
}
else if(ext.Equals(".bmp")){
bmp.Save(filename, ImageFormat.Bmp);
}
else if(ext.Equals(".gif")){
bmp.Save(filename, ImageFormat.Gif);
}
else if(ext.Equals(".png")){
bmp.Save(filename, ImageFormat.Png);
}
}

private bool SaveImageAsMetafile(Bitmap bmp, string filename){
bool returnValue = false;
using(Graphics g1 = Graphics.FromImage(bmp)){
// The metafile is created against the bitmap's device context, which is released only after the
// metafile is disposed.
IntPtr ptr = g1.GetHdc();
try {
Metafile file1 = new Metafile(filename, ptr, EmfType.EmfOnly);
using(Graphics g2 = Graphics.FromImage(file1)){
g2.DrawImage(bmp, 0, 0);
g2.Dispose();
}
file1.Dispose();
returnValue = true;
}
finally{
g1.ReleaseHdc(ptr);
}
}
return returnValue;
}

#endregion

#region sub routines

private void WindowConfig_Apply(object sender, EventArgs e){
if(windowProxy == null
|| windowDialog == null){ // safety guard can NOT be occured by usual means
return;
}
Cursor current = Cursor.Current;
Cursor.Current = Cursors.WaitCursor;
windowDialog.Enabled = false;
try {

// At first, close some displays if some of them registered in the list to be closed
foreach(DataDisplay display in windowProxy.ClosingDisplays){
IAnalysisSuite analysis = display.Coordinator.Analysis;
if(analysis != null){
IGraphAnalysisSetup graph = analysis.Setup.Vector.Graph; // get reference
graph.Annotations.Preserve();
graph.Pointers.Preserve();
}
display.Form.Close();
}
windowProxy.ClearClosingList();

// And then, minimize some form as registered in the minimized list
foreach(DataDisplay display in windowProxy.MinimizedDisplays){
display.Form.WindowState = FormWindowState.Minimized;
}

// Before executing Windows layout macro, prepare the working forms
foreach(DataDisplay display in windowProxy.Displays){
display.Form.WindowState = FormWindowState.Normal;
display.SetOwnerForm();
}

// Finally, execute the arrangement by using Windows layout macro
switch(windowProxy.Order){
case WindowManagerProxy.WindowOrder.Leave :
SortWindows(windowProxy.Displays, windowProxy.CoerceScale);
break;
case WindowManagerProxy.WindowOrder.Tiling :
LayoutWindowsTiling(windowProxy.Displays, windowProxy.CoerceScale);
break;
case WindowManagerProxy.WindowOrder.Stacking :
LayoutWindowsStacking(windowProxy.Displays, windowProxy.CoerceScale);
break;
case WindowManagerProxy.WindowOrder.Overlaying :
LayoutWindowsOverlaying(windowProxy.Displays, windowProxy.CoerceScale);
break;
default :
break;
}

// When Apply is pressed instead of OK, focus goes back to the still-open dialog.
if(!windowDialog.OKButtonClickFlag){
windowDialog.Activate();
}
}
finally {
windowDialog.Enabled = true;
Cursor.Current = current;
}
}

private DataDisplay[] PickCloser(DataDisplay[] displays){
ArrayList editingDisplays = new ArrayList();
// extraction
foreach(DataDisplay display in displays){
IAnalysisSuite analysis = display.Coordinator.Analysis;
// Displays without stored results (Guid.Empty key) never count as edited.
if(analysis != null && !analysis.StoreKey.Equals(Guid.Empty)){ // meaning: some results are displayed on this DataDisplay
IGraphAnalysisSetup graph = analysis.Setup.Vector.Graph;
if(graph.Annotations.Modified
|| graph.Pointers.Modified){
editingDisplays.Add(display);
}
}
}
// confirmation
if(editingDisplays.Count > 0){
if(IsKeepingOfEditedDataDisplaySelected()){
ArrayList remainings = new ArrayList(displays);
foreach(DataDisplay display in editingDisplays){
remainings.Remove(display);
}
return remainings.ToArray(typeof(DataDisplay)) as DataDisplay[];
}
}
// A copy is returned, so the caller cannot change the array that was passed in.
return displays.Clone() as DataDisplay[];
}

private bool IsKeepingOfEditedDataDisplaySelected(){
DialogResult result = MessageBox.Show(
resources.GetString("EditedDataDisplayClosingConfirmation.NlsMessage"),
resources.GetString("EditedDataDisplayClosingInstruction.NlsMessage"),
MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1
);
// The "No" button means keep the edited windows, so it returns true.
if(result == DialogResult.No){ // keep clicked
return true;
}
else {
return false;
}
}

// De/Activating during layouting windows

private void DeactivateWindowMenu(ArrayList windows){
Throw.ForNull(windows);
if(overlayTool != null){
overlayTool.Dispose();
overlayTool = null;
}
foreach(DataDisplay display in windows){
(display.Form as DataDisplayForm).DeactivateWindowMenu();
}
}

private void ActivateWindowMenu(ArrayList windows){
Throw.ForNull(windows);
foreach(DataDisplay display in windows){
(display.Form as DataDisplayForm).ActivateWindowMenu();
}
}

// layouting windows

/// <summary>
/// Sort by changing focus and resizing windows
/// </summary>
/// <param name="windows">collection of DataDisplay instances</param>
/// <param name="coerceScale">a value indicating whether original interval should be taken in consideration when scaling</param>
private void SortWindows(ArrayList windows, bool coerceScale){
DeactivateWindowMenu(windows);
try {
SortWindowsImpl(windows, coerceScale);
}
finally {
ActivateWindowMenu(windows);
}
}

/// <summary>
/// Arrange the windows as tiling mode
/// </summary>
/// <param name="windows">collection of DataDisplay instances</param>
/// <param name="coerceScale">a value indicating whether original interval should be taken in consideration when scaling</param>
private void LayoutWindowsTiling(ArrayList windows, bool coerceScale){
DeactivateWindowMenu(windows);
try {
LayoutWindowsTilingImpl(windows, coerceScale);
}
finally {
ActivateWindowMenu(windows);
}
}

/// <summary>
/// Arrange the windows as stacking mode
/// </summary>
/// <param name="windows">collection of DataDisplay instances</param>
/// <param name="coerceScale">a value indicating whether original interval should be taken in consideration when scaling</param>
private void LayoutWindowsStacking(ArrayList windows, bool coerceScale){
DeactivateWindowMenu(windows);
try {
LayoutWindowsStackingImpl(windows, coerceScale);
}
finally {
ActivateWindowMenu(windows);
}
}

/// <summary>
/// Arrange the window as overlaying mode
/// </summary>
/// <param name="windows">collection of DataDisplay instances</param>
/// <param name="coerceScale">a value indicating whether original interval should be taken in consideration when scaling</param>
private void LayoutWindowsOverlaying(ArrayList windows, bool coerceScale){
DeactivateWindowMenu(windows);
try {
LayoutWindowsOverlayingImpl(windows, coerceScale);
}
finally {
ActivateWindowMenu(windows);
}
}

// Detailed implemention

private void SortWindowsImpl(ArrayList windows, bool coerceScale){
// At first, clear any conditions
for(int i=0;i<windows.Count;i++){
(windows[i] as DataDisplay).Transparent = false;
}

// then, sort the windows order by looping with activating from last one
for(int i=windows.Count - 1;i>=0;i--){
DataDisplay display = windows[i] as DataDisplay;
display.Form.Activated -= new EventHandler(DataDisplayForm_Activated);
display.Form.Activate();
display.Form.Activated += new EventHandler(DataDisplayForm_Activated);
}

// Scale Coerce adjust is optional
if(coerceScale){
CoerceScale(windows);
}
}

private void LayoutWindowsTilingImpl(ArrayList windows, bool coerceScale){
int verticalNum = 0, horizontalNum = 0;

// Prepare a list which represents tiling layout diversification candidates
int width = (int)Math.Sqrt(windows.Count);
// With zero windows, width is 0 and every list is empty. The placement loop below then never runs,
// so the divisions by zero cannot happen.
int[] verticalList = new int[width];
for(int i=0;i<verticalList.Length;i++){
verticalList[i] = width;
}
int[] horizontalList = new int[width];
for(int i=0;i<horizontalList.Length;i++){
horizontalList[i] = width;
}

// Analyze these candidates for complementation
horizontalNum = verticalNum = width;
int remaining = windows.Count - width*width;
// Extra windows first lengthen existing rows, one per row, and only what is left after that adds
// cells down the columns.
for(int i=0;i<verticalList.Length && remaining>0;remaining--, i++){
verticalList[i]++;
verticalNum = Math.Max(verticalNum, verticalList[i]);
}
for(int i=0;i<horizontalList.Length && remaining>0;remaining--, i++){
horizontalList[i]++;
horizontalNum = Math.Max(horizontalNum, horizontalList[i]);
}

// From these elements infomation create an optimized layout
int[][] layout = new int[horizontalNum][];
// horizontalNum is the row count and verticalNum the column count, despite the names, and layout
// is indexed [row][column].
for(int y=0;y<horizontalNum;y++){
layout[y] = new int[verticalNum];
}
for(int y=0;y<verticalList.Length;y++){
for(int x=0;x<verticalNum;x++){
if(x<verticalList[y]){
layout[y][x] = 1;
}
}
}
for(int x=0;x<horizontalList.Length;x++){
for(int y=0;y<horizontalNum;y++){
if(y<horizontalList[x]){
layout[y][x] = 1;
}
}
}

// Prepare the list to hold the number of target assigned rows and columns in tiling work space
verticalList = new int[horizontalNum];
horizontalList = new int[verticalNum];
for(int y=0;y<horizontalNum;y++){
for(int x=0;x<verticalNum;x++){
if(layout[y][x] == 1){
verticalList[y]++;
}
}
}
for(int x=0;x<verticalNum;x++){
for(int y=0;y<horizontalNum;y++){
if(layout[y][x] == 1){
horizontalList[x]++;
}
}
}

// Finally, normalize the locations of windows
int positionX = 0;
int positionY = 0;
for(int i=0; i<windows.Count;i++){
(windows[i] as DataDisplay).Transparent = false;
// The owner chain is only built and torn down here when called from the layout menu. When called
// from the dialog, WindowConfig_Apply has already called SetOwnerForm.
if(layouterFlag){
(windows[i] as DataDisplay).SetOwnerForm();
}
}
for(int i=0; i<windows.Count;i++){
DataDisplay display = windows[i] as DataDisplay;
// Handlers are detached while moving and activating, so the resize and activation caused here do
// not reorder displaySet or move forms between lists in the middle of the loop.
display.Form.Activated -= new EventHandler(DataDisplayForm_Activated);
display.Form.Resize -= new EventHandler(DataDisplayForm_Resize);
Rectangle area = GetWorkingArea();
display.Form.Width = area.Width / verticalNum;
display.Form.Height = area.Height / horizontalNum;
display.Form.Left = area.Left +area.Width / verticalNum * positionX;
display.Form.Top = area.Top + area.Height / horizontalNum * positionY;
display.Form.Activate();
display.Form.Resize += new EventHandler(DataDisplayForm_Resize);
display.Form.Activated += new EventHandler(DataDisplayForm_Activated);

// Moves to the next occupied cell in row-major order and wraps to the top-left. This needs at
// least one cell set to 1, which holds whenever a window exists.
do{
if(++positionX >= verticalNum){
positionX = 0;
if(++positionY >= horizontalNum){
positionY = 0;
}
}
} while(layout[positionY][positionX] == 0);
}

// After all, restore the display as originaly setting if necessary
if(layouterFlag){
for(int i=0;i<windows.Count;i++){
DataDisplay display = windows[i] as DataDisplay;
if(!display.AlwaysTopFlag){
display.ResetOwnerForm();
}
}
}

// Scale Coerce adjust is optional
if(coerceScale){
CoerceScale(windows);
}
}

private void LayoutWindowsStackingImpl(ArrayList windows, bool coerceScale){
// create the size instance of DataDisplay
Size displaySize = DataDisplayForm.FormSize;
// get the working area in the Screen
Rectangle workingControl = GetWorkingArea(LayoutTarget.ParentControl);
// prepare the device to stacking the Displays seems to be cascade waterful
// This means that the series of Displays is overflown on the monitor, but seems to be belonged as it is
int currentLocationX = workingControl.Left;
int currentLocationY = workingControl.Top;
// before starting the layouting work, activate displays to add owner chain if it is needed
for(int i=0; i<windows.Count;i++){
(windows[i] as DataDisplay).Transparent = false;
if(layouterFlag){
(windows[i] as DataDisplay).SetOwnerForm();
}
}
// Forms are placed last to first, so index 0 is activated last and ends up in front and at the end
// of the cascade.
for(int i=windows.Count - 1;i>=0;i--){
DataDisplay display = windows[i] as DataDisplay;
display.Form.Activated -= new EventHandler(DataDisplayForm_Activated);
display.Form.Resize -= new EventHandler(DataDisplayForm_Resize);
display.Form.Size = displaySize;
display.Form.Location = new Point(currentLocationX, currentLocationY);
display.Form.Activate();
display.Form.Activated += new EventHandler(DataDisplayForm_Activated);
display.Form.Resize += new EventHandler(DataDisplayForm_Resize);
currentLocationX += 20;
currentLocationY += 20;
// When the next position would run past the working area, the cascade restarts at the top, shifted
// 100 pixels right, or at the left edge if that column would also overflow.
if(currentLocationX + displaySize.Width > workingControl.Right
|| currentLocationY + displaySize.Height > workingControl.Bottom){
currentLocationX += 100;
if(currentLocationX + displaySize.Width > workingControl.Right){
currentLocationX = workingControl.Left;
}
currentLocationY = workingControl.Top;
}
}
// After all, restore the display as originaly setting if necessary
if(layouterFlag){
for(int i=0;i<windows.Count;i++){
DataDisplay display = windows[i] as DataDisplay;
if(!display.AlwaysTopFlag){
display.ResetOwnerForm();
}
}
}
// restore changed interval
if(coerceScale){
CoerceScale(windows);
}
}

private void LayoutWindowsOverlayingImpl(ArrayList windows, bool coerceScale){
// Fewer than two windows means there is nothing to overlay, and the overlay tool is not shown.
if(windows.Count <= 1){ // meaningless
return;
}
// prepare as stacking mode
DataDisplay firstDisplay = windows[0] as DataDisplay;
for(int i=0;i<windows.Count;i++){
(windows[i] as DataDisplay).Transparent = false; // recover the transparent of each display
(windows[i] as DataDisplay).SetOwnerForm();
}
for(int i=windows.Count - 1;i>=0;i--){
DataDisplay display = windows[i] as DataDisplay;
DataDisplayForm displayForm = display.Form as DataDisplayForm;
displayForm.Activated -= new EventHandler(DataDisplayForm_Activated);
displayForm.Resize -= new EventHandler(DataDisplayForm_Resize);
// Every display except the first takes its geometry from the first display, so their plot areas
// coincide when stacked transparently.
if(i != 0){ // do not coerce the first display, and the others has same size as the first display
displayForm.CoerceLayout(firstDisplay.Form as DataDisplayForm);
}
displayForm.Activate();
displayForm.Activated += new EventHandler(DataDisplayForm_Activated);
displayForm.Resize += new EventHandler(DataDisplayForm_Resize);
}
if(coerceScale){ // Scale adjust is optional
CoerceScale(windows);
}
// Finally, apply tranceparent mode except rear on
(windows[windows.Count - 1] as DataDisplay).Transparent = false;
for(int i=windows.Count - 2;i>=0;i--){
(windows[i] as DataDisplay).Transparent = true;
}
// restore the activity on Owner form
// because if an Owner form has its own Owner form, the activation is not moved up to
// the owner form of the owner
Form ownerForm = (windows[0] as DataDisplay).Form.Owner;
if(ownerForm != null){
ownerForm.Activate();
}
// After all, create the tool form and register to it
if(overlayTool == null){
overlayTool = new OverlayImageToolForm();
overlayTool.Location = new Point(
firstDisplay.Form.Location.X + firstDisplay.Form.Width - ((int)(overlayTool.Width*0.6)),
firstDisplay.Form.Location.Y + ((int)(firstDisplay.Form.Height*0.8))
);
overlayTool.Size = new Size(154, 67);
overlayTool.OnClickSaveImage += new Action(((IWindowLayouter)this).SaveOverlayingImage);
}
overlayTool.Show(firstDisplay.Form);
// The next activation of any display sees this flag, undoes the transparency and closes the tool
// before reordering.
overlaying = true; // queue to handle sequential reconstuct of oberlaying effect
}

private void CoerceScale(ArrayList windows){
if(windows.Count <= 1){ // meaningless
return;
}
// Perform the scale coerce using the first display's information
DataDisplay firstDisplay = windows[0] as DataDisplay;
// Every display after the first copies the first display's scale. The first one is the reference
// and stays unchanged.
for(int i=windows.Count - 1;i>=1;i--){
DataDisplay display = windows[i] as DataDisplay;
if(display.Coordinator != null && firstDisplay.Coordinator != null){
display.Coordinator.Vector.Graph.CoerceScale(firstDisplay.Coordinator.Vector.Graph);
}
}
}

private Rectangle GetWorkingArea(){
return GetWorkingArea(layoutTarget);
}

private Rectangle GetWorkingArea(LayoutTarget layout){
// Any value other than Screen falls back to the parent control's client area in screen
// coordinates.
if(!layout.Equals(LayoutTarget.Screen)){ // to be safe, use control if layout has any unexpected value
return parentControl.RectangleToScreen(parentControl.ClientRectangle);
}
else {
return Screen.GetWorkingArea(parentControl);
}
}

#endregion

#region print activity

private void AllDataDisplayPrinting(DataDisplayPrintDocument document){
ArrayList oldDisplaySet = new ArrayList(displaySet);
document.Printing += new PrintPageEventHandler(DisplayPrinting);
document.Printed += new PrintPageEventHandler(DisplayPrinted);
if(document.Range.Equals(PrintRange.Whole)){
// At first, prepare the sequential image instances
for(int i=0;i<displaySet.Count;i++){
DataDisplay display = displaySet[i] as DataDisplay;
DataDisplayForm displayForm = display.Form as DataDisplayForm;
displayForm.Activated -= new EventHandler(DataDisplayForm_Activated);
displayForm.Activate();
displayForm.Update(); // prepare the GDI+ image as Form.Render
displayForm.PreparePrintImage(); // save the image
displayForm.Activated += new EventHandler(DataDisplayForm_Activated);
}
// Then, re-arrange the windows as appended mode
SortWindowsImpl(oldDisplaySet, false);
}
}

private void AllDataDisplayPrinted(DataDisplayPrintDocument document){
document.Printing -= new PrintPageEventHandler(DisplayPrinting);
document.Printed -= new PrintPageEventHandler(DisplayPrinted);
}

private void DisplayPrinting(object sender, PrintPageEventArgs e){
DataDisplayPrintDocument document = sender as DataDisplayPrintDocument;
if(document == null){ // safety guard
return;
}
// Page N prints displaySet[N-1], and more pages follow until the last display has printed.
int index = document.PageCount - 1;
if(index >= displaySet.Count){ // this arrangement(safety guard) is for patch if additional property like as preview graph selection is implemented
return;
}
DataDisplay display = displaySet[index]as DataDisplay;
display.Printing.AttachDocument(document);
}

private void DisplayPrinted(object sender, PrintPageEventArgs e){
DataDisplayPrintDocument document = sender as DataDisplayPrintDocument;
if(document == null){ // safety guard
return;
}
int index = document.PageCount - 1;
if(index >= displaySet.Count){ // this arrangement(safety guard) is for patch if additional property like as preview graph selection is implemented
return;
}
DataDisplay display = displaySet[index]as DataDisplay;
display.Printing.DetachDocument(document);
e.HasMorePages = (index < displaySet.Count - 1);
}

#endregion

// add-on type
#region add-on enum

public enum LayoutTarget {
Screen, // screen presents the working area on the screen
ParentControl // contlol presents the given parent control
} // LayoutTarget

#endregion

}

#endregion

}

#endregion

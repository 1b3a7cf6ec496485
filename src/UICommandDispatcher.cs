/*
 * Routes user commands from menus, keyboard, mouse wheel, middle mouse button and a rotary knob on
 * a data display window to the analysis coordinators, the display commander, printing and window
 * layout. Each command is a private method exposed through a delegate property filled once by
 * InitCommanderDelegates; toggle delegates take the requested state and return whether it took
 * effect. The Set methods attach and detach event handlers on the form, its knob and the graph
 * canvas, while optional services fall back to shared null objects so command bodies can call them
 * directly. Graph, list and coordinator commands instead test their field and do nothing when it
 * is absent. Two pieces of shared state steer behaviour: adjGradMode decides whether knob, wheel
 * and middle-click input adjusts the line gradient or moves the marker, and the runtime auto-scale
 * flags are kept here and sent whole on every toggle.
 */
using System;
using System.Collections.Generic;
using Agilent.BELDEREX.DataModels;
using Agilent.BELDEREX.GuiModels;
using Agilent.BELDEREX.GuiModels.Applications;
using Agilent.BELDEREX.Nls;
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;

namespace Agilent.BELDEREX.Analysis.Operation
{
    public class UICommandDispatcher : IMessaging, IDisposable
    {
        /// <summary>
        /// Caption and text of the confirmation box shown by DoCloseAllDisplay; nothing else in the
        /// class uses them.
        /// </summary>
        private const string captionCloseAllDisplay = "Close All Displays";
        private const string confirmCloseAllDisplayMsg = "Are you sure you want to close all displays?";

        /// <summary>
        /// Starts with no form, printing, coordinator or views, and with the shared null objects in
        /// place of the three services, so service calls work at once and graph-dependent commands
        /// quietly do nothing until SetAnalysisCoordinator supplies a coordinator.
        /// </summary>
        public UICommandDispatcher()
        {
            // default of a reference type is null, so these five fields start empty; the print,
            // graph and list commands test them before use.
            this.form = default(DataDisplayForm);
            this.printing = default(DataDisplayPrintCoordinator);
            this.coordinator = default(AnalysisCoordinator);
            this.graph = default(GraphAnalysisCoordinator);
            this.list = default(ListAnalysisCoordinator);
            // Services start as the null objects rather than null, which lets DoCloseDisplay,
            // DoOpenPreview and the layout commands call them without checks.
            this.messenger = nullMessenger;
            this.windowLayouter = nullWindowLayouter;
            this.displayCommander = nullDisplayCommander;
            this.adjGradMode = false;
            this.xRuntimeAutoScale = false;
            // Eight flags, all false, one per Y-axis toggle delegate built in
            // InitCommanderDelegates; Y1 uses index 0 and Y8 index 7.
            this.yRuntimeAutoScales = new bool[8];
            // Must run in the constructor: every command property only returns the field filled
            // here, so reading one before this call would give null.
            this.InitCommanderDelegates();
            // Subscribing the empty Fallback handler keeps the event field non-null, which
            // OnAdjustGradientModeChanged relies on when it invokes the field without a null
            // check.
            this.adjustGradientModeChanged = Fallback;
        }

        /// <summary>
        /// Detaches and drops references; calling it again is harmless because every setter it
        /// calls accepts null and the services fall back to the null objects.
        /// </summary>
        public void Dispose()
        {
            // Going through the setters rather than nulling the fields detaches UI_KeyPressed and
            // the knob handlers from the form, and the wheel, mouse-down and key handlers from the
            // graph canvas.
            this.SetForm(null);
            this.printing = default(DataDisplayPrintCoordinator);
            this.SetAnalysisCoordinator(null);
            this.graph = default(GraphAnalysisCoordinator);
            this.list = default(ListAnalysisCoordinator);
            // Services fall back to the null objects instead of null, so a command delegate
            // invoked after disposal still calls an object rather than failing on a null
            // reference.
            this.messenger = nullMessenger;
            this.windowLayouter = nullWindowLayouter;
            this.displayCommander = nullDisplayCommander;
        }

        /// <summary>
        /// Each field is bound to a method group, and where a method has two overloads C# picks the
        /// one matching the delegate type. UIToggleCommandMethod takes a bool and returns bool, so
        /// toggles such as viewLegend and markerToggle bind to the bool overloads;
        /// UINumberedCommandMethod takes an int, so lineSwitchActive and lineSwitchType bind to the
        /// int overloads. The parameterless overloads are reached only from UI_KeyPressed.
        /// </summary>
        private void InitCommanderDelegates()
        {
            this.displayModeToggle = DoToggleDisplayMode;
            this.updateTestResult = DoUpdateTestResult;
            this.removeTestResult = DoRemoveTestResult;
            this.closeDisplay = DoCloseDisplay;
            this.closeAllDisplay = DoCloseAllDisplay;

            this.saveImage = DoSaveImage;
            this.exportToExcel = DoExportToExcel;
            this.pageSetup = DoPageSetup;
            this.printPreview = DoPrintPreview;
            this.print = DoPrint;
            
            this.editGraphCopy = DoEditGraphCopy;
            this.editListCopy = DoEditListCopy;
            this.editScalarCopy = DoEditScalarCopy;
            this.editGraphProperties = DoEditGraphProperties;
            this.editListProperties = DoEditListProperties;
            this.editAutoAnalysis = DoEditAutoAnalysis;
            
            this.openPreview = DoOpenPreview;
            this.previewSetup = DoPreviewSetup;
            
            this.autoScale = DoAutoScale;
            this.autoScaleAllYAxes = DoAutoScaleAllYAxes;
            this.autoScaleActiveYAxis = DoAutoScaleActiveYAxis;
            this.zoomIn = DoZoomIn;
            this.zoomOut = DoZoomOut;
            this.zoomToRect = DoZoomToRect;
            this.displaySetup = DoDisplaySetup;
            this.cancelScale = DoCancelScale;
            this.cancelScaleAll = DoCancelScaleAll;
            this.undoScaling = DoUndoScaling;
            this.redoScaling = DoRedoScaling;
            this.setZoomTargetAxis = DoSetZoomTargetAxis;
            
            this.switchActiveYAxis = DoSwitchActiveYAxis;
            this.xRuntimeAutoScaleToggle = ToggleXAxisRuntimeAutoScale;
            // Element i drives yRuntimeAutoScales[i]; the Y1 wrapper passes index 0 through the Y8
            // wrapper passing index 7.
            this.yRuntimeAutoScaleToggle = new UIToggleCommandMethod[]
            {
                ToggleY1AxisRuntimeAutoScale,
                ToggleY2AxisRuntimeAutoScale,
                ToggleY3AxisRuntimeAutoScale,
                ToggleY4AxisRuntimeAutoScale,
                ToggleY5AxisRuntimeAutoScale,
                ToggleY6AxisRuntimeAutoScale,
                ToggleY7AxisRuntimeAutoScale,
                ToggleY8AxisRuntimeAutoScale,
            };
            
            this.viewLegend = ToggleGraphLegend;
            this.viewLineInfo = ToggleLineInfo;
            this.viewVAR2Labels = SwitchVAR2Labels;
            
            this.markerToggle = ToggleMarker;
            this.markerInterpolation = ToggleMarkerInterpolation;
            this.markerSkip = SkipMarker;
            this.markerToMin = MoveMarkerToMinimum;
            this.markerToMax = MoveMarkerToMaximum;
            this.markerGoTo = DirectMarker;
            this.cursorToggle = ToggleCursor;
            this.cursorToMarker = DoCursorToMarker;
            this.cursorGoTo = DirectCursor;

            this.line1Toggle = ToggleLine1;
            this.line2Toggle = ToggleLine2;
            this.line1Fix = FixLine1;
            this.line2Fix = FixLine2;
            this.lineSwitchActive = SwitchActiveLine;
            this.lineSwitchType = SwitchLineType;
            // Binds the bool overload, which sets the mode without the LineType.Func check that
            // the parameterless overload used by the G key applies.
            this.lineAdjustGradient = ToggleAdjustLineGradientMode;
            this.lineSetGradient = SetLineGradient;
            this.lineFix = FixLine;

            this.annotationAdd = AddAnnotation;
            this.annotationEditText = EditAnnotationText;
            this.annotationFrameVisibleToggle = ToggleAnnotationFrameVisibility;
            this.annotationDelete = DeleteAnnotation;
            this.annotationVisibleToggle = ToggleAnnotationsVisibility;
            this.allAnnotationsDelete = DeleteAllAnnotations;

            this.pointerAdd = AddPointer;
            this.pointerDescriptionVisibleToggle = TogglePointerDescriptionVisibility;
            this.pointerDelete = DeletePointer;
            this.pointerVisibleToggle = TogglePointerVisibility;
            this.pointerDescriptionShow = ShowPointerDescription;
            this.pointerDescriptionHide = HidePointerDescription;
            this.allPointersDelete = DeleteAllPointers;

            this.windowTiling = DoWindowTiling;    
            this.windowStacking = DoWindowStacking;
            this.windowOverlaying = DoWindowOverlaying;

            this.helpOpen = DoHelpOpen;
        }

        /// <summary>
        /// Detaches the three canvas handlers from the outgoing coordinator's canvas before
        /// switching, so repeated calls do not leave a canvas wired twice or a replaced canvas
        /// still forwarding input. The graph and list fields are cached from coordinator.Vector
        /// here and cleared on null; most graph commands test only this.graph, so this method is
        /// what turns them on and off.
        /// </summary>
        public void SetAnalysisCoordinator(AnalysisCoordinator value)
        {
            if (this.coordinator != null)
            {
                GraphCanvas canvas = this.coordinator.UI.GraphCanvas;
                canvas.MouseWheel -= Canvas_MouseWheel;
                canvas.MouseDown -= Canvas_MouseDown;
                // The canvas key events reach the same UI_KeyPressed as the form's KeyDown, so
                // shortcuts behave the same from either source.
                canvas.KeyDown -= UI_KeyPressed;
            }

            this.coordinator = value;

            if (this.coordinator != null)
            {
                this.graph = this.coordinator.Vector.Graph;
                this.list = this.coordinator.Vector.List;
                GraphCanvas canvas = this.coordinator.UI.GraphCanvas;
                // Wheel and middle-button input is taken from the canvas only, not from the form,
                // so it acts only when the coordinator's canvas is set.
                canvas.MouseWheel += Canvas_MouseWheel;
                canvas.MouseDown += Canvas_MouseDown;
                canvas.KeyDown += UI_KeyPressed;
            }
            else
            {
                this.graph = null;
                this.list = null;
            }
        }

        /// <summary>
        /// Moves the key handler and the three rotary-knob handlers from the old form to the new
        /// one; passing null just detaches. The knob handlers use this.form to marshal onto its
        /// thread, so they are attached only while a form is set.
        /// </summary>
        public void SetForm(DataDisplayForm value)
        {
            if (this.form != null)
            {
                this.form.KeyDown -= this.UI_KeyPressed;
                this.form.Knob.Clicked  -= this.Knob_Clicked;
                this.form.Knob.SteppedLeft -= this.Knob_SteppedLeft;
                this.form.Knob.SteppedRight -= this.Knob_SteppedRight;
            }

            this.form = value;

            if (this.form != null)
            {
                this.form.KeyDown += this.UI_KeyPressed;
                this.form.Knob.Clicked  += this.Knob_Clicked;
                this.form.Knob.SteppedLeft += this.Knob_SteppedLeft;
                this.form.Knob.SteppedRight += this.Knob_SteppedRight;
            }
        }

        /// <summary>
        /// Unlike the other setters, null is stored as is; the print commands test for it and do
        /// nothing.
        /// </summary>
        public void SetPrinting(DataDisplayPrintCoordinator value)
        {
            this.printing = value;
        }

        /// <summary>
        /// A null layouter is replaced by the shared null object, so DoWindowTiling,
        /// DoWindowStacking and DoWindowOverlaying call it without checks.
        /// </summary>
        public void SetWindowLayouter(IWindowLayouter value)
        {
            this.windowLayouter = value != null ? value : nullWindowLayouter;
        }

        public void SetDisplayCommander(IDisplayCommander value)
        {
            this.displayCommander = value != null ? value : nullDisplayCommander;
        }

        public void SetMessenger(IMessenger value)
        {
            this.messenger = value != null ? value : nullMessenger;
        }

        /// <summary>
        /// Last X runtime auto-scale state, set by the X toggle command or by
        /// SetRunTimeAutoScaleState.
        /// </summary>
        public bool XRuntimeAutoScale
        {
            get
            {
                return this.xRuntimeAutoScale;
            }
        }

        /// <summary>
        /// Returns the live array, not a copy, so a caller writing to it changes what the next
        /// toggle sends to the coordinator.
        /// </summary>
        public bool[] YRuntimeAutoScales
        {
            get
            {
                return this.yRuntimeAutoScales;
            }
        }

        // DisplayModeToggleCommand

        public UIToggleCommandMethod DisplayModeToggle
        {
            get
            {
                return this.displayModeToggle;
            }
        }

        /// <summary>
        /// true selects the overwrite mode and false the append mode. The return value is the
        /// commander's answer, which tells the caller whether the toggle took effect.
        /// </summary>
        private bool DoToggleDisplayMode(bool value)
        {
            DataDisplayMode mode = (value) ? DataDisplayMode.Overwrite : DataDisplayMode.Append;
            return this.displayCommander.SetDisplayMode(mode);
        }

        // UpdateTestResultCommand

        internal UICommandMethod UpdateTestResult
        {
            get
            {
                return this.updateTestResult;
            }
        }

        /// <summary>
        /// Only NlsException is caught and handed to the messenger; any other exception propagates
        /// to whoever invoked the delegate.
        /// </summary>
        private void DoUpdateTestResult()
        {
            try
            {
                this.displayCommander.UpdateTestResult();
            }
            catch (NlsException e)
            {
                this.messenger.Notify(e);
            }
        }

        // RemoveTestResultCommand

        public UICommandMethod RemoveTestResult
        {
            get
            {
                return this.removeTestResult;
            }
        }

        /// <summary>
        /// Same error routing as DoUpdateTestResult: NlsException goes to the messenger, anything
        /// else propagates.
        /// </summary>
        private void DoRemoveTestResult()
        {
            try
            {
                this.displayCommander.RemoveTestResult();
            }
            catch (NlsException e)
            {
                this.messenger.Notify(e);
            }
        }

        // CloseDisplay / CloseAllDisplay

         public UICommandMethod CloseDisplay
        {
            get
            {
                return this.closeDisplay;
            }
        }

        /// <summary>
        /// Closes without asking, in contrast to DoCloseAllDisplay below.
        /// </summary>
        private void DoCloseDisplay()
        {
            this.displayCommander.CloseDisplay();
        }

        public UICommandMethod CloseAllDisplay
        {
            get
            {
                return this.closeAllDisplay;
            }
        }

        /// <summary>
        /// Button2 is Cancel, so pressing Enter on the warning box cancels; the commander is called
        /// only when the user picks OK.
        /// </summary>
        private void DoCloseAllDisplay()
        {
            if (System.Windows.Forms.MessageBox.Show(
                confirmCloseAllDisplayMsg,
                captionCloseAllDisplay,
                System.Windows.Forms.MessageBoxButtons.OKCancel,
                System.Windows.Forms.MessageBoxIcon.Warning,
                System.Windows.Forms.MessageBoxDefaultButton.Button2
                ) == System.Windows.Forms.DialogResult.OK)
            {
                this.displayCommander.CloseAllDisplay();
            }
        }

        // Save Image / Export to Excel

        internal UICommandMethod SaveImage
        {
            get
            {
                return this.saveImage;
            }
        }

        /// <summary>
        /// Saving needs only the graph view; without a coordinator the command does nothing.
        /// </summary>
        private void DoSaveImage()
        {
            if (this.graph != null)
            {
                this.graph.Canvas.SaveImagefile();
            }
        }

        internal UICommandMethod ExportToExcel
        {
            get
            {
                return this.exportToExcel;
            }
        }

        /// <summary>
        /// Hands the list's GetListValues to the graph coordinator as a delegate bound to the
        /// current list object, so the export can obtain list values through it.
        /// </summary>
        private void DoExportToExcel()
        {
            if (this.graph != null)
            {
                this.graph.ExportToExcelOnce(this.list.GetListValues); 
            }
        }

        // Printing

        internal UICommandMethod PageSetup
        {
            get
            {
                return this.pageSetup;
            }
        }

        /// <summary>
        /// Page setup needs only the print coordinator; preview and print below also need the form,
        /// which they pass on.
        /// </summary>
        private void DoPageSetup()
        {
            try
            {
                if (this.printing != null)
                {
                    this.printing.PageSetup();
                }
            }
            catch (NlsException e)
            {
                this.messenger.Notify(e);
            }
        }

        internal UICommandMethod PrintPreview
        {
            get
            {
                return this.printPreview;
            }
        }

        private void DoPrintPreview()
        {
            try
            {
                // Both the print coordinator and the form must be set; if either is missing the
                // command does nothing and reports nothing.
                if (this.printing != null && this.form != null)
                {
                    this.printing.Preview(this.form);
                }
            }
            catch (NlsException e)
            {
                this.messenger.Notify(e);
            }
        }

        internal UICommandMethod Print
        {
            get
            {
                return this.print;
            }
        }

        private void DoPrint()
        {
            try
            {
                if (this.printing != null && this.form != null)
                {
                    this.printing.Print(this.form);
                }
            }
            catch (NlsException e)
            {
                this.messenger.Notify(e);
            }
        }

        // EditCopyCommand

        internal UICommandMethod EditGraphCopy
        {
            get
            {
                return this.editGraphCopy;
            }
        }

        /// <summary>
        /// The graph copy goes through the canvas; the list and scalar copies below go through the
        /// coordinator instead.
        /// </summary>
        private void DoEditGraphCopy()
        {
            if (this.graph != null)
            {
                this.graph.Canvas.SetClipboard2();
            }
        }

        public UICommandMethod EditListCopy
        {
            get
            {
                return this.editListCopy;
            }
        }

        /// <summary>
        /// Reaches the list through coordinator.Vector.List, the same object SetAnalysisCoordinator
        /// caches in this.list when the coordinator is set.
        /// </summary>
        private void DoEditListCopy()
        {
            if (this.coordinator != null)
            {
                this.coordinator.Vector.List.CopyListDataToClipboard();
            }
        }

        public UICommandMethod EditScalarCopy
        {
            get
            {
                return this.editScalarCopy;
            }
        }

        private void DoEditScalarCopy()
        {
            if (this.coordinator != null)
            {
                this.coordinator.Scalar.CopyScalarDataToClipboard();
            }
        }

        // EditPropertyCommand

        internal UICommandMethod EditGraphProperties
        {
            get
            {
                return this.editGraphProperties;
            }
        }

        private void DoEditGraphProperties()
        {
            if (this.graph != null)
            {
                this.graph.ProcessEditPreferences();
            }
        }

        /// <summary>
        /// Import, reset and factory reset load preferences and then call ApplyPreferences; export
        /// and save below run only their Process step without applying.
        /// </summary>
        internal void ImportGraphProperties()
        {
            if (this.graph != null)
            {
                this.graph.ProcessImportPreferences();
                this.graph.ApplyPreferences();
            }
        }

        internal void ExportGraphProperties()
        {
            if (this.graph != null)
            {
                this.graph.ProcessExportPreferences();
            }
        }

        internal void SaveGraphProperties()
        {
            if (this.graph != null)
            {
                this.graph.ProcessSavePreferences();
            }
        }

        internal void ResetGraphProperties()
        {
            if (this.graph != null)
            {
                this.graph.ProcessLoadDefaultPreferences();
                this.graph.ApplyPreferences();
            }
        }

        internal void ResetGraphPropertiesToFactoryDefault()
        {
            if (this.graph != null)
            {
                this.graph.ProcessLoadFactoryDefaultPreferences();
                this.graph.ApplyPreferences();
            }
        }

        public UICommandMethod EditListProperties
        {
            get
            {
                return this.editListProperties;
            }
        }

        /// <summary>
        /// Hands the current form to the list's property editing along with the request.
        /// </summary>
        private void DoEditListProperties()
        {
            if (this.coordinator != null)
            {
                 this.coordinator.Vector.List.ProcessProperyEdit(this.form); 
            }
        }

        /// <summary>
        /// Uses the cached list field, so it does nothing when no coordinator is set.
        /// </summary>
        internal void SaveListProperties()
        {
            if (this.list != null)
            {
                 this.list.ProcessSavePreferences(); 
            }
        }

        // EditAutoAnalysisCommand

        public UICommandMethod EditAnalysisSetup
        {
            get
            {
                return this.editAutoAnalysis;
            }
        }

        /// <summary>
        /// Subscribes the graph's CloseAutoAnalysisSetupForm to this form's FormClosing before
        /// starting the setup, so that handler runs when the display form closes.
        /// </summary>
        private void DoEditAutoAnalysis()
        {
            if( this.graph != null ) {
                this.form.FormClosing += this.graph.CloseAutoAnalysisSetupForm;
                this.graph.ProcessAutoAnalysis();
            }
        }

        /// <summary>
        /// Reached only from F2, F3 and F4 in UI_KeyPressed; no command delegate is exposed for the
        /// pane toggles.
        /// </summary>
        private void ToggleGraphPaneVisibility()
        {
            if (this.form != null)
            {
                this.form.ToggleGraphPaneVisibility();
            }
        }

        private void ToggleListPaneVisibility()
        {
            if (this.form != null)
            {
                this.form.ToggleListPaneVisibility();
            }
        }

        private void ToggleScalarPaneVisibility()
        {
            if (this.form != null)
            {
                this.form.ToggleScalarPaneVisibility();
            }
        }

        // PreviewCommands

        public UICommandMethod OpenPreview
        {
            get
            {
                return this.openPreview;
            }
        }

        /// <summary>
        /// Goes straight to the display commander, which is never null because of the null-object
        /// fallback.
        /// </summary>
        private void DoOpenPreview()
        {
            this.displayCommander.OpenPreviewMode();
        }

        public UICommandMethod PreviewSetup
        {
            get
            {
                return this.previewSetup;
            }
        }

        /// <summary>
        /// Preview setup and display setup are coordinator-level operations, so they test
        /// coordinator rather than graph.
        /// </summary>
        private void DoPreviewSetup()
        {
            if (this.coordinator != null)
            {
                this.coordinator.ProcessPreviewSetup();
            }
        }

        // GraphScalingCommand

        internal UICommandMethod AutoScale
        {
            get
            {
                return this.autoScale;
            }
        }

        /// <summary>
        /// Reached both from the AutoScale command and from the S key.
        /// </summary>
        private void DoAutoScale()
        {
            if (this.graph != null)
            {
                this.graph.ProcessAutoScaling();
            }
        }

        internal UICommandMethod AutoScaleAllYAxes
        {
            get
            {
                return this.autoScaleAllYAxes;
            }
        }

        private void DoAutoScaleAllYAxes()
        {
            if ( this.graph != null ) {
                this.graph.ProcessAutoScalingAllYAxes();
            }
        }

        internal UICommandMethod AutoScaleActiveYAxis
        {
            get
            {
                return this.autoScaleActiveYAxis;
            }
        }

        private void DoAutoScaleActiveYAxis()
        {
            if (this.graph != null)
            {
                this.graph.ProcessAutoScalingActiveYAxis();
            }
        }

        internal UICommandMethod ZoomIn
        {
            get
            {
                return this.zoomIn;
            }
        }

        private void DoZoomIn()
        {
            if (this.graph != null)
            {
                this.graph.ProcessZoomIn();
            }
        }

        internal UICommandMethod ZoomOut
        {
            get
            {
                return this.zoomOut;
            }
        }

        private void DoZoomOut()
        {
            if (this.graph != null)
            {
                this.graph.ProcessZoomOut();
            }
        }

        internal UICommandMethod ZoomToRect
        {
            get
            {
                return this.zoomToRect;
            }
        }

        private void DoZoomToRect()
        {
            if (this.graph != null)
            {
                this.graph.ProcessZoomToRect();
            }
        }

        internal UICommandMethod UndoScaling
        {
            get
            {
                return this.undoScaling;
            }
        }

        private void DoUndoScaling()
        {
            if (this.graph != null)
            {
                this.graph.ProcessUndoScaling();
            }
        }

        internal UICommandMethod RedoScaling
        {
            get
            {
                return this.redoScaling;
            }
        }

        private void DoRedoScaling()
        {
            if (this.graph != null)
            {
                this.graph.ProcessRedoScaling();
            }
        }

        internal UIToggleCommandMethod SetZoomTargetAxis
        {
            get
            {
                return this.setZoomTargetAxis;
            }
        }

        /// <summary>
        /// With no graph it reports false without calling anything; otherwise the graph's own
        /// answer is the result.
        /// </summary>
        private bool DoSetZoomTargetAxis(bool enabled)
        {
            return this.graph != null && this.graph.SetZoomTargetAxis(enabled);
        }

        // DisplaySetupCommand

        public UICommandMethod DisplaySetup
        {
            get
            {
                return this.displaySetup;
            }
        }

        private void DoDisplaySetup()
        {
            if (this.coordinator != null)
            {
                this.coordinator.ProcessDisplaySetup();
            }
        }

        // CancelScaleCommand

        internal UICommandMethod CancelScale
        {
            get
            {
                return this.cancelScale;
            }
        }

        /// <summary>
        /// Reached by Ctrl+Z and by the CancelScale command; DoCancelScaleAll below calls
        /// RestoreAllDisplaysScale instead.
        /// </summary>
        private void DoCancelScale()
        {
            if (this.graph != null)
            {
                this.graph.RestoreScale();
            }
        }

        public UICommandMethod CancelScaleAll
        {
            get
            {
                return this.cancelScaleAll;
            }
        }

        private void DoCancelScaleAll()
        {
            if (this.graph != null)
            {
                this.graph.RestoreAllDisplaysScale();
            }
        }

        // ActiveYAxisSwitchCommands

        internal UINumberedCommandMethod SwitchActiveYAxis
        {
            get
            {
                return this.switchActiveYAxis;
            }
        }

        /// <summary>
        /// Y key handler: requests ActiveYAxisIndex + 1, so with index 2 active it asks for 3. No
        /// bound is applied here; the value goes straight to the setter.
        /// </summary>
        private void ForwardActiveYAxis()
        {
            if (this.graph != null)
            {
                this.DoSwitchActiveYAxis(this.graph.ActiveYAxisIndex + 1);
            }
        }

        /// <summary>
        /// Also the target of the SwitchActiveYAxis numbered command, so callers pass the axis
        /// index directly.
        /// </summary>
        private void DoSwitchActiveYAxis(int argYAxisIndex)
        {
            if (this.graph != null)
            {
                this.graph.ActiveYAxisIndex = argYAxisIndex;
            }
        }

        // RunTimeAutoScaleCommand

        public UIToggleCommandMethod XRuntimeAutoScaleToggle
        {
            get
            {
                return this.xRuntimeAutoScaleToggle;
            }
        }

        /// <summary>
        /// Returns false only when no coordinator is set; otherwise the flag is stored and the full
        /// X and Y state is sent, because SetRuntimeAutoScaleEnablement takes both every time.
        /// </summary>
        private bool ToggleXAxisRuntimeAutoScale(bool enabled)
        {
            if (this.coordinator == null)
            {
                return false;
            }
            
            // The assignment inside the argument list updates the field first and passes the new
            // value, so the stored and sent X values are always the same.
            this.coordinator.SetRuntimeAutoScaleEnablement(
                this.xRuntimeAutoScale = enabled,
                this.yRuntimeAutoScales
            );
            return true;
        }

        public UIToggleCommandMethod[] YRuntimeAutoScaleToggle
        {
            get
            {
                return this.yRuntimeAutoScaleToggle;
            }
        }

        /// <summary>
        /// The Y1 to Y8 wrappers exist because each toggle delegate receives only the bool; each
        /// wrapper fixes its own axis index.
        /// </summary>
        private bool ToggleY1AxisRuntimeAutoScale(bool enabled)
        {
            return this.ToggleYAxesRuntimeAutoScale(0, enabled);
        }

        private bool ToggleY2AxisRuntimeAutoScale(bool enabled)
        {
            return this.ToggleYAxesRuntimeAutoScale(1, enabled);
        }

        private bool ToggleY3AxisRuntimeAutoScale(bool enabled)
        {
            return this.ToggleYAxesRuntimeAutoScale(2, enabled);
        }

        private bool ToggleY4AxisRuntimeAutoScale(bool enabled)
        {
            return this.ToggleYAxesRuntimeAutoScale(3, enabled);
        }

        private bool ToggleY5AxisRuntimeAutoScale(bool enabled)
        {
            return this.ToggleYAxesRuntimeAutoScale(4, enabled);
        }

        private bool ToggleY6AxisRuntimeAutoScale(bool enabled)
        {
            return this.ToggleYAxesRuntimeAutoScale(5, enabled);
        }

        private bool ToggleY7AxisRuntimeAutoScale(bool enabled)
        {
            return this.ToggleYAxesRuntimeAutoScale(6, enabled);
        }

        private bool ToggleY8AxisRuntimeAutoScale(bool enabled)
        {
            return this.ToggleYAxesRuntimeAutoScale(7, enabled);
        }

        /// <summary>
        /// Requires a coordinator; an index past the end of yRuntimeAutoScales reports success
        /// without changing anything. That case arises after SetRunTimeAutoScaleState installs an
        /// array shorter than eight: with four elements, the Y5 wrapper passes index 4 and gets
        /// true with no effect.
        /// </summary>
        private bool ToggleYAxesRuntimeAutoScale(int index, bool enabled)
        {
            if (this.coordinator == null)
            {
                return false;
            }
            if (index >= this.yRuntimeAutoScales.Length)
            {
                return true;
            }

            this.yRuntimeAutoScales[index] = enabled;

            // Sends the whole state rather than just the changed axis: enabling Y2 with X on sends
            // true together with [false, true, false, false, false, false, false, false].
            this.coordinator.SetRuntimeAutoScaleEnablement(
                this.xRuntimeAutoScale,
                this.yRuntimeAutoScales
            );
            return true;
        }

        /// <summary>
        /// Stores the array reference as given, without copying, so later Y toggles write into the
        /// caller's array. The coordinator is not told; only the dispatcher's own flags change.
        /// </summary>
        public void SetRunTimeAutoScaleState(bool x, bool[] y)
        {
            this.xRuntimeAutoScale = x;
            this.yRuntimeAutoScales = y;
        }

        /// <summary>
        /// R calls ForwardRightYAxis and Shift+R calls ReverseRightYAxis; neither has a command
        /// delegate.
        /// </summary>
        private void ForwardRightYAxis()
        {
            if (this.graph != null)
            {
                this.graph.ForwardRightYAxis();
            }
        }

        private void ReverseRightYAxis()
        {
            if (this.graph != null)
            {
                this.graph.ReverseRightYAxis();
            }
        }

        // DataDisplayViewCommands

        public UIToggleCommandMethod ViewLegend
        {
            get
            {
                return this.viewLegend;
            }
        }

        /// <summary>
        /// Keyboard form: flips the current legend visibility through the bool overload; false when
        /// there is no graph.
        /// </summary>
        private bool ToggleGraphLegend()
        {
            return this.graph != null && this.ToggleGraphLegend(!this.graph.Legend.Visible);
        }

        /// <summary>
        /// Acts only when the graph is enabled and has at least one Y axis. The result is whether
        /// Visible reads back as requested, so a setter that keeps the old value yields false.
        /// </summary>
        private bool ToggleGraphLegend(bool value)
        {
            if (this.graph != null && this.graph.Enabled && 0 < this.graph.YAxesCount)
            {
                this.graph.Legend.Visible = value;
                return value == this.graph.Legend.Visible;
            }

            return false;
        }

        public UIToggleCommandMethod ViewLineInfo
        {
            get
            {
                return this.viewLineInfo;
            }
        }

        private bool ToggleLineInfo()
        {
            return this.graph != null && this.ToggleLineInfo(!this.graph.LineInfoVisible);
        }

        /// <summary>
        /// Same guard and read-back rule as ToggleGraphLegend(bool), applied to LineInfoVisible.
        /// </summary>
        private bool ToggleLineInfo(bool value)
        {
            if (this.graph != null && this.graph.Enabled && 0 < this.graph.YAxesCount)
            {
                this.graph.LineInfoVisible = value;
                return value == this.graph.LineInfoVisible;
            }

            return false;
        }

        public Action<Var2LabelStatus> ViewVAR2Labels
        {
            get
            {
                return this.viewVAR2Labels;
            }
        }

        /// <summary>
        /// Same enabled-and-has-Y-axis guard as the legend toggle, but no result is reported; the
        /// state goes to the graph's SetVar2LabelStatusInPreference.
        /// </summary>
        private void SwitchVAR2Labels(Var2LabelStatus state)
        {
            if (this.graph != null && this.graph.Enabled && 0 < this.graph.YAxesCount)
            {
                this.graph.SetVar2LabelStatusInPreference(state);
            }
        }

        // MarkerCommands

        internal UIToggleCommandMethod MarkerToggle
        {
            get
            {
                return this.markerToggle;
            }
        }

        private bool ToggleMarker()
        {
            return this.graph != null && this.ToggleMarker(!this.graph.Marker.Enabled);
        }

        /// <summary>
        /// Renders the marker and refreshes the canvas before reading Enabled back, so the result
        /// reflects the marker after the redraw.
        /// </summary>
        private bool ToggleMarker(bool value)
        {
            if (this.graph != null)
            {
                this.graph.Marker.Enabled = value;
                this.graph.Marker.Render();
                this.graph.UpdateCanvas();
                bool actual = this.graph.Marker.Enabled;
                return value == actual;
            }

            return false;
        }

        internal UIToggleCommandMethod MarkerInterpolation
        {
            get
            {
                return this.markerInterpolation;
            }
        }

        private bool ToggleMarkerInterpolation()
        {
            return this.graph != null && this.ToggleMarkerInterpolation(!this.graph.Marker.Interpolation);
        }

        /// <summary>
        /// No render here; besides the graph's own use, the flag sets the step size used by the
        /// marker movement, knob and wheel handlers in this class.
        /// </summary>
        private bool ToggleMarkerInterpolation(bool value)
        {
            if (this.graph != null)
            {
                this.graph.Marker.Interpolation = value;
                bool actual = this.graph.Marker.Interpolation;
                return value == actual;
            }

            return false;
        }

        /// <summary>
        /// The step is 1.0 normally and 0.1 with interpolation on; the fast variants multiply by
        /// 10, giving 10 or 1.0. Shift+F with interpolation on moves by 0.1 × 10 = 1.0.
        /// </summary>
        private void MoveForwardMarker()
        {
            if (this.graph != null)
            {
                this.graph.MoveMarker(this.graph.Marker.Interpolation ? 0.1f : 1.0f);
            }
        }

        private void MoveFastForwardMarker()
        {
            if (this.graph != null)
            {
                this.graph.MoveMarker((this.graph.Marker.Interpolation ? 0.1f : 1.0f) * 10.0f);
            }
        }

        /// <summary>
        /// Mirror of the forward moves with negated steps: -1.0 or -0.1, and -10 or -1.0 when fast.
        /// </summary>
        private void MoveBackwardMarker()
        {
            if (this.graph != null)
            {
                this.graph.MoveMarker(this.graph.Marker.Interpolation ? -0.1f : -1.0f);
            }
        }

        private void MoveFastBackwardMarker()
        {
            if (this.graph != null)
            {
                this.graph.MoveMarker((this.graph.Marker.Interpolation ? -0.1f : -1.0f) * 10.0f);
            }
        }

        internal UICommandMethod MarkerSkip
        {
            get
            {
                return this.markerSkip;
            }
        }

        /// <summary>
        /// Skips by +1 here and by -1 in SkipBackMarker; this is also the action of a knob click or
        /// middle click outside gradient mode.
        /// </summary>
        private void SkipMarker()
        {
            if (this.graph != null)
            {
                this.graph.SkipMarker(1);
            }
        }

        private void SkipBackMarker()
        {
            if (this.graph != null)
            {
                this.graph.SkipMarker(-1);
            }
        }

        internal UICommandMethod MarkerToMin
        {
            get
            {
                return this.markerToMin;
            }
        }

        private void MoveMarkerToMinimum()
        {
            if (this.graph != null)
            {
                this.graph.MoveMarkerToMinimum();
            }
        }

        internal UICommandMethod MarkerToMax
        {
            get
            {
                return this.markerToMax;
            }
        }

        private void MoveMarkerToMaximum()
        {
            if (this.graph != null)
            {
                this.graph.MoveMarkerToMaximum();
            }
        }

        internal UICommandMethod MarkerGoTo
        {
            get
            {
                return this.markerGoTo;
            }
        }

        /// <summary>
        /// Marker go-to and cursor go-to both call the same ProcessGraphSearch; the two command
        /// properties are separate delegates to one call.
        /// </summary>
        private void DirectMarker()
        {
            if (this.graph != null)
            {
                this.graph.ProcessGraphSearch();
            }
        }

        // CursorCommands

        internal UIToggleCommandMethod CursorToggle
        {
            get
            {
                return this.cursorToggle;
            }
        }

        private bool ToggleCursor()
        {
            return this.graph != null && this.ToggleCursor(!this.graph.PureCursor.Enabled);
        }

        /// <summary>
        /// Keeps a reference to PureCursor taken before graph.ToggleCursor and reads Enabled from
        /// that object afterwards to decide the result.
        /// </summary>
        private bool ToggleCursor(bool enabled)
        {
            if (this.graph != null)
            {
                GraphCursor cursor = this.graph.PureCursor;
                this.graph.ToggleCursor(enabled);
                return enabled == cursor.Enabled;
            }

            return false;
        }

        /// <summary>
        /// Cursor moves act on WorkingCursor, while the toggle above reads PureCursor; in
        /// UI_KeyPressed, Shift selects CursorMoveType.Fast.
        /// </summary>
        private void MoveUpwardCursor()
        {
            if (this.graph != null)
            {
                this.graph.WorkingCursor.Move(CursorMove.Up);
            }
        }

        private void MoveFastUpwardCursor()
        {
            if (this.graph != null)
            {
                this.graph.WorkingCursor.Move(CursorMove.Up, CursorMoveType.Fast);
            }
        }

        private void MoveDownwardCursor()
        {
            if (this.graph != null)
            {
                this.graph.WorkingCursor.Move(CursorMove.Down);
            }
        }

        private void MoveFastDownwardCursor()
        {
            if (this.graph != null)
            {
                this.graph.WorkingCursor.Move(CursorMove.Down, CursorMoveType.Fast);
            }
        }

        private void MoveLeftwardCursor()
        {
            if (this.graph != null)
            {
                this.graph.WorkingCursor.Move(CursorMove.Left);
            }
        }

        private void MoveFastLeftwardCursor()
        {
            if (this.graph != null)
            {
                this.graph.WorkingCursor.Move(CursorMove.Left, CursorMoveType.Fast);
            }
        }

        private void MoveRightwardCursor()
        {
            if (this.graph != null)
            {
                this.graph.WorkingCursor.Move(CursorMove.Right);
            }
        }

        private void MoveFastRightwardCursor()
        {
            if (this.graph != null)
            {
                this.graph.WorkingCursor.Move(CursorMove.Right, CursorMoveType.Fast);
            }
        }

        internal UICommandMethod CursorToMarker
        {
            get
            {
                return this.cursorToMarker;
            }
        }

        private void DoCursorToMarker()
        {
            if (this.graph != null)
            {
                this.graph.WorkingCursor.ToMarker();
            }
        }

        internal UICommandMethod CursorGoTo
        {
            get
            {
                return this.cursorGoTo;
            }
        }

        private void DirectCursor()
        {
            if (this.graph != null)
            {
                this.graph.ProcessGraphSearch();
            }
        }

        // GraphLineCommands

        internal UIToggleCommandMethod Line1Toggle
        {
            get
            {
                return this.line1Toggle;
            }
        }

        private bool ToggleLine1()
        {
            return this.graph != null && this.ToggleLine1(!this.graph.Line1.Enabled);
        }

        /// <summary>
        /// Renders the line and calls AutoMove before refreshing the canvas; ToggleLine2 below
        /// renders and refreshes without AutoMove.
        /// </summary>
        private bool ToggleLine1(bool enabled)
        {
            if (this.graph != null)
            {
                GraphLine line = this.graph.Line1;
                line.Enabled = enabled;
                line.Render();
                this.graph.AutoMove();
                this.graph.UpdateCanvas();
                return enabled == line.Enabled;
            }

            return false;
        }

        internal UIToggleCommandMethod Line2Toggle
        {
            get
            {
                return this.line2Toggle;
            }
        }

        private bool ToggleLine2()
        {
            return this.graph != null && this.ToggleLine2(!this.graph.Line2.Enabled);
        }

        private bool ToggleLine2(bool enabled)
        {
            if (this.graph != null)
            {
                GraphLine line = this.graph.Line2;
                line.Enabled = enabled;
                line.Render();
                this.graph.UpdateCanvas();
                return enabled == line.Enabled;
            }
            return false;
        }

        internal UIToggleCommandMethod Line1Fix
        {
            get
            {
                return this.line1Fix;
            }
        }

        private bool FixLine1(bool fix)
        {
            if (this.graph != null)
            {
                GraphLine line = this.graph.Line1;
                line.Fix = fix;
                line.Render();
                return fix == line.Fix;
            }

            return false;
        }

        internal UIToggleCommandMethod Line2Fix
        {
            get
            {
                return this.line2Fix;
            }
        }

        private bool FixLine2(bool fix)
        {
            if (this.graph != null)
            {
                GraphLine line = this.graph.Line2;
                line.Fix = fix;
                line.Render();
                return fix == line.Fix;
            }

            return false;
        }

        internal UINumberedCommandMethod LineSwitchActive
        {
            get
            {
                return this.lineSwitchActive;
            }
        }

        /// <summary>
        /// V key: swaps the working line only when both lines are enabled. If WorkingLine equals
        /// neither line, nothing happens.
        /// </summary>
        private void SwitchActiveLine()
        {
            if (this.graph != null && this.graph.Line1.Enabled && this.graph.Line2.Enabled)
            {
                if (this.graph.WorkingLine.Equals(this.graph.Line1))
                {
                    this.graph.Line2.Activate();
                    this.graph.Line2.Render();
                }
                else if (this.graph.WorkingLine.Equals(this.graph.Line2))
                {
                    this.graph.Line1.Activate();
                    this.graph.Line1.Render();
                }
            }
        }
        private void SwitchActiveLine(int lineIndex)
        {
            if (this.graph != null)
            {
                if (0 == lineIndex)
                {
                    this.graph.Line1.Enabled = true;
                }
                else if (1 == lineIndex)
                {
                    this.graph.Line2.Enabled = true;
                }

                if (this.graph.Line1.Enabled && this.graph.Line2.Enabled)
                {
                    if (0 == lineIndex)
                    {
                        this.graph.Line1.Activate();
                        this.graph.Line1.Render();
                    }
                    if (1 == lineIndex)
                    {
                        this.graph.Line2.Activate();
                        this.graph.Line2.Render();
                    }
                }
            }
        }

        internal UINumberedCommandMethod LineSwitchType
        {
            get
            {
                return this.lineSwitchType;
            }
        }

        /// <summary>
        /// L key form: the graph chooses the next type itself.
        /// </summary>
        private void SwitchLineType()
        {
            if (this.graph != null)
            {
                this.graph.SwitchLineType();
            }
        }

        /// <summary>
        /// Numbered form: converts the number to LineType with a plain enum cast, then calls
        /// ValidateWorkingLine before SwitchLineType with that type.
        /// </summary>
        private void SwitchLineType(int typeNum)
        {
            if (this.graph != null)
            {
                LineType type;
                try
                {
                    type = (LineType)typeNum;
                }
                catch
                {
                    return;
                }

                this.graph.ValidateWorkingLine();
                this.graph.SwitchLineType(type);
            }
        }

        internal UIToggleCommandMethod LineFix
        {
            get
            {
                return this.lineFix;
            }
        }

        private bool FixLine(bool fix)
        {
            if (this.graph != null)
            {
                if (this.graph.Line1.Active)
                {
                    this.graph.Line1.Fix = fix;
                    this.graph.Line1.Render();
                    return this.graph.Line1.Fix == fix;
                }
                else if (this.graph.Line2.Active)
                {
                    this.graph.Line2.Fix = fix;
                    this.graph.Line2.Render();
                    return this.graph.Line2.Fix == fix;
                }
            }

            return false;
        }

        internal UIToggleCommandMethod LineAdjustGradient
        {
            get
            {
                return this.lineAdjustGradient;
            }
        }

        /// <summary>
        /// G key: toggles only when the working line's type is LineType.Func; otherwise it returns
        /// false without touching the mode.
        /// </summary>
        private bool ToggleAdjustLineGradientMode()
        {
            return this.graph != null && this.graph.WorkingLine.Type.Equals(LineType.Func) && this.ToggleAdjustLineGradientMode(!this.adjGradMode);
        }

        /// <summary>
        /// Stores the mode and raises AdjustGradientModeChanged; the read-back compares with the
        /// field just written, so with a graph present the result is true.
        /// </summary>
        private bool ToggleAdjustLineGradientMode(bool value)
        {
            if (this.graph != null)
            {
                this.adjGradMode = value;
                this.OnAdjustGradientModeChanged();
                return value == this.adjGradMode;
            }
            return false;
        }

        public UICommandMethod LineSetGradient
        {
            get
            {
                return this.lineSetGradient;
            }
        }

        /// <summary>
        /// Calls ProcessEditGradientValue; this path does not depend on adjGradMode or the knob.
        /// </summary>
        private void SetLineGradient()
        {
            if (this.graph != null)
            {
                this.graph.ProcessEditGradientValue();
            }
        }

        // AnnotationCommands

        public bool CanAnnotationAdd()
        {
            // Checks only that the graph exists and is enabled, unlike CanPointerAdd, which asks
            // the pointer collection.
            return this.graph != null && this.graph.Enabled;
        }

        internal UICommandMethod AnnotationAdd
        {
            get
            {
                return this.annotationAdd;
            }
        }

        private void AddAnnotation()
        {
            if (this.graph != null)
            {
                this.graph.Annotations.Add();
            }
        }

        public UICommandMethod AnnotationTextEdit
        {
            get
            {
                return this.annotationEditText;
            }
        }

        private void EditAnnotationText()
        {
            if (this.graph != null)
            {
                this.graph.Annotations.EditText();
            }
        }

        public UIToggleCommandMethod AnnotationFrameVisibleToggle
        {
            get
            {
                return this.annotationFrameVisibleToggle;
            }
        }

        /// <summary>
        /// Reports true whenever a graph exists, without reading the frame state back as the line
        /// and marker toggles do.
        /// </summary>
        private bool ToggleAnnotationFrameVisibility(bool value)
        {
            if (this.graph == null)
            {
                return false;
            }

            this.graph.Annotations.SetFrameVisible(value);
            return true;
        }

        public UICommandMethod AnnotationDelete
        {
            get
            {
                return this.annotationDelete;
            }
        }

        private void DeleteAnnotation()
        {
            if (this.graph != null)
            {
                this.graph.Annotations.Remove();
            }
        }

        internal bool AnnotationVisible
        {
            get
            {
                return (this.graph != null && this.graph.Annotations.Visible);
            }
        }

        internal UICommandMethod AnnotationVisibleToggle
        {
            get
            {
                return this.annotationVisibleToggle;
            }
        }

        /// <summary>
        /// Keeps the old value and redraws only if the setter actually changed Visible, so a flip
        /// that leaves Visible unchanged costs no redraw.
        /// </summary>
        private void ToggleAnnotationsVisibility()
        {
            if (this.graph != null)
            {
                bool value = this.graph.Annotations.Visible;
                this.graph.Annotations.Visible = !this.graph.Annotations.Visible;
                if (value != this.graph.Annotations.Visible)
                {
                    this.graph.Redraw();
                }
            }
        }

        internal UICommandMethod AllAnnotationsDelete
        {
            get
            {
                return this.allAnnotationsDelete;
            }
        }

        /// <summary>
        /// Redraws unconditionally after RemoveAll, including when there was nothing to remove.
        /// </summary>
        private void DeleteAllAnnotations()
        {
            if (this.graph != null)
            {
                this.graph.Annotations.RemoveAll();
                this.graph.Redraw();
            }
        }

        /// <summary>
        /// Defers to the pointer collection's CanAdd, unlike CanAnnotationAdd, which checks the
        /// graph's Enabled flag.
        /// </summary>
        public bool CanPointerAdd()
        {
            return this.graph != null && this.graph.Pointers.CanAdd();
        }

        internal UICommandMethod PointerAdd
        {
            get
            {
                return this.pointerAdd;
            }
        }

        private void AddPointer()
        {
            if (this.graph != null)
            {
                this.graph.Pointers.Add();
            }
        }

        public UIToggleCommandMethod PointerDescriptionVisibleToggle
        {
            get
            {
                return this.pointerDescriptionVisibleToggle;
            }
        }

        /// <summary>
        /// Same rule as the annotation frame toggle: true whenever a graph exists, with no
        /// read-back.
        /// </summary>
        private bool TogglePointerDescriptionVisibility(bool value)
        {
            if (this.graph == null)
            {
                return false;
            }

            this.graph.Pointers.SetDescriptionVisible(value);
            return true;
        }

        public UICommandMethod PointerDelete
        {
            get
            {
                return this.pointerDelete;
            }
        }

        private void DeletePointer()
        {
            if (this.graph != null)
            {
                this.graph.Pointers.Remove();
            }
        }

        internal bool PointerVisible
        {
            get
            {
                return (this.graph != null && this.graph.Pointers.Visible);
            }
        }

        internal UICommandMethod PointerVisibleToggle
        {
            get
            {
                return this.pointerVisibleToggle;
            }
        }

        /// <summary>
        /// Same change-then-redraw check as ToggleAnnotationsVisibility.
        /// </summary>
        private void TogglePointerVisibility()
        {
            if (this.graph != null)
            {
                bool value = this.graph.Pointers.Visible;
                this.graph.Pointers.Visible = !this.graph.Pointers.Visible;
                if (value != this.graph.Pointers.Visible)
                {
                    this.graph.Redraw();
                }
            }
        }

        internal UICommandMethod PointerDescriptionShow
        {
            get
            {
                return this.pointerDescriptionShow;
            }
        }

        /// <summary>
        /// Show and hide act on all pointer descriptions and redraw; the description toggle above
        /// passes a bool to SetDescriptionVisible instead.
        /// </summary>
        private void ShowPointerDescription()
        {
            if (this.graph != null)
            {
                this.graph.Pointers.ShowAllDescription();
                this.graph.Redraw();
            }
        }

        internal UICommandMethod PointerDescriptionHide
        {
            get
            {
                return this.pointerDescriptionHide;
            }
        }

        private void HidePointerDescription()
        {
            if (this.graph != null)
            {
                this.graph.Pointers.HideAllDescription();
                this.graph.Redraw();
            }
        }

        internal UICommandMethod AllPointersDelete
        {
            get
            {
                return this.allPointersDelete;
            }
        }

        private void DeleteAllPointers()
        {
            if (this.graph != null)
            {
                this.graph.Pointers.RemoveAll();
                this.graph.Redraw();
            }
        }

        internal UICommandMethod WindowTiling
        {
            get
            {
                return this.windowTiling;
            }
        }

        /// <summary>
        /// Layout commands need no coordinator; windowLayouter is the null object until
        /// SetWindowLayouter supplies one.
        /// </summary>
        private void DoWindowTiling()
        {
            this.windowLayouter.LayoutTiling();
        }

        internal UICommandMethod WindowStacking
        {
            get
            {
                return this.windowStacking;
            }
        }

        private void DoWindowStacking()
        {
            this.windowLayouter.LayoutStacking();
        }

        internal UICommandMethod WindowOverlaying
        {
            get
            {
                return this.windowOverlaying;
            }
        }

        private void DoWindowOverlaying()
        {
            this.windowLayouter.LayoutOverlaying();
        }

        internal UICommandMethod HelpOpen
        {
            get
            {
                return this.helpOpen;
            }
        }

        /// <summary>
        /// Catches SystemException, the common base of runtime exceptions, and reports it through
        /// the messenger instead of letting it reach the caller.
        /// </summary>
        private void DoHelpOpen()
        {
            try
            {
                HelpViewer.ShowMainHelp();
            }
            catch (SystemException e)
            {
                this.messenger.Notify(e);
            }
        }

        /// <summary>
        /// Shared handler for the form's and the graph canvas's KeyDown. Alt alone returns early,
        /// but Alt with Shift or Control still reaches the switch. Letter and function keys map to
        /// pane, marker, cursor, line, scaling and view actions; Shift usually picks the fast or
        /// reverse variant. It calls the private methods directly, so the parameterless toggles are
        /// used and their results are discarded.
        /// </summary>
        private void UI_KeyPressed(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.Alt && !e.Shift && !e.Control)
            {
                return;
            }

            switch (e.KeyCode)
            {
            case System.Windows.Forms.Keys.F2:
                this.ToggleGraphPaneVisibility();
                break;
            case System.Windows.Forms.Keys.F3:
                this.ToggleListPaneVisibility();
                break;
            case System.Windows.Forms.Keys.F4:
                this.ToggleScalarPaneVisibility();
                break;

            case System.Windows.Forms.Keys.M:
                this.ToggleMarker();
                break;
            case System.Windows.Forms.Keys.I:
                this.ToggleMarkerInterpolation();
                break;
            // F and B move the marker forward and back; Shift multiplies the step by ten.
            case System.Windows.Forms.Keys.F:
                if (e.Shift)
                {
                    this.MoveFastForwardMarker();
                }
                else
                {
                    this.MoveForwardMarker();
                }
                break;
            case System.Windows.Forms.Keys.B:
                if (e.Shift)
                {
                    this.MoveFastBackwardMarker();
                }
                else
                {
                    this.MoveBackwardMarker();
                }
                break;
            // P skips the marker forward by one, Shift+P skips back by one.
            case System.Windows.Forms.Keys.P:
                if (e.Shift)
                {
                    this.SkipBackMarker();
                }
                else
                {
                    this.SkipMarker();
                }
                break;
            case System.Windows.Forms.Keys.J:
                this.DirectMarker();
                break;
            case System.Windows.Forms.Keys.X:
                this.MoveMarkerToMaximum();
                break;
            case System.Windows.Forms.Keys.N:
                this.MoveMarkerToMinimum();
                break;

            case System.Windows.Forms.Keys.C:
                this.ToggleCursor();
                break;
            case System.Windows.Forms.Keys.T:
                this.DoCursorToMarker();
                break;
            case System.Windows.Forms.Keys.Control:
                break;
            // Arrow keys move WorkingCursor; Shift selects the fast move type.
            case System.Windows.Forms.Keys.Up:
                if (e.Shift)
                {
                    this.MoveFastUpwardCursor();
                }
                else
                {
                    this.MoveUpwardCursor();
                }
                break;
            case System.Windows.Forms.Keys.Down:
                if (e.Shift)
                {
                    this.MoveFastDownwardCursor();
                }
                else
                {
                    this.MoveDownwardCursor();
                }
                break;
            case System.Windows.Forms.Keys.Left:
                if (e.Shift)
                {
                    this.MoveFastLeftwardCursor();
                }
                else
                {
                    this.MoveLeftwardCursor();
                }
                break;
            case System.Windows.Forms.Keys.Right:
                if (e.Shift)
                {
                    this.MoveFastRightwardCursor();
                }
                else
                {
                    this.MoveRightwardCursor();
                }
                break;

            case System.Windows.Forms.Keys.D1:
                this.ToggleLine1();
                break;
            case System.Windows.Forms.Keys.D2:
                this.ToggleLine2();
                break;
            case System.Windows.Forms.Keys.V:
                this.SwitchActiveLine();
                break;
            case System.Windows.Forms.Keys.L:
                this.SwitchLineType();
                break;
            case System.Windows.Forms.Keys.G:
                this.ToggleAdjustLineGradientMode();
                break;

            case System.Windows.Forms.Keys.S:
                this.DoAutoScale();
                break;
            // Control is tested before Shift, so Ctrl+Shift+Z cancels the scale rather than
            // zooming out.
            case System.Windows.Forms.Keys.Z:
                if (e.Control)
                {
                    this.DoCancelScale();
                }
                else if (e.Shift)
                {
                    this.DoZoomOut();
                }
                else
                {
                    this.DoZoomIn();
                }
                break;
            case System.Windows.Forms.Keys.Y:
                this.ForwardActiveYAxis();
                break;
            case System.Windows.Forms.Keys.R:
                if (e.Shift)
                {
                    this.ReverseRightYAxis();
                }
                else
                {
                    this.ForwardRightYAxis();
                }
                break;

            case System.Windows.Forms.Keys.W:
                this.ToggleGraphLegend();
                break;
            case System.Windows.Forms.Keys.K:
                this.ToggleLineInfo();
                break;
            }
        }

        /// <summary>
        /// Knob events may arrive off the UI thread; when InvokeRequired is true, Invoke runs
        /// ClickKnob synchronously on the form's thread, which Windows Forms requires before
        /// controls are touched.
        /// </summary>
        private void Knob_Clicked(object sender, System.EventArgs e)
        {
            if (this.form.InvokeRequired)
            {
                this.form.Invoke(new System.Windows.Forms.MethodInvoker(this.ClickKnob));
            }
            else
            {
                this.ClickKnob();
            }
        }

        /// <summary>
        /// The RotaryKnobStepMethod delegate lets Invoke forward the step arguments to StepLeftKnob
        /// on the form's thread.
        /// </summary>
        private void Knob_SteppedLeft(object sender, RotaryKnob.StepEventArgs e)
        {
            if (this.form.InvokeRequired)
            {
                this.form.Invoke(new RotaryKnobStepMethod(this.StepLeftKnob), e);
            }
            else
            {
                this.StepLeftKnob(e);
            }
        }

        private void Knob_SteppedRight(object sender, RotaryKnob.StepEventArgs e)
        {
            if (this.form.InvokeRequired)
            {
                this.form.Invoke(new RotaryKnobStepMethod(this.StepRightKnob), e);
            }
            else
            {
                this.StepRightKnob(e);
            }
        }

        /// <summary>
        /// In gradient mode a click leaves the mode through the bool overload, which also raises
        /// AdjustGradientModeChanged; otherwise it skips the marker forward by one.
        /// </summary>
        private void ClickKnob()
        {
            if (this.adjGradMode)
            {
                this.ToggleAdjustLineGradientMode(false);
            }
            else
            {
                this.SkipMarker();
            }
        }

        /// <summary>
        /// In gradient mode the step is cast to int and negated for AdjustLineGradient. Otherwise
        /// the marker pace is Step times -1.0, or -0.1 with interpolation: a left step of 3 gives
        /// -3.0, or -0.3 when interpolating.
        /// </summary>
        private void StepLeftKnob(RotaryKnob.StepEventArgs e)
		{
			if (this.graph != null)
			{
                if (this.adjGradMode)
                {
                    this.graph.AdjustLineGradient((int)e.Step * -1);
                }
                else
                {
                    float pace = (float)e.Step * (this.graph.Marker.Interpolation ? -0.1f : -1.0f);
                    this.graph.HandleKnobStepping(pace);
                }
			}
		}

        /// <summary>
        /// Mirror of StepLeftKnob with positive signs: a right step of 2 gives a gradient
        /// adjustment of +2, or a marker pace of 2.0, or 0.2 when interpolating.
        /// </summary>
        private void StepRightKnob(RotaryKnob.StepEventArgs e)
		{
			if (this.graph != null)
			{
                if (this.adjGradMode)
                {
                    this.graph.AdjustLineGradient((int)e.Step);
                }
                else
                {
                    float pace = (float)e.Step * (this.graph.Marker.Interpolation ? 0.1f : 1.0f);
                    this.graph.HandleKnobStepping(pace);
				}
			}
		}

        /// <summary>
        /// Windows Forms reports wheel Delta in multiples of 120 per standard notch, so n counts
        /// notches: Delta 240 gives 2 and -120 gives -1. The result feeds the same stepping as the
        /// knob.
        /// </summary>
        private void Canvas_MouseWheel(object sender, System.Windows.Forms.MouseEventArgs e)
        {
			if (this.graph != null)
			{
                float n = (float)e.Delta / 120.0f;

                // The int cast truncates toward zero, so a fine-resolution Delta of 60 gives n =
                // 0.5 and a gradient change of 0; the marker path keeps the fraction, scaled by
                // 0.1 when interpolating, so Delta 240 gives 0.2.
                if (this.adjGradMode)
                {
                    this.graph.AdjustLineGradient((int)n);
                }
                else
                {
                    n *= this.graph.Marker.Interpolation ? 0.1f : 1.0f;
                    this.graph.HandleKnobStepping(n);
                }
			}
        }

        /// <summary>
        /// Only the middle button reacts, with the same choice as a knob click: leave gradient mode
        /// or skip the marker forward.
        /// </summary>
        private void Canvas_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (this.graph != null && e.Button.Equals(System.Windows.Forms.MouseButtons.Middle))
            {
                if (this.adjGradMode)
                {
                    this.ToggleAdjustLineGradientMode(false);
                }
                else
                {
                    this.SkipMarker();
                }
            }
        }

        /// <summary>
        /// Explicit accessors forward to a private field so OnAdjustGradientModeChanged can invoke
        /// it directly; the field starts with Fallback subscribed.
        /// </summary>
        public event EventHandler AdjustGradientModeChanged
        {
            add
            {
                this.adjustGradientModeChanged += value;
            }
            remove
            {
                this.adjustGradientModeChanged -= value;
            }
        }

        /// <summary>
        /// Runs the handlers synchronously after adjGradMode has been updated, so they see the new
        /// value through IsAdjustGradientMode.
        /// </summary>
        private void OnAdjustGradientModeChanged()
        {
            this.adjustGradientModeChanged.Invoke(this, EventArgs.Empty);
        }

        public bool IsAdjustGradientMode()
        {
            return this.adjGradMode;
        }

        #region Private fields

        /// <summary>
        /// Static null objects shared by all dispatchers; the constructor, Dispose and the Set
        /// methods put these in place of null so service calls need no checks.
        /// </summary>
        private static readonly IMessenger nullMessenger = new DefaultMessenger();
        private static readonly IWindowLayouter nullWindowLayouter = new NullWindowLayouter();
        private static readonly IDisplayCommander nullDisplayCommander = new NullDisplayCommander();

        /// <summary>
        /// Change only through SetForm, so the key and knob handlers stay attached to the form this
        /// field holds.
        /// </summary>
        private DataDisplayForm form;
        private DataDisplayPrintCoordinator printing;

        /// <summary>
        /// coordinator, graph and list change together in SetAnalysisCoordinator; graph and list
        /// are taken from coordinator.Vector.
        /// </summary>
        private AnalysisCoordinator coordinator;
        private GraphAnalysisCoordinator graph;
        private ListAnalysisCoordinator list;

        private IMessenger messenger;
        private IWindowLayouter windowLayouter;
        private IDisplayCommander displayCommander;

        /// <summary>
        /// When true, knob steps, wheel notches, knob clicks and middle clicks act on the line
        /// gradient instead of the marker.
        /// </summary>
        private bool adjGradMode;

        private bool xRuntimeAutoScale;
        /// <summary>
        /// One entry per Y axis, Y1 at index 0; eight long from the constructor unless
        /// SetRunTimeAutoScaleState installs another array.
        /// </summary>
        private bool[] yRuntimeAutoScales;

        /// <summary>
        /// Command delegates, each filled once by InitCommanderDelegates and returned by the
        /// matching property.
        /// </summary>
        private UIToggleCommandMethod displayModeToggle;

        private UICommandMethod updateTestResult, removeTestResult;
        private UICommandMethod closeDisplay, closeAllDisplay;
        private UICommandMethod saveImage, exportToExcel;
        private UICommandMethod pageSetup, printPreview, print;
        private UICommandMethod editGraphCopy, editListCopy, editScalarCopy;
        private UICommandMethod editGraphProperties, editListProperties, editAutoAnalysis;
        private UICommandMethod openPreview, previewSetup;
        private UICommandMethod autoScale, autoScaleAllYAxes, autoScaleActiveYAxis, zoomIn, zoomOut, zoomToRect, undoScaling, redoScaling, displaySetup, cancelScale, cancelScaleAll;
        private UINumberedCommandMethod switchActiveYAxis;
        private UIToggleCommandMethod xRuntimeAutoScaleToggle, setZoomTargetAxis;
        private UIToggleCommandMethod[] yRuntimeAutoScaleToggle;
        private UIToggleCommandMethod viewLegend, viewLineInfo;
        private Action<Var2LabelStatus> viewVAR2Labels;
        private UIToggleCommandMethod markerToggle, markerInterpolation;
        private UICommandMethod markerSkip, markerToMin, markerToMax, markerGoTo;
        private UIToggleCommandMethod cursorToggle;
        private UICommandMethod cursorToMarker, cursorGoTo;
        private UIToggleCommandMethod line1Toggle, line2Toggle;
        private UIToggleCommandMethod line1Fix, line2Fix;
        private UIToggleCommandMethod lineAdjustGradient, lineFix;
        private UINumberedCommandMethod lineSwitchActive, lineSwitchType;
        private UICommandMethod lineSetGradient;
        private UICommandMethod annotationAdd, annotationEditText;
        private UIToggleCommandMethod annotationFrameVisibleToggle;
        private UICommandMethod annotationDelete, annotationVisibleToggle, allAnnotationsDelete;
        private UICommandMethod pointerAdd;
        private UIToggleCommandMethod pointerDescriptionVisibleToggle;
        private UICommandMethod pointerDelete, pointerVisibleToggle;
        private UICommandMethod pointerDescriptionShow, pointerDescriptionHide, allPointersDelete;
        private UICommandMethod windowTiling, windowStacking, windowOverlaying;
        private UICommandMethod helpOpen;

        private EventHandler adjustGradientModeChanged;

        #endregion

        #region Internal static delegates

        /// <summary>
        /// Empty handler, used as the first subscriber of adjustGradientModeChanged.
        /// </summary>
        internal static void Fallback(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Signature used to marshal knob step handlers through Control.Invoke together with their
        /// event arguments.
        /// </summary>
        private delegate void RotaryKnobStepMethod(RotaryKnob.StepEventArgs e);

        #endregion
    }
}

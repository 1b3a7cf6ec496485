/*
 * Keeps every text item drawn inside a graph preview and manages them. The fixed items are a
 * marker, a cursor, ten line-info texts (gradient and intercept pairs for the left and right
 * sides, plus a bottom intercept pair), the graph title, the device ID and the setup name. There
 * is also a list of per-series labels for a second variable, which is thrown away and rebuilt on
 * demand. UpdateVar2Text first stores the plot set, axis, Y-axis index and setup info in fields,
 * then rebuilds the labels. Each new label gets one of two placement methods as its
 * ControlAssigned callback, and those methods read the stored fields, so that state must be set
 * (by UpdateVar2Text or CopyVar2Texts) before a rebuild.
 */
#region

using System;
using System.Collections.Generic;
using System.Drawing;
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;
using Agilent.BELDEREX.DataModels;
using Agilent.BELDEREX.GuiModels.Composition.InterOp;

#endregion

namespace Agilent.BELDEREX.Analysis.Operation
{
    /// <summary>
    ///     Defines whole collection of text renders in preview window and provides management function for them.
    /// </summary>
    public class TextRenderSet : IDisposable
    {
        /// <summary>default location of graph title</summary>
        public static readonly PointF DefaultGraphTitleLocation = new PointF(0F, -0.2F);

        /// <summary>default location of device ID</summary>
        public static readonly PointF DefaultDeviceIDLocation = new PointF(0F, -0.2F);

        /// <summary>default location of setup name text</summary>
        public static readonly PointF DefaultSetupNameLocation = new PointF(-0.17F, 1.2F);

        /// <summary>
        /// Default line-info positions are in draw-area ratio units. Each label and its value share
        /// an X and differ by 0.05 in Y. The left and right groups use the same Y values and differ
        /// only in X (0.05 versus 0.70). SetDefaultLocation restores all of these positions.
        /// </summary>
        private static readonly PointF DefaultLeftGradLabelLocation = new PointF(0.05F, 0.85F);

        private static readonly PointF DefaultLeftGradLocation = new PointF(0.05F, 0.8F);

        private static readonly PointF DefaultLeftIntcpLabelLocation = new PointF(0.05F, 0.95F);

        private static readonly PointF DefaultLeftIntcpLocation = new PointF(0.05F, 0.9F);

        private static readonly PointF DefaultRightGradLabelLocation = new PointF(0.70F, 0.85F);

        private static readonly PointF DefaultRightGradLocation = new PointF(0.70F, 0.8F);

        private static readonly PointF DefaultRightIntcpLabelLocation = new PointF(0.70F, 0.95F);

        private static readonly PointF DefaultRightIntcpLocation = new PointF(0.70F, 0.9F);

        /// <summary>
        /// The bottom intercept label and value share Y 0.05 and differ in X (0.30 versus 0.45), so
        /// they sit side by side rather than stacked like the left and right pairs.
        /// </summary>
        private static readonly PointF DefaultBottomIntcpLabelLocation = new PointF(0.30F, 0.05F);

        private static readonly PointF DefaultBottomIntcpLocation = new PointF(0.45F, 0.05F);

        /// <summary>empty instance</summary>
        public static readonly TextRenderSet Empty = new TextRenderSet();

        /// <summary>
        /// Ratio-unit gap between a var2 label and its plot point, and between stacked labels in
        /// line mode. The beside-plot search starts at this distance and widens it by 0.02 per
        /// round.
        /// </summary>
        private const float SpaceBetweenPlotAndLabel = 0.01F;

        /// <summary>maximum line up label count</summary>
        private const int MaxLineUpLabels = 21;

        /// <summary>title marker</summary>
        private RenderableText marker;

        /// <summary>cursor marker</summary>
        private RenderableText cursor;

        /// <summary>left gradient label</summary>
        private RenderableText leftGradLabel;

        /// <summary>left gradient value</summary>
        private RenderableText leftGrad;

        /// <summary>left intercept label</summary>
        private RenderableText leftIntcpLabel;

        /// <summary>left intercept value</summary>
        private RenderableText leftIntcp;

        /// <summary>right gradient label</summary>
        private RenderableText rightGradLabel;

        /// <summary>right gradient value</summary>
        private RenderableText rightGrad;

        /// <summary>right intercept label</summary>
        private RenderableText rightIntcpLabel;

        /// <summary>right intercept value</summary>
        private RenderableText rightIntcp;

        /// <summary>bottom intercept label</summary>
        private RenderableText bottomIntcpLabel;

        /// <summary>bottom intercept value</summary>
        private RenderableText bottomIntcp;

        /// <summary>graph title</summary>
        private RenderableText graphTitle;

        /// <summary>device ID</summary>
        private RenderableText deviceID;

        /// <summary>setup name</summary>
        private RenderableText setupName;

        /// <summary>text render set for Variable-2 labels</summary>
        private List<RenderableText> var2Texts;

        /// <summary>target tag</summary>
        private string targetTag;

        /// <summary>flag if graph title is visible</summary>
        private bool titleVisible;

        /// <summary>flag if line info is visible</summary>
        private bool lineInfoVisible;

        /// <summary>
        /// Copied from preferences. Visibled decides whether var2 labels are built at all, Position
        /// picks the placement callback, ShowsGuideLine is copied onto each label, and CanMerge
        /// allows overlapping beside-plot labels to be combined.
        /// </summary>
        private Var2LabelStatus var2LabelsStatus;

        /// <summary>
        /// Supplies Var2Values (one label candidate per value) and Var2Name (the text before '=').
        /// UpdateVar2Text(preference) dereferences it without a null check, so it must be set by
        /// the five-argument overload or CopyVar2Texts first.
        /// </summary>
        private SetupInfo setupInfo;

        /// <summary>
        /// Plots is indexed by Y axis, and each entry is indexed by var2 value, one point series
        /// per value. WrapsPlot tests overlap against every entry, not only the active axis.
        /// </summary>
        private PlotRenderSet plotRenderSet;

        /// <summary>
        /// Chooses which entry of Plots the var2 labels follow. Whenever it is not below
        /// Plots.Length, index 0 is used instead.
        /// </summary>
        private int activeYAxisIndex;

        /// <summary>
        /// Only its Descriptor.Unit is read, to format each var2 value with the X axis unit.
        /// </summary>
        private IAxisSetup axisSetup;

        /// <summary>
        /// Never null, because the constructor and the DrawArea setter both substitute
        /// DrawAreaInformers.Empty. Its RenderRatio rectangle decides which plot points count as
        /// visible when var2 labels are anchored.
        /// </summary>
        private IDrawAreaInformer drawArea;

        /// <summary>
        /// Private backing delegates for the public events. The constructor attaches Fallback to
        /// the title and line-info delegates, so raising them does not run into a null delegate.
        /// </summary>
        private event EventHandler titleVisibleChanged;

        private event EventHandler lineInfoVisibleChanged;

        private event EventHandler var2LabelsVisibleChanged;

        /// <summary>Occurs when TitleVisible property changes.</summary>
        public event EventHandler TitleVisibleChanged
        {
            // The public add and remove only forward to the private delegate, so subscribers join
            // the list that already holds Fallback.
            add { titleVisibleChanged += value; }
            remove { titleVisibleChanged -= value; }
        }

        /// <summary>Occurs when LineInfoVisible property changes.</summary>
        public event EventHandler LineInfoVisibleChanged
        {
            add { lineInfoVisibleChanged += value; }
            remove { lineInfoVisibleChanged -= value; }
        }

        /// <summary>Occurs when VAR2Labels visibility changes.</summary>
        public event EventHandler VAR2LabelsVisibleChanged
        {
            add { var2LabelsVisibleChanged += value; }
            remove { var2LabelsVisibleChanged -= value; }
        }

        /// <summary>
        /// Empty handler attached in the constructor, which is why OnTitleVisibleChanged and
        /// OnLineInfoVisibleChanged can invoke their delegates without a null check.
        /// </summary>
        private void Fallback(object sender, EventArgs e)
        {
        }

        /// <summary>
        ///     Gets or sets target tag.
        /// </summary>
        public string TargetTag
        {
            get { return targetTag; }
            // The tag is kept in its own field and also pushed into the device ID text. SetText is
            // paired with ApplyChanges here, as it is in SetupNameText.
            set
            {
                targetTag = value;
                deviceID.SetText(targetTag);
                deviceID.ApplyChanges();
            }
        }

        /// <summary>
        ///     Gets or sets setup name.
        /// </summary>
        public string SetupNameText
        {
            // Unlike TargetTag, there is no backing field; the value is read straight back from
            // the setup name text.
            get { return setupName.Text; }
            set
            {
                setupName.SetText(value);
                setupName.ApplyChanges();
            }
        }

        /// <summary>
        ///     Initializes a new instance of the TextRenderSet class.
        /// </summary>
        public TextRenderSet()
        {
            // All fixed texts must exist before SetLineInfoTextVisibility runs below, because it
            // iterates LineInfoTexts and would otherwise reach unassigned fields.
            InitializeCursorInfoText();
            InitializeMarkerInfoText();
            InitializeLineInfoText();

            // title text
            graphTitle =
                new RenderableText(
                    string.Empty,
                    DefaultGraphTitleLocation, RenderingArea.InsideGraph,
                    StringAlignment.Center, StringAlignment.Center, 1F,
                    TextRenderDirection.Normal);
            // The title starts hidden. ApplyPreviewPreferences shows it only when the preview
            // title is non-empty.
            titleVisible = false;
            graphTitle.Visible = titleVisible;

            // device ID
            deviceID =
                new RenderableText(
                    "",
                    DefaultDeviceIDLocation, RenderingArea.InsideGraph,
                    StringAlignment.Center, StringAlignment.Center, 1F,
                    TextRenderDirection.Normal);
            // Device ID and setup name start visible with empty text. TargetTag, SetupNameText and
            // ApplyPreviewPreferences fill them in or hide them later.
            deviceID.Visible = true;

            // setup name
            setupName =
                new RenderableText(
                    "",
                    DefaultSetupNameLocation, RenderingArea.InsideGraph,
                    StringAlignment.Near, StringAlignment.Near, 1F,
                    TextRenderDirection.Normal);
            setupName.Visible = true;

            // Variable-2 Labels
            var2Texts = new List<RenderableText>();

            // line info
            lineInfoVisible = true;
            // All ten line-info texts start visible, matching lineInfoVisible = true.
            SetLineInfoTextVisibility(true);

            // event handler
            titleVisibleChanged += Fallback;
            // With Fallback attached to both delegates, OnTitleVisibleChanged and
            // OnLineInfoVisibleChanged are safe to call even before any outside subscriber exists.
            lineInfoVisibleChanged += Fallback;

            // draw area
            drawArea = DrawAreaInformers.Empty;
        }

        /// <summary>
        /// The cursor (Y 1.22) and marker (Y 1.15) share X 0.2, near alignment and scale 0.95, so
        /// they stack 0.07 apart in Y.
        /// </summary>
        private void InitializeCursorInfoText()
        {
            cursor =
                new RenderableText(
                    string.Empty,
                    new PointF(0.2F, 1.22F),
                    RenderingArea.InsideGraph, StringAlignment.Near, StringAlignment.Near,
                    0.95F, TextRenderDirection.Normal);
        }

        private void InitializeMarkerInfoText()
        {
            marker =
                new RenderableText(
                    string.Empty,
                    new PointF(0.2F, 1.15F),
                    RenderingArea.InsideGraph, StringAlignment.Near, StringAlignment.Near,
                    0.95F, TextRenderDirection.Normal);
        }

        /// <summary>
        /// Builds the five label and value pairs. Label texts come from GraphLine constants, and
        /// the value texts start empty. The bottom intercept label is the only one built with 0.15
        /// instead of 0.3 as its sixth argument.
        /// </summary>
        private void InitializeLineInfoText()
        {
            // label for left gradient
            leftGradLabel =
                new RenderableText(
                    GraphLine.GradientInfoLabel,
                    DefaultLeftGradLabelLocation,
                    RenderingArea.InsideGraph, StringAlignment.Near,
                    StringAlignment.Center, 0.3F, TextRenderDirection.Normal);

            // left gradient
            leftGrad =
                new RenderableText(
                    String.Empty,
                    DefaultLeftGradLocation,
                    RenderingArea.InsideGraph, StringAlignment.Near,
                    StringAlignment.Center, 0.3F, TextRenderDirection.Normal);

            // label for left intcp
            leftIntcpLabel =
                new RenderableText(
                    GraphLine.InterceptInfoLabel,
                    DefaultLeftIntcpLabelLocation,
                    RenderingArea.InsideGraph, StringAlignment.Near,
                    StringAlignment.Center, 0.3F, TextRenderDirection.Normal);

            // left intercept
            leftIntcp =
                new RenderableText(
                    String.Empty,
                    DefaultLeftIntcpLocation,
                    RenderingArea.InsideGraph, StringAlignment.Near,
                    StringAlignment.Center, 0.3F, TextRenderDirection.Normal);

            // label for right gradient
            rightGradLabel =
                new RenderableText(
                    GraphLine.GradientInfoLabel,
                    DefaultRightGradLabelLocation,
                    RenderingArea.InsideGraph, StringAlignment.Near,
                    StringAlignment.Center, 0.3F, TextRenderDirection.Normal);

            // right gradient
            rightGrad =
                new RenderableText(
                    String.Empty,
                    DefaultRightGradLocation,
                    RenderingArea.InsideGraph, StringAlignment.Near,
                    StringAlignment.Center, 0.3F, TextRenderDirection.Normal);

            // label for right intercept
            rightIntcpLabel =
                new RenderableText(
                    GraphLine.InterceptInfoLabel,
                    DefaultRightIntcpLabelLocation,
                    RenderingArea.InsideGraph, StringAlignment.Near,
                    StringAlignment.Center, 0.3F, TextRenderDirection.Normal);

            // intercept in right axis
            rightIntcp =
                new RenderableText(
                    String.Empty,
                    DefaultRightIntcpLocation,
                    RenderingArea.InsideGraph, StringAlignment.Near,
                    StringAlignment.Center, 0.3F, TextRenderDirection.Normal);

            // label for bottom intercept
            bottomIntcpLabel =
                new RenderableText(
                    GraphLine.InterceptInfoLabel,
                    DefaultBottomIntcpLabelLocation,
                    RenderingArea.InsideGraph, StringAlignment.Near,
                    StringAlignment.Center, 0.15F, TextRenderDirection.Normal);

            // bottom intercept
            bottomIntcp =
                new RenderableText(
                    String.Empty,
                    DefaultBottomIntcpLocation,
                    RenderingArea.InsideGraph, StringAlignment.Near,
                    StringAlignment.Center, 0.3F, TextRenderDirection.Normal);

            // left
            leftGrad.SetMovingMethod(true);
            // SetMovingMethod(true) is applied to the eight left and right texts only; the bottom
            // intercept pair is left at its default.
            leftGradLabel.SetMovingMethod(true);
            leftIntcp.SetMovingMethod(true);
            leftIntcpLabel.SetMovingMethod(true);

            // right
            rightGrad.SetMovingMethod(true);
            rightGradLabel.SetMovingMethod(true);
            rightIntcp.SetMovingMethod(true);
            rightIntcpLabel.SetMovingMethod(true);

            // attribute
            leftGrad.Attribute = RenderableText.TextAttribute.LeftMember;
            // Tags each line-info text with its group, left, right or bottom, which the
            // RenderableText code can use to treat each group together.
            leftGradLabel.Attribute = RenderableText.TextAttribute.LeftMember;
            leftIntcp.Attribute = RenderableText.TextAttribute.LeftMember;
            leftIntcpLabel.Attribute = RenderableText.TextAttribute.LeftMember;
            rightGrad.Attribute = RenderableText.TextAttribute.RightMember;
            rightGradLabel.Attribute = RenderableText.TextAttribute.RightMember;
            rightIntcp.Attribute = RenderableText.TextAttribute.RightMember;
            rightIntcpLabel.Attribute = RenderableText.TextAttribute.RightMember;
            bottomIntcp.Attribute = RenderableText.TextAttribute.BottomMember;
            bottomIntcpLabel.Attribute = RenderableText.TextAttribute.BottomMember;
        }

        /// <summary>
        ///     Gets or sets if disposed.
        /// </summary>
        private bool disposed;

        /// <summary>
        /// Release the memory for this object.
        /// </summary>
        public void Dispose()
        {
            // The flag makes Dispose run only once, so a second call does nothing. The fields
            // still reference the disposed texts afterwards.
            if (!disposed)
            {
                marker.Dispose();
                cursor.Dispose();
                leftGradLabel.Dispose();
                leftGrad.Dispose();
                leftIntcpLabel.Dispose();
                leftIntcp.Dispose();
                rightGradLabel.Dispose();
                rightGrad.Dispose();
                rightIntcpLabel.Dispose();
                rightIntcp.Dispose();
                bottomIntcpLabel.Dispose();
                bottomIntcp.Dispose();
                graphTitle.Dispose();
                deviceID.Dispose();
                setupName.Dispose();

                // Var2 labels are owned by this set: each is disposed and the list emptied, as
                // UpdateVar2Text also does before a rebuild.
                foreach (var item in var2Texts)
                {
                    item.Dispose();
                }
                var2Texts.Clear();


                disposed = true;
            }
        }

        /// <summary>
        ///     Imitate another TextRender.
        /// </summary>
        /// <param name="org">original TextRender</param>
        public void Imitate(TextRenderSet org)
        {
            // Copies state text by text between matching fields. Var2 labels and the stored var2
            // inputs are not copied here; CopyVar2Texts handles the inputs.
            Throw.ForNull(org);

            this.marker.Imitate(org.marker);
            this.cursor.Imitate(org.cursor);
            this.leftGradLabel.Imitate(org.leftGradLabel);
            this.leftGrad.Imitate(org.leftGrad);
            this.leftIntcpLabel.Imitate(org.leftIntcpLabel);
            this.leftIntcp.Imitate(org.leftIntcp);
            this.rightGradLabel.Imitate(org.rightGradLabel);
            this.rightGrad.Imitate(org.rightGrad);
            this.rightIntcpLabel.Imitate(org.rightIntcpLabel);
            this.rightIntcp.Imitate(org.rightIntcp);
            this.bottomIntcpLabel.Imitate(org.bottomIntcpLabel);
            this.bottomIntcp.Imitate(org.bottomIntcp);
            this.graphTitle.Imitate(org.graphTitle);
            this.deviceID.Imitate(org.deviceID);
            this.setupName.Imitate(org.setupName);
        }

        /// <summary>
        /// Applies the graph preview preference.
        /// </summary>
        /// <param name="preferences">The graph preview preference.</param>
        /// <param name="graphSetup">The graph </param>
        public void ApplyPreviewPreferences(IPreviewPreferenceSuite preferences, IGraphAnalysisSetup graphSetup)
        {
            // When graphSetup is disabled the method returns without touching anything, so colors,
            // title and visibility keep their previous values.
            Throw.ForNullArgs(preferences, graphSetup);

            if (graphSetup.Enabled)
            {
                var previewPreference = preferences.Graph;
                var previewProperty = preferences.GraphPreview;
                var xAxis = graphSetup.XAxis;
                var yAxes = graphSetup.YAxes;

                int leftYAxisIndex = graphSetup.LeftYAxisIndex;
                int rightYAxisIndex = graphSetup.RightYAxisIndex;

                // One text color goes to every fixed text. Var2 labels get the separate
                // Var2LabelColor instead.
                var textColor = previewPreference.TextColor;

                this.marker.SetColor(textColor);
                this.cursor.SetColor(textColor);
                foreach (var item in this.LineInfoTexts)
                {
                    item.SetColor(textColor);
                }
                this.graphTitle.SetColor(textColor);
                this.deviceID.SetColor(textColor);
                this.setupName.SetColor(textColor);

                // Only the stored status and the colors of existing var2 labels change here. A new
                // Position or Visibled takes effect at the next UpdateVar2Text, while CanMerge is
                // read by placement calls from then on.
                this.var2LabelsStatus = previewPreference.Var2LabelStatus;

                foreach (var item in var2Texts)
                {
                    item.SetColor(previewPreference.Var2LabelColor);
                }

                string xAxesTitle = string.Empty;
                string leftAxisTitle = string.Empty;
                string rightAxisTitle = string.Empty;

                #region Graph Title

                // The preview's own axis title wins, and an empty one falls back to the axis
                // descriptor name. A negative Y axis index means that side has no axis, and its
                // title stays empty.
                xAxesTitle = previewProperty.XAxisTitle;
                if (xAxesTitle.Length == 0)
                    xAxesTitle = xAxis.Descriptor.Name;
                if (leftYAxisIndex >= 0)
                {
                    // YAxesTitle is indexed with the same axis index as graphSetup.YAxes.
                    leftAxisTitle = previewProperty.YAxesTitle[leftYAxisIndex];
                    if (leftAxisTitle.Length == 0)
                        leftAxisTitle = yAxes[leftYAxisIndex].Descriptor.Name;
                }
                if (rightYAxisIndex >= 0)
                {
                    rightAxisTitle = previewProperty.YAxesTitle[rightYAxisIndex];
                    if (rightAxisTitle.Length == 0)
                        rightAxisTitle = yAxes[rightYAxisIndex].Descriptor.Name;
                }

                // An empty preview title hides the graph title but leaves its previous text in
                // place.
                string title = previewProperty.Title;
                if (title.Length > 0)
                {
                    this.graphTitle.Visible = true;
                    this.graphTitle.SetText(title);
                }
                else
                {
                    this.graphTitle.Visible = false;
                }
                // Raised on every call, whether or not the visibility actually changed.
                OnTitleVisibleChanged();

                // Device ID and setup name visibility follow the preferences directly, independent
                // of the title.
                this.deviceID.Visible = previewPreference.DeviceIdVisible;
                this.setupName.Visible = previewPreference.SetupNameVisible;

                #endregion //Graph Title

            }
        }

        /// <summary>Gets a value indicating whether the graph title is visible.</summary>
        public bool TitleVisible
        {
            // Reads the title text's own Visible flag; the titleVisible field only holds the
            // constructor's initial false.
            get { return graphTitle.Visible; }
        }

        private void OnTitleVisibleChanged()
        {
            titleVisibleChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Gets or sets a value indicating whether line info is visible.
        /// </summary>
        public bool LineInfoVisible
        {
            get { return lineInfoVisible; }
            set
            {
                // Applies the new value to all ten line-info texts and raises the event even when
                // the value is unchanged.
                lineInfoVisible = value;
                SetLineInfoTextVisibility(value);
                OnLineInfoVisibleChanged();
            }
        }

        private void SetLineInfoTextVisibility(bool visible)
        {
            foreach (var text in LineInfoTexts)
            {
                text.Visible = visible;
            }
        }

        private void OnLineInfoVisibleChanged()
        {
            lineInfoVisibleChanged(this, EventArgs.Empty);
        }

        private void OnVAR2LabelsVisibleChanged()
        {
            var2LabelsVisibleChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Gets or sets the draw area information.
        /// </summary>
        /// <value>
        /// The draw area.
        /// </value>
        public IDrawAreaInformer DrawArea
        {
            get { return drawArea; }
            set
            {
                // A null value becomes DrawAreaInformers.Empty. The informer is pushed to every
                // current text, including existing var2 labels; labels built later pick up
                // this.drawArea when they are created.
                drawArea = value ?? DrawAreaInformers.Empty;
                this.marker.DrawArea = drawArea;
                this.cursor.DrawArea = drawArea;
                foreach (var item in this.LineInfoTexts)
                {
                    item.DrawArea = drawArea;
                }
                this.graphTitle.DrawArea = drawArea;
                this.deviceID.DrawArea = drawArea;
                this.setupName.DrawArea = drawArea;
                foreach (var item in this.var2Texts)
                {
                    item.DrawArea = drawArea;
                }
            }
        }

        #region Accessory

        /// <summary>
        ///     Gets all <see cref="IRender"/> object as an array.
        /// </summary>
        public IRender[] OwnRenders
        {
            get
            {
                // Builds a new array on each call holding the 15 fixed texts; var2 labels are not
                // included and are exposed through Var2Texts instead.
                return new IRender[]
                    {
                        this.marker, this.cursor,
                        // line info
                        this.leftGradLabel, this.leftGrad,
                        this.leftIntcpLabel, this.leftIntcp,
                        this.rightGradLabel, this.rightGrad,
                        this.rightIntcpLabel, this.rightIntcp,
                        this.bottomIntcpLabel, this.bottomIntcp,
                        this.graphTitle, this.deviceID, this.setupName
                    };
            }
        }

        /// <summary>
        /// Gets graph title.
        /// </summary>
        public RenderableText GraphTitle
        {
            get { return graphTitle; }
        }

        /// <summary>
        /// Gets device ID text.
        /// </summary>
        public RenderableText DeviceID
        {
            get { return deviceID; }
        }

        /// <summary>
        /// Gets setup name text.
        /// </summary>
        public RenderableText SetupName
        {
            get { return setupName; }
        }

        /// <summary>
        /// Gets marker.
        /// </summary>
        public RenderableText Marker
        {
            get { return marker; }
        }

        /// <summary>
        /// Gets cursor.
        /// </summary>
        public RenderableText Cursor
        {
            get { return cursor; }
        }

        /// <summary>
        /// Gets line info texts.
        /// </summary>
        public RenderableText[] LineInfoTexts
        {
            get
            {
                // Builds a new array on each call, in the same order as OwnRenders' line-info
                // entries. Replacing array elements does not change the fields.
                return new[]
                    {
                        leftGradLabel, leftGrad,
                        leftIntcpLabel, leftIntcp,
                        rightGradLabel, rightGrad,
                        rightIntcpLabel, rightIntcp,
                        bottomIntcpLabel, bottomIntcp
                    };
            }
        }

        /// <summary>
        /// Gets left gradient label text.
        /// </summary>
        public RenderableText LeftGradLabel
        {
            get { return leftGradLabel; }
        }

        /// <summary>
        /// Gets left gradient text.
        /// </summary>
        public RenderableText LeftGrad
        {
            get { return leftGrad; }
        }

        /// <summary>
        /// Gets left intercept label text.
        /// </summary>
        public RenderableText LeftIntcpLabel
        {
            get { return leftIntcpLabel; }
        }

        /// <summary>
        /// Gets left intercept text.
        /// </summary>
        public RenderableText LeftIntcp
        {
            get { return leftIntcp; }
        }

        /// <summary>
        /// Gets right gradient label text.
        /// </summary>
        public RenderableText RightGradLabel
        {
            get { return rightGradLabel; }
        }

        /// <summary>
        /// Gets right gradient text.
        /// </summary>
        public RenderableText RightGrad
        {
            get { return rightGrad; }
        }

        /// <summary>
        /// Gets right intercept label text.
        /// </summary>
        public RenderableText RightIntcpLabel
        {
            get { return rightIntcpLabel; }
        }

        /// <summary>
        /// Gets right intercept text.
        /// </summary>
        public RenderableText RightIntcp
        {
            get { return rightIntcp; }
        }

        /// <summary>
        /// Gets bottom intercept label text.
        /// </summary>
        public RenderableText BottomIntcpLabel
        {
            get { return bottomIntcpLabel; }
        }

        /// <summary>
        /// Gets bottom intercept text.
        /// </summary>
        public RenderableText BottomIntcp
        {
            get { return bottomIntcp; }
        }

        /// <summary>
        /// Sets the default location.
        /// </summary>
        public void SetDefaultLocation()
        {
            // left
            leftGradLabel.SetLocation(DefaultLeftGradLabelLocation);
            // Only the ten line-info texts are reset. The marker, cursor, title, device ID, setup
            // name and var2 labels keep their current positions.
            leftGrad.SetLocation(DefaultLeftGradLocation);
            leftIntcpLabel.SetLocation(DefaultLeftIntcpLabelLocation);
            leftIntcp.SetLocation(DefaultLeftIntcpLocation);

            // right
            rightGradLabel.SetLocation(DefaultRightGradLabelLocation);
            rightGrad.SetLocation(DefaultRightGradLocation);
            rightIntcpLabel.SetLocation(DefaultRightIntcpLabelLocation);
            rightIntcp.SetLocation(DefaultRightIntcpLocation);

            // bottom
            bottomIntcpLabel.SetLocation(DefaultBottomIntcpLabelLocation);
            bottomIntcp.SetLocation(DefaultBottomIntcpLocation);
        }

        public RenderableText[] Var2Texts
        {
            // Returns a copy, because the list itself is rebuilt by UpdateVar2Text and shrinks
            // when beside-plot labels merge.
            get { return var2Texts.ToArray(); }
        }

        /// <summary>
        /// Updates the variable 2 text.
        /// </summary>
        /// <param name="plotSet">The plot set.</param>
        /// <param name="xAxisSetup">The x axis setup.</param>
        /// <param name="preference">The graph preference.</param>
        /// <param name="activeYAxisIndex">Index of the active Y axis.</param>
        /// <param name="info">The variable 2 information.</param>
        public void UpdateVar2Text(PlotRenderSet plotSet, IAxisSetup xAxisSetup, IGraphPreferenceSetup preference, int activeYAxisIndex, SetupInfo info)
        {
            // Stores all inputs in fields because both the rebuild below and the placement
            // callbacks attached to each label read them later.
            setupInfo = info;
            plotRenderSet = plotSet;
            this.activeYAxisIndex = activeYAxisIndex;
            axisSetup = xAxisSetup;
            this.var2LabelsStatus = preference.Var2LabelStatus;
            UpdateVar2Text(preference);
        }

        /// <summary>
        /// Disposes and drops every existing var2 label first. The list therefore stays empty
        /// whenever the stored Var2Values is null, the labels are hidden, or the active plot has
        /// one series or fewer.
        /// </summary>
        public void UpdateVar2Text(IGraphPreferenceSetup preference)
        {
            foreach (var item in var2Texts)
            {
                item.Dispose();
            }
            var2Texts.Clear();

            if (setupInfo.Var2Values == null)
            {
                return;
            }

            if (var2LabelsStatus.Visibled)
            {
                // Example: with Plots.Length 1 and activeYAxisIndex 2, the labels follow Plots[0].
                var activeIndex = plotRenderSet.Plots.Length > activeYAxisIndex ? activeYAxisIndex : 0;
                var plotSet = plotRenderSet.Plots[activeIndex];
                // A single series gets no var2 label at all.
                if (plotSet.Length > 1)
                {
                    // In line mode with more than 21 values, realmovedvalue thins the interior
                    // labels. Example: 41 values gives 20/40 = 0.5, so count reaches 1 on every
                    // second interior index; indices 0, 2, ..., 38, 40 are kept, which is 21
                    // labels. The first and last values bypass the counter.
                    decimal realmovedvalue = 1.0m;
                    decimal count = 0;
                    int lineup_index = 0;
                    if (var2LabelsStatus.Position == Var2LabelPosition.Line && setupInfo.Var2Values.Length > MaxLineUpLabels)
                    {
                        realmovedvalue = new decimal(MaxLineUpLabels - 1) / (setupInfo.Var2Values.Length - 1);
                    }
                    for (int i = 0; i < setupInfo.Var2Values.Length; i++)
                    {
                        if (0 < i && i < setupInfo.Var2Values.Length - 1)
                        {
                            count += realmovedvalue;
                            if (count < 1.0m)
                                continue;
                            count -= 1.0m;
                        }

                        var value = setupInfo.Var2Values[i];
                        // Assumes series i belongs to var2 value i. A null series is skipped
                        // without consuming a lineup slot.
                        var plot = plotSet[i];
                        if (plot == null)
                            continue;
                        // Each label keeps its own copy of the series, which the placement methods
                        // later search for anchor points.
                        var var2Series = (PointF[])plot.Clone();
                        var pf = (PointF)Point.Empty;
                        // pf ends as the highest-index point inside RenderRatio. It stays at (0,0)
                        // when none is visible, and IsEmpty then skips the series; a series whose
                        // chosen point is exactly (0,0) is skipped too.
                        for (int j = 0; j < var2Series.Length; j++)
                        {
                            if (drawArea.RenderRatio.Contains(var2Series[j]))
                            {
                                pf = var2Series[j];
                            }
                        }
                        if (pf.IsEmpty)
                            continue;

                        // Produces "name = value" with the X axis unit. Merging later splits on
                        // '=' and keeps the last piece, so a '=' inside the formatted value would
                        // cut it short.
                        var var2Str = string.Format("{0} = {1}", setupInfo.Var2Name,
                            RenderableVar2Text.FormatText(
                                Utility.GetValueString(new QualifiedDouble(value),
                                    axisSetup.Descriptor.Unit,
                                    true,
                                    NumberDisplayFormat.FloatingPoint
                                ))
                        );

                        var var2text = new RenderableVar2Text(string.Empty,
                            new PointF(pf.X, pf.Y), RenderingArea.InsideGraph, StringAlignment.Near,
                            StringAlignment.Center,
                            0.4F, TextRenderDirection.Normal);
                        if (var2text == null)
                            continue;
                        var2text.Plot = var2Series;
                        var2text.PlotIndex = i;

                        var2text.Var2Value = value;

                        var2text.DrawArea = this.drawArea;
                        // Var2 labels use font size 6 and scale 0.4, smaller than the line-info
                        // texts.
                        var2text.SetDefaultFontSize(6f);
                        var2text.SetText(var2Str);
                        var2text.SetColor(preference.Var2LabelColor);
                        var2text.SetMovingMethod(true);
                        var2text.Visible = true;

                        // set control method
                        if (var2LabelsStatus.Position == Var2LabelPosition.BesidePlot)
                        {
                            // Beside-plot labels are placed one by one near their own series. Line
                            // labels instead get a sequential Order among the kept labels, which
                            // sets their row in the stacked column.
                            var2text.ControlAssigned = SetVar2TextLocationBesidePlot;
                        }
                        else
                        {
                            var2text.Order = lineup_index;
                            var2text.ControlAssigned = SetVar2TextLocationInLine;
                            lineup_index++;
                        }

                        // Every label gets the guide-line setting in force at rebuild time.
                        var2text.ShowsGuideLine = var2LabelsStatus.ShowsGuideLine;
                        var2Texts.Add(var2text);
                    }
                }
            }
        }

        /// <summary>
        /// Places line-mode labels as a vertical column 0.1 wide. It tries six candidate columns
        /// and takes the first that overlaps no plot on any axis, falling back to the first
        /// candidate. The label's Y is the column top plus (height + gap) × Order + height, using
        /// LastBounds from the label's previous layout.
        /// </summary>
        private void SetVar2TextLocationInLine(RenderableText text)
        {
            if (text as RenderableVar2Text == null)
                return;
            var plotSet = plotRenderSet.Plots[plotRenderSet.Plots.Length > activeYAxisIndex ? activeYAxisIndex : 0];
            var plot = ((RenderableVar2Text)text).Plot;
            PointF targetPoint = PointF.Empty;
            for (int i = 0; i < plot.Length; i++)
            {
                if (targetPoint.IsEmpty || targetPoint.X < plot[i].X)
                {
                    if (drawArea.RenderRatio.Contains(plot[i]))
                        targetPoint = plot[i];
                }
            }

            PointF location = new PointF(drawArea.RenderRatio.Right - ((RenderableVar2Text)text).LastBounds.Width, drawArea.RenderRatio.Bottom - ((RenderableVar2Text)text).LastBounds.Height);
            // The column height counts all series (capped at 21), not only the labels kept.
            // Example: label height 0.03 with 10 series gives (0.03 + 0.01) × 10 = 0.4.
            float height = (((RenderableVar2Text)text).LastBounds.Height + SpaceBetweenPlotAndLabel) * (plotSet.Length <= MaxLineUpLabels ? plotSet.Length : MaxLineUpLabels);

            // Candidate order: right middle, left middle, right top, left top, right bottom, left
            // bottom. "Middle" centres the column vertically. Example: top 0, height 1, column 0.4
            // gives top 0.3, and an Order 2 label lands at Y 0.3 + 0.08 + 0.03 = 0.41.
            var boundsArray = new[]
                {
                    new RectangleF(drawArea.RenderRatio.Right - 0.15F, drawArea.RenderRatio.Top + (drawArea.RenderRatio.Height - height) / 2, 0.1F, height),
                    new RectangleF(drawArea.RenderRatio.Left + 0.05F, drawArea.RenderRatio.Top + (drawArea.RenderRatio.Height - height) / 2, 0.1F, height),
                    new RectangleF(drawArea.RenderRatio.Right - 0.15F, drawArea.RenderRatio.Top + 0.05F, 0.1F, height),
                    new RectangleF(drawArea.RenderRatio.Left + 0.05F, drawArea.RenderRatio.Top + 0.05F, 0.1F, height),
                    new RectangleF(drawArea.RenderRatio.Right - 0.15F, drawArea.RenderRatio.Bottom - 0.05F - height, 0.1F, height),
                    new RectangleF(drawArea.RenderRatio.Left + 0.05F, drawArea.RenderRatio.Bottom - 0.05F - height, 0.1F, height)
                };

            bool isFind = false;
            for (int i = 0; i < boundsArray.Length; i++)
            {
                // The whole column rectangle is tested, not just this label's slot, so every label
                // in the column resolves to the same candidate.
                if (WrapsPlot(boundsArray[i]) == false)
                {
                    var p = new PointF(boundsArray[i].Left,
                        boundsArray[i].Top + (((RenderableVar2Text)text).LastBounds.Height + SpaceBetweenPlotAndLabel) * ((RenderableVar2Text)text).Order + ((RenderableVar2Text)text).LastBounds.Height);
                    location = p;
                    isFind = true;
                    break;
                }
            }

            // When all six columns overlap a plot, the right-middle column is used anyway.
            if (!isFind)
            {
                int id = 0;
                var p = new PointF(boundsArray[id].Left,
                        boundsArray[id].Top + (((RenderableVar2Text)text).LastBounds.Height + SpaceBetweenPlotAndLabel) * ((RenderableVar2Text)text).Order + ((RenderableVar2Text)text).LastBounds.Height);
                location = p;
            }
            ((RenderableVar2Text)text).SetLocation(location);
        }

        /// <summary>
        /// Placement callback entry point, which scans anchor points from index 0 upward.
        /// </summary>
        private void SetVar2TextLocationBesidePlot(RenderableText text)
        {
            SetVar2TextLocationBesidePlot(text, 0);
        }

        /// <summary>
        /// Finds a spot for a beside-plot label inside the unit rectangle that overlaps no plot. It
        /// tries, in order: right of the series end, centred below the rightmost visible point,
        /// then up to ten widening scans below and above the points. If all fail it falls back to
        /// the left of the target. It may then merge the label into an overlapping one.
        /// </summary>
        private void SetVar2TextLocationBesidePlot(RenderableText text, int startIndex)
        {
            if (text as RenderableVar2Text == null)
                return;
            var bounds = new RectangleF(0, 0, 1.0f, 1.0f);
            var plot = ((RenderableVar2Text)text).Plot;
            PointF targetPoint = PointF.Empty;
            for (int i = 0; i < plot.Length; i++)
            {
                // Keeps the visible point with the greatest X; with equal X the earlier point
                // stays.
                if (targetPoint.IsEmpty || targetPoint.X < plot[i].X)
                {
                    if (drawArea.RenderRatio.Contains(plot[i]))
                        targetPoint = plot[i];
                }
            }
            bool isFind = false;
            var location = targetPoint;
            ((RenderableVar2Text)text).TargetPoint = targetPoint;
            int locationIndex = startIndex;

            // wrap - right
            if (targetPoint == plot[plot.Length - 1])
            {
                // Tried only when the rightmost visible point is the series' last point. The label
                // starts one gap to its right and is shifted by half the label height.
                var p = new PointF(location.X + SpaceBetweenPlotAndLabel, location.Y + ((RenderableVar2Text)text).Bounds.Height / 2);
                var textbounds = new RectangleF(p.X, p.Y, ((RenderableVar2Text)text).Bounds.Width, ((RenderableVar2Text)text).Bounds.Height);
                if (bounds.Contains(textbounds) && !WrapsPlot((RenderableVar2Text)text, p))
                {
                    location = p;
                    isFind = true;
                }
            }

            // wrap - center bottom
            if (!isFind)
            {
                // Second choice: centred horizontally on the target point and one label height
                // plus the gap away from it in Y.
                var p = new PointF(location.X - ((RenderableVar2Text)text).Bounds.Width / 2, location.Y + ((RenderableVar2Text)text).Bounds.Height + SpaceBetweenPlotAndLabel);
                var textbounds = new RectangleF(p.X, p.Y, ((RenderableVar2Text)text).Bounds.Width, ((RenderableVar2Text)text).Bounds.Height);
                if (bounds.Contains(textbounds) && !WrapsPlot((RenderableVar2Text)text, p))
                {
                    location = p;
                    isFind = true;
                }
            }

            float moving = 0;
            // Ten rounds at most. The distance from the plot grows 0.01, 0.03, ... up to 0.19
            // ratio units until a spot is found.
            for (int bigstep = 0; bigstep < 10; bigstep++)
            {
                var labelDistanceWrapedPlot = SpaceBetweenPlotAndLabel + moving;

                // from right to left - line under
                if (!isFind)
                {
                    var boundx = (float)0;
                    // Scans from the last point down to startIndex. boundx rises to each accepted
                    // X, so only points at or right of the last accepted one are taken again. On a
                    // series with increasing X this keeps the rightmost point that fits.
                    for (int i = plot.Length - 1; i >= 0 + startIndex; i--)
                    {
                        if (boundx <= plot[i].X)
                        {
                            var p = new PointF(plot[i].X - ((RenderableVar2Text)text).Bounds.Width / 2, plot[i].Y + labelDistanceWrapedPlot);
                            var textbounds = new RectangleF(p.X, p.Y, ((RenderableVar2Text)text).Bounds.Width, ((RenderableVar2Text)text).Bounds.Height);
                            if (bounds.Contains(textbounds) && !WrapsPlot((RenderableVar2Text)text, p))
                            {
                                boundx = plot[i].X;
                                ((RenderableVar2Text)text).TargetPoint = plot[i];
                                // The fit test treats p as the rectangle's corner, but the stored
                                // location is p shifted by one label height in Y; LocationIndex
                                // records the anchoring point.
                                location = new PointF(p.X, p.Y + ((RenderableVar2Text)text).Bounds.Height);
                                locationIndex = i;
                                isFind = true;
                            }
                        }
                    }
                }

                // from right to left - line above
                if (!isFind)
                {
                    var boundx = (float)0;
                    for (int i = plot.Length - 1; i >= 0 + startIndex; i--)
                    {
                        if (boundx <= plot[i].X)
                        {
                            // The same scan as above, but with the label on the opposite side of
                            // the point, offset by the distance plus its own height.
                            var p = new PointF(plot[i].X - ((RenderableVar2Text)text).Bounds.Width / 2, plot[i].Y - labelDistanceWrapedPlot - ((RenderableVar2Text)text).Bounds.Height);
                            var textbounds = new RectangleF(p.X, p.Y, ((RenderableVar2Text)text).Bounds.Width, ((RenderableVar2Text)text).Bounds.Height);
                            if (bounds.Contains(textbounds) && !WrapsPlot((RenderableVar2Text)text, p))
                            {
                                boundx = plot[i].X;
                                ((RenderableVar2Text)text).TargetPoint = plot[i];
                                location = new PointF(p.X, p.Y + ((RenderableVar2Text)text).Bounds.Height);
                                locationIndex = i;
                                isFind = true;
                            }
                        }
                    }
                }

                if (isFind)
                {
                    break;
                }
                // Widens the distance for the next round only when neither scan found a spot.
                moving += (float).02;
            }

            // default
            if (!isFind)
            {
                // Fallback when nothing fits: one label width to the left of the target point,
                // with LocationIndex reset to 0.
                location = new PointF(targetPoint.X - ((RenderableVar2Text)text).Bounds.Width, targetPoint.Y + ((RenderableVar2Text)text).Bounds.Height);
                locationIndex = 0;
            }

            ((RenderableVar2Text)text).SetLocation(location);
            ((RenderableVar2Text)text).LocationIndex = locationIndex;

            // When the label now overlaps, contains or is contained by another visible var2 label,
            // its value is appended to that label, and then it is hidden and removed from the
            // list. Example: "Vg = 1" and "Vg = 2" become "Vg = 1, 2". The return right after the
            // removal ends the loop before the changed list is indexed again.
            if (this.var2LabelsStatus.CanMerge)
            {
                for (int i = 0; i < var2Texts.Count; i++)
                {
                    var var2text = var2Texts[i] as RenderableVar2Text;
                    if (var2text != null && var2text != text)
                    {
                        if (((RenderableVar2Text)var2text).Visible)
                        {
                            if (var2text.Bounds.IntersectsWith(((RenderableVar2Text)text).Bounds) ||
                                var2text.Bounds.Contains(((RenderableVar2Text)text).Bounds) ||
                                ((RenderableVar2Text)text).Bounds.Contains(var2text.Bounds))
                            {

                                var texts = ((RenderableVar2Text)text).Text.Split('=');
                                string var2Str = texts[texts.Length - 1].Trim();
                                var2text.SetText((var2text.Text + ", " + var2Str));


                                ((RenderableVar2Text)text).Visible = false;
                                var2Texts.Remove(text);

                                // The surviving label is placed again, scanning from the lower of
                                // the two anchor indices. This can merge it again with yet another
                                // label.
                                SetVar2TextLocationBesidePlot(var2text, Math.Min(((RenderableVar2Text)text).LocationIndex, var2text.LocationIndex));
                                return;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Tests the label's current size as if it were placed at location.
        /// </summary>
        private bool WrapsPlot(RenderableVar2Text var2, PointF location)
        {
            var var2RenderRatio = new RectangleF(location.X, location.Y, var2.Bounds.Width, var2.Bounds.Height);
            return WrapsPlot(var2RenderRatio);
        }

        /// <summary>
        /// True when any plot on any Y axis overlaps the rectangle, so labels also avoid curves of
        /// inactive axes.
        /// </summary>
        private bool WrapsPlot(RectangleF bounds)
        {

            for (int i = 0; i < this.plotRenderSet.Plots.Length; i++)
            {
                var plot = this.plotRenderSet.Plots[i];
                if (plot.IsOverlap(bounds))
                {
                    return true;
                }
            }

            return false;
        }



        /// <summary>
        /// Copies only references to src's plot set, setup info, axis index and axis setup; no
        /// labels and no var2 status. A following UpdateVar2Text(preference) rebuilds labels from
        /// src's data using this set's own var2LabelsStatus and draw area.
        /// </summary>
        public void CopyVar2Texts(TextRenderSet src)
        {
            this.plotRenderSet = src.plotRenderSet;
            this.setupInfo = src.setupInfo;
            this.activeYAxisIndex = src.activeYAxisIndex;
            this.axisSetup = src.axisSetup;
        }
        #endregion
    }
}

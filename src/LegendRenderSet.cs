/*
 * Holds eight y-axis title texts and eight sample legend lines, laid out in two rows of four, and
 * decides which title/line pairs are drawn. Pair i shows only when three pieces of shared state
 * agree: the whole-set flag, the per-plot flag for i, and the count of leading pairs allowed to
 * show. UpdateVisibility recombines them after each change to any of them. ApplyPreviewPreferences
 * pushes colors, thicknesses, dash styles and titles from the preference suite and the graph
 * setup, then raises VisibleChanged. DrawArea hands one informer to all sixteen renderers, and
 * Refresh walks them all.
 */
using System;
using System.Collections;
using System.Drawing;
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;
using Agilent.BELDEREX.DataModels;

namespace Agilent.BELDEREX.Analysis.Operation
{
    /// <summary>Represents a set of renderer which are used to render a legend box for the measurement graph.</summary>
    /// <seealso cref="ILegendView"/>
    public class LegendRenderSet
    {
        /// <summary>Represents an instance which does not represent anything.</summary>
        public static readonly LegendRenderSet Empty = new LegendRenderSet();

        // Constants
        private const int maxYAxes = 8; // the number of y axes and y plots for the legend of measurement graph.
        /// <summary>
        /// Titles sit in two rows: indices 0 to 3 use the upper y and indices 4 to 7 the lower one.
        /// </summary>
        private const float upperTitleYPosition = -0.23f;
        private const float lowerTitleYPosition = -0.31f;
        /// <summary>
        /// Each sample line is placed 0.03 below the title of its row, for example -0.26 against
        /// -0.23 for the upper row and -0.34 against -0.31 for the lower one.
        /// </summary>
        private const float upperPlotYPosition = -0.26f;
        private const float lowerPlotYPosition = -0.34f;

        // Members
        private RenderableText[] yAxesTitle;
        /// <summary>
        /// One legend line per title, sharing the title's index; both arrays always hold maxYAxes
        /// entries.
        /// </summary>
        private RenderableLegendLine[] samplePlots;
        /// <summary>
        /// Whole-set switch; when false every title and line is hidden whatever the other flags
        /// say.
        /// </summary>
        private bool visible;
        /// <summary>
        /// Number of leading title/line pairs allowed to show, kept between 0 and maxYAxes by the
        /// VisibleCount setter.
        /// </summary>
        private int visibleCount;
        /// <summary>
        /// Per-plot switches indexed like the renderers; replaced as a whole by SetPlotVisible or
        /// Imitate.
        /// </summary>
        private bool[] plotVisible;
        /// <summary>
        /// Never null: the constructor and the DrawArea setter put DrawAreaInformers.Empty in place
        /// of a missing informer.
        /// </summary>
        private IDrawAreaInformer drawArea;
        /// <summary>
        /// Starts with Fallback attached, so OnVisibleChanged can invoke it without a null check
        /// even after every external handler has been removed.
        /// </summary>
        private EventHandler visibleChanged;
        private bool disposed;

        // Event handing ----------

        /// <summary>Raised when whole visibility of this render set is changed.</summary>
        public event EventHandler VisibleChanged
        {
            add { visibleChanged += value; }
            remove { visibleChanged -= value; }
        }

        /// <summary>
        /// Empty handler that stays in the VisibleChanged invocation list so the delegate is never
        /// null.
        /// </summary>
        private void Fallback(object sender, EventArgs e)
        {
        }

        // Constructors ----------

        /// <summary>Constructs this renderer set.</summary>
        public LegendRenderSet()
        {
            // The renderer arrays must exist before the loop below sets their Visible flags.
            this.InitializeTextRenders();
            this.InitializePlots();
            this.visible = true;
            this.visibleCount = 0;
            this.plotVisible = new bool[LegendRenderSet.maxYAxes];
            for (int i = 0; i < LegendRenderSet.maxYAxes; i += 1)
            {
                // With visibleCount at 0 this hides every pair; they appear only after
                // VisibleCount is raised.
                this.yAxesTitle[i].Visible = i < this.visibleCount;
                this.samplePlots[i].Visible = i < this.visibleCount;
                // Per-plot flags start true, so at first only visible and visibleCount decide what
                // shows.
                this.plotVisible[i] = true;
            }

            this.visibleChanged = new EventHandler(Fallback);
            this.drawArea = DrawAreaInformers.Empty;
        }

        private void InitializeTextRenders()
        {
            // Titles are laid out in columns at x 0.10, 0.37, 0.64 and 0.91, 0.27 apart, repeated
            // on the upper and lower rows; each starts with empty text, near-aligned horizontally
            // and centered vertically, with the same 0.15 argument.
            this.yAxesTitle = new RenderableText[LegendRenderSet.maxYAxes];
            this.yAxesTitle[0] = new RenderableText(string.Empty, new PointF(0.10f, LegendRenderSet.upperTitleYPosition), RenderingArea.InsideGraph, StringAlignment.Near, StringAlignment.Center, 0.15f, TextRenderDirection.Normal);
            this.yAxesTitle[1] = new RenderableText(string.Empty, new PointF(0.37f, LegendRenderSet.upperTitleYPosition), RenderingArea.InsideGraph, StringAlignment.Near, StringAlignment.Center, 0.15f, TextRenderDirection.Normal);
            this.yAxesTitle[2] = new RenderableText(string.Empty, new PointF(0.64f, LegendRenderSet.upperTitleYPosition), RenderingArea.InsideGraph, StringAlignment.Near, StringAlignment.Center, 0.15f, TextRenderDirection.Normal);
            this.yAxesTitle[3] = new RenderableText(string.Empty, new PointF(0.91f, LegendRenderSet.upperTitleYPosition), RenderingArea.InsideGraph, StringAlignment.Near, StringAlignment.Center, 0.15f, TextRenderDirection.Normal);
            this.yAxesTitle[4] = new RenderableText(string.Empty, new PointF(0.10f, LegendRenderSet.lowerTitleYPosition), RenderingArea.InsideGraph, StringAlignment.Near, StringAlignment.Center, 0.15f, TextRenderDirection.Normal);
            this.yAxesTitle[5] = new RenderableText(string.Empty, new PointF(0.37f, LegendRenderSet.lowerTitleYPosition), RenderingArea.InsideGraph, StringAlignment.Near, StringAlignment.Center, 0.15f, TextRenderDirection.Normal);
            this.yAxesTitle[6] = new RenderableText(string.Empty, new PointF(0.64f, LegendRenderSet.lowerTitleYPosition), RenderingArea.InsideGraph, StringAlignment.Near, StringAlignment.Center, 0.15f, TextRenderDirection.Normal);
            this.yAxesTitle[7] = new RenderableText(string.Empty, new PointF(0.91f, LegendRenderSet.lowerTitleYPosition), RenderingArea.InsideGraph, StringAlignment.Near, StringAlignment.Center, 0.15f, TextRenderDirection.Normal);
        }
        private void InitializePlots()
        {
            this.samplePlots = new RenderableLegendLine[LegendRenderSet.maxYAxes];
            for (int i = 0; i < LegendRenderSet.maxYAxes; i += 1)
            {
                // Lines start at their default endpoints; PresetSamplePlots moves them to their
                // places next to the titles.
                this.samplePlots[i] = new RenderableLegendLine();
            }
        }

        /// <summary>Positions all the sample plots to the preset positions.</summary>
        public void PresetSamplePlots()
        {
            // Each entry is the start and end of one line, 0.09 long, in the same column order as
            // the titles; for column 1 the line spans x 0.27 to 0.36, ending just left of its
            // title at 0.37.
            PointF[][] positions = new PointF[][]
                {
                    new PointF[] { new PointF(0, LegendRenderSet.upperPlotYPosition), new PointF(0.09f, LegendRenderSet.upperPlotYPosition) },
                    new PointF[] { new PointF(0.27f, LegendRenderSet.upperPlotYPosition), new PointF(0.36f, LegendRenderSet.upperPlotYPosition) },
                    new PointF[] { new PointF(0.54f, LegendRenderSet.upperPlotYPosition), new PointF(0.63f, LegendRenderSet.upperPlotYPosition) },
                    new PointF[] { new PointF(0.81f, LegendRenderSet.upperPlotYPosition), new PointF(0.90f, LegendRenderSet.upperPlotYPosition) },
                    new PointF[] { new PointF(0, LegendRenderSet.lowerPlotYPosition), new PointF(0.09f, LegendRenderSet.lowerPlotYPosition) },
                    new PointF[] { new PointF(0.27f, LegendRenderSet.lowerPlotYPosition), new PointF(0.36f, LegendRenderSet.lowerPlotYPosition) },
                    new PointF[] { new PointF(0.54f, LegendRenderSet.lowerPlotYPosition), new PointF(0.63f, LegendRenderSet.lowerPlotYPosition) },
                    new PointF[] { new PointF(0.81f, LegendRenderSet.lowerPlotYPosition), new PointF(0.90f, LegendRenderSet.lowerPlotYPosition) }
                };

            for (int i = 0; i < LegendRenderSet.maxYAxes; i += 1)
            {
                this.samplePlots[i].SetStartPoint(positions[i][0]);
                this.samplePlots[i].SetEndPoint(positions[i][1]);
            }
        }

        /// <summary>Updates this render set.</summary>
        /// <remarks>Updates all renders in this render set.</remarks>
        public void Refresh()
        {
            // Walks all sixteen renderers, titles first, after setters such as
            // ApplyPreviewPreferences or SetPlotVisible have changed them.
            foreach (RenderableText text in this.yAxesTitle) text.ApplyChanges();
            foreach (RenderableLegendLine plot in this.samplePlots) plot.ApplyChanges();
        }

        /// <override />
        public void Dispose()
        {
            // The flag makes a second call do nothing, so each renderer is disposed once.
            if (!this.disposed)
            {
                for (int i = 0; i < LegendRenderSet.maxYAxes; i += 1)
                {
                    this.yAxesTitle[i].Dispose();
                    this.samplePlots[i].Dispose();
                }

                this.disposed = true;
            }
        }

        /// <summary>Imitates all of renders of <paramref name="org"/>.</summary>
        public void Imitate(LegendRenderSet org)
        {
            Throw.ForNull(org);

            for (int i = 0; i < LegendRenderSet.maxYAxes; i += 1)
            {
                // Pairs are copied index by index, so title i and line i of org land on title i
                // and line i here.
                this.yAxesTitle[i].Imitate(org.yAxesTitle[i]);
                this.samplePlots[i].Imitate(org.samplePlots[i]);
            }

            // The visibility fields are copied without calling UpdateVisibility or raising
            // VisibleChanged.
            this.visible = org.visible;
            this.visibleCount = org.visibleCount;
            // Both arrays have maxYAxes entries, so the copy fills this set's array exactly.
            org.plotVisible.CopyTo(this.plotVisible, 0);
        }

        /// <summary>Applies preview preferences to this render set.</summary>
        public void ApplyPreviewPreferences(IPreviewPreferenceSuite preferences, IGraphAnalysisSetup graphSetup)
        {
            Throw.ForNullArgs(preferences, graphSetup);
            // With the graph disabled nothing changes and no VisibleChanged is raised.
            if (graphSetup.Enabled == false)
            {
                return;
            }

            IGraphPreferenceSetup graph = preferences.Graph;
            IGraphPreviewPreferenceSetup gpp = preferences.GraphPreview;
            IAxisSetupCollection yAxes = graphSetup.YAxes;
            // Pairs below this count get axis colors and titles; the rest are blanked.
            int yAxesCount = yAxes.Count;
            // Indexed from 0 to maxYAxes - 1 below, so it must hold at least eight entries.
            IPlotPreference[] preferredPlots = graph.Plot.Y;

            // Plots
            for (int what = 0; what < LegendRenderSet.maxYAxes; what += 1)
            {
                Color color = preferredPlots[what].PlotColor;
                float thickness = preferredPlots[what].Thickness;
                // This local hides the field of the same name; it carries the preference's own
                // flag for this plot.
                bool visible = preferredPlots[what].Visible;

                if (what < yAxesCount)
                {
                    this.yAxesTitle[what].SetColor(color);
                    this.samplePlots[what].SetColor(color);
                    this.samplePlots[what].SetThickness(thickness);
                }
                else
                {
                    // Pairs beyond the axis count get Color.Empty and keep whatever thickness they
                    // had.
                    this.yAxesTitle[what].SetColor(Color.Empty);
                    this.samplePlots[what].SetColor(Color.Empty);
                }
                // Visibility here combines the preference flag, the whole-set flag and the axis
                // count; plotVisible and visibleCount are neither read nor written, so a later
                // UpdateVisibility can overwrite this result. For example with 3 axes pair 3 is
                // hidden even if its preference is visible.
                this.yAxesTitle[what].Visible = this.samplePlots[what].Visible
                    = visible && this.visible && what < yAxesCount;
            }

            // Titles and dash styles are read only for indices below yAxesCount, so these
            // collections need only that many entries.
            IStringCollection titles = gpp.YAxesTitle;
            IDashStyleCollection styles = gpp.YPlotDashStyles;

            for (int what = 0; what < LegendRenderSet.maxYAxes; what += 1)
            {
                if (what < yAxesCount)
                {
                    // A non-empty preview title wins; an empty one falls back to the name in the
                    // axis descriptor.
                    this.yAxesTitle[what].SetText(
                        titles[what].Length > 0 ? titles[what] : yAxes[what].Descriptor.Name);
                    this.samplePlots[what].SetDashStyle(styles[what]);
                }
            }

            // Raised on every application that gets past the enabled check, even when the
            // whole-set flag did not change.
            this.OnVisibleChanged();
        }

        /// <summary>Gets or sets the information provider which informs you about the graphic device surface information.</summary>
        public IDrawAreaInformer DrawArea
        {
            get { return this.drawArea; }
            set
            {
                // A null value is replaced so each renderer always receives a usable informer.
                this.drawArea = value != null ? value : DrawAreaInformers.Empty;
                foreach (RenderableText text in this.yAxesTitle)
                {
                    text.DrawArea = this.drawArea;
                }
                foreach (RenderableLegendLine plot in this.samplePlots)
                {
                    plot.DrawArea = this.drawArea;
                }
            }
        }

        /// <summary>Gets each of renders in this render set. Never returns null.</summary>
        public IRender[] OwnRenders
        {
            get
            {
                // A new array is built on each read, titles first and then lines, sixteen entries
                // in all.
                ArrayList renders = new ArrayList();
                renders.AddRange(this.yAxesTitle);
                renders.AddRange(this.samplePlots);

                return (IRender[])renders.ToArray(typeof(IRender));
            }
        }

        /// <summary>Gets the title renderers of y axes. Never returns null.</summary>
        public RenderableText[] YAxesTitle { get { return this.yAxesTitle; } }

        /// <summary>Gets the sample plot renderers for y axes. Never returns null.</summary>
        public RenderableLegendLine[] SamplePlots { get { return this.samplePlots; } }

        /// <summary>Gets or sets a value indicating whether this legend renderer set is visible.</summary>
        public bool Visible
        {
            get { return this.visible; }
            set
            {
                // The event is raised even when the value is unchanged.
                this.visible = value;
                this.UpdateVisibility();
                this.OnVisibleChanged();
            }
        }

        /// <summary>Gets or sets the number of y axes to query.</summary>
        public int VisibleCount 
        {
            get
            {
                return this.visibleCount;
            }
            set
            {
                // Out-of-range values such as -1 or 9 are ignored without error; unlike Visible,
                // this setter raises no VisibleChanged.
                if (value >= 0 && value <= LegendRenderSet.maxYAxes)
                {
                    this.visibleCount = value;
                    this.UpdateVisibility();
                }
            }
        }

        /// <summary>Sets whether the specified plots are visible.</summary>
        /// <param name="plotVisible">The array of boolean corresponding to each plot of the graph.</param>
        public void SetPlotVisible(bool[] plotVisible)
        {
            Throw.ForNull(plotVisible);

            // An array of any other length is ignored without error; only arrays of maxYAxes
            // entries are taken.
            if (plotVisible.Length != this.plotVisible.Length) return;
            
            // The flags are copied, so later changes to the caller's array have no effect here.
            plotVisible.CopyTo(this.plotVisible, 0);
            this.UpdateVisibility();
        }

        private void UpdateVisibility()
        {
            for (int i = 0; i < LegendRenderSet.maxYAxes; i += 1)
            {
                // Pair i shows only when the whole set is visible, plot i is enabled and i is
                // below visibleCount; for example with visibleCount 3 and plot 1 disabled, only
                // pairs 0 and 2 show.
                this.yAxesTitle[i].Visible = this.samplePlots[i].Visible
                    = this.visible && this.plotVisible[i] && i < this.visibleCount;
            }
        }

        private void OnVisibleChanged()
        {
            this.visibleChanged(this, EventArgs.Empty);
        }
    }
}

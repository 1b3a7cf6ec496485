/*
 * Owns the four renderable parts of a graph plane: a grid, left and right vertical bars, and a
 * multi-text element for axes. The set is configured in three ways: by copying another set through
 * Imitate, by applying preview preferences, and by assigning a draw-area informer that is pushed
 * to all four parts. Render does no drawing itself; it raises RenderRequested so a subscriber can
 * draw, for example by using OwnRenders. Dispose releases the four parts once.
 */
using System;

using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;

namespace Agilent.BELDEREX.Analysis.Operation
{
    public class PlaneRenderSet : IDisposable
    {
        #region fields & constructors
        static public readonly PlaneRenderSet Empty = new PlaneRenderSet();

        readonly private RenderableGrid grid;
        readonly private RenderableVerticalBar leftBar, rightBar;
        readonly private RenderableMultiText axesText;
        
        private IDrawAreaInformer drawArea;
        private bool disposed;

        public PlaneRenderSet()
        {
            grid = new RenderableGrid();
            leftBar = new RenderableVerticalBar(-0.015f);
            rightBar = new RenderableVerticalBar(1.015f);
            axesText = new RenderableMultiText(RenderingArea.InsideGraph);
            drawArea = DrawAreaInformers.Empty;
            // A no-op handler lets RenderRequested be raised even when no subscriber is attached.
            RenderRequested = new EventHandler(Fallback);
        }
        #endregion

        #region IDisposable implementation
        public void Dispose()
        {
            // The flag turns repeat calls into no-ops. The draw area is not disposed, because it
            // is supplied from outside.
            if (!disposed)
            {
                grid.Dispose();
                leftBar.Dispose();
                rightBar.Dispose();
                axesText.Dispose();
                disposed = true;
            }
        }
        #endregion

        public void Imitate(PlaneRenderSet org)
        {
            Throw.ForNull(org);
            grid.Imitate(org.grid);
            leftBar.Imitate(org.leftBar);
            rightBar.Imitate(org.rightBar);
            axesText.Imitate(org.axesText);
        }

        public void ApplyPreviewPreferences(IPreviewPreferenceSuite preferences, IGraphAnalysisSetup graphSetup)
        {
            Throw.ForNullArgs(preferences, graphSetup);
            // When the graph setup is disabled nothing changes, and grid colour, grid visibility
            // and bar visibility keep their current values.
            if (graphSetup.Enabled)
            {
                IGraphPreferenceSetup graphPref = preferences.Graph;

                grid.SetColor(graphPref.GridColor);
                grid.SetGridDraw(graphPref.GridVisible);

                // Disable the bars
                leftBar.Visible = false;
                rightBar.Visible = false;
            }
        }

        public IDrawAreaInformer DrawArea
        {
            set
            {
                // A null assignment is replaced by DrawAreaInformers.Empty before it is passed on,
                // so the parts and the getter receive that object instead of null.
                drawArea = value != null ? value : DrawAreaInformers.Empty;
                grid.DrawArea = drawArea;
                leftBar.DrawArea = drawArea;
                rightBar.DrawArea = drawArea;
                axesText.DrawArea = drawArea;
            }
            get { return drawArea; }
        }

        #region CompoundRender handling
        public event EventHandler RenderRequested;
        void Fallback(object sender, EventArgs e) { }
        #endregion 

        #region RenderCompound implementation
        private void OnRenderRequested() { RenderRequested(this, EventArgs.Empty); }

        public void Render() { OnRenderRequested(); }
        #endregion

        public IRender[] OwnRenders
        {
            // A new array on each call, in the order grid, left bar, right bar, axes text.
            get { return new IRender[] { grid, leftBar, rightBar, axesText }; }
        }

        public RenderableGrid Grid { get { return grid; } }
        public RenderableVerticalBar LeftBar { get { return leftBar; } }
        public RenderableVerticalBar RightBar { get { return rightBar; } }
        public RenderableMultiText AxesText { get { return axesText; } }
    }
}

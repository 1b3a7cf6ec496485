using System;
using Csi = Agilent.BELDEREX.Analysis.Methods.ServiceInterface;
using Draw = System.Drawing;

namespace Agilent.BELDEREX.Analysis.Operation {
    /// <summary>
    /// A set of marker renders.
    /// </summary>
    public class MarkerRenderSet: IDisposable {

        #region Constructions

        /// <summary>
        /// Constructs a MarkerRenderSet.
        /// </summary>
        MarkerRenderSet() : this(new RenderableText()) {
        }

        /// <summary>
        /// Constructs a MarkerRenderSet.
        /// </summary>
        /// <param name="argInfoText">The info text renderer.</param>
        public MarkerRenderSet(RenderableText argInfoText) {
            Throw.ForNull(argInfoText);

            // The set always holds exactly eight markers, and Imitate and ApplyPreviewPreferences
            // depend on that fixed length.
            markers = new RenderableMarker[8];
            for (  int i = 0 ; i < markers.Length ; ++i  ) {
                markers[i] = new RenderableMarker();
            }
            this.infoText = argInfoText;
            this.drawArea = DrawAreaInformers.Empty;
        }

        /// <summary>
        /// The empty instance.
        /// </summary>
        public static readonly MarkerRenderSet Empty = new MarkerRenderSet();

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Release resources.
        /// </summary>
        public void Dispose() {
            // Repeated calls do nothing; the info text is not disposed here.
            if( disposed == false ){
                for(  int i = 0 ; i < markers.Length ; ++i  ){
                    markers[i].Dispose();
                }
                disposed = true;
            }
        }

        #endregion

        #region Operations

        /// <summary>
        /// Copies the argument object.
        /// </summary>
        /// <param name="org">The original object.</param>
        public void Imitate(MarkerRenderSet org) {
            Throw.ForNull(org);
            for(  int i = 0 ; i < markers.Length ; ++i  ){
                // Copies marker by marker at the same index; the info text and draw area are not
                // copied.
                markers[i].Imitate(org.markers[i]);
            }
        }

        /// <summary>
        /// Applies preferences.
        /// </summary>
        /// <param name="preferences">Preferences to apply.</param>
        /// <param name="graphSetup">Graph setup.</param>
        public void ApplyPreviewPreferences(
            Csi.IPreviewPreferenceSuite preferences, Csi.IGraphAnalysisSetup graphSetup
        ) {
            Throw.ForNullArgs(preferences, graphSetup);

            // When the graph setup is disabled, every marker keeps its previous colour and
            // visibility.
            if( graphSetup.Enabled ){
                Csi.IGraphPreferenceSetup graph = preferences.Graph;
                Csi.IPlotPreference[] settingt = graph.Plot.Y;
                bool valid = graphSetup.Operation.Marker.Enabled;
                int count = graphSetup.YAxes.Count;
                Draw.Color[] colors = new Draw.Color[settingt.Length];
                for(  int i = 0 ; i < colors.Length ; ++i  ){
                    colors[i] = settingt[i].PlotColor;
                }
                // Colors and preference entries are indexed by marker index, so both arrays must
                // hold at least eight entries or this loop throws.
                for(  int i = 0 ; i < markers.Length ; ++i  ){
                    markers[i].SetColor(colors[i]);
                    // A marker shows only when its plot is visible, markers are enabled in the
                    // graph setup and a Y axis exists for it; with two Y axes only markers 0 and 1
                    // can be visible.
                    markers[i].Visible = settingt[i].Visible && valid && i < count;
                    markers[i].MarkerGuideLineVisibility = preferences.Graph.MarkerGuideLineVisible;
                }
            }
        }

        /// <summary>
        /// Renders.
        /// </summary>
        public void Render(int count) {
            // Clamps the request to the eight markers, so Render(20) updates eight; a zero or
            // negative count updates none but still refreshes the info text.
            count = Math.Min(count, markers.Length);
            for(  int i = 0 ; i < count ; ++i  ){
                markers[i].ApplyChanges();
            }
            infoText.ApplyChanges();
        }

        /// <summary>
        /// Refresh bounds.
        /// </summary>
        public void RefreshBounds() {
            for(  int i = 0 ; i < markers.Length ; ++i  ){
                markers[i].FixUp();
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the DrawArea property value.
        /// </summary>
        public IDrawAreaInformer DrawArea {
            get {
                return this.drawArea;
            }
            set {
                // A null value is replaced by the empty informer, so neither this property nor any
                // marker ever holds null.
                this.drawArea = (value != null) ? value : DrawAreaInformers.Empty;
                // Every marker shares the same informer as the set.
                foreach( RenderableMarker m in this.markers ){
                    m.DrawArea = drawArea;
                }
            }
        }

        /// <summary>
        /// Gets the OwnRenders property value.
        /// </summary> 
        public IRender[] OwnRenders {
            get {
                // Returns the internal array itself, so changes made by callers alter this set.
                return markers;
            }
        }

        /// <summary>
        /// Gets the Markers property value.
        /// </summary> 
        public RenderableMarker[] Markers {
            get {
                return markers;
            }
        }

        /// <summary>
        /// Gets the InfoText property value.
        /// </summary> 
        public RenderableText InfoText {
            get {
                return infoText;
            }
        }

        #endregion

        #region InternalStates

        /// <summary>
        /// Marker renderers.
        /// </summary>
        RenderableMarker[] markers;

        /// <summary>
        /// Information text renderer.
        /// </summary>
        RenderableText infoText;

        /// <summary>
        /// The DrawArea property value.
        /// </summary>
        IDrawAreaInformer drawArea;

        /// <summary>
        /// The flag indicates whether it has been disposed or not.
        /// </summary>
        bool disposed;

        #endregion
    }
}

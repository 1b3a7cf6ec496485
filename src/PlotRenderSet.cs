/*
 * Keeps the plots and markers for each Y component of one graph display, and a collection that
 * stacks several such sets as layers. A PlotRenderSet owns eight plot and eight marker renders. It
 * passes the draw-area informer and preview styling on to them, takes points per Y index, and
 * draws pending lines into the Graphics given by SetGraphics. Drawing, clearing and applying
 * changes all go through one mutex. PlotRenderSetCollection creates, copies and removes sets,
 * hooks each set's render-request event to its own subscribers, and announces renders as they are
 * added or removed. When colour changing is on, earlier-appended sets are blended further toward
 * the change-to colour.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using Agilent.BELDEREX.GuiModels;
using Agilent.BELDEREX.GuiModels.Composition;
using Agilent.BELDEREX.Scripting.Operation;
using AMS = Agilent.BELDEREX.Analysis.Methods.ServiceInterface;
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;

namespace Agilent.BELDEREX.Analysis.Operation {
	// Rendering Set.
	// This handles the renders of the graph display.
	// The owner of this class must be a GraphDisplay.
	public class PlotRenderSet : IGraphDisplay, IDisposable {
		/// <summary>
		/// Slot i holds the plot for Y component i. The constructor fills all eight slots, and the
		/// array is only assigned there.
		/// </summary>
		private RenderablePlot[] plots;				// plots of each Y components.
		private RenderableMarker[] markers;			// markers of each Y components.
		private Graphics graphics;						// the graphics object.
		/// <summary>
		/// Taken by Render, Clear and ApplyChanges. A Mutex can be entered again by the thread that
		/// owns it, so a RenderRequested handler raised from inside Clear may call Render on the
		/// same thread.
		/// </summary>
		private System.Threading.Mutex mutex;		// mutex to prevent from rendering during rendering.
		private IDrawAreaInformer drawArea;			// information of the drawing area.
		private bool disposed;							// the dispose flag.
		
		/// <summary>
		/// Starts out holding the no-op Fallback, so OnRenderRequested can invoke it without a null
		/// check even when nobody has subscribed.
		/// </summary>
		private event EventHandler renderRequested;
		private void Fallback(object sender, EventArgs e) {}
		
		// The constructor and destructor.
		public PlotRenderSet() {
			int size = 8;	// 8 = the maximum number of Y components.
			plots = new RenderablePlot [size];
			markers = new RenderableMarker [size];
			for (int y = 0; y < size; y ++) {
				plots[y] = new RenderablePlot();
				markers[y] = new RenderableMarker();
			}
			graphics = null;
			mutex = new System.Threading.Mutex();
			drawArea = DrawAreaInformers.Empty;
			renderRequested = new EventHandler(Fallback);
		}
		
		public void Dispose() {
			// The flag keeps the renders and the mutex from being disposed twice. Dropping the
			// graphics reference happens on every call.
			if (!disposed) {
				for (int y = 0; y < plots.Length; y ++)
					plots[y].Dispose();
				for (int y = 0; y < markers.Length; y ++)
					markers[y].Dispose();
				mutex.Close();
				disposed = true;
			}
			graphics = null;
		}
		
		// Imitate the org object.
		public void Imitate(PlotRenderSet org) {
			// Copies slot by slot. Both sets got eight slots from the constructor, so org.plots[i]
			// and org.markers[i] exist for every i used here.
			Throw.ForNull(org);
			for (int i = 0; i < plots.Length; i ++)
				plots[i].Imitate(org.plots[i]);
			for (int i = 0; i < markers.Length; i ++)
				markers[i].Imitate(org.markers[i]);
		}
		
    //change default line style
    public void ApplyPreviewPreferences (int setupIndex, IPreviewPreferenceSuite preferences, IGraphAnalysisSetup graphSetup) {
			// Styles each plot from the Y plot preference and the dash style at the same index,
			// then hides every marker. Nothing changes when the graph setup is disabled.
			// Preference i always styles plots[i], so the preference array indexes plot slots
			// directly.
			Throw.ForNullArgs (preferences, graphSetup);
      if (graphSetup.Enabled) {
			  IGraphPreferenceSetup graphPreferences = preferences.Graph;
			  IGraphPreviewPreferenceSetup graphPreview = preferences.GraphPreview;
			  IPlotPreference[] plotPreferences = graphPreferences.Plot.Y;
			  IDashStyleCollection dashStyles = graphPreview.YPlotDashStyles;

        for (int i = 0; i < plotPreferences.Length; i++) {
          IPlotPreference plotPreference = plotPreferences [i];
          DashStyle dashStyle = dashStyles [i];

          Color color = plotPreference.PlotColor;

          if (preferences.Graph.ChangeColorEnabled) {
            Color overColor = preferences.Graph.ChangeToColor;
            // Blends the plot colour toward ChangeToColor by the weight setupIndex/(setupIndex+1):
            // index 0 keeps the colour, 1 goes halfway, 3 goes three quarters. Example: R 200
            // toward 0 at weight 0.5 gives 200 + (int)(-100.0) = 100. The cast truncates toward
            // zero, so each channel stays between its two source values.
            float colorWeight = (float) setupIndex / (float) (setupIndex + 1);

            int overA = color.A + (int) ((overColor.A - color.A) * colorWeight);
            int overR = color.R + (int) ((overColor.R - color.R) * colorWeight);
            int overG = color.G + (int) ((overColor.G - color.G) * colorWeight);
            int overB = color.B + (int) ((overColor.B - color.B) * colorWeight);

            color = Color.FromArgb (overA, overR, overG, overB);
          }

          plots[i].SetColor (color);
          plots[i].SetThickness (plotPreference.Thickness);
          plots[i].SetDashStyle (dashStyle);
          plots[i].SetPlotStyle (plotPreference.PlotStyle);
          plots[i].Visible = plotPreference.Visible;
			  }

			  foreach (RenderableMarker marker in markers) {
				  marker.Visible = false;
          }
			}
    }
		
		//
		// Implementation of the IGraphDisplay.
		//
		// DrawArea
		public IDrawAreaInformer DrawArea {
			get { return drawArea; }
			set {
				// Null is replaced by the Empty informer. The same informer is then pushed into
				// every plot and marker, so all sixteen renders measure against one area.
				drawArea = value != null ? value : DrawAreaInformers.Empty;
				foreach (RenderablePlot plot in plots)
					plot.DrawArea = drawArea;
				foreach (RenderableMarker marker in markers)
					marker.DrawArea = drawArea;
			}
		}
		// renders
		public IRender[] OwnRenders {
			get {
				// Builds a new array on each call, plots first and markers after: entries 0-7 are
				// plots and 8-15 are markers.
				ArrayList result = new ArrayList();
				result.AddRange(plots);
				result.AddRange(markers);
				return (IRender[]) result.ToArray(typeof(IRender));
			}
		}
		
		
		
		// plots
		public RenderablePlot[] Plots { get { return plots; } }
		// markers
		public RenderableMarker[] Markers { get { return markers; } }
				
		// Get a graphics object.
		public void SetGraphics(Graphics argGraphics) {
			// Render draws into this object. It is kept until it is replaced or Dispose drops it.
			graphics = argGraphics;
		}
		
		// append the points to the specified YIndex Plot.
		public void AddPoints(int yIndex, ArrayList points) {
			Throw.ForNull(points);
			// Valid Y indexes are 0 to 7, the slot count fixed in the constructor.
			if (yIndex < 0 || yIndex >= plots.Length)
				throw new ArgumentOutOfRangeException("yIndex");
			plots[yIndex].AddRange(points);
		}
		
		public void BreakPlot(int yIndex) {
			if (yIndex < 0 || yIndex >= plots.Length)
				throw new ArgumentOutOfRangeException("yIndex");
			plots[yIndex].BreakLine();
		}		

		public void Render(int yIndex) {
			if (yIndex < 0 || yIndex >= plots.Length)
				throw new ArgumentOutOfRangeException("yIndex");
			
			// Draws only the pending lines of one plot. It holds the mutex so that Clear or
			// ApplyChanges on another thread cannot change the renders mid-draw.
			this.mutex.WaitOne();
			try {
				// draw the plot.
				plots[yIndex].RenderPendingLines(graphics);
			} finally {
				this.mutex.ReleaseMutex();
			}
		}

		// clear
		public void Clear ()
		{ Clear (false); }
		public void Clear (bool redraw)
		{
			this.mutex.WaitOne ();
			try {
				foreach (RenderablePlot plot in plots)
					plot.Clear ();
				foreach (RenderableMarker marker in markers)
					marker.Visible = false;

				// The redraw request is raised while the mutex is still held, after every plot has
				// been cleared and every marker hidden.
				if (redraw)
					this.OnRenderRequested ();
			} finally {
				this.mutex.ReleaseMutex ();
			}
		}

		// Apply the changes to the renders.
		public void ApplyChanges() {
			this.mutex.WaitOne();
			try {
				foreach (RenderablePlot plot in plots)
					plot.ApplyChanges();
				foreach (RenderableMarker marker in markers)
					marker.ApplyChanges();
			} finally {
				this.mutex.ReleaseMutex();
			}
		}

		//////////////////////////////////////////////////////////////////////////
		// events
		public event System.EventHandler RenderRequested {
			add { renderRequested += value; }
			remove { renderRequested -= value; }
		}

		private void OnRenderRequested() {
			this.renderRequested(this, EventArgs.Empty);
		}

		// natural empty
		public static readonly PlotRenderSet Empty = new PlotRenderSet();
	}
	
	
	// The Rendering Set Collection.
	public class PlotRenderSetCollection : ILayeredGraphDisplay, IDisposable {
		/// <summary>
		/// Holds PlotRenderSet objects in append order. That order sets the colour-blend weight in
		/// ApplyPreviewPreferences.
		/// </summary>
		private System.Collections.ArrayList items;			// rendering set items.
		
		private event EventHandler renderRequested;
		private event RenderObjectEventHandler rendersAdded;
		private event RenderObjectEventHandler rendersRemoved;
		/// <summary>
		/// The no-op handlers given to the three events let the On methods raise them without null
		/// checks.
		/// </summary>
		private static void Fallback(object sender, EventArgs e) {}
		private static void Fallback(object sender, RenderObjectEventArgs e) {}
		
		/// <summary>
		/// Given to every set this collection creates, and to every held set when the property is
		/// set.
		/// </summary>
		private IDrawAreaInformer drawArea;
		
		// The constructor and destructor.
		public PlotRenderSetCollection() {
			items = new ArrayList ();
			renderRequested = new EventHandler(Fallback);
			rendersAdded = new RenderObjectEventHandler (Fallback);
			rendersRemoved = new RenderObjectEventHandler (Fallback);
			drawArea = DrawAreaInformers.Empty;
		}
		
		// Implementation of the IDisposable.
		public void Dispose() {
			// Each held set is disposed, but the list keeps its entries.
			foreach (PlotRenderSet display in items) {
				display.Dispose();
			}
		}
		
		public PlotRenderSet this[int index] {
			// An index outside 0 to Count-1 makes ArrayList throw ArgumentOutOfRangeException.
			get { return items[index] as PlotRenderSet; }
		}

		// Imitate the org object.
		public void Imitate(PlotRenderSetCollection org) {
			Throw.ForNull(org);
			// Old items are announced as removed, unhooked and disposed before the new renders are
			// announced as added.
			this.OnRendersRemoved (this.OwnRenders);
			foreach (PlotRenderSet old in items) {
				old.RenderRequested -= this.renderRequested;
				old.Dispose();
			}
			items.Clear();
			// Each copy is a new set. It gets this collection's draw area before taking org's
			// styling, and it is hooked to this collection's render-request handlers. Sets are
			// never shared with org.
			for (int i = 0; i < org.items.Count; i ++) {
				PlotRenderSet rset = new PlotRenderSet();
				rset.DrawArea = this.drawArea;
				rset.Imitate(org.items[i] as PlotRenderSet);
				rset.RenderRequested += this.renderRequested;
				items.Add(rset);
			}
			this.OnRendersAdded (this.OwnRenders);
		}
    
    //change default line style
    public void ApplyPreviewPreferences (IPreviewPreferenceSuite preferences, IGraphAnalysisSetup graphSetup) {
			Throw.ForNullArgs (preferences, graphSetup);
      if (graphSetup.Enabled) {
        // Counts down from Count-1, so the last-appended set gets index 0 and keeps its colours.
        // With three sets, the first is blended at weight 2/3 and the second at 1/2.
        int itemIndex = items.Count - 1;

        foreach (PlotRenderSet plotRenderSet in items) {
          plotRenderSet.ApplyPreviewPreferences (itemIndex, preferences, graphSetup);
          itemIndex--;
        }
      }
    }
		
		// Ownding renders.
    public IRender[] OwnRenders {
			get {
				ArrayList result = new ArrayList();
				// Concatenates each set's sixteen renders in item order.
				foreach (PlotRenderSet item in items)
					result.AddRange(item.OwnRenders);
				return (IRender[]) result.ToArray(typeof(IRender));
			}
		}
		
		// DrawArea Informer.
		public IDrawAreaInformer DrawArea {
			get { return drawArea; }
			set {
				drawArea = value != null ? value : DrawAreaInformers.Empty;
				foreach (PlotRenderSet item in items)
					item.DrawArea = drawArea;
			}
		}
		
		// Add a display.
		public IGraphDisplay AppendDisplay() {
			PlotRenderSet newRenderSet = new PlotRenderSet();
			newRenderSet.DrawArea = drawArea;
			// Delegates are immutable, so the set receives the collection's handler list as it is
			// at this moment. Handlers added to RenderRequesed later reach only sets appended
			// after them.
			newRenderSet.RenderRequested += this.renderRequested;
			items.Add(newRenderSet);

			this.OnRendersAdded (newRenderSet.OwnRenders);

			return newRenderSet;
		}
		
		// Remove the specified display.
		public void RemoveDisplay(IGraphDisplay display) {
			// A display that is not a PlotRenderSet, or is not held here, is ignored without
			// error. A removed set is unhooked and announced but not disposed.
			PlotRenderSet renderSet = display as PlotRenderSet;
			if (items.Contains(renderSet)) {
				items.Remove(renderSet);
				renderSet.RenderRequested -= this.renderRequested;
				this.OnRendersRemoved (renderSet.OwnRenders);
			}
		}

		public event EventHandler RenderRequesed {
			add { renderRequested += value; }
			remove { renderRequested -= value; }
		}
		
		public event RenderObjectEventHandler RendersAdded {
			add { rendersAdded += value; }
			remove { rendersAdded -= value; }
		}
		
		protected void OnRendersAdded (IRender[] renders) {
			rendersAdded (this, new RenderObjectEventArgs (renders));
		}
		
		public event RenderObjectEventHandler RendersRemoved {
			add { rendersRemoved += value; }
			remove { rendersRemoved -= value; }
		}
		
		protected void OnRendersRemoved (IRender[] renders) {
			rendersRemoved (this, new RenderObjectEventArgs (renders));
		}
	}
}

using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using Message = Agilent.BELDEREX.Nls.AnalysisOperationMessages;
using Agilent.BELDEREX.DataModels;
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;

namespace Agilent.BELDEREX.Analysis.Operation
{
	/// <summary>
	/// The object of IGraphDataView, control data view (plot graph)in Graphic Dialog.
	/// </summary>
	public class GraphPlot : IGraphDataView, IDisposable
	{
		// Analysis setup & parameters.
		IGraphAnalysisSetup analysisSetup = null;
		IGraphAnalysisSetup dataSetup = null;
		IGraphPreferenceSetup dataPreference = null;
		PlotRenderSet renders = null;
		private IGraphicsProvider	graphicsProvider;
		int xDataIndex = -1;
		int[] yDataIndices = null;
		ArrayList cachedData = null;
		INormalizer xNormalizer = null;
		INormalizer[] yNormalizers = null;
		DataBandSet xBand = DataBandSet.Empty;
		DataBandSet[] yBands = new DataBandSet[0];
		bool markerVisible;
		bool tracing;

		/// <summary>
		/// Renders for drawing.
		/// </summary>
		public PlotRenderSet Renders
		{
			get
			{
				return this.renders;
			}
		}

		/// <summary>
		/// Events start with a no-op handler so raising them needs no null check even with no
		/// subscribers.
		/// </summary>
		private event MouseClickPointHandler click = new MouseClickPointHandler(Fallback);
		private event MouseClickPointHandler mouseUp = new MouseClickPointHandler(Fallback);
		private event MouseMoveToPointHandler move = new MouseMoveToPointHandler(point => { return; });

		/// <summary>
		/// Event called when need to update control canvas.
		/// </summary>
		public Action UpdateCanvas
		{
			get;
			set;
		}

		private static void Fallback(System.Drawing.PointF point, ref bool handled) {}

		#region Constructor & Disposer

		/// <summary>
		/// Constructor.
		/// </summary>
		public GraphPlot()
		{
			tracing = false;
			this.markerVisible = tracing;
			cachedData = new ArrayList();
			renders = PlotRenderSet.Empty;
		}

		/// <summary>
		/// Disposer.
		/// </summary>
		public void Dispose()
		{
			if( renders != null )
			{
				foreach( RenderablePlot plot in renders.Plots )
				{
					plot.Click -= new MouseClickPointHandler( this.Plot_Click );
					plot.MouseUp -= new MouseClickPointHandler( this.Plot_MouseUp );
					plot.Move -= new MouseMoveToPointHandler( this.Plot_Move );
				}
				// Setting renders to null means most members fail if called after Dispose.
				renders = null;
			}
			graphicsProvider = null;
			xNormalizer = null;
			yNormalizers = null;
			cachedData = null;
			analysisSetup = null;
			dataSetup = null;
			dataPreference = null;
		}

		#endregion

		#region Settings & Parameters

		/// <summary>
		/// Set the analysis setup.
		/// </summary>
		/// <param name="value">Analysis setup of the plot.</param>
		public void SetAnalysisSetup( IGraphAnalysisSetup value )
		{
			this.SetAnalysisSetup( value, 0, this.dataPreference );
		}

		/// <summary>
		/// Set the analysis setup.
		/// </summary>
		/// <param name="value">Analysis setup of the plot.</param>
		/// <param name="setupIndex">Index of analysis setup in the analysis result.</param>
		/// <param name="activePreference">Active preference setup of the analysis result.</param>
		public void SetAnalysisSetup( IGraphAnalysisSetup value, int setupIndex, IGraphPreferenceSetup activePreference )
		{
			this.analysisSetup = value;
			this.xBand = DataBandSet.Empty;
			this.yBands = new DataBandSet[0];
			this.tracing = false;
			// Markers are hidden without redrawing because the full replot below redraws the view
			// anyway.
			this.SetMarkerVisible( false, false );
			if( this.analysisSetup != null && this.dataSetup != null )
			{
				this.ApplyPreferences( setupIndex, activePreference );
				this.ApplyAxesSetup();
			}
			this.PlotWholeData( cachedData );
		}

		/// <summary>
		/// Get the plot setup.
		/// </summary>
		public IGraphAnalysisSetup DataSetup
		{
			get
			{
				return this.dataSetup;
			}
		}

		public IGraphPreferenceSetup DataPreference
		{
			get
			{
				return this.dataPreference;
			}
		}

		/// <summary>
		/// Set the plot data setup.
		/// </summary>
		/// <param name="setup">Plot data setup.</param>
		/// <param name="preference">Preference for plot data.</param>
		public void SetDataSetup( IGraphAnalysisSetup setup, IGraphPreferenceSetup preference)
		{
			this.renders.Clear();
			this.cachedData.Clear();
			this.xBand = DataBandSet.Empty;
			this.yBands = new DataBandSet[0];
			this.dataSetup = setup;
			this.dataPreference = preference;
			this.tracing = false;
			this.SetMarkerVisible( false, false );
			if( this.analysisSetup != null && this.dataSetup != null )
			{
				this.ApplyPreferences();
				this.ApplyAxesSetup();
			}
		}

		/// <summary>
		/// Get or set the plot display style and coordinate renders.
		/// </summary>
		public IGraphDisplay Display
		{
			get
			{
				return this.renders;
			}
			set
			{
				// Handlers are taken off the old plots before the set is replaced, so replaced
				// plots no longer raise events here.
				foreach( RenderablePlot plot in this.renders.Plots )
				{
					plot.Click -= new MouseClickPointHandler( this.Plot_Click );
					plot.MouseUp -= new MouseClickPointHandler( this.Plot_MouseUp );
					plot.Move -= new MouseMoveToPointHandler( this.Plot_Move );
				}
				// A null or non-PlotRenderSet value falls back to the empty set so later loops
				// never see null.
				this.renders = ( value != null && value is PlotRenderSet ) ? value as PlotRenderSet : PlotRenderSet.Empty;
				this.tracing = false;
				foreach( RenderablePlot plot in this.renders.Plots )
				{
					plot.Click += new MouseClickPointHandler( this.Plot_Click );
					plot.MouseUp += new MouseClickPointHandler( this.Plot_MouseUp );
					plot.Move += new MouseMoveToPointHandler( this.Plot_Move );
				}
				if( this.analysisSetup != null && this.dataSetup != null )
				{
					this.ApplyPreferences();
					this.PlotWholeData( cachedData );

				}
			}
		}

		/// <summary>
		/// Get or set the graphics provider for drawing.
		/// </summary>
		public IGraphicsProvider GraphicsProvider
		{
			get
			{
				return this.graphicsProvider;
			}
			set
			{
				this.graphicsProvider = value;
			}
		}


		/// <summary>
		/// Whether the marker is visible.
		/// </summary>
		public bool Tracing
		{
			get
			{
				return this.tracing;
			}
			set
			{
				this.tracing = value;
				this.SetMarkerVisible( value, true );
			}
		}

		#endregion
	
		#region IGraphDataView Members

		DataBandSet IGraphDataView.XBand
		{
			get
			{
				return this.xBand;
			}
		}

		DataBandSet[] IGraphDataView.YBands
		{
			get
			{
				return this.yBands;
			}
		}

		#endregion

		#region Plot Operations

		/// <summary>
		/// Apply the plot preferences.
		/// </summary>
		public void ApplyPreferences()
		{
			ApplyPreferences(0, this.dataPreference);
		}

		/// <summary>
		/// Apply the plot preferences.
		/// </summary>
		public void ApplyPreferences(int setupIndex, IGraphPreferenceSetup activePreference)
		{
			if( this.dataSetup != null && this.dataPreference != null )
			{
				PlotPreferenceSnapshot[] snapshot = this.dataPreference.Snapshot().Plot.Y;
				// When the data setup and the analysis setup are the same object graph, the curve
				// is drawn one unit thicker.
				bool indepentMeasure = dataSetup.Equals(analysisSetup); 

				const int Max_Y_Axis = 8;
				// Exactly eight Y plots and markers are configured whatever the number of Y axes,
				// so the preference snapshot and the render set must each hold at least eight
				// entries.
				for( int i = 0; i < Max_Y_Axis; i ++ )
				{
					Color col = snapshot[ i ].PlotColor;
					// A hidden plot gets Color.Empty, whose channels are all zero, so blending
					// starts from transparent black, while the marker below keeps the real colour.
					Color snapshotCol = snapshot[ i ].Visible ? col : Color.Empty;
					float thickness = snapshot[ i ].Thickness;
					if (indepentMeasure)
					{
						thickness ++;
					}
					if (activePreference != null && activePreference.ChangeColorEnabled)
					{
						Color toCol = activePreference.ChangeToColor;
						// Blend weight grows with the setup index: 0 keeps the snapshot colour, 1
						// gives 1/2, 3 gives 3/4, so later setups move closer to the target colour
						// without reaching it.
						float weight = (float)setupIndex/(float)(setupIndex + 1);
						int a = snapshotCol.A + (int)((toCol.A - snapshotCol.A) * weight);
						int r = snapshotCol.R + (int)((toCol.R - snapshotCol.R) * weight);
						int g = snapshotCol.G + (int)((toCol.G - snapshotCol.G) * weight);
						int b = snapshotCol.B + (int)((toCol.B - snapshotCol.B) * weight);
						snapshotCol = Color.FromArgb(a, r, g, b);
					}
					this.renders.Markers[i].SetColor( col );
					this.renders.Plots[i].SetColor( snapshotCol );
					this.renders.Plots[i].SetThickness( thickness );
					this.renders.Plots[i].SetPlotStyle( snapshot[ i ].PlotStyle );
				}
			}
		}

		/// <summary>
		/// Apply the plot axes setup.
		/// </summary>
		public void ApplyAxesSetup()
		{
			if( this.analysisSetup != null && this.analysisSetup.Enabled && this.dataSetup != null )
			{
				IAxisSetup xAxis = this.analysisSetup.XAxis;
				IAxisSetupCollection yAxes = this.analysisSetup.YAxes;
				IDescriptorSet descriptors = this.dataSetup.Descriptors;

				// An index of -1 means the descriptor is absent from the data; AddPlot and
				// ExpandBands then skip that axis.
				this.xDataIndex = descriptors.IndexOf( xAxis.Descriptor );
				this.xNormalizer = xAxis.Normalizer;

				int count = yAxes.Count;
				// The arrays are sized to the Y axis count; ClearBands must run after yBands is
				// replaced so the new entries start empty.
				this.yDataIndices = new int[ count ];
				this.yNormalizers = new INormalizer[ count ];
				this.yBands = new DataBandSet[ count ];
				this.ClearBands();
				for( int i = 0; i < count; i ++ )
				{
					IAxisSetup y = yAxes[ i ];
					this.yDataIndices[ i ] = descriptors.IndexOf( y.Descriptor );
					this.yNormalizers[ i ] = y.Normalizer;
				}
			}
			else
			{
				this.xDataIndex = -1;
				this.yDataIndices = null;
				this.xNormalizer = null;
				this.yNormalizers = null;
				this.xBand = DataBandSet.Empty;
				this.yBands = new DataBandSet[0];
			}
		}

		/// <summary>
		/// Set the marker visibility.
		/// </summary>
		/// <param name="visible">Whether the marker is visible.</param>
		/// <param name="redraw">Whether the markers are redrawn.</param>
		private void SetMarkerVisible( bool visible, bool redraw )
		{
			int count = (this.analysisSetup != null) ? this.analysisSetup.YAxes.Count : 0;
			for( int i = 0; i < this.renders.Markers.Length; i ++ )
			{
				// Markers beyond the Y axis count stay hidden even while tracing is on.
				this.renders.Markers[ i ].Visible = visible & ( i < count );
				if( redraw )
				{
					this.renders.Markers[ i ].ApplyChanges();
				}
			}
			this.markerVisible = visible;
		}

		/// <summary>
		/// Clear plotted graph.
		/// </summary>
		public void Clear()
		{
			// Nothing is cleared when the cache is already empty, so renders drawn without cached
			// data stay.
			if ( this.cachedData.Count > 0 )
			{
				this.cachedData.Clear();
				this.renders.Clear(true);
				this.ClearBands();
			}
		}

		public void ClearRendering()
		{
			this.renders.Clear();
		}

		/// <summary>
		/// Set the rown data.
		/// </summary>
		/// <param name="data">Rown data.</param>
		void IGraphDataView.SetData( IQualifiedDouble[][] data )
		{
			Throw.ForNull( data );
			cachedData.Clear();
			this.AddCacheData( data );
			this.tracing = false;
			this.SetMarkerVisible( false, false );
			this.PlotWholeData( cachedData );
		}

		/// <summary>
		/// Plot whole data and bring data to (graph) view.
		/// </summary>
		/// <param name="data">Data to plot.</param>
		private void PlotWholeData( ArrayList data )
		{
			Throw.ForNull( data );
			this.renders.Clear();
			this.ClearBands();
			if( this.analysisSetup == null || !this.analysisSetup.Enabled || this.analysisSetup.YAxes.Count == 0 )
				return;

			// Data is replayed in partitions so each block becomes its own line; Break after each
			// one stops the last point of a block joining the first of the next.
			ArrayList[] parts = this.SplitData( data );
			for( int i = 0; i < parts.Length; i ++ )
			{
				IQualifiedDouble[][] raw = ( IQualifiedDouble[][] )parts[ i ].ToArray( typeof( IQualifiedDouble[] ) );
				this.ExpandBands( raw );
				this.AddPlot( raw );
				this.PresetPendingLines();
				this.Break();
			}
		}

		/// <summary>
		/// Add data to area to plot.
		/// </summary>
		/// <param name="data">The added data.</param>
		void IGraphDataView.AddDataRange( IQualifiedDouble[][] data )
		{
			Throw.ForNull( data );
			// Rows are cached before the enable check so a later full replot still includes them.
			this.AddCacheData( data );
			if( this.analysisSetup == null || !this.analysisSetup.Enabled || this.analysisSetup.YAxes.Count == 0 )
				return;
			this.ExpandBands( data );
			// Without a graphics provider the bands grow but nothing is added to the renders until
			// the next full replot.
			if(graphicsProvider!=null)
			{
				// The reading thread draws nothing into the window, which libgdiplus may not draw
				// on from two threads at once: the new lines are only taken into the plot, and the
				// canvas update that AddPlot hands to the window's thread draws them.
				ISynchronizeInvoke window = graphicsProvider as ISynchronizeInvoke;
				if( window != null && window.InvokeRequired )
				{
					this.AddPlot( data );
					this.PresetPendingLines();
					return;
				}
				Graphics g=graphicsProvider.CreateGraphics();
				// Incremental drawing favours speed because it runs for every batch of new data.
				g.SmoothingMode = SmoothingMode.HighSpeed;
				g.CompositingQuality = CompositingQuality.HighSpeed;
				this.AddPlot( data );
				this.RenderPendingLines( g );
				g.Dispose();
			}
		}

		/// <summary>
		/// Plot data (into renders).
		/// </summary>
		/// <param name="data">The added data.</param>
		private void AddPlot( IQualifiedDouble[][] data )
		{
			if( data == null || data.Length == 0 ) return;
			if( xDataIndex < 0 || xNormalizer == null ) return;

			double[] xcoords = new double[ data.Length ];
			for( int i = 0; i < data.Length; i ++ )
			{
				xcoords[ i ] = this.xNormalizer.Normalize( data[ i ][ this.xDataIndex ].Value );
			}
			int ycount = this.analysisSetup.YAxes.Count;
			// The marker X comes from the last row of this batch, so markers follow the most
			// recently added data.
			double rx = xcoords[ data.Length - 1 ];
			double[] ys = new double[ ycount ];
			for( int j = 0; j < ycount; j ++ )
			{
				if( this.yDataIndices[ j ] >= 0 && this.yNormalizers[ j ] != null )
				{
					ArrayList points = new ArrayList();
					for( int i = 0; i < data.Length; i ++ )
					{
						double y = this.yNormalizers[ j ].Normalize( data[ i ][ this.yDataIndices[ j ] ].Value );
						// Points that are NaN, infinite or at least 1e6 after normalising cannot
						// become drawable floats; each one ends the current segment so the line is
						// broken rather than joined across the gap.
						if( !double.IsNaN( xcoords[ i ] ) && !double.IsNaN( y ) && !double.IsInfinity( xcoords[ i ] ) && !double.IsInfinity( y ) && Math.Abs( xcoords[ i ] ) < 1e6d && Math.Abs( y ) < 1e6d )
						{
							points.Add( new PointF( ( float )xcoords[ i ], ( float )y ) );
						}
						else
						{
							this.renders.Plots[ j ].AddRange( points );
							this.renders.Plots[ j ].BreakLine();
							points = new ArrayList();
						}
						// The last row's Y is kept even when it was rejected above, so the marker
						// check below may see an out-of-range or NaN value.
						if ( i == data.Length -1) { ys[j] = y; }
					}
					this.renders.Plots[ j ].AddRange( points );
				}
			}
			
			for ( int j=0; j < ycount; j++ )
			{
				if( this.yDataIndices[ j ] >= 0 && this.yNormalizers[ j ] != null )
				{
					if( double.IsNaN( rx ) || double.IsNaN( ys[j] ) )
					{
						 this.renders.Markers[ j ].Visible = false;
					}
					else
					{
						double rxx, ryy;
						RectangleF crr = this.renders.DrawArea.RenderRatio;
						// Clamp the trace marker into the render area so a last point outside the
						// view still shows at the edge.
						rxx = rx < crr.Left ? crr.Left : rx > crr.Right ? crr.Right : rx;
						ryy = ys[j] < crr.Top ? crr.Top : ys[j] > crr.Bottom ? crr.Bottom : ys[j];
						this.renders.Markers[ j ].Visible = this.markerVisible;
						this.renders.Markers[ j ].SetLocation( new PointF( ( float )rxx, ( float )ryy ) );
					}
				}
			}

			if( this.UpdateCanvas != null )
				this.UpdateCanvas();
		}

		/// <summary>
		/// Plot the lines that is pending in the render object.
		/// </summary>
		/// <param name="g">Graphics object.</param>
		private void RenderPendingLines( Graphics g )
		{
			Throw.ForNull( g );
			int ycount = this.analysisSetup.YAxes.Count;

			for( int j = 0; j < ycount; j ++ )
			{
				// Markers are updated before the pending lines are drawn.
				this.renders.Markers[ j ].ApplyChanges();
			}

			for( int j = 0; j < ycount; j ++ )
			{
				this.renders.Plots[ j ].RenderPendingLines( g );
			}

			g.Flush( FlushIntention.Flush );
		}

		private void PresetPendingLines()
		{
			int ycount = this.analysisSetup.YAxes.Count;
			for( int j = 0; j < ycount; j ++ )
			{
				this.renders.Plots[ j ].PresetPendingLines();
			}
		}

		private void AddCacheData(IQualifiedDouble[][] data)
		{
			Throw.ForNull(data);
			for(int i=0; i < data.Length; i++)
				this.cachedData.Add(data[i]);
		}

		public void BreakPlot()
		{
			Break();
		}

		private void Break()
		{
			foreach(RenderablePlot plot in this.renders.Plots)
				plot.BreakLine();
		}

		public void PresetRendering()
		{
			this.PlotWholeData( cachedData );
			for (int i=0; i < this.renders.Markers.Length; i++)
				this.renders.Markers[i].FixUp();
		}
		/// <summary>
		/// Split the data by blocks.
		/// </summary>
		/// <param name="data">Data to split.</param>
		/// <returns>Splited data.</returns>
		ArrayList[] SplitData( ArrayList data )
		{
			Throw.ForNull( data );
			if( this.dataSetup != null )
			{
				int splitSize = this.dataSetup.PartitionSize;
				ArrayList area = new ArrayList();
				ArrayList areas = new ArrayList();
				for( int i = 0; i < data.Count; i ++ )
				{
					area.Add( data[ i ] );
					// A partition size of zero or less never splits, so all data ends up in one
					// area.
					if( splitSize > 0 && ( i + 1 ) % splitSize == 0 )
					{
						areas.Add( area );
						area = new ArrayList();
					}
				}
				if( area.Count > 0 ) areas.Add( area );
				return ( ArrayList[] )areas.ToArray( typeof( ArrayList ) );
			}
			else
			{
				// Without a data setup nothing is plotted, even though the cache keeps its rows.
				return new ArrayList[ 0 ];
			}
		}

		/// <summary>
		/// Clear data band.
		/// </summary>
		private void ClearBands()
		{
			xBand = DataBandSet.Empty;
			for( int i = 0; i < this.yBands.Length; i ++ )
			{
				this.yBands[ i ] = DataBandSet.Empty;
			}
		}
		/// <summary>
		/// Expand data band.
		/// </summary>
		/// <param name="data">Expanded data.</param>
		private void ExpandBands( IQualifiedDouble[][] data )
		{
			if( this.xDataIndex >= 0 )
			{
				for( int j = 0; j < data.Length; j ++ )
				{
					double value = data[ j ][ this.xDataIndex ].Value;
					if( !Double.IsNaN( value ) && !Double.IsInfinity( value ) )
						xBand.Include( value );
				}
			}

			int ycount = this.analysisSetup.YAxes.Count;
			for( int i = 0; i < ycount; i ++ )
			{
				if( this.yDataIndices[ i ] >= 0 )
				{
					for( int j = 0; j < data.Length; j ++ )
					{
						double value = data[ j ][ this.yDataIndices[ i ] ].Value;
						if( !Double.IsNaN( value ) && !Double.IsInfinity( value ) )
							yBands[ i ].Include( value );
					}
				}
			}
		}

		#endregion
		#region Event Handlers, Event Handler
		/// <summary>
		/// Click to plot
		/// </summary>
		/// <param name="point">The measured point.</param>
		/// <param name="handled">If the event is handled.</param>
		private void Plot_Click( PointF point, ref bool handled )
		{
			this.OnClick( point, ref handled );
		}
		/// <summary>
		/// Click to be plot.
		/// </summary>
		internal event MouseClickPointHandler Click
		{
			add
			{
				click += value;
			}
			remove
			{
				click -= value;
			}
		}
		/// <summary>
		/// Click to plot.
		/// </summary>
		/// <param name="point">The measured point.</param>
		/// <param name="handled">If the event is handled.</param>
		private void OnClick( PointF point, ref bool handled )
		{
			this.click( point, ref handled );
		}

		/// <summary>
		/// Mouse up for plot.
		/// </summary>
		/// <param name="point">The measured point.</param>
		/// <param name="handled">If the event is handled.</param>
		private void Plot_MouseUp( PointF point, ref bool handled )
		{
			this.OnMouseUp( point, ref handled );
		}

		/// <summary>
		/// Mouse up for plot.
		/// </summary>
		internal event MouseClickPointHandler MouseUp
		{
			add
			{
				this.mouseUp += value;
			}
			remove
			{
				this.mouseUp -= value;
			}
		}
		/// <summary>
		/// Mouse up to plot.
		/// </summary>
		/// <param name="point">The measured point.</param>
		/// <param name="handled">If the event is handled.</param>
		private void OnMouseUp( PointF point, ref bool handled )
		{
			this.mouseUp( point, ref handled );
		}

		/// <summary>
		/// Mouse move for plot.
		/// </summary>
		/// <param name="point">The measured point.</param>
		private void Plot_Move( PointF point )
		{
			this.OnMove( point );
		}

		/// <summary>
		/// Mouse move to plot.
		/// </summary>
		internal event MouseMoveToPointHandler Move
		{
			add
			{
				this.move += value;
			}
			remove
			{
				this.move -= value;
			}
		}
		/// <summary>
		/// Mouse move to plot.
		/// </summary>
		/// <param name="point">The measured point.</param>
		private void OnMove( PointF point )
		{
			this.move( point );
		}

		public bool CheckPointIsNear( float x, float y )
		{
			
			foreach( RenderablePlot plot in this.renders.Plots)
				if( plot.CheckPointIsNear( x, y ) )
					return true;
			return false;

		}

		#endregion
	}
}

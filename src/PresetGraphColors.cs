/*
 * Holds a named set of graph colours (background, text, grid, line, second-variable label,
 * change-to and eight plot colours) and moves them between a PreferenceEditProxy and a form's
 * colour buttons. Three static presets are built through the array constructor. The proxy
 * constructor loads the proxy's current colours and leaves the label blank. SetColorsToProxy and
 * SetColorsToGUI push the set outward. Equivalent tests whether a proxy currently holds exactly
 * these colours, and ToString returns the label.
 */
using System.Windows.Forms ;
using System.Drawing ;

namespace Agilent.BELDEREX.Analysis.Operation
{
	internal class PresetGraphColors
	{
		private string displayLabel ;
		private Color bgColor ;
		private Color textColor ;
		private Color gridColor ;
		private Color lineColor ;
		private Color var2LabelColor ;
		private Color changeToColor ;
		/// <summary>
		/// Always exactly 8 entries, because both constructors allocate it at that size; every loop
		/// below runs over this length.
		/// </summary>
		private Color[] plotColors ;

		/// <summary>
		/// Opaque with a blue component of 1, so its ARGB differs from Color.Black and IsEqualARGB
		/// treats the two as different colours.
		/// </summary>
		private static Color black = Color.FromArgb( 255, 0, 0, 1 ) ;

		public static readonly PresetGraphColors ClassicTest = new PresetGraphColors
			( "Standard",
			Color.White,
			black,
			Color.FromArgb ( 200,200,200 ),
			Color.FromArgb ( 255,0,200 ),
			Color.FromArgb ( 80,80,80 ),
			Color.FromArgb ( 255,160,160 ),
			new Color[] {
				Color.FromArgb( 0, 0,180 ),
				Color.FromArgb( 255,100, 0 ),
				Color.FromArgb( 0,180, 0 ),
				Color.FromArgb( 120, 80, 40 ),
				Color.FromArgb( 255, 0, 0 ),
				Color.FromArgb( 255, 200, 0 ),
				Color.FromArgb( 150, 0,230 ),
				Color.FromArgb( 0,170,150 ) }
		) ;

		public static readonly PresetGraphColors TracerTest = new PresetGraphColors
			( "Tracer Test",
			black,
			Color.White,
			Color.DimGray,
			Color.Pink,
			Color.LightGray,
			Color.LightPink,
			new Color[] {
				Color.Yellow,
				Color.Lime,
				Color.Aqua,
				Color.FromArgb( 255, 80, 255 ),
				Color.FromArgb( 160,160, 0 ),
				Color.FromArgb( 80,160, 80 ),
				Color.FromArgb( 0,128,192 ),
				Color.FromArgb( 160, 40,160 ) }
		) ;

		public static readonly PresetGraphColors Grayscale = new PresetGraphColors
			( "Grayscale",
			Color.White,
			black,
			Color.Gray,
			Color.LightGray,
			Color.LightGray,
			Color.White,
			new Color[] {
				Color.FromArgb( 0,0,0 ),
				Color.FromArgb( 32,32,32 ),
				Color.FromArgb( 64,64,64 ),
				Color.FromArgb( 96,96,96 ),
				Color.FromArgb( 128,128,128 ),
				Color.FromArgb( 160,160,160 ),
				Color.FromArgb( 192,192,192 ),
				Color.FromArgb( 224,224,224 ) }
		) ;


		// --------------------------------------------------
		// constructor
		// --------------------------------------------------
		public PresetGraphColors( string label,
			Color bg, Color text, Color grid, Color line, Color var2Label, Color changeTo,
			Color[] plots )
		{
			this.displayLabel = label ;
			// Allocated before the copy so that a short plots array leaves its trailing entries at
			// the default Color, which has A, R, G and B all 0.
			this.plotColors = new Color[ 8 ] ;
	  
			this.bgColor = bg ;
			this.textColor = text ;
			this.gridColor = grid ;
			this.lineColor = line ;
			this.var2LabelColor = var2Label ;
			this.changeToColor = changeTo ;

			// Copies at most 8 colours: a 10-entry array keeps its first 8 and ignores the other
			// 2, while a 5-entry array fills indexes 0 to 4 only. A null array throws here.
			for ( int i = 0 ; i < plots.Length ; i++ ) 
			{
				if ( i >= this.plotColors.Length )
				{
					break ;
				}
				else 
				{
					this.plotColors[ i ] = plots[ i ] ;
				}
			}
		}

		public PresetGraphColors( PreferenceEditProxy proxy )
		{
			this.displayLabel = string.Empty ;
			this.plotColors = new Color[ 8 ] ;
			
			// The label stays blank because the proxy supplies colours only.
			this.GetColorsFromProxy ( proxy ) ;
		}


		public override string ToString()
		{
			return this.displayLabel ;
		}


		// --------------------------------------------------
		// getter/setter
		// --------------------------------------------------
		public void SetColorsToProxy( PreferenceEditProxy proxy )
		{
			proxy.BgColor = this.bgColor ;
			proxy.TextColor = this.textColor ;
			proxy.GridColor = this.gridColor ;
			proxy.LineColor = this.lineColor ;
			proxy.Var2LabelColor = this.var2LabelColor ;
			proxy.ChangeToColor = this.changeToColor ;

			// Sends all 8 plot slots, including any default colours left by a short constructor
			// array.
			for ( int i = 0 ; i < this.plotColors.Length ; i++ ) 
			{
				proxy.SetPlotColor ( i, this.plotColors[ i ] ) ;
			}
		}

		/// <summary>
		/// The plots array must hold at least 8 buttons, or indexing throws after the six single
		/// buttons have already been recoloured.
		/// </summary>
		public void SetColorsToGUI( Button bg, Button text, Button grid, Button line, Button var2Label, Button changeTo, Button[] plots )
		{
			bg.BackColor = this.bgColor ;
			text.BackColor = this.textColor ;
			grid.BackColor = this.gridColor ;
			line.BackColor = this.lineColor ;
			var2Label.BackColor = this.var2LabelColor ;
			changeTo.BackColor = this.changeToColor ;

			for ( int i = 0 ; i < this.plotColors.Length ; i++ ) 
			{
				plots[i].BackColor = this.plotColors[ i ] ;
			}
		}


		public void GetColorsFromProxy( PreferenceEditProxy proxy )
		{
			this.bgColor = proxy.BgColor ;
			this.textColor = proxy.TextColor ;
			this.gridColor = proxy.GridColor ;
			this.lineColor = proxy.LineColor ;
			this.var2LabelColor = proxy.Var2LabelColor ;
			this.changeToColor= proxy.ChangeToColor ;
			for ( int i = 0 ; i < this.plotColors.Length ; i++ ) 
			{
				this.plotColors[ i ] = proxy.GetPlotColor( i ) ;
			}
		}

		/// <summary>
		/// Returns false at the first mismatch. The six single colours are checked before the 8
		/// plot colours.
		/// </summary>
		public bool Equivalent( PreferenceEditProxy proxy )
		{
			bool isEqual =
				IsEqualARGB ( this.bgColor,       proxy.BgColor ) &&
				IsEqualARGB ( this.textColor,     proxy.TextColor ) &&
				IsEqualARGB ( this.gridColor,     proxy.GridColor ) &&
				IsEqualARGB ( this.lineColor,     proxy.LineColor ) &&
				IsEqualARGB ( this.var2LabelColor,proxy.Var2LabelColor ) &&
				IsEqualARGB ( this.changeToColor, proxy.ChangeToColor ) ;

			if ( !isEqual )
			{
				return false ;
			}

			for ( int i = 0 ; i < this.plotColors.Length ; i++ ) 
			{
				if ( !IsEqualARGB ( this.plotColors[ i ], proxy.GetPlotColor( i ) ) )
				{
					return false ;
				}
			}
			return true ;
		}

		/// <summary>
		/// Compares only the four channels, so a named Color.White and
		/// Color.FromArgb(255,255,255,255) count as equal, although Color.Equals treats them as
		/// different.
		/// </summary>
		private static bool IsEqualARGB( Color color1, Color color2 )
		{
			return color1.A == color2.A &&
				color1.R == color2.R &&
				color1.G == color2.G &&
				color1.B == color2.B ;
		}

	}
}

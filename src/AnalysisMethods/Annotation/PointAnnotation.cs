using System.Drawing;
using System.Globalization;
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;
using Agilent.BELDEREX.InterOpModels;

namespace Agilent.BELDEREX.Analysis.Methods
{
	/// <summary>A text placed at a point of the plot, given by its values on the X axis and on a Y axis.</summary>
	public class PointAnnotation : AutoReferable, IPointAnnotation
	{
		/// <summary>The font of a new annotation: its size follows the graph, DefaultFontSize where a point size applies.</summary>
		public const string DefaultFontName = "Arial";
		public const float DefaultFontSize = 8f;

		private readonly int yAxisIndex;
		private readonly FontPreferenceSetup font = new FontPreferenceSetup(DefaultFontName, RelativeTextSize.Medium, DefaultFontSize);
		private string text = string.Empty;
		private double realX;
		private double realY;
		private Color foreColor = Color.Black;
		private Color backColor = Color.Empty;
		private bool framing;
		private bool visible = true;

		public PointAnnotation(int yAxisIndex)
		{
			this.yAxisIndex = yAxisIndex;
		}

		/// <summary>The Y axis the point's Y value is on.</summary>
		public int YAxisIndex
		{
			get { return this.yAxisIndex; }
		}

		public string Text
		{
			get { return this.text; }
			set { this.text = value ?? string.Empty; }
		}

		public double RealX
		{
			get { return this.realX; }
			set { this.realX = value; }
		}

		public double RealY
		{
			get { return this.realY; }
			set { this.realY = value; }
		}

		public IFontPreferenceSetup Font
		{
			get { return this.font; }
		}

		public Color ForeColor
		{
			get { return this.foreColor; }
			set { this.foreColor = value; }
		}

		public Color BackColor
		{
			get { return this.backColor; }
			set { this.backColor = value; }
		}

		public bool Framing
		{
			get { return this.framing; }
			set { this.framing = value; }
		}

		public bool Visible
		{
			get { return this.visible; }
			set { this.visible = value; }
		}

		/// <summary>Everything the user can change, as one text, to tell whether it changed.</summary>
		internal string GetState()
		{
			return string.Join("|", this.yAxisIndex.ToString(CultureInfo.InvariantCulture), this.text,
				this.realX.ToString("R", CultureInfo.InvariantCulture), this.realY.ToString("R", CultureInfo.InvariantCulture),
				this.foreColor.ToArgb().ToString(CultureInfo.InvariantCulture), this.backColor.ToArgb().ToString(CultureInfo.InvariantCulture),
				this.framing.ToString(), this.visible.ToString(), this.font.FontName, this.font.RelativeSize.ToString(),
				this.font.Size.ToString("R", CultureInfo.InvariantCulture));
		}
	}
}

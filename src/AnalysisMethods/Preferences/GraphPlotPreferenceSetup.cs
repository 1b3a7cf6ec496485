using System;
using System.Drawing;
using System.Xml;
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;

namespace Agilent.BELDEREX.Analysis.Methods
{
	/// <summary>
	/// The look of the curves of the Y1..Y8 axes, one PlotPreference per axis. The array is given
	/// out as it is, so that a caller writes into the curves' settings directly.
	/// </summary>
	public class GraphPlotPreferenceSetup : IGraphPlotPreferenceSetup, ICloneable
	{
		/// <summary>The number of Y axes a graph has.</summary>
		public const int YAxesCount = 8;

		/// <summary>The factory colours of the Y1..Y8 curves, those of the standard colour scheme.</summary>
		private static readonly Color[] defaultColors =
		{
			Color.FromArgb(0, 0, 180),
			Color.FromArgb(255, 100, 0),
			Color.FromArgb(0, 180, 0),
			Color.FromArgb(120, 80, 40),
			Color.FromArgb(255, 0, 0),
			Color.FromArgb(255, 200, 0),
			Color.FromArgb(150, 0, 230),
			Color.FromArgb(0, 170, 150),
		};

		private readonly PlotPreference[] y;

		public GraphPlotPreferenceSetup()
		{
			this.y = new PlotPreference[YAxesCount];
			for (int i = 0; i < YAxesCount; i++)
			{
				this.y[i] = new PlotPreference(Color.Empty, 1f, true, PlotStyle.Line);
			}
			this.Reset();
		}

		/// <summary>The curves of Y1..Y8; the array holds PlotPreference objects only.</summary>
		public IPlotPreference[] Y
		{
			get { return this.y; }
		}

		public object Clone()
		{
			GraphPlotPreferenceSetup clone = new GraphPlotPreferenceSetup();
			clone.SetValues(this);
			return clone;
		}

		/// <summary>Returns to the factory defaults: distinct colours, visible, thickness 1, drawn as lines.</summary>
		internal void Reset()
		{
			for (int i = 0; i < YAxesCount; i++)
			{
				this.y[i].PlotColor = defaultColors[i];
				this.y[i].Thickness = 1f;
				this.y[i].Visible = true;
				this.y[i].PlotStyle = PlotStyle.Line;
			}
		}

		/// <summary>Takes the settings of the curves of <paramref name="source"/>, as far as it has curves.</summary>
		internal void SetValues(IGraphPlotPreferenceSetup source)
		{
			IPlotPreference[] sourceY = source.Y;
			for (int i = 0; i < YAxesCount && i < sourceY.Length; i++)
			{
				this.y[i].SetValues(sourceY[i]);
			}
		}

		/// <summary>Writes one Y element per curve under <paramref name="element"/>.</summary>
		internal void WriteXml(XmlElement element)
		{
			foreach (PlotPreference plot in this.y)
			{
				plot.WriteXml(PreferenceXml.AddElement(element, "Y"));
			}
		}

		/// <summary>Reads the Y elements in order; curves without an element keep their settings.</summary>
		internal void ReadXml(XmlElement element)
		{
			if (element == null) return;
			int i = 0;
			foreach (XmlNode node in element.ChildNodes)
			{
				XmlElement child = node as XmlElement;
				if (child == null || child.Name != "Y") continue;
				if (i >= YAxesCount) break;
				this.y[i++].ReadXml(child);
			}
		}
	}
}

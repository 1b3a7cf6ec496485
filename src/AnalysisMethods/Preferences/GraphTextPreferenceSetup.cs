using System;
using System.Xml;
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;

namespace Agilent.BELDEREX.Analysis.Methods
{
	/// <summary>The fonts of the graph's axis titles, scale numbers and legend.</summary>
	public class GraphTextPreferenceSetup : IGraphTextPreferenceSetup, ICloneable
	{
		/// <summary>The factory font of the graph's texts.</summary>
		public const string DefaultFontName = "Arial";
		/// <summary>The factory point size, used when a relative size is cleared.</summary>
		public const float DefaultFontSize = 10f;

		private readonly FontPreferenceSetup axisTitle;
		private readonly FontPreferenceSetup scaleText;
		private readonly FontPreferenceSetup legend;

		public GraphTextPreferenceSetup()
		{
			this.axisTitle = CreateDefaultFont();
			this.scaleText = CreateDefaultFont();
			this.legend = CreateDefaultFont();
		}

		public IFontPreferenceSetup AxisTitle
		{
			get { return this.axisTitle; }
		}

		public IFontPreferenceSetup ScaleText
		{
			get { return this.scaleText; }
		}

		public IFontPreferenceSetup Legend
		{
			get { return this.legend; }
		}

		public object Clone()
		{
			GraphTextPreferenceSetup clone = new GraphTextPreferenceSetup();
			clone.SetValues(this);
			return clone;
		}

		private static FontPreferenceSetup CreateDefaultFont()
		{
			return new FontPreferenceSetup(DefaultFontName, RelativeTextSize.Medium, DefaultFontSize);
		}

		/// <summary>Returns to the factory defaults: every text in the default font at the medium relative size.</summary>
		internal void Reset()
		{
			FontPreferenceSetup factory = CreateDefaultFont();
			this.axisTitle.SetValues(factory);
			this.scaleText.SetValues(factory);
			this.legend.SetValues(factory);
		}

		/// <summary>Takes the fonts of <paramref name="source"/>.</summary>
		internal void SetValues(IGraphTextPreferenceSetup source)
		{
			this.axisTitle.SetValues(source.AxisTitle);
			this.scaleText.SetValues(source.ScaleText);
			this.legend.SetValues(source.Legend);
		}

		/// <summary>Writes one element per text under <paramref name="element"/>.</summary>
		internal void WriteXml(XmlElement element)
		{
			this.axisTitle.WriteXml(PreferenceXml.AddElement(element, "AxisTitle"));
			this.scaleText.WriteXml(PreferenceXml.AddElement(element, "ScaleText"));
			this.legend.WriteXml(PreferenceXml.AddElement(element, "Legend"));
		}

		/// <summary>Reads what WriteXml wrote; a text without an element keeps its font.</summary>
		internal void ReadXml(XmlElement element)
		{
			this.axisTitle.ReadXml(PreferenceXml.Child(element, "AxisTitle"));
			this.scaleText.ReadXml(PreferenceXml.Child(element, "ScaleText"));
			this.legend.ReadXml(PreferenceXml.Child(element, "Legend"));
		}
	}
}

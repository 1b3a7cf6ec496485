using System;
using System.Drawing;
using System.Xml;
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;

namespace Agilent.BELDEREX.Analysis.Methods
{
	/// <summary>
	/// The look of the curves of one Y axis: colour, line thickness, whether they are drawn and
	/// how.
	/// </summary>
	public class PlotPreference : IPlotPreference, ICloneable
	{
		private Color plotColor;
		private float thickness;
		private bool visible;
		private PlotStyle plotStyle;

		public PlotPreference(Color plotColor, float thickness, bool visible, PlotStyle plotStyle)
		{
			this.plotColor = plotColor;
			this.thickness = thickness;
			this.visible = visible;
			this.plotStyle = plotStyle;
		}

		public Color PlotColor
		{
			get { return this.plotColor; }
			set { this.plotColor = value; }
		}

		public float Thickness
		{
			get { return this.thickness; }
			set { this.thickness = value; }
		}

		public bool Visible
		{
			get { return this.visible; }
			set { this.visible = value; }
		}

		public PlotStyle PlotStyle
		{
			get { return this.plotStyle; }
			set { this.plotStyle = value; }
		}

		public object Clone()
		{
			return this.MemberwiseClone();
		}

		/// <summary>Takes every setting of <paramref name="source"/>.</summary>
		internal void SetValues(IPlotPreference source)
		{
			this.plotColor = source.PlotColor;
			this.thickness = source.Thickness;
			this.visible = source.Visible;
			this.plotStyle = source.PlotStyle;
		}

		/// <summary>Writes the settings as attributes of <paramref name="element"/>.</summary>
		internal void WriteXml(XmlElement element)
		{
			PreferenceXml.Write(element, "Color", this.plotColor);
			PreferenceXml.Write(element, "Thickness", this.thickness);
			PreferenceXml.Write(element, "Visible", this.visible);
			PreferenceXml.Write(element, "Style", this.plotStyle);
		}

		/// <summary>Reads what WriteXml wrote; an attribute that is missing leaves its value as it is.</summary>
		internal void ReadXml(XmlElement element)
		{
			this.plotColor = PreferenceXml.Read(element, "Color", this.plotColor);
			this.thickness = PreferenceXml.Read(element, "Thickness", this.thickness);
			this.visible = PreferenceXml.Read(element, "Visible", this.visible);
			this.plotStyle = PreferenceXml.Read(element, "Style", this.plotStyle);
		}
	}
}

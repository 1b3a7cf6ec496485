using System;
using System.Globalization;
using System.Xml;
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;
using Agilent.BELDEREX.DataModels;
using Agilent.BELDEREX.InterOpModels;

namespace Agilent.BELDEREX.Analysis.Methods
{
	/// <summary>
	/// The titles and dash styles of the preview and print preview. An empty title stands for the
	/// name of the axis's quantity. The factory defaults are empty titles and solid lines.
	/// </summary>
	public class GraphPreviewPreferenceSetup : AutoReferable, IGraphPreviewPreferenceSetup, ICloneable
	{
		/// <summary>The name of the element that holds a preview preference.</summary>
		public const string XmlElementName = "GraphPreview";

		private string title;
		private string xAxisTitle;
		private readonly PreferenceStringCollection yAxesTitle;
		private readonly DashStyleCollection yPlotDashStyles;
		private DashStyle line1DashStyle;
		private DashStyle line2DashStyle;

		/// <summary>Raised after SetValues or Reset changed the preference as a whole.</summary>
		internal event EventHandler Changed;

		/// <summary>A preview preference with the factory defaults.</summary>
		public GraphPreviewPreferenceSetup()
		{
			this.yAxesTitle = new PreferenceStringCollection(GraphPlotPreferenceSetup.YAxesCount);
			this.yPlotDashStyles = new DashStyleCollection(GraphPlotPreferenceSetup.YAxesCount);
			this.ResetValues();
		}

		/// <summary>The graph's title; null is stored as empty.</summary>
		public string Title
		{
			get { return this.title; }
			set { this.title = value ?? string.Empty; }
		}

		/// <summary>The X axis title; empty for the name of the X quantity. Null is stored as empty.</summary>
		public string XAxisTitle
		{
			get { return this.xAxisTitle; }
			set { this.xAxisTitle = value ?? string.Empty; }
		}

		/// <summary>The titles of Y1..Y8; empty for the name of the axis's quantity.</summary>
		public IStringCollection YAxesTitle
		{
			get { return this.yAxesTitle; }
		}

		/// <summary>The dash styles of the Y1..Y8 curves.</summary>
		public IDashStyleCollection YPlotDashStyles
		{
			get { return this.yPlotDashStyles; }
		}

		public DashStyle Line1DashStyle
		{
			get { return this.line1DashStyle; }
			set
			{
				if (value == null) throw new ArgumentNullException("value");
				this.line1DashStyle = value;
			}
		}

		public DashStyle Line2DashStyle
		{
			get { return this.line2DashStyle; }
			set
			{
				if (value == null) throw new ArgumentNullException("value");
				this.line2DashStyle = value;
			}
		}

		/// <summary>A deep copy: editing it leaves this preference as it is.</summary>
		public object Clone()
		{
			GraphPreviewPreferenceSetup clone = new GraphPreviewPreferenceSetup();
			clone.CopyFrom(this);
			return clone;
		}

		public void SetValues(IGraphPreviewPreferenceSetup source)
		{
			if (source == null) throw new ArgumentNullException("source");
			this.CopyFrom(source);
			this.OnChanged();
		}

		public void Reset()
		{
			this.ResetValues();
			this.OnChanged();
		}

		private void OnChanged()
		{
			EventHandler handler = this.Changed;
			if (handler != null)
			{
				handler(this, EventArgs.Empty);
			}
		}

		private void ResetValues()
		{
			this.title = string.Empty;
			this.xAxisTitle = string.Empty;
			this.yAxesTitle.Clear();
			this.yPlotDashStyles.Fill(DashStyle.Solid);
			this.line1DashStyle = DashStyle.Solid;
			this.line2DashStyle = DashStyle.Solid;
		}

		private void CopyFrom(IGraphPreviewPreferenceSetup source)
		{
			if (ReferenceEquals(source, this)) return;
			this.Title = source.Title;
			this.XAxisTitle = source.XAxisTitle;
			this.yAxesTitle.SetValues(source.YAxesTitle);
			this.yPlotDashStyles.SetValues(source.YPlotDashStyles);
			this.Line1DashStyle = source.Line1DashStyle;
			this.Line2DashStyle = source.Line2DashStyle;
		}

		/// <summary>Writes the titles and styles into <paramref name="element"/>, one Y element per Y axis.</summary>
		internal void WriteXml(XmlElement element)
		{
			PreferenceXml.Write(element, "Title", this.title);
			PreferenceXml.Write(element, "XAxisTitle", this.xAxisTitle);
			PreferenceXml.Write(element, "Line1DashStyle", this.line1DashStyle.Name);
			PreferenceXml.Write(element, "Line2DashStyle", this.line2DashStyle.Name);
			for (int i = 0; i < this.yAxesTitle.Count; i++)
			{
				XmlElement y = PreferenceXml.AddElement(element, "Y");
				PreferenceXml.Write(y, "Title", this.yAxesTitle[i]);
				PreferenceXml.Write(y, "DashStyle", this.yPlotDashStyles[i].Name);
			}
		}

		/// <summary>Reads what WriteXml wrote; what the element does not hold keeps its value.</summary>
		internal void ReadXml(XmlElement element)
		{
			if (element == null) return;
			this.Title = PreferenceXml.Read(element, "Title", this.title);
			this.XAxisTitle = PreferenceXml.Read(element, "XAxisTitle", this.xAxisTitle);
			this.line1DashStyle = ReadDashStyle(element, "Line1DashStyle", this.line1DashStyle);
			this.line2DashStyle = ReadDashStyle(element, "Line2DashStyle", this.line2DashStyle);
			int i = 0;
			foreach (XmlNode node in element.ChildNodes)
			{
				XmlElement y = node as XmlElement;
				if (y == null || y.Name != "Y") continue;
				if (i >= this.yAxesTitle.Count) break;
				this.yAxesTitle[i] = PreferenceXml.Read(y, "Title", this.yAxesTitle[i]);
				this.yPlotDashStyles[i] = ReadDashStyle(y, "DashStyle", this.yPlotDashStyles[i]);
				i++;
			}
		}

		private static DashStyle ReadDashStyle(XmlElement element, string name, DashStyle fallback)
		{
			string text = PreferenceXml.Read(element, name, fallback.Name);
			DashStyle style = DashStyle.FromName(text);
			if (style == null)
			{
				throw new FormatException(string.Format(CultureInfo.InvariantCulture, "'{0}' is not a dash style.", text));
			}
			return style;
		}
	}
}

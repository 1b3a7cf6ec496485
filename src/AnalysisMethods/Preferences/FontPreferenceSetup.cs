using System;
using System.Xml;
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;

namespace Agilent.BELDEREX.Analysis.Methods
{
	/// <summary>
	/// A font preference: its name, and either a size relative to the graph or, when the relative
	/// size is Empty, a point size within MinSize..MaxSize. While a relative size applies, the
	/// point size is only kept (an annotation's size menu passes 0 until a point size is picked).
	/// </summary>
	[Serializable]
	public class FontPreferenceSetup : IFontPreferenceSetup, ICloneable
	{
		public const float DefaultMinSize = 4f;
		public const float DefaultMaxSize = 72f;

		private string fontName;
		private RelativeTextSize relativeSize;
		private float size;

		public FontPreferenceSetup(string fontName, RelativeTextSize relativeSize, float size)
		{
			this.fontName = fontName;
			this.relativeSize = relativeSize;
			this.Size = size;
		}

		public string FontName
		{
			get { return this.fontName; }
			set { this.fontName = value; }
		}

		public RelativeTextSize RelativeSize
		{
			get { return this.relativeSize; }
			set { this.relativeSize = value ?? RelativeTextSize.Empty; }
		}

		public float Size
		{
			get { return this.size; }
			set
			{
				if (RelativeTextSize.Empty.Equals(this.relativeSize) && (value < this.MinSize || value > this.MaxSize))
				{
					throw new FontSizeOutOfRangeException(this.MinSize, this.MaxSize);
				}
				this.size = value;
			}
		}

		public float MinSize
		{
			get { return DefaultMinSize; }
		}

		public float MaxSize
		{
			get { return DefaultMaxSize; }
		}

		public object Clone()
		{
			return this.MemberwiseClone();
		}

		/// <summary>Takes the name and sizes of <paramref name="source"/>.</summary>
		internal void SetValues(IFontPreferenceSetup source)
		{
			this.FontName = source.FontName;
			this.RelativeSize = source.RelativeSize;
			this.Size = source.Size;
		}

		/// <summary>Writes the name and sizes as attributes of <paramref name="element"/>.</summary>
		internal void WriteXml(XmlElement element)
		{
			PreferenceXml.Write(element, "FontName", this.fontName);
			PreferenceXml.Write(element, "RelativeSize", this.relativeSize.ToString());
			PreferenceXml.Write(element, "Size", this.size);
		}

		/// <summary>Reads what WriteXml wrote; an attribute that is missing leaves its value as it is.</summary>
		internal void ReadXml(XmlElement element)
		{
			this.FontName = PreferenceXml.Read(element, "FontName", this.fontName);
			this.RelativeSize = RelativeTextSize.FromSizeName(PreferenceXml.Read(element, "RelativeSize", this.relativeSize.ToString()));
			this.Size = PreferenceXml.Read(element, "Size", this.size);
		}
	}
}

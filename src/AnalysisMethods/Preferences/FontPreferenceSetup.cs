using System;
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;

namespace Agilent.BELDEREX.Analysis.Methods
{
	/// <summary>
	/// A font preference: its name, and either a size relative to the graph or, when the relative
	/// size is Empty, a point size within MinSize..MaxSize.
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
				if (value < this.MinSize || value > this.MaxSize)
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
	}
}

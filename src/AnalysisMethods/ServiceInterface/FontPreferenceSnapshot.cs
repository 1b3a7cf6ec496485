/*
 * Copies a font preference's name, relative size and point size when made, so later edits to that
 * preference do not show in it.
 */
using System;

namespace Agilent.BELDEREX.Analysis.Methods.ServiceInterface
{
	/// <summary>The state of a font preference at one moment.</summary>
	[Serializable]
	public class FontPreferenceSnapshot
	{
		public FontPreferenceSnapshot(IFontPreferenceSetup source)
		{
			this.FontName = source.FontName;
			this.RelativeSize = source.RelativeSize;
			this.Size = source.Size;
		}

		public string FontName { get; private set; }
		public RelativeTextSize RelativeSize { get; private set; }
		public float Size { get; private set; }
	}
}

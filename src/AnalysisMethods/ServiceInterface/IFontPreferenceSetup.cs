namespace Agilent.BELDEREX.Analysis.Methods.ServiceInterface
{
	/// <summary>A font: its name and either a size relative to the graph or a point size.</summary>
	public interface IFontPreferenceSetup
	{
		string FontName { get; set; }
		/// <summary>Empty when the point size applies.</summary>
		RelativeTextSize RelativeSize { get; set; }
		/// <summary>The point size; FontSizeOutOfRangeException outside MinSize..MaxSize.</summary>
		float Size { get; set; }
		float MinSize { get; }
		float MaxSize { get; }
	}
}

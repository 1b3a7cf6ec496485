namespace Agilent.BELDEREX.Analysis.Methods.ServiceInterface
{
	/// <summary>Shows whether several data displays are in use.</summary>
	public interface IMultiDisplayIndicator
	{
		bool Applied { get; set; }
	}
}

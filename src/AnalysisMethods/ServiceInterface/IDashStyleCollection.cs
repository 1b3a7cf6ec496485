namespace Agilent.BELDEREX.Analysis.Methods.ServiceInterface
{
	/// <summary>The dash styles of the Y1..Y8 curves of the preview.</summary>
	public interface IDashStyleCollection
	{
		int Count { get; }
		DashStyle this[int index] { get; set; }
	}
}

namespace Agilent.BELDEREX.Analysis.Methods.ServiceInterface
{
	/// <summary>The pointers of a graph.</summary>
	public interface IGraphPointerSetup
	{
		bool Visible { get; set; }
		/// <summary>True if the pointers changed since the last Preserve.</summary>
		bool Modified { get; }
		void Preserve();
		/// <summary>Adds a pointer at the marker on the Y axis <paramref name="yIndex"/>; TooManyPointersException past the limit, InvalidValuePointingException where the marker has no valid value.</summary>
		IPointer Add(int yIndex);
		void Remove(IPointer pointer);
		void Clear();
		/// <summary>The pointers of the Y axis <paramref name="yIndex"/>; the others in <paramref name="others"/>.</summary>
		IPointer[] Point(int yIndex, out IPointer[] others);
		/// <summary>The index of the data point nearest to (x, y).</summary>
		double GetNearestIndex(IAxisSetup xAxis, double x, IAxisSetup yAxis, double y);
	}
}

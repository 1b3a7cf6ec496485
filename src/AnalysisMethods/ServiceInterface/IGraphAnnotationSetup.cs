namespace Agilent.BELDEREX.Analysis.Methods.ServiceInterface
{
	/// <summary>The text annotations of a graph.</summary>
	public interface IGraphAnnotationSetup
	{
		bool Visible { get; set; }
		/// <summary>True if the annotations changed since the last Preserve.</summary>
		bool Modified { get; }
		void Preserve();
		/// <summary>Adds an annotation on the Y axis <paramref name="yIndex"/>; TooManyAnnotationsException past the limit.</summary>
		IPointAnnotation Add(int yIndex);
		void Remove(IPointAnnotation annotation);
		void Clear();
		/// <summary>The annotations of the Y axis <paramref name="yIndex"/>; the others in <paramref name="others"/>.</summary>
		IPointAnnotation[] Annotate(int yIndex, out IPointAnnotation[] others);
	}
}

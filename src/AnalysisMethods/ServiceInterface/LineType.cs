namespace Agilent.BELDEREX.Analysis.Methods.ServiceInterface
{
	/// <summary>The kind of an analysis line.</summary>
	public enum LineType
	{
		None,
		/// <summary>Through two points.</summary>
		Normal,
		/// <summary>Of a given gradient through a point.</summary>
		Gradient,
		/// <summary>Tangent to the data at a point.</summary>
		Tangent,
		/// <summary>Regression of the data between two points.</summary>
		Regression,
		/// <summary>Through the marker, on linear axes.</summary>
		LinearMarker,
		/// <summary>Through the marker, on a logarithmic axis.</summary>
		LogMarker,
		/// <summary>Of a gradient the user sets.</summary>
		Func,
	}
}

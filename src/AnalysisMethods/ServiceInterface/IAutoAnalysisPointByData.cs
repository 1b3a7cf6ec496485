using Agilent.BELDEREX.InterOpModels;

namespace Agilent.BELDEREX.Analysis.Methods.ServiceInterface
{
	/// <summary>A point found on the data: the first point where a datum reaches a value, searched from the start or from where another datum reaches another value.</summary>
	public interface IAutoAnalysisPointByData : IAutoReferable
	{
		/// <summary>The name of the datum of the condition.</summary>
		string Datum { get; set; }
		/// <summary>The value the datum reaches, as an expression.</summary>
		string Value { get; set; }
		/// <summary>True: the search starts where StartAtDatum reaches StartAtValue.</summary>
		bool StartAt { get; set; }
		string StartAtDatum { get; set; }
		string StartAtValue { get; set; }
	}
}

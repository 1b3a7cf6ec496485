using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;
using Agilent.BELDEREX.InterOpModels;

namespace Agilent.BELDEREX.Analysis.Methods
{
	/// <summary>
	/// A point found on the data: the first point of the curve where the datum (a column name of
	/// the data) reaches the value, searched from the start of the curve or, with StartAt, from
	/// where StartAtDatum first reaches StartAtValue. The values are expressions.
	/// </summary>
	public class AutoAnalysisPointByData : AutoReferable, IAutoAnalysisPointByData
	{
		private string datum = string.Empty;
		private string value = string.Empty;
		private bool startAt;
		private string startAtDatum = string.Empty;
		private string startAtValue = string.Empty;

		public string Datum
		{
			get { return this.datum; }
			set { this.datum = value ?? string.Empty; }
		}

		public string Value
		{
			get { return this.value; }
			set { this.value = value ?? string.Empty; }
		}

		public bool StartAt
		{
			get { return this.startAt; }
			set { this.startAt = value; }
		}

		public string StartAtDatum
		{
			get { return this.startAtDatum; }
			set { this.startAtDatum = value ?? string.Empty; }
		}

		public string StartAtValue
		{
			get { return this.startAtValue; }
			set { this.startAtValue = value ?? string.Empty; }
		}
	}
}

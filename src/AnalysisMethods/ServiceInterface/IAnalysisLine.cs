using Agilent.BELDEREX.InterOpModels;

namespace Agilent.BELDEREX.Analysis.Methods.ServiceInterface
{
	/// <summary>An analysis line: through two cursors, or a line of a given gradient, tangent or regression.</summary>
	public interface IAnalysisLine : IAutoReferable
	{
		bool Enabled { get; set; }
		bool Fix { get; set; }
		LineType Type { get; set; }
		IAnalysisCursor Cursor1 { get; }
		IAnalysisCursor Cursor2 { get; }
		void Activate();
		void GetStatus(out bool enabled, out bool active, out bool fix, out LineType type);
		void GetNormalPoints(out double x1, out double y1, out double x2, out double y2);
		/// <summary>The X intercept, and the gradient and Y intercept on the two given Y axes.</summary>
		void GetProperties(int yIndexLeft, int yIndexRight, out double interceptX, out double gradientLeft, out double interceptYLeft, out double gradientRight, out double interceptYRight);
		double GetGradient();
		void SetGradient(double gradient);
		void IncrementGradient(int count);
	}
}

using System;
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;
using Agilent.BELDEREX.InterOpModels;

namespace Agilent.BELDEREX.Analysis.Methods
{
	/// <summary>What a display shows of a result: its vector and scalar parts, and its names.</summary>
	public class AnalysisSetup : AutoReferable, IAnalysisSetup
	{
		private readonly IVectorAnalysisSetup vector;
		private readonly IScalarAnalysisSetup scalar;
		private readonly string name;
		private readonly string deviceID;
		private volatile string title;

		public AnalysisSetup(string title, string name, string deviceID, IVectorAnalysisSetup vector, IScalarAnalysisSetup scalar)
		{
			if (vector == null) throw new ArgumentNullException("vector");
			if (scalar == null) throw new ArgumentNullException("scalar");
			this.title = title ?? string.Empty;
			this.name = name ?? string.Empty;
			this.deviceID = deviceID ?? string.Empty;
			this.vector = vector;
			this.scalar = scalar;
		}

		public IVectorAnalysisSetup Vector
		{
			get { return this.vector; }
		}

		public IScalarAnalysisSetup Scalar
		{
			get { return this.scalar; }
		}

		/// <summary>The caption of the result's tab and window; the measurement may change it while it runs.</summary>
		public string Title
		{
			get { return this.title; }
			set { this.title = value ?? string.Empty; }
		}

		public string Name
		{
			get { return this.name; }
		}

		public string DeviceID
		{
			get { return this.deviceID; }
		}
	}
}

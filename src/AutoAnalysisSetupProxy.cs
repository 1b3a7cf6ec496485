/*
 * Wraps an IAutoAnalysisSetup for editing. The line and marker sub-proxies are built once in the
 * constructor, Interpolation passes straight through, and the Var2 step count, script and enable
 * flag are read once into local fields. The count and script are exposed through a NumericProxy
 * created on first access, whose setters write both the local field and the setup. Dispose
 * releases the marker and lines in the reverse order of their creation.
 */
using System;
using Agilent.BELDEREX.InterOpModels;
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;
using Agilent.BELDEREX.DataModels;
using Agilent.BELDEREX.GuiModels;

namespace Agilent.BELDEREX.Analysis.Operation
{
	internal class AutoAnalysisSetupProxy : SingleAutoRefHolder
	{
		#region フィールド

		private IAutoAnalysisSetup setup;
		private AutoAnalysisLineProxy line1, line2;
		private AutoAnalysisMarkerProxy marker;
		private INumericProxy var2StepProxy;
		/// <summary>
		/// Read from the setup once at construction; later reads go through these fields, not the
		/// setup.
		/// </summary>
		private IntegralQualifiedDouble var2StepCount;
		private string var2Script;
		private bool var2StepEnable;
		#endregion

		#region コンストラクタ

		/// <summary>
		/// The base constructor has already received argSetup before this null check.
		/// </summary>
		internal AutoAnalysisSetupProxy(IAutoAnalysisSetup argSetup) : base(argSetup)
		{
			if (argSetup == null)
			{
				throw new ArgumentNullException();
			}
			this.setup = argSetup;
			this.line1 = new AutoAnalysisLineProxy(this.setup.Line1);
			this.line2 = new AutoAnalysisLineProxy(this.setup.Line2);
			this.marker = new AutoAnalysisMarkerProxy(this.setup.Marker);
			this.var2StepCount = new IntegralQualifiedDouble(this.setup.Var2StepCount);
			this.var2Script = this.setup.Var2StepScript;
			this.var2StepEnable = this.setup.Var2StepEnable;
		}

		#endregion

		#region メソッド

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				marker.Dispose();
				line2.Dispose();
				line1.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

		#region プロパティ

		internal bool Interpolation
		{
			get { return this.setup.Interpolation; }
			set { this.setup.Interpolation = value; }
		}

		internal AutoAnalysisLineProxy Line1
		{
			get
			{
				return line1;
			}
		}

		internal AutoAnalysisLineProxy Line2
		{
			get
			{
				return line2;
			}
		}

		internal AutoAnalysisMarkerProxy Marker
		{
			get
			{
				return marker;
			}
		}

		public bool Var2StepEnable
		{
			get { return this.var2StepEnable; }
		}

		public INumericProxy Var2StepProxy
		{
			get
			{
				// Created on first access and reused; the two trailing arguments are passed as
				// null.
				if (this.var2StepProxy == null)
				{
					this.var2StepProxy = new NumericProxy(
						new NumericProxy.SetValueMethod(this.SetVar2StepCount),
						new NumericProxy.GetValueMethod(this.GetVar2StepCount),
						new NumericProxy.SetScriptMethod(this.SetVar2StepScript),
						new NumericProxy.GetScriptMethod(this.GetVar2StepScript),
						null, null);
				}
				return this.var2StepProxy;
			}
		}
		#endregion

		/// <summary>
		/// Returns the cached value, not a fresh read from the setup.
		/// </summary>
		private IQualifiedDouble GetVar2StepCount()
		{
			return var2StepCount;
		}

		/// <summary>
		/// Counts below 1 are clamped to 1, and fractions are dropped when stored; for example, 0.4
		/// is stored as 1 and 3.7 as 3. Setting a number clears the setup's script and the
		/// cached var2Script.
		/// </summary>
		private void SetVar2StepCount(IQualifiedDouble value)
		{
			double actualValue = value.Value;
			if (value.Value < 1)
			{
				actualValue = 1;
			}
			QualifiedDoubleBase count = var2StepCount;
			count.Value = actualValue;
			setup.Var2StepCount = (int)actualValue;
			var2Script = null;
			setup.Var2StepScript = null;
		}

		private string GetVar2StepScript()
		{
			return var2Script;
		}

		/// <summary>
		/// Leaves the step count untouched, while setting a count clears the script.
		/// </summary>
		private void SetVar2StepScript(string value)
		{
			var2Script = value;
			setup.Var2StepScript = value;
		}
	}
}

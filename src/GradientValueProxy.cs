using System;

using Agilent.BELDEREX.GuiModels;
using Agilent.BELDEREX.DataModels;

namespace Agilent.BELDEREX.Analysis.Operation
{
	/// <summary>
	/// Holds the gradient edited in the gradient value dialog, and gives the dialog's field a
	/// numeric proxy that reads and writes it.
	/// </summary>
	public class GradientValueProxy
	{
		private double gradient;
		private NumericProxy gradientProxy;

		public GradientValueProxy()
		{
			gradient = 0.0;
			gradientProxy = null;
		}

		/// <summary>
		/// The gradient of the analysis line. Setting it shows the new value in a bound field.
		/// </summary>
		public double Gradient
		{
			get { return gradient; }
			set
			{
				gradient = value;
				if (gradientProxy != null)
				{
					gradientProxy.AssertValueChange();
				}
			}
		}

		/// <summary>
		/// Proxy of the gradient for a numeric field; the gradient has no unit of its own, so the
		/// field shows and takes a plain number with an optional unit prefix.
		/// </summary>
		internal INumericProxy GradientProxy
		{
			get
			{
				if (gradientProxy == null)
				{
					gradientProxy = new NumericProxy(
						new NumericProxy.SetValueMethod(SetGradient),
						new NumericProxy.GetValueMethod(GetGradient),
						null, null, null, null);
				}
				return gradientProxy;
			}
		}

		private IQualifiedDouble GetGradient()
		{
			return new QualifiedDouble(gradient);
		}

		/// <summary>
		/// The field hands over what the user typed; a value that is not a finite number is
		/// refused, and the field then shows the gradient as it was.
		/// </summary>
		private void SetGradient(IQualifiedDouble value)
		{
			Throw.ForNull(value);
			if (double.IsNaN(value.Value) || double.IsInfinity(value.Value))
			{
				throw new ArgumentOutOfRangeException("value");
			}
			gradient = value.Value;
		}
	}
}

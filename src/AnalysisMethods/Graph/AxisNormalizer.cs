using System;
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;
using Agilent.BELDEREX.DataModels;

namespace Agilent.BELDEREX.Analysis.Methods
{
	/// <summary>
	/// Maps the values of an axis range to 0..1 and back, through the scale of the axis: the value
	/// itself on a linear axis, its common logarithm on a logarithmic one. The range is fixed; an
	/// axis makes a new normalizer when its range or scale changes, so that a reader on another
	/// thread always works with one consistent range.
	/// </summary>
	public abstract class AxisNormalizer : INormalizer
	{
		private readonly double scaleMin;
		private readonly double scaleSpan;

		protected AxisNormalizer(double scaleMin, double scaleMax)
		{
			this.scaleMin = scaleMin;
			this.scaleSpan = scaleMax - scaleMin;
		}

		/// <summary>The normalizer of the given scale type over min..max (min maps to 0, max to 1).</summary>
		public static AxisNormalizer Create(ScaleDescriptorBase scaleType, double min, double max)
		{
			if (scaleType != null && scaleType.IsLog())
			{
				return new CommonLogNormalizer(min, max);
			}
			return new LinearNormalizer(min, max);
		}

		/// <summary>The scale value of the range minimum.</summary>
		public double ScaleMin
		{
			get { return this.scaleMin; }
		}

		/// <summary>The scale value of the range maximum less that of the minimum (negative for a reversed axis).</summary>
		public double ScaleSpan
		{
			get { return this.scaleSpan; }
		}

		/// <summary>The scale value of <paramref name="value"/>; NaN where the scale cannot show it.</summary>
		public abstract double ToScale(double value);

		/// <summary>The value of the scale value <paramref name="scale"/>.</summary>
		public abstract double FromScale(double scale);

		public double Normalize(double value)
		{
			return (this.ToScale(value) - this.scaleMin) / this.scaleSpan;
		}

		public double[] Normalize(double[] values)
		{
			double[] normals = (double[])values.Clone();
			this.NormalizeOn(normals);
			return normals;
		}

		public void NormalizeOn(double[] values)
		{
			for (int i = 0; i < values.Length; i++)
			{
				values[i] = this.Normalize(values[i]);
			}
		}

		public double Denormalize(double normal)
		{
			return this.FromScale(this.scaleMin + normal * this.scaleSpan);
		}
	}
}

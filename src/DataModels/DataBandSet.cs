using System;

namespace Agilent.BELDEREX.DataModels
{
	/// <summary>
	/// The band of values some data covers: its least and greatest value, and the least and
	/// greatest of its positive values (what a logarithmic axis can show). A struct, so that
	/// Include grows a field or an array element in place.
	/// </summary>
	[Serializable]
	public struct DataBandSet
	{
		private bool filled;
		private double min;
		private double max;
		private double positiveMin;
		private double positiveMax;

		/// <summary>The band of no data.</summary>
		public static DataBandSet Empty
		{
			get { return new DataBandSet(); }
		}

		public bool IsEmpty
		{
			get { return !this.filled; }
		}

		public double Min
		{
			get { return this.filled ? this.min : double.NaN; }
		}

		public double Max
		{
			get { return this.filled ? this.max : double.NaN; }
		}

		/// <summary>True if some of the data is positive.</summary>
		public bool HasPositive
		{
			get { return this.filled && this.positiveMax > 0; }
		}

		public double PositiveMin
		{
			get { return this.HasPositive ? this.positiveMin : double.NaN; }
		}

		public double PositiveMax
		{
			get { return this.HasPositive ? this.positiveMax : double.NaN; }
		}

		/// <summary>Grows the band to include <paramref name="value"/>; NaN and infinities are ignored.</summary>
		public void Include(double value)
		{
			if (double.IsNaN(value) || double.IsInfinity(value)) return;
			if (!this.filled)
			{
				this.filled = true;
				this.min = this.max = value;
				this.positiveMin = double.PositiveInfinity;
				this.positiveMax = 0;
			}
			else
			{
				this.min = Math.Min(this.min, value);
				this.max = Math.Max(this.max, value);
			}
			if (value > 0)
			{
				this.positiveMin = Math.Min(this.positiveMin, value);
				this.positiveMax = Math.Max(this.positiveMax, value);
			}
		}

		/// <summary>The band covering both bands.</summary>
		public static DataBandSet Union(DataBandSet a, DataBandSet b)
		{
			if (!b.filled) return a;
			if (!a.filled) return b;
			DataBandSet u = a;
			u.Include(b.min);
			u.Include(b.max);
			if (b.HasPositive)
			{
				u.Include(b.positiveMin);
				u.Include(b.positiveMax);
			}
			return u;
		}
	}
}

using System;
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;
using Agilent.BELDEREX.DataModels;
using Agilent.BELDEREX.InterOpModels;

namespace Agilent.BELDEREX.Analysis.Methods
{
	/// <summary>
	/// One axis of a graph: the datum it shows, its scale type and range, and the normalizer that
	/// maps its values to the plot. The range and the scale type change together with the
	/// normalizer, under a lock of their own, so that a reader thread never sees one without the
	/// other.
	/// </summary>
	public class AxisSetup : AutoReferable, IAxisSetup
	{
		/// <summary>The group names an axis can take; the empty name is no group.</summary>
		private static readonly string[] groupNames = { string.Empty, "A", "B", "C", "D" };

		/// <summary>A linear range narrower than this share of its magnitude is widened by ConformRange.</summary>
		private const double MinRelativeSpan = 1e-12;
		/// <summary>The magnitudes ConformRange keeps a logarithmic range within.</summary>
		private const double MinLogMagnitude = 1e-300;
		private const double MaxLogMagnitude = 1e300;

		private readonly object sync = new object();
		private IDescriptor descriptor;
		private ScaleDescriptorBase scaleType;
		private double min;
		private double max;
		private AxisNormalizer normalizer;
		private bool runTimeAutoScale;
		private string groupName = string.Empty;

		public AxisSetup(IDescriptor descriptor, ScaleDescriptorBase scaleType, double min, double max)
		{
			if (descriptor == null) throw new ArgumentNullException("descriptor");
			if (scaleType == null) throw new ArgumentNullException("scaleType");
			this.descriptor = descriptor;
			this.SetScale(scaleType, min, max);
		}

		public IDescriptor Descriptor
		{
			get { return this.descriptor; }
			set
			{
				if (value == null) throw new ArgumentNullException("value");
				this.descriptor = value;
			}
		}

		public ScaleDescriptorBase ScaleType
		{
			get { lock (this.sync) return this.scaleType; }
			set
			{
				if (value == null) throw new ArgumentNullException("value");
				lock (this.sync) this.SetScale(value, this.min, this.max);
			}
		}

		/// <summary>A copy of the range: changing its values changes the axis only when it is assigned back.</summary>
		public IQualifiedDoubleRange Range
		{
			get { lock (this.sync) return new QualifiedDoubleRange(this.min, this.max); }
			set
			{
				if (value == null) throw new ArgumentNullException("value");
				lock (this.sync) this.SetScale(this.scaleType, value.MinValue.Value, value.MaxValue.Value);
			}
		}

		public bool RunTimeAutoScale
		{
			get { return this.runTimeAutoScale; }
			set { this.runTimeAutoScale = value; }
		}

		public string GroupName
		{
			get { return this.groupName; }
			set { this.groupName = value ?? string.Empty; }
		}

		public string[] GroupNames
		{
			get { return (string[])groupNames.Clone(); }
		}

		public INormalizer Normalizer
		{
			get { return this.normalizer; }
		}

		/// <summary>The normalizer with its scale: what lines and zooming compute with.</summary>
		public AxisNormalizer ScaleNormalizer
		{
			get { return this.normalizer; }
		}

		/// <summary>Negative when the range lies mostly below 0 (a logarithmic axis of negative values).</summary>
		public AxisPolarity Polarity
		{
			get { lock (this.sync) return this.min + this.max < 0 ? AxisPolarity.Negative : AxisPolarity.Positive; }
		}

		/// <summary>Reads the scale type and the range in one step.</summary>
		public void GetScale(out ScaleDescriptorBase scaleType, out double min, out double max)
		{
			lock (this.sync)
			{
				scaleType = this.scaleType;
				min = this.min;
				max = this.max;
			}
		}

		/// <summary>Sets the scale type and the range in one step; false if they were already so.</summary>
		public bool SetScale(ScaleDescriptorBase scaleType, double min, double max)
		{
			lock (this.sync)
			{
				if (scaleType.Equals(this.scaleType) && min.Equals(this.min) && max.Equals(this.max))
				{
					return false;
				}
				this.scaleType = scaleType;
				this.min = min;
				this.max = max;
				this.normalizer = AxisNormalizer.Create(scaleType, min, max);
				return true;
			}
		}

		/// <summary>Sets the range, keeping the scale type; false if it was already so.</summary>
		public bool SetRange(double min, double max)
		{
			lock (this.sync) return this.SetScale(this.scaleType, min, max);
		}

		/// <summary>
		/// Throws InvalidAxisValueRangeException for a range that is not finite, that is empty
		/// (min = max), or that reaches 0 or crosses it on a logarithmic axis.
		/// </summary>
		public void Verify()
		{
			ScaleDescriptorBase scale;
			double lo, hi;
			this.GetScale(out scale, out lo, out hi);
			if (!IsFinite(lo) || !IsFinite(hi) || lo == hi || (scale.IsLog() && Math.Sign(lo) * Math.Sign(hi) <= 0))
			{
				throw new InvalidAxisValueRangeException(this.descriptor.Name);
			}
		}

		/// <summary>
		/// Keeps a logarithmic range within the magnitudes a double can show, and widens a linear
		/// range too narrow for its magnitude about its centre.
		/// </summary>
		public void ConformRange()
		{
			lock (this.sync)
			{
				double lo = this.min, hi = this.max;
				if (this.scaleType.IsLog())
				{
					lo = Math.Sign(lo) * Math.Min(Math.Max(Math.Abs(lo), MinLogMagnitude), MaxLogMagnitude);
					hi = Math.Sign(hi) * Math.Min(Math.Max(Math.Abs(hi), MinLogMagnitude), MaxLogMagnitude);
				}
				else
				{
					double least = Math.Max(Math.Abs(lo), Math.Abs(hi)) * MinRelativeSpan;
					if (Math.Abs(hi - lo) < least)
					{
						double centre = (lo + hi) / 2;
						double half = (hi >= lo ? least : -least) / 2;
						lo = centre - half;
						hi = centre + half;
					}
				}
				this.SetScale(this.scaleType, lo, hi);
			}
		}

		public IAxisSetup CreateSetup()
		{
			AxisSetup setup = new AxisSetup(this.descriptor, ScaleTypeSet.Linear, 0, 1);
			setup.CopyFrom(this);
			return setup;
		}

		/// <summary>Takes every setting of <paramref name="source"/>: datum, scale, range, auto-scale and group.</summary>
		public void CopyFrom(IAxisSetup source)
		{
			IQualifiedDoubleRange range = source.Range;
			this.Descriptor = source.Descriptor;
			this.SetScale(source.ScaleType, range.MinValue.Value, range.MaxValue.Value);
			this.RunTimeAutoScale = source.RunTimeAutoScale;
			this.GroupName = source.GroupName;
		}

		internal static bool IsFinite(double value)
		{
			return !double.IsNaN(value) && !double.IsInfinity(value);
		}
	}
}

using System;
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;
using Agilent.BELDEREX.DataModels;

namespace Agilent.BELDEREX.Analysis.Methods
{
	/// <summary>
	/// The scale types and ranges of the axes of a graph at one moment, with the data each axis
	/// showed: an entry of the undo and redo buffers, the ranges of a setup, or the ranges one
	/// graph hands to another.
	/// </summary>
	internal sealed class AxesState
	{
		private readonly Entry x;
		private readonly Entry[] ys;

		private AxesState(Entry x, Entry[] ys)
		{
			this.x = x;
			this.ys = ys;
		}

		/// <summary>The state of the given axes; a null Y axis has no entry.</summary>
		public static AxesState Capture(IAxisSetup xAxis, IAxisSetup[] yAxes)
		{
			return new AxesState(Entry.Of(xAxis), Array.ConvertAll(yAxes ?? new IAxisSetup[0], Entry.Of));
		}

		/// <summary>Gives each axis the scale of the entry at its position; true if one changed.</summary>
		public bool Apply(AxisSetup xAxis, AxisSetup[] yAxes)
		{
			bool changed = this.x != null && this.x.AssignTo(xAxis);
			for (int i = 0; i < Math.Min(this.ys.Length, yAxes.Length); i++)
			{
				changed |= this.ys[i] != null && this.ys[i].AssignTo(yAxes[i]);
			}
			return changed;
		}

		/// <summary>Gives each axis the scale of the entry that showed the same datum; true if one changed.</summary>
		public bool ApplyByData(AxisSetup xAxis, AxisSetup[] yAxes)
		{
			bool changed = false;
			if (this.x != null && this.x.Shows(xAxis.Descriptor))
			{
				changed = this.x.AssignTo(xAxis);
			}
			foreach (AxisSetup yAxis in yAxes)
			{
				Entry entry = this.FindY(yAxis.Descriptor);
				changed |= entry != null && entry.AssignTo(yAxis);
			}
			return changed;
		}

		/// <summary>This state carried over to other axes: those showing a datum of it take its scale, the others keep their own.</summary>
		public AxesState MapTo(AxisSetup xAxis, AxisSetup[] yAxes)
		{
			Entry mx = (this.x != null && this.x.Shows(xAxis.Descriptor)) ? this.x : Entry.Of(xAxis);
			Entry[] mys = Array.ConvertAll(yAxes, y => this.FindY(y.Descriptor) ?? Entry.Of(y));
			return new AxesState(mx, mys);
		}

		private Entry FindY(IDescriptor descriptor)
		{
			return Array.Find(this.ys, e => e != null && e.Shows(descriptor));
		}

		/// <summary>The scale of one axis.</summary>
		private sealed class Entry
		{
			private readonly IDescriptor descriptor;
			private readonly ScaleDescriptorBase scaleType;
			private readonly double min;
			private readonly double max;

			private Entry(IDescriptor descriptor, ScaleDescriptorBase scaleType, double min, double max)
			{
				this.descriptor = descriptor;
				this.scaleType = scaleType;
				this.min = min;
				this.max = max;
			}

			public static Entry Of(IAxisSetup axis)
			{
				if (axis == null) return null;
				AxisSetup own = axis as AxisSetup;
				if (own != null)
				{
					ScaleDescriptorBase scale;
					double lo, hi;
					own.GetScale(out scale, out lo, out hi);
					return new Entry(own.Descriptor, scale, lo, hi);
				}
				IQualifiedDoubleRange range = axis.Range;
				return new Entry(axis.Descriptor, axis.ScaleType, range.MinValue.Value, range.MaxValue.Value);
			}

			public bool Shows(IDescriptor other)
			{
				return this.descriptor != null && other != null && this.descriptor.Name == other.Name;
			}

			public bool AssignTo(AxisSetup axis)
			{
				return axis.SetScale(this.scaleType, this.min, this.max);
			}
		}
	}
}

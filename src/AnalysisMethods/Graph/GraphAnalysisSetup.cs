using System;
using System.Collections.Generic;
using System.Drawing;
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;
using Agilent.BELDEREX.DataModels;
using Agilent.BELDEREX.InterOpModels;

namespace Agilent.BELDEREX.Analysis.Methods
{
	/// <summary>
	/// The graph of a result: the data stream it plots, its X axis and up to eight Y axes with the
	/// ranges of the setup and the scaling history, and its marker, cursor, lines, annotations and
	/// pointers. The display changes the scales on the UI thread while its reader fits them on a
	/// worker thread, so every change of the axes and every look at the data takes one lock.
	/// </summary>
	public class GraphAnalysisSetup : AutoReferable, IGraphAnalysisSetup
	{
		public const int MaxYAxes = 8;
		/// <summary>The number of scalings the undo and redo buffers keep.</summary>
		private const int MaxScalingBuffer = 32;
		/// <summary>Zooming in halves the ranges about their centre, zooming out doubles them.</summary>
		private const double ZoomFactor = 2.0;
		/// <summary>Auto-scaling leaves this share of the data's span free on each side.</summary>
		private const double Margin = 0.05;
		/// <summary>The decades a linear range through 0 gets below its larger end when it turns logarithmic.</summary>
		private const int DefaultLogDecades = 3;
		/// <summary>
		/// The ends of a range the display computes (fitted or zoomed) keep the digits of its span
		/// down to this many decades below its leading digit on a linear axis, and this many
		/// significant digits on a logarithmic axis: the scale shows them in full.
		/// </summary>
		private const int ComputedRangeDigits = 3;

		private readonly object sync = new object();
		private readonly string name;
		private readonly NamedDataStream stream;
		private readonly AxisSetup xAxis;
		private readonly AxisSetupCollection yAxes;
		private readonly GraphOperationSetup operation;
		private readonly GraphAnnotationSetup annotations;
		private readonly GraphPointerSetup pointers;
		// The rows read from the stream so far; the stream only grows.
		private readonly List<IQualifiedDouble[]> rows = new List<IQualifiedDouble[]>();
		private readonly List<AxesState> undoBuffer = new List<AxesState>();
		private readonly List<AxesState> redoBuffer = new List<AxesState>();
		private AxesState ownAxes;
		private bool enabled = true;
		private int activeYAxisIndex;
		private int rightYAxisIndex = 1;
		private RectangleF selectedRect = RectangleF.Empty;
		private string[] notes = new string[0];
		private int iterationCount;
		private DateTime recordTime;

		public GraphAnalysisSetup(string name, NamedDataStream stream, AxisSetup xAxis, AxisSetup[] yAxes)
		{
			if (stream == null) throw new ArgumentNullException("stream");
			if (xAxis == null) throw new ArgumentNullException("xAxis");
			if (yAxes == null) throw new ArgumentNullException("yAxes");
			if (yAxes.Length > MaxYAxes) throw new ArgumentException("A graph has at most " + MaxYAxes + " Y axes.", "yAxes");
			this.name = name ?? string.Empty;
			this.stream = stream;
			this.xAxis = xAxis;
			this.yAxes = new AxisSetupCollection(yAxes);
			this.ownAxes = this.CaptureAxes();
			this.ConformAxisIndices();
			this.operation = new GraphOperationSetup(this);
			this.annotations = new GraphAnnotationSetup();
			this.pointers = new GraphPointerSetup(this);
		}

		/// <summary>
		/// The default graph of a stream: its first column on X, the next ones (up to eight) on
		/// Y1..Y8, linear, auto-scaled while the data arrives.
		/// </summary>
		public static GraphAnalysisSetup CreateDefault(string name, NamedDataStream stream)
		{
			if (stream == null) throw new ArgumentNullException("stream");
			IDatumDescriptorSet columns = stream.Descriptors;
			if (columns.Count == 0) throw new ArgumentException("The stream has no columns.", "stream");
			AxisSetup[] ys = new AxisSetup[Math.Min(columns.Count - 1, MaxYAxes)];
			for (int i = 0; i < ys.Length; i++)
			{
				ys[i] = CreateDefaultAxis(columns[i + 1]);
			}
			return new GraphAnalysisSetup(name, stream, CreateDefaultAxis(columns[0]), ys);
		}

		private static AxisSetup CreateDefaultAxis(IDescriptor descriptor)
		{
			AxisSetup axis = new AxisSetup(descriptor, ScaleTypeSet.Linear, 0, 1);
			axis.RunTimeAutoScale = true;
			return axis;
		}

		#region Identity and parts

		public string Name
		{
			get { return this.name; }
		}

		public bool Enabled
		{
			get { return this.enabled; }
			set { this.enabled = value; }
		}

		public IDatumDescriptorSet Descriptors
		{
			get { return this.stream.Descriptors; }
		}

		public int PartitionSize
		{
			get { return this.stream.PartitionSize; }
		}

		public IAxisSetup XAxis
		{
			get { return this.xAxis; }
		}

		public IAxisSetupCollection YAxes
		{
			get { return this.yAxes; }
		}

		public IGraphOperationSetup Operation
		{
			get { return this.operation; }
		}

		/// <summary>The operation setup with the methods the auto-analysis places its result by.</summary>
		public GraphOperationSetup OperationSetup
		{
			get { return this.operation; }
		}

		public IGraphAnnotationSetup Annotations
		{
			get { return this.annotations; }
		}

		public IGraphPointerSetup Pointers
		{
			get { return this.pointers; }
		}

		/// <summary>The lock the parts of the graph share.</summary>
		internal object SyncRoot
		{
			get { return this.sync; }
		}

		#endregion

		#region Y axis indices

		public int ActiveYAxisIndex
		{
			get { lock (this.sync) return this.activeYAxisIndex; }
			set
			{
				lock (this.sync)
				{
					if (value < 0 || value >= this.yAxes.Count) throw new ArgumentOutOfRangeException("value");
					this.activeYAxisIndex = value;
				}
			}
		}

		public IAxisSetup ActiveYAxis
		{
			get { return this.YAxisAt(this.ActiveYAxisIndex); }
		}

		/// <summary>Y1 is on the left; -1 without Y axes.</summary>
		public int LeftYAxisIndex
		{
			get { return this.yAxes.Count > 0 ? 0 : -1; }
		}

		/// <summary>One of Y2..Y8 is on the right; -1 with fewer than two Y axes.</summary>
		public int RightYAxisIndex
		{
			get { lock (this.sync) return this.rightYAxisIndex; }
			set
			{
				lock (this.sync)
				{
					if (value < 1 || value >= this.yAxes.Count) throw new ArgumentOutOfRangeException("value");
					this.rightYAxisIndex = value;
				}
			}
		}

		public IAxisSetup LeftYAxis
		{
			get { return this.YAxisAt(this.LeftYAxisIndex); }
		}

		public IAxisSetup RightYAxis
		{
			get { return this.YAxisAt(this.RightYAxisIndex); }
		}

		public void GetAxisIndex(out int active, out int left, out int right)
		{
			lock (this.sync)
			{
				active = this.activeYAxisIndex;
				left = this.LeftYAxisIndex;
				right = this.rightYAxisIndex;
			}
		}

		private IAxisSetup YAxisAt(int index)
		{
			AxisSetup[] ys = this.yAxes.Items;
			return (index >= 0 && index < ys.Length) ? ys[index] : null;
		}

		/// <summary>Brings the active and right indices within the Y axes there are.</summary>
		private void ConformAxisIndices()
		{
			int count = this.yAxes.Count;
			this.activeYAxisIndex = count == 0 ? -1 : Math.Min(Math.Max(this.activeYAxisIndex, 0), count - 1);
			this.rightYAxisIndex = count < 2 ? -1 : Math.Min(Math.Max(this.rightYAxisIndex, 1), count - 1);
		}

		#endregion

		#region Zooming and the scaling buffers

		public RectangleF SelectedRect
		{
			get { lock (this.sync) return this.selectedRect; }
			set { lock (this.sync) this.selectedRect = value; }
		}

		public bool ZoomIn()
		{
			return this.ZoomAboutCentre(1.0 / ZoomFactor);
		}

		public bool ZoomOut()
		{
			return this.ZoomAboutCentre(ZoomFactor);
		}

		/// <summary>Every axis takes <paramref name="factor"/> times its range about the centre, in its scale.</summary>
		private bool ZoomAboutCentre(double factor)
		{
			lock (this.sync)
			{
				AxesState before = this.CaptureAxes();
				double low = 0.5 - factor / 2, high = 0.5 + factor / 2;
				bool changed = SetRangeByNormal(this.xAxis, low, high);
				foreach (AxisSetup y in this.yAxes.Items)
				{
					changed |= SetRangeByNormal(y, low, high);
				}
				return this.Scaled(before, changed);
			}
		}

		/// <summary>
		/// The X axis and the active Y axis (all Y axes if <paramref name="allYAxes"/>) take the
		/// values at the sides of SelectedRect; false if the rectangle is empty.
		/// </summary>
		public bool ZoomToRect(bool allYAxes)
		{
			lock (this.sync)
			{
				RectangleF rect = this.selectedRect;
				if (rect.Width == 0 || rect.Height == 0) return false;
				this.selectedRect = RectangleF.Empty;
				AxesState before = this.CaptureAxes();
				bool changed = SetRangeByNormal(this.xAxis, Math.Min(rect.Left, rect.Right), Math.Max(rect.Left, rect.Right));
				double low = Math.Min(rect.Top, rect.Bottom), high = Math.Max(rect.Top, rect.Bottom);
				changed |= this.ChangeYAxes(allYAxes, y => SetRangeByNormal(y, low, high));
				return this.Scaled(before, changed);
			}
		}

		/// <summary>The axis takes the values at the normalized positions low and high as its range, rounded as ComputedRangeDigits says.</summary>
		private static bool SetRangeByNormal(AxisSetup axis, double low, double high)
		{
			AxisNormalizer normalizer = axis.ScaleNormalizer;
			double min = normalizer.Denormalize(low), max = normalizer.Denormalize(high);
			RoundRange(axis.ScaleType, ref min, ref max, false);
			return axis.SetRange(min, max);
		}

		/// <summary>
		/// Rounds the ends of a computed range as ComputedRangeDigits says: to the nearest value,
		/// or a logarithmic range <paramref name="outward"/> (min below max), so that it keeps
		/// what it held. A range that is not finite or is empty stays as it is.
		/// </summary>
		private static void RoundRange(ScaleDescriptorBase scale, ref double min, ref double max, bool outward)
		{
			if (!AxisSetup.IsFinite(min) || !AxisSetup.IsFinite(max) || min == max) return;
			if (scale.IsLog())
			{
				min = RoundTo(min, DecimalConverter.ExponentOf(min) - ComputedRangeDigits + 1, outward ? -1 : 0);
				max = RoundTo(max, DecimalConverter.ExponentOf(max) - ComputedRangeDigits + 1, outward ? 1 : 0);
			}
			else
			{
				int exponent = DecimalConverter.ExponentOf(max - min) - ComputedRangeDigits + 1;
				min = RoundTo(min, exponent, 0);
				max = RoundTo(max, exponent, 0);
			}
		}

		/// <summary>The value rounded to a multiple of 10^exponent: down (direction &lt; 0), up (&gt; 0) or to the nearest.</summary>
		private static double RoundTo(double value, int exponent, int direction)
		{
			// Dividing by an exact power of ten (not multiplying by its inverse) keeps the result
			// the double nearest to the decimal value.
			double scale = Math.Pow(10, Math.Abs(exponent));
			double steps = exponent < 0 ? value * scale : value / scale;
			steps = direction < 0 ? Math.Floor(steps) : direction > 0 ? Math.Ceiling(steps) : Math.Round(steps, MidpointRounding.AwayFromZero);
			return exponent < 0 ? steps / scale : steps * scale;
		}

		public bool CanUndoScaling
		{
			get { lock (this.sync) return this.undoBuffer.Count > 0; }
		}

		public bool CanRedoScaling
		{
			get { lock (this.sync) return this.redoBuffer.Count > 0; }
		}

		public bool UndoScaling()
		{
			return this.StepScaling(this.undoBuffer, this.redoBuffer);
		}

		public bool RedoScaling()
		{
			return this.StepScaling(this.redoBuffer, this.undoBuffer);
		}

		/// <summary>Takes the last scaling of <paramref name="from"/>, keeping the ranges now in <paramref name="to"/>.</summary>
		private bool StepScaling(List<AxesState> from, List<AxesState> to)
		{
			lock (this.sync)
			{
				if (from.Count == 0) return false;
				AxesState state = from[from.Count - 1];
				from.RemoveAt(from.Count - 1);
				Push(to, this.CaptureAxes());
				this.ApplyAxes(state);
				return true;
			}
		}

		public void ClearUndoScalingBuffer()
		{
			lock (this.sync) this.undoBuffer.Clear();
		}

		public void ClearRedoScalingBuffer()
		{
			lock (this.sync) this.redoBuffer.Clear();
		}

		public void AddCurrentRangeToUndoScalingBuffer()
		{
			lock (this.sync) Push(this.undoBuffer, this.CaptureAxes());
		}

		/// <summary>Takes the scaling buffers of <paramref name="source"/>, carried over to the axes of this graph that show the same data.</summary>
		public void SyncScalingBuffer(IGraphAnalysisSetup source)
		{
			GraphAnalysisSetup other = source as GraphAnalysisSetup;
			if (other == null || other == this) return;
			AxesState[] undo, redo;
			lock (other.sync)
			{
				undo = other.undoBuffer.ToArray();
				redo = other.redoBuffer.ToArray();
			}
			lock (this.sync)
			{
				AxisSetup[] ys = this.yAxes.Items;
				this.undoBuffer.Clear();
				this.undoBuffer.AddRange(Array.ConvertAll(undo, state => state.MapTo(this.xAxis, ys)));
				this.redoBuffer.Clear();
				this.redoBuffer.AddRange(Array.ConvertAll(redo, state => state.MapTo(this.xAxis, ys)));
			}
		}

		/// <summary>After a scaling: keeps the ranges before it for undo and drops the redo buffer, if anything changed.</summary>
		private bool Scaled(AxesState before, bool changed)
		{
			if (changed)
			{
				Push(this.undoBuffer, before);
				this.redoBuffer.Clear();
			}
			return changed;
		}

		private static void Push(List<AxesState> buffer, AxesState state)
		{
			buffer.Add(state);
			if (buffer.Count > MaxScalingBuffer) buffer.RemoveAt(0);
		}

		private AxesState CaptureAxes()
		{
			return AxesState.Capture(this.xAxis, this.yAxes.ToArray());
		}

		private bool ApplyAxes(AxesState state)
		{
			return state.Apply(this.xAxis, this.yAxes.Items);
		}

		public void RestoreAxesSet()
		{
			lock (this.sync) this.ApplyAxes(this.ownAxes);
		}

		#endregion

		#region Auto-scaling and coercing

		/// <summary>
		/// Fits the X axis to its band and each Y axis to its band (the bands of its scale group
		/// united), where the band is not empty; false if no range changed.
		/// </summary>
		public bool OptimizeScales(DataBandSet xBand, DataBandSet[] yBands)
		{
			lock (this.sync)
			{
				bool changed = !xBand.IsEmpty && Fit(this.xAxis, xBand);
				AxisSetup[] ys = this.yAxes.Items;
				int count = Math.Min(ys.Length, yBands == null ? 0 : yBands.Length);
				for (int i = 0; i < count; i++)
				{
					if (yBands[i].IsEmpty) continue;
					DataBandSet band = yBands[i];
					for (int j = 0; j < count; j++)
					{
						if (j != i && ys[i].GroupName.Length > 0 && ys[j].GroupName == ys[i].GroupName)
						{
							band = DataBandSet.Union(band, yBands[j]);
						}
					}
					changed |= Fit(ys[i], band);
				}
				return changed;
			}
		}

		public void OptimizeScales(DataBandSet xBand, DataBandSet yBand, int yIndex)
		{
			lock (this.sync)
			{
				if (!xBand.IsEmpty) Fit(this.xAxis, xBand);
				AxisSetup[] ys = this.yAxes.Items;
				if (yIndex >= 0 && yIndex < ys.Length && !yBand.IsEmpty && Fit(ys[yIndex], yBand))
				{
					this.ShareGroup(ys, yIndex);
				}
			}
		}

		/// <summary>
		/// Fits the range of the axis to the band with a margin on each side, keeping its
		/// direction, and rounds its ends as ComputedRangeDigits says (the margin is wider than
		/// the rounding). A logarithmic axis fits the band's values of its polarity by decades;
		/// false if the band has none, or if the range stays as it was.
		/// </summary>
		private static bool Fit(AxisSetup axis, DataBandSet band)
		{
			ScaleDescriptorBase scale;
			double min, max, low, high;
			axis.GetScale(out scale, out min, out max);
			if (scale.IsLog())
			{
				double sign = axis.Polarity == AxisPolarity.Negative ? -1 : 1;
				double near, far;
				if (sign > 0 && band.HasPositive)
				{
					near = band.PositiveMin;
					far = band.PositiveMax;
				}
				else if (sign < 0 && band.Max < 0)
				{
					near = -band.Max;
					far = -band.Min;
				}
				else
				{
					return false;
				}
				double a = Math.Log10(near), b = Math.Log10(far);
				Widen(ref a, ref b, 0.5);
				low = Math.Min(sign * Math.Pow(10, a), sign * Math.Pow(10, b));
				high = Math.Max(sign * Math.Pow(10, a), sign * Math.Pow(10, b));
			}
			else
			{
				low = band.Min;
				high = band.Max;
				Widen(ref low, ref high, low == 0 ? 1 : Math.Abs(low) * 0.1);
			}
			RoundRange(scale, ref low, ref high, true);
			return min > max ? axis.SetRange(high, low) : axis.SetRange(low, high);
		}

		/// <summary>Adds the margin to both sides of low..high, or <paramref name="single"/> if they are equal.</summary>
		private static void Widen(ref double low, ref double high, double single)
		{
			double margin = low == high ? single : (high - low) * Margin;
			low -= margin;
			high += margin;
		}

		/// <summary>The Y axes of the group of Y axis <paramref name="index"/> take its scale.</summary>
		private void ShareGroup(AxisSetup[] ys, int index)
		{
			string group = ys[index].GroupName;
			if (group.Length == 0) return;
			ScaleDescriptorBase scale;
			double min, max;
			ys[index].GetScale(out scale, out min, out max);
			foreach (AxisSetup y in ys)
			{
				if (y != ys[index] && y.GroupName == group) y.SetScale(scale, min, max);
			}
		}

		/// <summary>The X axis and each Y axis take the scale of the given axis at the same position.</summary>
		public void CoerceScale(IAxisSetup xAxis, IAxisSetup[] yAxes)
		{
			if (xAxis == null) throw new ArgumentNullException("xAxis");
			AxesState state = AxesState.Capture(xAxis, yAxes);
			lock (this.sync) this.ApplyAxes(state);
		}

		/// <summary>Each axis that shows the datum of one of the given axes takes its scale; false if none changed.</summary>
		public bool CoerceScaleByData(IAxisSetup xAxis, IAxisSetup[] yAxes)
		{
			if (xAxis == null) throw new ArgumentNullException("xAxis");
			AxesState state = AxesState.Capture(xAxis, yAxes);
			lock (this.sync) return state.ApplyByData(this.xAxis, this.yAxes.Items);
		}

		#endregion

		#region Reversing, scale types and polarity

		public bool ReverseHorizontalAxisRange()
		{
			return this.ChangeAxes(true, false, Reverse);
		}

		public bool ReverseVerticalAxisRange(bool allYAxes)
		{
			return this.ChangeAxes(false, allYAxes, Reverse);
		}

		public bool SwitchHorizontalAxisScale()
		{
			return this.ChangeAxes(true, false, this.SwitchScale);
		}

		public bool SwitchVerticalAxisScale(bool allYAxes)
		{
			return this.ChangeAxes(false, allYAxes, this.SwitchScale);
		}

		public bool SwitchHorizontalAxisPolarity(AxisPolarity polarity)
		{
			return this.ChangeAxes(true, false, axis => SwitchPolarity(axis, polarity));
		}

		public bool SwitchVerticalAxisPolarity(bool allYAxes, AxisPolarity polarity)
		{
			return this.ChangeAxes(false, allYAxes, axis => SwitchPolarity(axis, polarity));
		}

		public AxisPolarity GetHorizontalPolarityByRange()
		{
			return this.xAxis.Polarity;
		}

		/// <summary>The polarity of the active Y axis; positive without Y axes.</summary>
		public AxisPolarity GetVerticalPolarityByRange()
		{
			AxisSetup active = this.ActiveYAxis as AxisSetup;
			return active != null ? active.Polarity : AxisPolarity.Positive;
		}

		/// <summary>Changes the X axis, or the active Y axis (and its group) or all Y axes, as one scaling.</summary>
		private bool ChangeAxes(bool horizontal, bool allYAxes, Func<AxisSetup, bool> change)
		{
			lock (this.sync)
			{
				AxesState before = this.CaptureAxes();
				bool changed = horizontal ? change(this.xAxis) : this.ChangeYAxes(allYAxes, change);
				return this.Scaled(before, changed);
			}
		}

		private bool ChangeYAxes(bool allYAxes, Func<AxisSetup, bool> change)
		{
			AxisSetup[] ys = this.yAxes.Items;
			bool changed = false;
			for (int i = 0; i < ys.Length; i++)
			{
				if (allYAxes || i == this.activeYAxisIndex)
				{
					changed |= change(ys[i]);
				}
			}
			if (!allYAxes && changed) this.ShareGroup(ys, this.activeYAxisIndex);
			return changed;
		}

		private static bool Reverse(AxisSetup axis)
		{
			ScaleDescriptorBase scale;
			double min, max;
			axis.GetScale(out scale, out min, out max);
			return axis.SetRange(max, min);
		}

		/// <summary>
		/// Turns a logarithmic axis linear with the same range, and a linear axis logarithmic. A
		/// linear range that reaches 0 is replaced by the data of its polarity, or else by
		/// DefaultLogDecades decades below its larger end.
		/// </summary>
		private bool SwitchScale(AxisSetup axis)
		{
			ScaleDescriptorBase scale;
			double min, max;
			axis.GetScale(out scale, out min, out max);
			if (scale.IsLog()) return axis.SetScale(ScaleTypeSet.Linear, min, max);
			if (Math.Sign(min) * Math.Sign(max) > 0) return axis.SetScale(ScaleTypeSet.Log, min, max);
			double sign = min + max < 0 ? -1 : 1;
			double end = Math.Max(Math.Abs(min), Math.Abs(max));
			if (!(end > 0) || double.IsInfinity(end)) end = 1;
			double near = sign * end / Math.Pow(10, DefaultLogDecades), far = sign * end;
			double low = Math.Min(near, far), high = Math.Max(near, far);
			if (min > max) axis.SetScale(ScaleTypeSet.Log, high, low);
			else axis.SetScale(ScaleTypeSet.Log, low, high);
			Fit(axis, this.GetBand(axis));
			return true;
		}

		/// <summary>Flips the sign of both ends of the range unless it already has the polarity.</summary>
		private static bool SwitchPolarity(AxisSetup axis, AxisPolarity polarity)
		{
			if (axis.Polarity == polarity) return false;
			ScaleDescriptorBase scale;
			double min, max;
			axis.GetScale(out scale, out min, out max);
			return axis.SetRange(-min, -max);
		}

		#endregion

		#region The display setup dialog

		public void CloneAxesSetup(out IAxisSetup xAxis, out IAxisSetup[] yAxes)
		{
			xAxis = this.xAxis.CreateSetup();
			yAxes = Array.ConvertAll(this.yAxes.Items, y => y.CreateSetup());
		}

		/// <summary>Throws InvalidAxisValueRangeException for an axis whose range does not fit its scale.</summary>
		public void VerifyAxesSetup(IAxisSetup xAxis, IAxisSetup[] yAxes)
		{
			if (xAxis == null) throw new ArgumentNullException("xAxis");
			if (yAxes == null) throw new ArgumentNullException("yAxes");
			if (Array.FindAll(yAxes, y => y != null).Length > MaxYAxes)
			{
				throw new ArgumentException("A graph has at most " + MaxYAxes + " Y axes.", "yAxes");
			}
			xAxis.Verify();
			foreach (IAxisSetup y in yAxes)
			{
				if (y != null) y.Verify();
			}
		}

		/// <summary>
		/// Takes the given axes (null entries left out) as the axes of the setup and their ranges
		/// as its own; the scaling buffers are dropped.
		/// </summary>
		public void UpdateAxesSetup(IAxisSetup xAxis, IAxisSetup[] yAxes)
		{
			this.VerifyAxesSetup(xAxis, yAxes);
			IAxisSetup[] given = Array.ConvertAll(Array.FindAll(yAxes, y => y != null), y => y.CreateSetup());
			lock (this.sync)
			{
				this.xAxis.CopyFrom(xAxis);
				AxisSetup[] old = this.yAxes.Items;
				AxisSetup[] updated = new AxisSetup[given.Length];
				for (int i = 0; i < given.Length; i++)
				{
					updated[i] = i < old.Length ? old[i] : new AxisSetup(given[i].Descriptor, ScaleTypeSet.Linear, 0, 1);
					updated[i].CopyFrom(given[i]);
				}
				this.yAxes.Replace(updated);
				this.ownAxes = this.CaptureAxes();
				this.undoBuffer.Clear();
				this.redoBuffer.Clear();
				this.ConformAxisIndices();
			}
		}

		#endregion

		#region Export

		/// <summary>Sets what an export reports of the measurement: its notes, its iteration count and when it was recorded.</summary>
		public void SetRecord(string[] notes, int iterationCount, DateTime recordTime)
		{
			lock (this.sync)
			{
				this.notes = notes == null ? new string[0] : (string[])notes.Clone();
				this.iterationCount = iterationCount;
				this.recordTime = recordTime;
			}
		}

		public string[] GetNotes()
		{
			lock (this.sync) return (string[])this.notes.Clone();
		}

		public int IterationCount
		{
			get { lock (this.sync) return this.iterationCount; }
		}

		/// <summary>When the measurement was recorded; default(DateTime) if not known.</summary>
		public DateTime RecordTime
		{
			get { lock (this.sync) return this.recordTime; }
		}

		/// <summary>The X values of every row; NaN for an invalid value.</summary>
		public double[] GetXAxisDoubleArray()
		{
			lock (this.sync)
			{
				this.ReadNewRows();
				int column = this.ColumnOf(this.xAxis);
				double[] values = new double[this.rows.Count];
				for (int r = 0; r < values.Length; r++)
				{
					values[r] = this.PlainValue(r, column);
				}
				return values;
			}
		}

		/// <summary>The values of every row on each Y axis, [axis, row]; NaN for an invalid value.</summary>
		public double[,] GetYAxesDoubleArray()
		{
			lock (this.sync)
			{
				this.ReadNewRows();
				AxisSetup[] ys = this.yAxes.Items;
				double[,] values = new double[ys.Length, this.rows.Count];
				for (int i = 0; i < ys.Length; i++)
				{
					int column = this.ColumnOf(ys[i]);
					for (int r = 0; r < this.rows.Count; r++)
					{
						values[i, r] = this.PlainValue(r, column);
					}
				}
				return values;
			}
		}

		private double PlainValue(int row, int column)
		{
			if (column < 0) return double.NaN;
			IQualifiedDouble value = this.rows[row][column];
			return value.Validity.Valid ? value.Value : double.NaN;
		}

		#endregion

		#region The data, for the marker, cursor, lines and pointers

		/// <summary>Takes the rows the stream has got since the last look.</summary>
		private void ReadNewRows()
		{
			IQualifiedDouble[][] added = this.stream.GetData(this.rows.Count, int.MaxValue);
			if (added != null) this.rows.AddRange(added);
		}

		internal int RowCount
		{
			get
			{
				lock (this.sync)
				{
					this.ReadNewRows();
					return this.rows.Count;
				}
			}
		}

		/// <summary>The number of curves: full partitions and the one being measured.</summary>
		internal int CurveCount
		{
			get
			{
				lock (this.sync)
				{
					int n = this.RowCount, size = this.PartitionSize;
					return n == 0 ? 0 : (size <= 0 ? 1 : (n + size - 1) / size);
				}
			}
		}

		/// <summary>The first row and the row count of curve <paramref name="curve"/> (clamped to the curves there are).</summary>
		internal void GetCurve(int curve, out int start, out int length)
		{
			lock (this.sync)
			{
				int n = this.RowCount, size = this.PartitionSize;
				if (size <= 0 || n == 0)
				{
					start = 0;
					length = n;
					return;
				}
				start = Math.Min(Math.Max(curve, 0), (n - 1) / size) * size;
				length = Math.Min(size, n - start);
			}
		}

		/// <summary>The curve row <paramref name="row"/> belongs to.</summary>
		internal int CurveOf(int row)
		{
			int size = this.PartitionSize;
			return size <= 0 ? 0 : Math.Max(row, 0) / size;
		}

		/// <summary>The column of the data the axis shows; -1 if the data has none.</summary>
		internal int ColumnOf(IAxisSetup axis)
		{
			return axis == null ? -1 : this.stream.Descriptors.IndexOf(axis.Descriptor);
		}

		/// <summary>An invalid value, for a place without data.</summary>
		internal static IQualifiedDouble InvalidValue()
		{
			return new QualifiedDouble(double.NaN, int.MaxValue, 0, new InvalidValidityQualifier());
		}

		/// <summary>
		/// The value of the axis' datum at a row index that may lie between two rows of one
		/// curve; it is interpolated in the axis' scale, so that it lies on the plotted line.
		/// EmptyDataException without data.
		/// </summary>
		internal IQualifiedDouble GetValueAt(double index, IAxisSetup axis)
		{
			lock (this.sync)
			{
				int n = this.RowCount;
				if (n == 0) throw new EmptyDataException();
				int column = this.ColumnOf(axis);
				if (column < 0 || double.IsNaN(index)) return InvalidValue();
				index = Math.Min(Math.Max(index, 0), n - 1);
				int i = (int)Math.Floor(index);
				double t = index - i;
				IQualifiedDouble a = this.rows[i][column];
				if (t == 0 || i + 1 >= n || this.CurveOf(i) != this.CurveOf(i + 1))
				{
					return new QualifiedDouble(a);
				}
				IQualifiedDouble b = this.rows[i + 1][column];
				INormalizer normalizer = axis.Normalizer;
				double na = normalizer.Normalize(a.Value), nb = normalizer.Normalize(b.Value);
				double value = AxisSetup.IsFinite(na) && AxisSetup.IsFinite(nb)
					? normalizer.Denormalize(na + (nb - na) * t)
					: a.Value + (b.Value - a.Value) * t;
				return new QualifiedDouble(value, Math.Min(a.SignificantDigits, b.SignificantDigits), a.Resolution,
					a.Validity.Valid ? b.Validity : a.Validity);
			}
		}

		/// <summary>The normalized point of a row on the given axes; false where a value is invalid or off the scale.</summary>
		internal bool TryGetNormalPoint(int row, IAxisSetup xAxis, IAxisSetup yAxis, out double x, out double y)
		{
			x = y = double.NaN;
			lock (this.sync)
			{
				if (row >= this.rows.Count) this.ReadNewRows();
				int xc = this.ColumnOf(xAxis), yc = this.ColumnOf(yAxis);
				if (row < 0 || row >= this.rows.Count || xc < 0 || yc < 0) return false;
				IQualifiedDouble xv = this.rows[row][xc], yv = this.rows[row][yc];
				if (!xv.Validity.Valid || !yv.Validity.Valid) return false;
				x = xAxis.Normalizer.Normalize(xv.Value);
				y = yAxis.Normalizer.Normalize(yv.Value);
				return AxisSetup.IsFinite(x) && AxisSetup.IsFinite(y);
			}
		}

		/// <summary>The row nearest to (x, y) on the plot of the given axes; -1 if no row is on it.</summary>
		internal int GetNearestRow(IAxisSetup xAxis, double x, IAxisSetup yAxis, double y)
		{
			double px = xAxis.Normalizer.Normalize(x), py = yAxis.Normalizer.Normalize(y);
			lock (this.sync)
			{
				int nearest = -1;
				double best = double.PositiveInfinity;
				for (int r = 0, n = this.RowCount; r < n; r++)
				{
					double nx, ny;
					if (!this.TryGetNormalPoint(r, xAxis, yAxis, out nx, out ny)) continue;
					double d = (nx - px) * (nx - px) + (ny - py) * (ny - py);
					if (d < best)
					{
						best = d;
						nearest = r;
					}
				}
				return nearest;
			}
		}

		/// <summary>The band of the valid values of the axis' datum.</summary>
		internal DataBandSet GetBand(IAxisSetup axis)
		{
			DataBandSet band = DataBandSet.Empty;
			lock (this.sync)
			{
				int column = this.ColumnOf(axis);
				for (int r = 0, n = this.RowCount; column >= 0 && r < n; r++)
				{
					IQualifiedDouble value = this.rows[r][column];
					if (value.Validity.Valid) band.Include(value.Value);
				}
			}
			return band;
		}

		/// <summary>The index of a Y axis of this graph, by reference or else by datum; -1 if none.</summary>
		internal int IndexOfYAxis(IAxisSetup axis)
		{
			AxisSetup[] ys = this.yAxes.Items;
			int index = Array.IndexOf(ys, axis as AxisSetup);
			return index >= 0 || axis == null ? index : Array.FindIndex(ys, y => y.Descriptor.Name == axis.Descriptor.Name);
		}

		#endregion
	}
}

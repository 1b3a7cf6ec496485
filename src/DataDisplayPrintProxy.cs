/*
 * Holds print options while the dialog edits them, apart from the document. Import copies them
 * from a DataDisplayPrintDocument, the dialog changes them, and Export writes them back. The
 * scaling percentage is also exposed as a lazily created numeric proxy whose set, increment and
 * decrement paths clamp it to 1..400. The plain ScalingPercentage setter stores any value
 * unchanged.
 */
namespace Agilent.BELDEREX.Analysis.Operation
{
	using System;
	using Agilent.BELDEREX.GuiModels;
	using Agilent.BELDEREX.DataModels;
	
	public class DataDisplayPrintProxy
	{
		private const int MAX_SCALING = 400;

		private PrintRange range;
		private PrintTarget target;
		private PrintScaling scaling;
		private int scalingPercentage;
		private bool keepAspect;

		private NumericProxy scalingValueProxy;

		public DataDisplayPrintProxy()
		{
			this.range = PrintRange.Whole;
			this.target = PrintTarget.CurrentOnly;
			this.scaling = PrintScaling.FitToPage;
			this.scalingPercentage = 100;
			this.keepAspect = true;
			this.scalingValueProxy = null;
		}

		#region Member property
		public PrintRange Range
		{
			get
			{
				return this.range;
			}
			set
			{
				this.range = value;
			}
		}

		public PrintTarget Target
		{
			get
			{
				return this.target;
			}
			set
			{
				this.target = value;
			}
		}

		public PrintScaling Scaling
		{
			get
			{
				return this.scaling;
			}
			set
			{
				this.scaling = value;
			}
		}

		public int ScalingPercentage
		{
			get
			{
				return this.scalingPercentage;
			}
			set
			{
				this.scalingPercentage = value;
			}
		}
		#endregion

		#region ScalingValueProxy
		// implements getter context 
		private IQualifiedDouble GetScalingValue()
		{
			return new IntegralQualifiedDouble(this.scalingPercentage);
		}

		// implements setter context
		private void SetScalingValue(IQualifiedDouble value)
		{
			// The cast truncates before clamping: 150.7 becomes 150, 0.5 becomes 0 and then 1, and
			// 1000 becomes 400.
			this.scalingPercentage = Math.Min(Math.Max((int)value.Value, 1), MAX_SCALING);
		}

		// implements incrementor context
		private IQualifiedDouble IncScalingValue(UInt32 step)
		{
			// int plus UInt32 is computed as long, so the sum cannot wrap; 395 plus a step of 10
			// gives 405, clamped to 400.
			this.scalingPercentage = (int)Math.Min(Math.Max(this.scalingPercentage + step, 1), MAX_SCALING);
			return new IntegralQualifiedDouble(this.scalingPercentage);
		}

		// implements decrementor context
		private IQualifiedDouble DecScalingValue(UInt32 step)
		{
			// The difference is also a long, so 3 minus a step of 5 gives -2, clamped to 1,
			// instead of wrapping to a huge unsigned value.
			this.scalingPercentage = (int)Math.Min(Math.Max(this.scalingPercentage - step, 1), MAX_SCALING);
			return new IntegralQualifiedDouble(this.scalingPercentage);
		}

		// implement ScalingValueProxy member property that returns proxy for scaling percentage.
		public INumericProxy ScalingValueProxy
		{
			get
			{
				// Created on the first read and reused afterwards, so every field bound to it
				// works through the same delegates on this instance.
				if (this.scalingValueProxy == null)
				{
					this.scalingValueProxy = 
						new ExtendedNumericProxy(new NumericProxy.SetValueMethod(SetScalingValue),
												 new NumericProxy.GetValueMethod(GetScalingValue),
												 new ExtendedNumericProxy.IncrementMethod(IncScalingValue),
												 new ExtendedNumericProxy.DecrementMethod(DecScalingValue),
												 null, null, null, null);
				}
				return this.scalingValueProxy;
			}
		}
		#endregion

		public bool KeepAspect
		{
			get
			{
				return this.keepAspect;
			}
			set
			{
				this.keepAspect = value;
			}
		}

		internal void Import(DataDisplayPrintDocument document)
		{
			this.range = document.Range;
			this.target = document.Target;
			this.scaling = document.Scaling;
			this.scalingPercentage = document.ScalingPercentage;
			this.keepAspect = document.KeepAspect;
		}

		internal void Export(DataDisplayPrintDocument document)
		{
			document.Range = this.range;
			document.Target = this.target;
			document.Scaling = this.scaling;
			// The document's setter raises values below 1 to 1, so a percentage stored through
			// ScalingPercentage can change on export.
			document.ScalingPercentage = this.scalingPercentage;
			document.KeepAspect = this.keepAspect;
		}
	}
}

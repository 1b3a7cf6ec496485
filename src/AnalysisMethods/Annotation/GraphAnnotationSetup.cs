using System;
using System.Collections.Generic;
using System.Text;
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;

namespace Agilent.BELDEREX.Analysis.Methods
{
	/// <summary>
	/// The text annotations of a graph, each on a Y axis, at most MaxCount. Modified tells
	/// whether anything of them changed since Preserve: it compares their state with the state
	/// Preserve kept.
	/// </summary>
	public class GraphAnnotationSetup : IGraphAnnotationSetup
	{
		public const int MaxCount = 20;

		private readonly object sync = new object();
		private readonly List<PointAnnotation> items = new List<PointAnnotation>();
		private bool visible = true;
		private string preserved;

		public GraphAnnotationSetup()
		{
			this.preserved = this.GetState();
		}

		public bool Visible
		{
			get { return this.visible; }
			set { this.visible = value; }
		}

		public bool Modified
		{
			get { return this.GetState() != this.preserved; }
		}

		public void Preserve()
		{
			this.preserved = this.GetState();
		}

		/// <summary>A new annotation on Y axis <paramref name="yIndex"/>; TooManyAnnotationsException when there are MaxCount.</summary>
		public IPointAnnotation Add(int yIndex)
		{
			lock (this.sync)
			{
				if (this.items.Count >= MaxCount) throw new TooManyAnnotationsException(MaxCount);
				PointAnnotation annotation = new PointAnnotation(yIndex);
				this.items.Add(annotation);
				return annotation;
			}
		}

		public void Remove(IPointAnnotation annotation)
		{
			lock (this.sync) this.items.Remove(annotation as PointAnnotation);
		}

		public void Clear()
		{
			lock (this.sync) this.items.Clear();
		}

		public IPointAnnotation[] Annotate(int yIndex, out IPointAnnotation[] others)
		{
			lock (this.sync)
			{
				others = this.items.FindAll(a => a.YAxisIndex != yIndex).ToArray();
				return this.items.FindAll(a => a.YAxisIndex == yIndex).ToArray();
			}
		}

		private string GetState()
		{
			StringBuilder state = new StringBuilder(this.visible.ToString());
			lock (this.sync)
			{
				foreach (PointAnnotation annotation in this.items)
				{
					state.Append('\n').Append(annotation.GetState());
				}
			}
			return state.ToString();
		}
	}
}

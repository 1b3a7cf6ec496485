/*
 * Base of the axis scale types. The name is only shown and hashed, while equality and the linear
 * and log checks go by the runtime type.
 */
using System;
using Agilent.BELDEREX.DataModels;

namespace Agilent.BELDEREX.Analysis.Methods.ServiceInterface
{
	/// <summary>The scale type of an axis, chosen in the display setup by its name.</summary>
	[Serializable]
	public abstract class ScaleDescriptorBase : IDescriptor
	{
		private readonly string name;

		protected ScaleDescriptorBase(string name)
		{
			this.name = name;
		}

		public string Name
		{
			get { return this.name; }
		}

		public PhysicalUnit Unit
		{
			// Scales carry no physical unit.
			get { return PhysicalUnit.None; }
		}

		public bool IsLinear()
		{
			return this is LinearScaleDescriptor;
		}

		public bool IsLog()
		{
			return this is CommonLogScaleDescriptor;
		}

		public override bool Equals(object obj)
		{
			// Any two instances of the same class are equal, whatever their names.
			return obj != null && obj.GetType() == this.GetType();
		}

		public override int GetHashCode()
		{
			return this.name.GetHashCode();
		}

		public override string ToString()
		{
			return this.name;
		}
	}
}

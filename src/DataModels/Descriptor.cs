using System;

namespace Agilent.BELDEREX.DataModels
{
	/// <summary>
	/// A named quantity. Two descriptors stand for the same quantity when their names are equal,
	/// so that an axis finds its column in the data by name.
	/// </summary>
	[Serializable]
	public class Descriptor : IDescriptor
	{
		private readonly string name;
		private readonly PhysicalUnit unit;

		public Descriptor()
			: this(string.Empty)
		{
		}

		public Descriptor(string name)
			: this(name, PhysicalUnit.None)
		{
		}

		public Descriptor(string name, PhysicalUnit unit)
		{
			this.name = name ?? string.Empty;
			this.unit = unit ?? PhysicalUnit.None;
		}

		public string Name
		{
			get { return this.name; }
		}

		public PhysicalUnit Unit
		{
			get { return this.unit; }
		}

		public override bool Equals(object obj)
		{
			IDescriptor other = obj as IDescriptor;
			return other != null && other.Name == this.name;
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

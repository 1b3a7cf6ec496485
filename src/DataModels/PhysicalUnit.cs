using System;

namespace Agilent.BELDEREX.DataModels
{
	/// <summary>
	/// The physical unit of a quantity, shown by its symbol (V, A, s, ...). <see cref="None"/> has
	/// an empty symbol.
	/// </summary>
	[Serializable]
	public sealed class PhysicalUnit
	{
		public static readonly PhysicalUnit None = new PhysicalUnit(string.Empty);

		private readonly string symbol;

		public PhysicalUnit(string symbol)
		{
			this.symbol = symbol ?? string.Empty;
		}

		public override string ToString()
		{
			return this.symbol;
		}

		public override bool Equals(object obj)
		{
			PhysicalUnit other = obj as PhysicalUnit;
			return other != null && other.symbol == this.symbol;
		}

		public override int GetHashCode()
		{
			return this.symbol.GetHashCode();
		}
	}
}

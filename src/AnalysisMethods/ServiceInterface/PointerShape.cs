/*
 * A fixed set of named pointer shapes. The static instances are the only ones the class creates,
 * and a shape is found by its display name and compared by it.
 */
using System;

namespace Agilent.BELDEREX.Analysis.Methods.ServiceInterface
{
	/// <summary>The shape of a pointer's mark.</summary>
	[Serializable]
	public sealed class PointerShape
	{
		public static readonly PointerShape Circle = new PointerShape("Circle");
		public static readonly PointerShape FilledCircle = new PointerShape("Filled Circle");
		public static readonly PointerShape UpTriangle = new PointerShape("Up Triangle");
		public static readonly PointerShape FilledUpTriangle = new PointerShape("Filled Up Triangle");
		public static readonly PointerShape DownTriangle = new PointerShape("Down Triangle");
		public static readonly PointerShape FilledDownTriangle = new PointerShape("Filled Down Triangle");
		public static readonly PointerShape Square = new PointerShape("Square");
		public static readonly PointerShape FilledSquare = new PointerShape("Filled Square");
		public static readonly PointerShape Diamond = new PointerShape("Diamond");
		public static readonly PointerShape FilledDiamond = new PointerShape("Filled Diamond");

		/// <summary>
		/// Must stay below the shape fields: static initializers run in text order, so placed above
		/// them it would hold nulls. Its order is the order EnumerateAll returns.
		/// </summary>
		private static readonly PointerShape[] all = { Circle, FilledCircle, UpTriangle, FilledUpTriangle, DownTriangle, FilledDownTriangle, Square, FilledSquare, Diamond, FilledDiamond };

		private readonly string name;

		private PointerShape(string name)
		{
			this.name = name;
		}

		public static PointerShape[] EnumerateAll()
		{
			// A copy, so a caller's changes never reach the shared array.
			return (PointerShape[])all.Clone();
		}

		/// <summary>The shape of the given name, or null.</summary>
		public static PointerShape FromName(string name)
		{
			// Exact, case-sensitive match on the name, for example "Filled Square"; an unknown
			// name gives null.
			return Array.Find(all, s => s.name == name);
		}

		public override bool Equals(object obj)
		{
			PointerShape other = obj as PointerShape;
			// By name, so a deserialized shape, which is a separate object, still equals its
			// static instance.
			return other != null && other.name == this.name;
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

using System;

namespace Agilent.BELDEREX.Analysis.Methods.ServiceInterface
{
	/// <summary>A text size relative to the graph's size; Empty means the text has a fixed point size instead.</summary>
	[Serializable]
	public sealed class RelativeTextSize
	{
		public static readonly RelativeTextSize Empty = new RelativeTextSize(string.Empty, 0);
		public static readonly RelativeTextSize Smallest = new RelativeTextSize("Smallest", 1);
		public static readonly RelativeTextSize Small = new RelativeTextSize("Small", 2);
		public static readonly RelativeTextSize Medium = new RelativeTextSize("Medium", 3);
		public static readonly RelativeTextSize Large = new RelativeTextSize("Large", 4);
		public static readonly RelativeTextSize Largest = new RelativeTextSize("Largest", 5);

		private static readonly RelativeTextSize[] all = { Empty, Smallest, Small, Medium, Large, Largest };

		private readonly string name;
		private readonly int order;

		private RelativeTextSize(string name, int order)
		{
			this.name = name;
			this.order = order;
		}

		public static RelativeTextSize[] EnumerateAll()
		{
			return (RelativeTextSize[])all.Clone();
		}

		/// <summary>The size of the given name; Empty for an unknown name or the empty one.</summary>
		public static RelativeTextSize FromSizeName(string name)
		{
			return Array.Find(all, s => s.name == name) ?? Empty;
		}

		/// <summary>The larger of two sizes; Empty counts as smaller than every size.</summary>
		public static RelativeTextSize Larger(RelativeTextSize a, RelativeTextSize b)
		{
			return a.order >= b.order ? a : b;
		}

		public override bool Equals(object obj)
		{
			RelativeTextSize other = obj as RelativeTextSize;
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

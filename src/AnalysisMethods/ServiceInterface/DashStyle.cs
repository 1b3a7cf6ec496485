using System;
using Agilent.BELDEREX.DataModels;

namespace Agilent.BELDEREX.Analysis.Methods.ServiceInterface
{
	/// <summary>A dash style of the preview's lines and curves, chosen by its name.</summary>
	[Serializable]
	public sealed class DashStyle : IDescriptor
	{
		public static readonly DashStyle Solid = new DashStyle("Solid");
		public static readonly DashStyle FineDash = new DashStyle("Fine Dash");
		public static readonly DashStyle Dash = new DashStyle("Dash");
		public static readonly DashStyle FineDashDot = new DashStyle("Fine Dash Dot");
		public static readonly DashStyle DashDot = new DashStyle("Dash Dot");

		/// <summary>All dash styles, in the order they are offered.</summary>
		public static readonly DashStyle[] All = { Solid, FineDash, Dash, FineDashDot, DashDot };

		private readonly string name;

		private DashStyle(string name)
		{
			this.name = name;
		}

		public string Name
		{
			get { return this.name; }
		}

		public PhysicalUnit Unit
		{
			get { return PhysicalUnit.None; }
		}

		/// <summary>The dash style of the given name, or null.</summary>
		public static DashStyle FromName(string name)
		{
			return Array.Find(All, s => s.name == name);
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

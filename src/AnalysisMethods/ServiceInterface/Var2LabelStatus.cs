using System;

namespace Agilent.BELDEREX.Analysis.Methods.ServiceInterface
{
	/// <summary>How the labels of the secondary sweep are shown: where, with a guide line to the pointed curve or not, merged where they would overlap or not, and whether they are shown at all.</summary>
	[Serializable]
	public sealed class Var2LabelStatus
	{
		private readonly string name;
		private readonly Var2LabelPosition position;
		private readonly bool showsGuideLine;
		private readonly bool canMerge;

		private Var2LabelStatus(string name, Var2LabelPosition position, bool showsGuideLine, bool canMerge)
		{
			this.name = name;
			this.position = position;
			this.showsGuideLine = showsGuideLine;
			this.canMerge = canMerge;
			this.Visibled = true;
		}

		// A new instance each time, so that setting Visibled on one never changes another.
		public static Var2LabelStatus BesidePlot
		{
			get { return new Var2LabelStatus("Beside Plot", Var2LabelPosition.BesidePlot, false, false); }
		}

		public static Var2LabelStatus BesidePlotPointer
		{
			get { return new Var2LabelStatus("Beside Plot with Pointer", Var2LabelPosition.BesidePlot, true, false); }
		}

		public static Var2LabelStatus BesidePlotMerge
		{
			get { return new Var2LabelStatus("Beside Plot, Merged", Var2LabelPosition.BesidePlot, false, true); }
		}

		public static Var2LabelStatus BesidePlotPointerMerge
		{
			get { return new Var2LabelStatus("Beside Plot with Pointer, Merged", Var2LabelPosition.BesidePlot, true, true); }
		}

		public static Var2LabelStatus InLinePointer
		{
			get { return new Var2LabelStatus("In Line with Pointer", Var2LabelPosition.Line, true, false); }
		}

		/// <summary>The style of the given name, or null.</summary>
		public static Var2LabelStatus FromName(string name)
		{
			foreach (Var2LabelStatus s in new[] { BesidePlot, BesidePlotPointer, BesidePlotMerge, BesidePlotPointerMerge, InLinePointer })
			{
				if (s.name == name) return s;
			}
			return null;
		}

		/// <summary>True if the labels are shown.</summary>
		public bool Visibled { get; set; }

		public Var2LabelPosition Position
		{
			get { return this.position; }
		}

		public bool ShowsGuideLine
		{
			get { return this.showsGuideLine; }
		}

		public bool CanMerge
		{
			get { return this.canMerge; }
		}

		public override bool Equals(object obj)
		{
			Var2LabelStatus other = obj as Var2LabelStatus;
			return other != null && other.name == this.name && other.Visibled == this.Visibled;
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

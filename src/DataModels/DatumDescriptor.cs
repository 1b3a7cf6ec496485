using System;

namespace Agilent.BELDEREX.DataModels
{
	/// <summary>Names one datum: a column of measured data or a scalar parameter.</summary>
	[Serializable]
	public class DatumDescriptor : Descriptor, IDatumDescriptor
	{
		public DatumDescriptor()
		{
		}

		public DatumDescriptor(string name, PhysicalUnit unit)
			: base(name, unit)
		{
		}

		/// <summary>A copy of <paramref name="source"/>.</summary>
		public DatumDescriptor(IDatumDescriptor source)
			: base(source.Name, source.Unit)
		{
		}
	}
}

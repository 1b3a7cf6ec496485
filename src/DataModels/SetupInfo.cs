using System;

namespace Agilent.BELDEREX.DataModels
{
	/// <summary>
	/// What a measurement setup tells about its curves: the name of the secondary sweep (VAR2)
	/// and its value for each curve, in curve order.
	/// </summary>
	[Serializable]
	public class SetupInfo
	{
		public string Var2Name { get; set; }

		public double[] Var2Values { get; set; }
	}
}

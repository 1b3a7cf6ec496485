using System;
using System.Drawing;

namespace Agilent.BELDEREX.Analysis.Methods.ServiceInterface
{
	/// <summary>Where a tool strip of the data display stands.</summary>
	[Serializable]
	public struct ToolStripSetting
	{
		public string Name;
		public Point Location;
		public Size Size;
		public bool Visible;
		/// <summary>The tool strip row it stands in.</summary>
		public int RowsNum;
	}
}

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml;
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;
using Agilent.BELDEREX.InterOpModels;

namespace Agilent.BELDEREX.Analysis.Methods
{
	/// <summary>
	/// The size and place of the data display window and the places of its tool strips, row by
	/// row. Unset until the window was first placed: Size and Location NaN and no rows.
	/// </summary>
	public class DisplayPreferenceSetup : AutoReferable, IDisplayPreferenceSetup, ICloneable
	{
		private SizeF size;
		private PointF location;
		private List<List<ToolStripSetting>> toolStripRows;

		public DisplayPreferenceSetup()
		{
			this.Reset();
		}

		/// <summary>The window size; NaN when not set.</summary>
		public SizeF Size
		{
			get { return this.size; }
			set { this.size = value; }
		}

		/// <summary>The window location; NaN when not set.</summary>
		public PointF Location
		{
			get { return this.location; }
			set { this.location = value; }
		}

		/// <summary>The tool strips, row by row; the list itself is kept, and null is stored as no rows.</summary>
		public List<List<ToolStripSetting>> ToolStripRows
		{
			get { return this.toolStripRows; }
			set { this.toolStripRows = value ?? new List<List<ToolStripSetting>>(); }
		}

		/// <summary>Takes a copy of <paramref name="rows"/>, so that later changes to them do not reach this setup.</summary>
		public void SetToolStripRows(List<List<ToolStripSetting>> rows)
		{
			this.toolStripRows = CopyRows(rows);
		}

		/// <summary>True while neither a size, a location nor a tool strip is set.</summary>
		public bool IsDefaultSetup
		{
			get
			{
				return float.IsNaN(this.size.Width) && float.IsNaN(this.size.Height)
					&& float.IsNaN(this.location.X) && float.IsNaN(this.location.Y)
					&& this.toolStripRows.Count == 0;
			}
		}

		public void Reset()
		{
			this.size = new SizeF(float.NaN, float.NaN);
			this.location = new PointF(float.NaN, float.NaN);
			this.toolStripRows = new List<List<ToolStripSetting>>();
		}

		/// <summary>A deep copy: editing it, its rows included, leaves this setup as it is.</summary>
		public object Clone()
		{
			DisplayPreferenceSetup clone = new DisplayPreferenceSetup();
			clone.SetValues(this);
			return clone;
		}

		/// <summary>Takes the size, location and a copy of the tool strip rows of <paramref name="source"/>.</summary>
		internal void SetValues(IDisplayPreferenceSetup source)
		{
			this.size = source.Size;
			this.location = source.Location;
			this.toolStripRows = CopyRows(source.ToolStripRows);
		}

		private static List<List<ToolStripSetting>> CopyRows(List<List<ToolStripSetting>> rows)
		{
			List<List<ToolStripSetting>> copy = new List<List<ToolStripSetting>>();
			if (rows != null)
			{
				foreach (List<ToolStripSetting> row in rows)
				{
					copy.Add(row == null ? new List<ToolStripSetting>() : new List<ToolStripSetting>(row));
				}
			}
			return copy;
		}

		/// <summary>Writes the size and location as attributes and one Row element per tool strip row.</summary>
		internal void WriteXml(XmlElement element)
		{
			PreferenceXml.Write(element, "Width", this.size.Width);
			PreferenceXml.Write(element, "Height", this.size.Height);
			PreferenceXml.Write(element, "X", this.location.X);
			PreferenceXml.Write(element, "Y", this.location.Y);
			foreach (List<ToolStripSetting> row in this.toolStripRows)
			{
				XmlElement rowElement = PreferenceXml.AddElement(element, "Row");
				foreach (ToolStripSetting setting in row)
				{
					XmlElement strip = PreferenceXml.AddElement(rowElement, "ToolStrip");
					PreferenceXml.Write(strip, "Name", setting.Name);
					PreferenceXml.Write(strip, "X", setting.Location.X);
					PreferenceXml.Write(strip, "Y", setting.Location.Y);
					PreferenceXml.Write(strip, "Width", setting.Size.Width);
					PreferenceXml.Write(strip, "Height", setting.Size.Height);
					PreferenceXml.Write(strip, "Visible", setting.Visible);
					PreferenceXml.Write(strip, "RowsNum", setting.RowsNum);
				}
			}
		}

		/// <summary>Reads what WriteXml wrote; a missing size or location is unset.</summary>
		internal void ReadXml(XmlElement element)
		{
			this.Reset();
			if (element == null) return;
			this.size = new SizeF(PreferenceXml.Read(element, "Width", float.NaN), PreferenceXml.Read(element, "Height", float.NaN));
			this.location = new PointF(PreferenceXml.Read(element, "X", float.NaN), PreferenceXml.Read(element, "Y", float.NaN));
			foreach (XmlNode rowNode in element.ChildNodes)
			{
				XmlElement rowElement = rowNode as XmlElement;
				if (rowElement == null || rowElement.Name != "Row") continue;
				List<ToolStripSetting> row = new List<ToolStripSetting>();
				foreach (XmlNode stripNode in rowElement.ChildNodes)
				{
					XmlElement strip = stripNode as XmlElement;
					if (strip == null || strip.Name != "ToolStrip") continue;
					ToolStripSetting setting;
					setting.Name = PreferenceXml.Read(strip, "Name", string.Empty);
					setting.Location = new Point(PreferenceXml.Read(strip, "X", 0), PreferenceXml.Read(strip, "Y", 0));
					setting.Size = new Size(PreferenceXml.Read(strip, "Width", 0), PreferenceXml.Read(strip, "Height", 0));
					setting.Visible = PreferenceXml.Read(strip, "Visible", true);
					setting.RowsNum = PreferenceXml.Read(strip, "RowsNum", 0);
					row.Add(setting);
				}
				this.toolStripRows.Add(row);
			}
		}
	}
}

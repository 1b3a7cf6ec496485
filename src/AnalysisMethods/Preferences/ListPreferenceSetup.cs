using System.Drawing;
using System.Xml;
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;
using Agilent.BELDEREX.Analysis.Operation;

namespace Agilent.BELDEREX.Analysis.Methods
{
	/// <summary>
	/// The settings of the list pane: where it stands, its size at the bottom and at the right
	/// (empty: the pane's own default), whether it shows the data status, and how it shows units
	/// and numbers. An object does not change once made; the suite replaces it.
	/// </summary>
	public class ListPreferenceSetup : IListPreferenceSetup
	{
		private readonly ListDisplayPosition displayPosition;
		private readonly Size displaySizeAtBottom;
		private readonly Size displaySizeAtRight;
		private readonly bool dataStatusVisible;
		private readonly ListDisplayUnitDisplayStyle unitDisplayStyle;
		private readonly NumberDisplayFormat numberFormat;

		/// <summary>The factory defaults: at the bottom in its default size, data status shown, units in the header, engineering numbers.</summary>
		public ListPreferenceSetup()
			: this(ListDisplayPosition.Bottom, Size.Empty, Size.Empty, true, ListDisplayUnitDisplayStyle.OnHeader, NumberDisplayFormat.EngineeringFormat)
		{
		}

		public ListPreferenceSetup(ListDisplayPosition displayPosition, Size displaySizeAtBottom, Size displaySizeAtRight,
			bool dataStatusVisible, ListDisplayUnitDisplayStyle unitDisplayStyle, NumberDisplayFormat numberFormat)
		{
			this.displayPosition = displayPosition;
			this.displaySizeAtBottom = displaySizeAtBottom;
			this.displaySizeAtRight = displaySizeAtRight;
			this.dataStatusVisible = dataStatusVisible;
			this.unitDisplayStyle = unitDisplayStyle;
			this.numberFormat = numberFormat;
		}

		public ListDisplayPosition DisplayPosition
		{
			get { return this.displayPosition; }
		}

		public Size DisplaySizeAtBottom
		{
			get { return this.displaySizeAtBottom; }
		}

		public Size DisplaySizeAtRight
		{
			get { return this.displaySizeAtRight; }
		}

		public bool DataStatusVisible
		{
			get { return this.dataStatusVisible; }
		}

		public ListDisplayUnitDisplayStyle UnitDisplayStyle
		{
			get { return this.unitDisplayStyle; }
		}

		public NumberDisplayFormat NumberFormat
		{
			get { return this.numberFormat; }
		}

		/// <summary>Writes the settings as attributes of <paramref name="element"/>.</summary>
		internal void WriteXml(XmlElement element)
		{
			PreferenceXml.Write(element, "Position", this.displayPosition);
			PreferenceXml.Write(element, "WidthAtBottom", this.displaySizeAtBottom.Width);
			PreferenceXml.Write(element, "HeightAtBottom", this.displaySizeAtBottom.Height);
			PreferenceXml.Write(element, "WidthAtRight", this.displaySizeAtRight.Width);
			PreferenceXml.Write(element, "HeightAtRight", this.displaySizeAtRight.Height);
			PreferenceXml.Write(element, "DataStatusVisible", this.dataStatusVisible);
			PreferenceXml.Write(element, "UnitDisplayStyle", this.unitDisplayStyle);
			PreferenceXml.Write(element, "NumberFormat", this.numberFormat);
		}

		/// <summary>The settings WriteXml wrote into <paramref name="element"/>; those it does not hold are taken from <paramref name="fallback"/>.</summary>
		internal static ListPreferenceSetup ReadXml(XmlElement element, IListPreferenceSetup fallback)
		{
			return new ListPreferenceSetup(
				PreferenceXml.Read(element, "Position", fallback.DisplayPosition),
				new Size(
					PreferenceXml.Read(element, "WidthAtBottom", fallback.DisplaySizeAtBottom.Width),
					PreferenceXml.Read(element, "HeightAtBottom", fallback.DisplaySizeAtBottom.Height)),
				new Size(
					PreferenceXml.Read(element, "WidthAtRight", fallback.DisplaySizeAtRight.Width),
					PreferenceXml.Read(element, "HeightAtRight", fallback.DisplaySizeAtRight.Height)),
				PreferenceXml.Read(element, "DataStatusVisible", fallback.DataStatusVisible),
				PreferenceXml.Read(element, "UnitDisplayStyle", fallback.UnitDisplayStyle),
				PreferenceXml.Read(element, "NumberFormat", fallback.NumberFormat));
		}
	}
}

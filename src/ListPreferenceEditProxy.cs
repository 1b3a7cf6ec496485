/*
 * Holds the list display preferences being edited: data status visibility, unit style, number
 * format, position, and two stored sizes for the bottom and right positions. ReadSetup copies all
 * six values from either a list preference setup or an analysis preference suite, which use
 * different property names. WriteSetup copies all six back into a suite. The two sizes have no
 * public accessor, so they pass from read to write untouched by editing.
 */
namespace Agilent.BELDEREX.Analysis.Operation
{
using System.Drawing;
using Agilent.BELDEREX.Analysis.Methods;
using Agilent.BELDEREX.Analysis.Methods.ListDisplayMethods;
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;

/// <summary>
/// ListPreferenceEditProxy
/// </summary>
///
public class ListPreferenceEditProxy
{
	private bool dataStatusVisible;
	private ListDisplayUnitDisplayStyle unitDisplayStyle;
	private NumberDisplayFormat numberFormat;
	private ListDisplayPosition displayPosition;
	/// <summary>
	/// Kept separately from the position so that switching between bottom and right does not lose
	/// either stored size.
	/// </summary>
	private System.Drawing.Size displaySizeAtBottom;
	private System.Drawing.Size displaySizeAtRight;

	// Constructor
	public ListPreferenceEditProxy()
	{
		this.dataStatusVisible = true;
		this.unitDisplayStyle = ListDisplayUnitDisplayStyle.Unit;
		this.numberFormat = NumberDisplayFormat.EngineeringSignificantDigit;
		this.displayPosition = ListDisplayPosition.AtBottom;
		this.displaySizeAtBottom = Size.Empty;
		this.displaySizeAtRight = Size.Empty;
	}

	#region Accessors
	public bool DataStatusVisible
	{
		get { return(this.dataStatusVisible); }
		set { this.dataStatusVisible = value; }
	}

	public ListDisplayUnitDisplayStyle UnitDisplayStyle
	{
		get { return(this.unitDisplayStyle); }
		set { this.unitDisplayStyle = value; }
	}

	public NumberDisplayFormat NumberFormat
	{
		get { return(this.numberFormat); }
		set { this.numberFormat = value; }
	}

	public ListDisplayPosition DisplayPosition
	{
		get { return(this.displayPosition); }
		set { this.displayPosition = value; }
	}

	#endregion

	#region Setup Setting Utilities
	/// <summary>
	/// Overwrites every field. The setup is dereferenced without a check, so a null argument throws
	/// NullReferenceException on the first read.
	/// </summary>
	public void ReadSetup(IListPreferenceSetup setup)
	{
		this.dataStatusVisible = setup.DataStatusVisible;
		this.unitDisplayStyle = setup.UnitDisplayStyle;
		this.numberFormat = setup.NumberFormat;
		this.displayPosition = setup.DisplayPosition;
		this.displaySizeAtBottom = setup.DisplaySizeAtBottom;
		this.displaySizeAtRight = setup.DisplaySizeAtRight;
	}

	public void ReadSetup(IAnalysisPreferenceSuite setup)
	{
		this.dataStatusVisible = setup.ListDisplayDataStatusVisible;
		this.unitDisplayStyle = setup.ListDisplayUnitDisplayStyle;
		this.numberFormat = setup.ListDisplayNumberDisplayFormat;
		this.displayPosition = setup.ListDisplayPosition;
		this.displaySizeAtBottom = setup.ListDisplaySizeAtBottom;
		this.displaySizeAtRight = setup.ListDisplaySizeAtRight;
	}

	/// <summary>
	/// Writes all six fields, including the two sizes as they were last read.
	/// </summary>
	public void WriteSetup(IAnalysisPreferenceSuite setup)
	{
		setup.ListDisplayDataStatusVisible = this.dataStatusVisible;
		setup.ListDisplayUnitDisplayStyle = this.unitDisplayStyle;
		setup.ListDisplayNumberDisplayFormat = this.numberFormat;
		setup.ListDisplayPosition = this.displayPosition;
		setup.ListDisplaySizeAtBottom = this.displaySizeAtBottom;
		setup.ListDisplaySizeAtRight = this.displaySizeAtRight;
	}
	#endregion
}
}

/*
 * Holds every appearance setting of one graph and owns three part objects for plot, text and scale
 * settings, to which it hands reset, copy and XML work. The constructor builds the parts and then
 * fills all fields with factory defaults through ResetValues. SetValues, Reset and LoadFromXml
 * replace the settings as a whole and then raise Changed, while single property setters write
 * their field without raising it. LoadFromXml reads into a fresh default instance and copies from
 * it only after that read succeeded. WriteXml and ReadXml must use the same element names, since
 * ReadXml falls back to the current value for anything it does not find.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Xml;
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;
using Agilent.BELDEREX.Analysis.Operation;
using Agilent.BELDEREX.InterOpModels;

namespace Agilent.BELDEREX.Analysis.Methods
{
	/// <summary>
	/// The look of a graph: colours, curves, fonts, grid, readout formats and options. A new
	/// object holds the factory defaults, whose colours are those of the standard colour scheme
	/// (white background, black text, light gray grid). SaveToXml and LoadFromXml write and read
	/// one graph preference as a plain XML file whose root element is GraphPreference; the
	/// application preference suite stores the same layout inside its own file.
	/// </summary>
	public class GraphPreferenceSetup : AutoReferable, IGraphPreferenceSetup
	{
		/// <summary>The name of the root element of a graph preference file.</summary>
		public const string XmlElementName = "GraphPreference";
		/// <summary>The factory number of digits of the cursor, marker and intercept readouts.</summary>
		public const int DefaultDigits = 6;

		/// <summary>
		/// Black with a blue of 1, as in the standard colour scheme, so that it never compares
		/// equal to Color.Black where colours are matched by value.
		/// </summary>
		private static readonly Color defaultTextColor = Color.FromArgb(255, 0, 0, 1);
		/// <summary>
		/// FromArgb with three components makes each default fully opaque, which matters because
		/// TransparentColor compares colours by their ARGB value, alpha included.
		/// </summary>
		private static readonly Color defaultGridColor = Color.FromArgb(200, 200, 200);
		private static readonly Color defaultLineColor = Color.FromArgb(255, 0, 200);
		private static readonly Color defaultVar2LabelColor = Color.FromArgb(80, 80, 80);
		private static readonly Color defaultChangeToColor = Color.FromArgb(255, 160, 160);
		/// <summary>The cursor's colour: it shows on light and on dark backgrounds.</summary>
		private static readonly Color cursorColor = Color.FromArgb(0, 128, 255);
		/// <summary>Where the search for an unused transparent colour starts.</summary>
		private static readonly Color transparentColorSeed = Color.FromArgb(253, 1, 254);

		/// <summary>
		/// The parts are created once and never replaced: Reset, CopyFrom and ReadXml overwrite
		/// their contents in place, so objects obtained through Plot, Text and Scale stay attached
		/// to this preference.
		/// </summary>
		private readonly GraphPlotPreferenceSetup plot;
		private readonly GraphTextPreferenceSetup text;
		private readonly GraphScalePreferenceSetup scale;

		/// <summary>
		/// Backing fields of the public properties; the setters store values as given, with no
		/// range check and no Changed event.
		/// </summary>
		private Color backgroundColor;
		private Color textColor;
		private Color gridColor;
		private System.Drawing.Drawing2D.DashStyle gridStyle;
		private bool gridVisible;
		private bool gridNumberFixity;
		private Color lineColor;
		private System.Drawing.Drawing2D.DashStyle lineStyle;
		private Color var2LabelColor;
		private bool var2LabelVisible;
		/// <summary>The name of the Var2LabelStatus chosen; a new instance is made on each read.</summary>
		private string var2LabelStyleName;
		private bool changeColorEnabled;
		private Color changeToColor;
		private bool allwaysOnTop;
		private bool zoomAllYAxes;
		private bool deviceIdVisible;
		private bool setupNameVisible;
		private bool setupSummaryVisible;
		private bool parametersVisible;
		private bool addsVerticalMargin;
		private bool logoVisible;
		private bool minorTicksValueVisible;
		private bool markerGuideLineVisible;
		private bool unitSymbolAdditional;
		private bool activeSideIndicatorVisible;
		/// <summary>
		/// Formats are kept as the int of a NumberDisplayFormat value and turned into a name only
		/// when written to XML.
		/// </summary>
		private int cursorFormat;
		private int cursorDigits;
		private int markerFormat;
		private int markerDigits;
		private int interceptFormat;
		private int interceptDigits;

		/// <summary>Raised after SetValues, Reset or LoadFromXml changed the preference as a whole.</summary>
		internal event EventHandler Changed;

		/// <summary>A graph preference with the factory defaults.</summary>
		public GraphPreferenceSetup()
		{
			// The parts must exist before ResetValues runs, because it starts by calling Reset on
			// each of them.
			this.plot = new GraphPlotPreferenceSetup();
			this.text = new GraphTextPreferenceSetup();
			this.scale = new GraphScalePreferenceSetup();
			this.ResetValues();
		}

		#region Parts

		/// <summary>
		/// Returns the owned part itself, not a copy, so edits made through it change this
		/// preference at once and raise no Changed event.
		/// </summary>
		public IGraphPlotPreferenceSetup Plot
		{
			get { return this.plot; }
		}

		public IGraphTextPreferenceSetup Text
		{
			get { return this.text; }
		}

		public IGraphScalePreferenceSetup Scale
		{
			get { return this.scale; }
		}

		#endregion

		#region Colours

		public Color BackgroundColor
		{
			get { return this.backgroundColor; }
			set { this.backgroundColor = value; }
		}

		public Color TextColor
		{
			get { return this.textColor; }
			set { this.textColor = value; }
		}

		/// <summary>
		/// A colour that none of the graph's other colours is: it is drawn as transparent when
		/// displays are overlaid, so nothing of the graph itself may vanish with it.
		/// </summary>
		public Color TransparentColor
		{
			get
			{
				// Colours are compared through ToArgb rather than Color equality, because
				// Color.White and an ARGB colour with the same components are not equal as Color
				// values but give the same ARGB integer.
				HashSet<int> used = new HashSet<int>();
				foreach (Color color in this.UsedColors())
				{
					used.Add(color.ToArgb());
				}
				Color candidate = transparentColorSeed;
				// Steps the red component down by one until the candidate matches no used colour;
				// for example, if the background were the seed itself, with red 253, the result is
				// the same colour with red 252. The search is redone on every read, so it follows
				// later colour changes.
				while (used.Contains(candidate.ToArgb()))
				{
					candidate = Color.FromArgb(candidate.R - 1, candidate.G, candidate.B);
				}
				return candidate;
			}
		}

		public Color GridColor
		{
			get { return this.gridColor; }
			set { this.gridColor = value; }
		}

		public Color LineColor
		{
			get { return this.lineColor; }
			set { this.lineColor = value; }
		}

		/// <summary>The line colour half faded into the background.</summary>
		public Color InactiveLineColor
		{
			// Computed on each read from the current line and background colours; with the factory
			// line colour and a white background, Fade gives red (255+255)/2 = 255, green
			// (0+255)/2 = 127 and blue (200+255)/2 = 227.
			get { return Fade(this.lineColor, this.backgroundColor); }
		}

		public Color CursorColor
		{
			// A fixed colour, not a setting: ResetValues, CopyFrom and WriteXml do not touch it.
			get { return cursorColor; }
		}

		/// <summary>The cursor colour half faded into the background.</summary>
		public Color InactiveCursorColor
		{
			get { return Fade(cursorColor, this.backgroundColor); }
		}

		public Color Var2LabelColor
		{
			get { return this.var2LabelColor; }
			set { this.var2LabelColor = value; }
		}

		public Color ChangeToColor
		{
			get { return this.changeToColor; }
			set { this.changeToColor = value; }
		}

		#endregion

		#region Grid, lines and labels

		public System.Drawing.Drawing2D.DashStyle GridStyle
		{
			get { return this.gridStyle; }
			set { this.gridStyle = value; }
		}

		public bool GridVisible
		{
			get { return this.gridVisible; }
			set { this.gridVisible = value; }
		}

		public bool GridNumberFixity
		{
			get { return this.gridNumberFixity; }
			set { this.gridNumberFixity = value; }
		}

		public System.Drawing.Drawing2D.DashStyle LineStyle
		{
			get { return this.lineStyle; }
			set { this.lineStyle = value; }
		}

		public bool Var2LabelVisible
		{
			get { return this.var2LabelVisible; }
			set { this.var2LabelVisible = value; }
		}

		/// <summary>The style of the labels; a new instance on each read, shown (Visibled) whatever Var2LabelVisible says.</summary>
		public Var2LabelStatus Var2LabelStyle
		{
			// Rebuilds the style from its stored name, so changing the returned object, Visibled
			// included, never alters this preference.
			get { return Var2LabelStatus.FromName(this.var2LabelStyleName); }
			set
			{
				if (value == null) throw new ArgumentNullException("value");
				// Only the name is kept, so any other state of the given instance is dropped.
				this.var2LabelStyleName = value.ToString();
			}
		}

		/// <summary>The style with Visibled set from Var2LabelVisible.</summary>
		public Var2LabelStatus Var2LabelStatus
		{
			get
			{
				// Starts from a fresh instance, so setting Visibled below leaves the stored style
				// alone.
				Var2LabelStatus status = this.Var2LabelStyle;
				status.Visibled = this.var2LabelVisible;
				return status;
			}
		}

		#endregion

		#region Options

		public bool ChangeColorEnabled
		{
			get { return this.changeColorEnabled; }
			set { this.changeColorEnabled = value; }
		}

		public bool AllwaysOnTop
		{
			get { return this.allwaysOnTop; }
			set { this.allwaysOnTop = value; }
		}

		public bool ZoomAllYAxes
		{
			get { return this.zoomAllYAxes; }
			set { this.zoomAllYAxes = value; }
		}

		public bool DeviceIdVisible
		{
			get { return this.deviceIdVisible; }
			set { this.deviceIdVisible = value; }
		}

		public bool SetupNameVisible
		{
			get { return this.setupNameVisible; }
			set { this.setupNameVisible = value; }
		}

		public bool SetupSummaryVisible
		{
			get { return this.setupSummaryVisible; }
			set { this.setupSummaryVisible = value; }
		}

		public bool ParametersVisible
		{
			get { return this.parametersVisible; }
			set { this.parametersVisible = value; }
		}

		public bool AddsVerticalMargin
		{
			get { return this.addsVerticalMargin; }
			set { this.addsVerticalMargin = value; }
		}

		public bool LogoVisible
		{
			get { return this.logoVisible; }
			set { this.logoVisible = value; }
		}

		public bool MinorTicksValueVisible
		{
			get { return this.minorTicksValueVisible; }
			set { this.minorTicksValueVisible = value; }
		}

		public bool MarkerGuideLineVisible
		{
			get { return this.markerGuideLineVisible; }
			set { this.markerGuideLineVisible = value; }
		}

		public bool UnitSymbolAdditional
		{
			get { return this.unitSymbolAdditional; }
			set { this.unitSymbolAdditional = value; }
		}

		public bool ActiveSideIndicatorVisible
		{
			get { return this.activeSideIndicatorVisible; }
			set { this.activeSideIndicatorVisible = value; }
		}

		#endregion

		#region Readouts

		/// <summary>A NumberDisplayFormat value.</summary>
		public int CursorFormat
		{
			get { return this.cursorFormat; }
			set { this.cursorFormat = value; }
		}

		public int CursorDigits
		{
			get { return this.cursorDigits; }
			set { this.cursorDigits = value; }
		}

		/// <summary>A NumberDisplayFormat value.</summary>
		public int MarkerFormat
		{
			get { return this.markerFormat; }
			set { this.markerFormat = value; }
		}

		public int MarkerDigits
		{
			get { return this.markerDigits; }
			set { this.markerDigits = value; }
		}

		/// <summary>A NumberDisplayFormat value.</summary>
		public int InterceptFormat
		{
			get { return this.interceptFormat; }
			set { this.interceptFormat = value; }
		}

		public int InterceptDigits
		{
			get { return this.interceptDigits; }
			set { this.interceptDigits = value; }
		}

		#endregion

		#region Methods

		public GraphPreferenceSnapshot Snapshot()
		{
			return new GraphPreferenceSnapshot(this);
		}

		/// <summary>A deep copy: editing it leaves this preference as it is.</summary>
		public object Clone()
		{
			// Starting from a new default object means the clone has its own part objects and no
			// Changed handlers, as the event's handler list is not copied.
			GraphPreferenceSetup clone = new GraphPreferenceSetup();
			clone.CopyFrom(this);
			return clone;
		}

		public void SetValues(IGraphPreferenceSetup source)
		{
			if (source == null) throw new ArgumentNullException("source");
			// Changed is raised even when the source is this preference or already matches it,
			// since CopyFrom returns early on itself and nothing compares old and new values.
			this.CopyFrom(source);
			this.OnChanged();
		}

		public void Reset()
		{
			// Restores the factory defaults, parts included, and raises Changed even when nothing
			// differed.
			this.ResetValues();
			this.OnChanged();
		}

		/// <summary>
		/// Takes the graph preference stored in <paramref name="fileName"/>; a setting the file
		/// does not hold takes its factory default. The file is read whole before anything
		/// changes, so a file that is missing or cannot be read (not XML, no graph preference,
		/// or a size or count out of range) leaves this preference as it was.
		/// </summary>
		public void LoadFromXml(string fileName)
		{
			// ReadXml keeps the current value of any setting missing from the file, so reading
			// into a new default instance is what makes missing settings take factory defaults
			// instead of this preference's current values; a read that stops halfway also touches
			// only this temporary object.
			GraphPreferenceSetup loaded = new GraphPreferenceSetup();
			try
			{
				// PreferenceXml.Load is given GraphPreference, the root element name SaveToXml
				// writes.
				loaded.ReadXml(PreferenceXml.Load(fileName, XmlElementName));
			}
			catch (Exception e)
			{
				// Only failures that AnalysisPreferenceSuite.IsUnreadableFile accepts become a
				// trace warning; any other exception is rethrown with its original stack, and in
				// the warning case Changed is not raised.
				if (!AnalysisPreferenceSuite.IsUnreadableFile(e)) throw;
				Trace.TraceWarning("The graph preference in '{0}' cannot be read, the preference stays as it was: {1}", fileName, e.Message);
				return;
			}
			this.CopyFrom(loaded);
			this.OnChanged();
		}

		/// <summary>Writes this graph preference to <paramref name="fileName"/>, replacing it.</summary>
		public void SaveToXml(string fileName)
		{
			// The whole tree is built in memory first, so the file is touched only after WriteXml
			// has finished.
			XmlElement root = PreferenceXml.CreateRoot(XmlElementName);
			this.WriteXml(root);
			PreferenceXml.Save(root, fileName);
		}

		private void OnChanged()
		{
			// Copying the delegate to a local means a handler removed between the null check and
			// the call cannot cause a null invocation.
			EventHandler handler = this.Changed;
			if (handler != null)
			{
				handler(this, EventArgs.Empty);
			}
		}

		/// <summary>The colours the graph draws with, which the transparent colour must differ from.</summary>
		private IEnumerable<Color> UsedColors()
		{
			// Yielded lazily, so TransparentColor sees the values current when it enumerates; the
			// faded inactive colours are listed too because the graph draws them as well.
			yield return this.backgroundColor;
			yield return this.textColor;
			yield return this.gridColor;
			yield return this.lineColor;
			yield return this.InactiveLineColor;
			yield return cursorColor;
			yield return this.InactiveCursorColor;
			yield return this.var2LabelColor;
			yield return this.changeToColor;
			// Every Y plot colour of the plot part counts as used as well.
			foreach (IPlotPreference plotPreference in this.plot.Y)
			{
				yield return plotPreference.PlotColor;
			}
		}

		/// <summary>The colour halfway between <paramref name="color"/> and <paramref name="background"/>.</summary>
		private static Color Fade(Color color, Color background)
		{
			// Integer division rounds each halved sum down, and the three-argument FromArgb gives
			// an opaque result whatever the alpha of either input.
			return Color.FromArgb(
				(color.R + background.R) / 2,
				(color.G + background.G) / 2,
				(color.B + background.B) / 2);
		}

		private void ResetValues()
		{
			// Parts are reset before the fields; this method raises no event, so the constructor
			// can use it and Reset raises Changed afterwards.
			this.plot.Reset();
			this.text.Reset();
			this.scale.Reset();
			this.backgroundColor = Color.White;
			this.textColor = defaultTextColor;
			this.gridColor = defaultGridColor;
			this.gridStyle = System.Drawing.Drawing2D.DashStyle.Solid;
			this.gridVisible = true;
			this.gridNumberFixity = false;
			this.lineColor = defaultLineColor;
			this.lineStyle = System.Drawing.Drawing2D.DashStyle.Solid;
			this.var2LabelColor = defaultVar2LabelColor;
			this.var2LabelVisible = true;
			// The style is kept by name, matching what the Var2LabelStyle setter stores.
			this.var2LabelStyleName = Var2LabelStatus.BesidePlot.ToString();
			this.changeColorEnabled = false;
			this.changeToColor = defaultChangeToColor;
			this.allwaysOnTop = true;
			this.zoomAllYAxes = true;
			this.deviceIdVisible = true;
			this.setupNameVisible = true;
			this.setupSummaryVisible = false;
			this.parametersVisible = false;
			this.addsVerticalMargin = true;
			this.logoVisible = false;
			this.minorTicksValueVisible = false;
			this.markerGuideLineVisible = true;
			this.unitSymbolAdditional = true;
			this.activeSideIndicatorVisible = true;
			// Each readout starts in EngineeringFormat with DefaultDigits digits, stored as the
			// enum's int.
			this.cursorFormat = (int)NumberDisplayFormat.EngineeringFormat;
			this.cursorDigits = DefaultDigits;
			this.markerFormat = (int)NumberDisplayFormat.EngineeringFormat;
			this.markerDigits = DefaultDigits;
			this.interceptFormat = (int)NumberDisplayFormat.EngineeringFormat;
			this.interceptDigits = DefaultDigits;
		}

		private void CopyFrom(IGraphPreferenceSetup source)
		{
			// Copying onto itself is skipped; derived colours such as TransparentColor and the
			// inactive colours are not copied since they are computed from the fields.
			if (ReferenceEquals(source, this)) return;
			this.plot.SetValues(source.Plot);
			this.text.SetValues(source.Text);
			this.scale.SetValues(source.Scale);
			this.backgroundColor = source.BackgroundColor;
			this.textColor = source.TextColor;
			this.gridColor = source.GridColor;
			this.gridStyle = source.GridStyle;
			this.gridVisible = source.GridVisible;
			this.gridNumberFixity = source.GridNumberFixity;
			this.lineColor = source.LineColor;
			this.lineStyle = source.LineStyle;
			this.var2LabelColor = source.Var2LabelColor;
			this.var2LabelVisible = source.Var2LabelVisible;
			// Goes through the setter rather than the field, so a null style from the source
			// throws ArgumentNullException and only the style's name is stored.
			this.Var2LabelStyle = source.Var2LabelStyle;
			this.changeColorEnabled = source.ChangeColorEnabled;
			this.changeToColor = source.ChangeToColor;
			this.allwaysOnTop = source.AllwaysOnTop;
			this.zoomAllYAxes = source.ZoomAllYAxes;
			this.deviceIdVisible = source.DeviceIdVisible;
			this.setupNameVisible = source.SetupNameVisible;
			this.setupSummaryVisible = source.SetupSummaryVisible;
			this.parametersVisible = source.ParametersVisible;
			this.addsVerticalMargin = source.AddsVerticalMargin;
			this.logoVisible = source.LogoVisible;
			this.minorTicksValueVisible = source.MinorTicksValueVisible;
			this.markerGuideLineVisible = source.MarkerGuideLineVisible;
			this.unitSymbolAdditional = source.UnitSymbolAdditional;
			this.activeSideIndicatorVisible = source.ActiveSideIndicatorVisible;
			this.cursorFormat = source.CursorFormat;
			this.cursorDigits = source.CursorDigits;
			this.markerFormat = source.MarkerFormat;
			this.markerDigits = source.MarkerDigits;
			this.interceptFormat = source.InterceptFormat;
			this.interceptDigits = source.InterceptDigits;
		}

		#endregion

		#region XML

		/// <summary>Writes every setting as child elements of <paramref name="element"/>.</summary>
		internal void WriteXml(XmlElement element)
		{
			// Element names here must match those ReadXml looks for: a name changed on one side
			// only makes that setting silently keep its current value on reading.
			XmlElement colors = PreferenceXml.AddElement(element, "Colors");
			PreferenceXml.Write(colors, "Background", this.backgroundColor);
			PreferenceXml.Write(colors, "Text", this.textColor);
			PreferenceXml.Write(colors, "Grid", this.gridColor);
			PreferenceXml.Write(colors, "Line", this.lineColor);
			PreferenceXml.Write(colors, "Var2Label", this.var2LabelColor);
			PreferenceXml.Write(colors, "ChangeTo", this.changeToColor);

			XmlElement grid = PreferenceXml.AddElement(element, "Grid");
			PreferenceXml.Write(grid, "Style", this.gridStyle);
			PreferenceXml.Write(grid, "Visible", this.gridVisible);
			PreferenceXml.Write(grid, "NumberFixity", this.gridNumberFixity);

			XmlElement line = PreferenceXml.AddElement(element, "Line");
			PreferenceXml.Write(line, "Style", this.lineStyle);

			XmlElement var2Label = PreferenceXml.AddElement(element, "Var2Label");
			PreferenceXml.Write(var2Label, "Visible", this.var2LabelVisible);
			// The style is written as its stored name, the form ReadXml checks with
			// Var2LabelStatus.FromName.
			PreferenceXml.Write(var2Label, "Style", this.var2LabelStyleName);

			XmlElement options = PreferenceXml.AddElement(element, "Options");
			PreferenceXml.Write(options, "ChangeColorEnabled", this.changeColorEnabled);
			PreferenceXml.Write(options, "AllwaysOnTop", this.allwaysOnTop);
			PreferenceXml.Write(options, "ZoomAllYAxes", this.zoomAllYAxes);
			PreferenceXml.Write(options, "DeviceIdVisible", this.deviceIdVisible);
			PreferenceXml.Write(options, "SetupNameVisible", this.setupNameVisible);
			PreferenceXml.Write(options, "SetupSummaryVisible", this.setupSummaryVisible);
			PreferenceXml.Write(options, "ParametersVisible", this.parametersVisible);
			PreferenceXml.Write(options, "AddsVerticalMargin", this.addsVerticalMargin);
			PreferenceXml.Write(options, "LogoVisible", this.logoVisible);
			PreferenceXml.Write(options, "MinorTicksValueVisible", this.minorTicksValueVisible);
			PreferenceXml.Write(options, "MarkerGuideLineVisible", this.markerGuideLineVisible);
			PreferenceXml.Write(options, "UnitSymbolAdditional", this.unitSymbolAdditional);
			PreferenceXml.Write(options, "ActiveSideIndicatorVisible", this.activeSideIndicatorVisible);

			XmlElement readouts = PreferenceXml.AddElement(element, "Readouts");
			// Formats are written by name through FormatName, while digits are written as plain
			// numbers.
			PreferenceXml.Write(readouts, "CursorFormat", FormatName(this.cursorFormat));
			PreferenceXml.Write(readouts, "CursorDigits", this.cursorDigits);
			PreferenceXml.Write(readouts, "MarkerFormat", FormatName(this.markerFormat));
			PreferenceXml.Write(readouts, "MarkerDigits", this.markerDigits);
			PreferenceXml.Write(readouts, "InterceptFormat", FormatName(this.interceptFormat));
			PreferenceXml.Write(readouts, "InterceptDigits", this.interceptDigits);

			// Each part writes into its own child element after the main groups.
			this.plot.WriteXml(PreferenceXml.AddElement(element, "Plot"));
			this.text.WriteXml(PreferenceXml.AddElement(element, "Text"));
			this.scale.WriteXml(PreferenceXml.AddElement(element, "Scale"));
		}

		/// <summary>Reads what WriteXml wrote; a setting the element does not hold keeps its value.</summary>
		internal void ReadXml(XmlElement element)
		{
			XmlElement colors = PreferenceXml.Child(element, "Colors");
			// Every Read gets the current value as its fallback, which is how a missing setting
			// keeps its value.
			this.backgroundColor = PreferenceXml.Read(colors, "Background", this.backgroundColor);
			this.textColor = PreferenceXml.Read(colors, "Text", this.textColor);
			this.gridColor = PreferenceXml.Read(colors, "Grid", this.gridColor);
			this.lineColor = PreferenceXml.Read(colors, "Line", this.lineColor);
			this.var2LabelColor = PreferenceXml.Read(colors, "Var2Label", this.var2LabelColor);
			this.changeToColor = PreferenceXml.Read(colors, "ChangeTo", this.changeToColor);

			XmlElement grid = PreferenceXml.Child(element, "Grid");
			this.gridStyle = PreferenceXml.Read(grid, "Style", this.gridStyle);
			this.gridVisible = PreferenceXml.Read(grid, "Visible", this.gridVisible);
			this.gridNumberFixity = PreferenceXml.Read(grid, "NumberFixity", this.gridNumberFixity);

			XmlElement line = PreferenceXml.Child(element, "Line");
			this.lineStyle = PreferenceXml.Read(line, "Style", this.lineStyle);

			XmlElement var2Label = PreferenceXml.Child(element, "Var2Label");
			this.var2LabelVisible = PreferenceXml.Read(var2Label, "Visible", this.var2LabelVisible);
			string styleName = PreferenceXml.Read(var2Label, "Style", this.var2LabelStyleName);
			// The name is checked before it is stored, so an unknown style name throws
			// FormatException and leaves var2LabelStyleName as it was.
			if (Var2LabelStatus.FromName(styleName) == null)
			{
				throw new FormatException(string.Format(CultureInfo.InvariantCulture, "'{0}' is not a Var2LabelStatus.", styleName));
			}
			this.var2LabelStyleName = styleName;

			XmlElement options = PreferenceXml.Child(element, "Options");
			this.changeColorEnabled = PreferenceXml.Read(options, "ChangeColorEnabled", this.changeColorEnabled);
			this.allwaysOnTop = PreferenceXml.Read(options, "AllwaysOnTop", this.allwaysOnTop);
			this.zoomAllYAxes = PreferenceXml.Read(options, "ZoomAllYAxes", this.zoomAllYAxes);
			this.deviceIdVisible = PreferenceXml.Read(options, "DeviceIdVisible", this.deviceIdVisible);
			this.setupNameVisible = PreferenceXml.Read(options, "SetupNameVisible", this.setupNameVisible);
			this.setupSummaryVisible = PreferenceXml.Read(options, "SetupSummaryVisible", this.setupSummaryVisible);
			this.parametersVisible = PreferenceXml.Read(options, "ParametersVisible", this.parametersVisible);
			this.addsVerticalMargin = PreferenceXml.Read(options, "AddsVerticalMargin", this.addsVerticalMargin);
			this.logoVisible = PreferenceXml.Read(options, "LogoVisible", this.logoVisible);
			this.minorTicksValueVisible = PreferenceXml.Read(options, "MinorTicksValueVisible", this.minorTicksValueVisible);
			this.markerGuideLineVisible = PreferenceXml.Read(options, "MarkerGuideLineVisible", this.markerGuideLineVisible);
			this.unitSymbolAdditional = PreferenceXml.Read(options, "UnitSymbolAdditional", this.unitSymbolAdditional);
			this.activeSideIndicatorVisible = PreferenceXml.Read(options, "ActiveSideIndicatorVisible", this.activeSideIndicatorVisible);

			XmlElement readouts = PreferenceXml.Child(element, "Readouts");
			// The fallback is the current format turned into its name, so a missing element parses
			// back to the same value; for example EngineeringFormat falls back as
			// "EngineeringFormat" and ParseFormat returns its int again.
			this.cursorFormat = ParseFormat(PreferenceXml.Read(readouts, "CursorFormat", FormatName(this.cursorFormat)));
			this.cursorDigits = PreferenceXml.Read(readouts, "CursorDigits", this.cursorDigits);
			this.markerFormat = ParseFormat(PreferenceXml.Read(readouts, "MarkerFormat", FormatName(this.markerFormat)));
			this.markerDigits = PreferenceXml.Read(readouts, "MarkerDigits", this.markerDigits);
			this.interceptFormat = ParseFormat(PreferenceXml.Read(readouts, "InterceptFormat", FormatName(this.interceptFormat)));
			this.interceptDigits = PreferenceXml.Read(readouts, "InterceptDigits", this.interceptDigits);

			// Parts are read last, each from its own child element, after all fields of this
			// object were set.
			this.plot.ReadXml(PreferenceXml.Child(element, "Plot"));
			this.text.ReadXml(PreferenceXml.Child(element, "Text"));
			this.scale.ReadXml(PreferenceXml.Child(element, "Scale"));
		}

		/// <summary>
		/// A format is written by its NumberDisplayFormat name, so that a file keeps its meaning if
		/// the enum's numbering changes; a value without a name is written as its number.
		/// </summary>
		private static string FormatName(int format)
		{
			// Enum.ToString gives the member name for a defined value and the decimal number for
			// one without a name, such as "99" for 99 if no member has that value.
			return ((NumberDisplayFormat)format).ToString();
		}

		private static int ParseFormat(string text)
		{
			// Enum.IsDefined with a string matches exact, case-sensitive member names only;
			// anything else goes to XmlConvert.ToInt32, so "99" gives 99, while
			// "engineeringformat" or other non-numeric text throws FormatException and an integer
			// out of range throws OverflowException.
			if (Enum.IsDefined(typeof(NumberDisplayFormat), text))
			{
				return (int)(NumberDisplayFormat)Enum.Parse(typeof(NumberDisplayFormat), text);
			}
			return XmlConvert.ToInt32(text);
		}

		#endregion
	}
}

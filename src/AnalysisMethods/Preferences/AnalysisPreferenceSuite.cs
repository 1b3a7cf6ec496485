using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Xml;
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;
using Agilent.BELDEREX.Analysis.Operation;
using Agilent.BELDEREX.InterOpModels;

namespace Agilent.BELDEREX.Analysis.Methods
{
	/// <summary>
	/// The application's preferences of the data display, kept in one plain XML file: the
	/// default graph look, the panes shown, the window's size, place and tool strips, the list's
	/// stored default and the list settings in use, and the look of the preview. Load reads the
	/// file (factory defaults when it is absent or cannot be read) and remembers its path; every
	/// setter, SaveAppliedListPreference, and applying or resetting the preview preferences (Graph,
	/// GraphPreview) write the whole file back.
	/// The getters of AnalysisPreference, GraphPreference and DisplayPreference give copies: a
	/// change reaches the stored defaults, and the file, only through the setter.
	/// </summary>
	public class AnalysisPreferenceSuite : AutoReferable, IAnalysisPreferenceSuite, IPreviewPreferenceSuite
	{
		/// <summary>The name of the root element of the preference file.</summary>
		public const string XmlElementName = "DataDisplayPreferences";

		private const string AnalysisElementName = "AnalysisPreference";
		private const string GraphElementName = "GraphPreference";
		private const string DisplayElementName = "DisplayPreference";
		private const string ListElementName = "ListPreference";
		private const string ListDisplayElementName = "ListDisplay";
		private const string PreviewGraphElementName = "PreviewGraphPreference";

		private readonly object syncRoot = new object();
		private readonly string filePath;

		private readonly AnalysisPreferenceSetup analysisPreference;
		private readonly GraphPreferenceSetup graphPreference;
		private readonly DisplayPreferenceSetup displayPreference;
		private ListPreferenceSetup listPreference;
		private ListDisplayPosition listDisplayPosition;
		private Size listDisplaySizeAtBottom;
		private Size listDisplaySizeAtRight;
		private bool listDisplayDataStatusVisible;
		private ListDisplayUnitDisplayStyle listDisplayUnitDisplayStyle;
		private NumberDisplayFormat listDisplayNumberDisplayFormat;
		private readonly GraphPreferenceSetup previewGraph;
		private readonly GraphPreviewPreferenceSetup graphPreview;

		/// <summary>A suite with the factory defaults that stores itself in <paramref name="filePath"/>.</summary>
		private AnalysisPreferenceSuite(string filePath)
		{
			this.filePath = filePath;
			this.analysisPreference = new AnalysisPreferenceSetup();
			this.graphPreference = new GraphPreferenceSetup();
			this.displayPreference = new DisplayPreferenceSetup();
			this.listPreference = new ListPreferenceSetup();
			this.TakeListDisplay(this.listPreference);
			this.previewGraph = new GraphPreferenceSetup();
			this.graphPreview = new GraphPreviewPreferenceSetup();
			this.previewGraph.Changed += this.Preview_Changed;
			this.graphPreview.Changed += this.Preview_Changed;
		}

		/// <summary>
		/// Reads the preferences stored in <paramref name="filePath"/>. When the file is absent,
		/// or cannot be read as a preference file, the suite holds the factory defaults; either
		/// way it writes to that path from then on.
		/// </summary>
		public static AnalysisPreferenceSuite Load(string filePath)
		{
			if (filePath == null) throw new ArgumentNullException("filePath");
			AnalysisPreferenceSuite suite = new AnalysisPreferenceSuite(filePath);
			if (!File.Exists(filePath)) return suite;
			try
			{
				suite.ReadXml(PreferenceXml.Load(filePath, XmlElementName));
				return suite;
			}
			catch (Exception e)
			{
				if (!IsUnreadableFile(e)) throw;
				Trace.TraceWarning("The data display preferences in '{0}' cannot be read, the factory defaults apply: {1}", filePath, e.Message);
				return new AnalysisPreferenceSuite(filePath);
			}
		}

		/// <summary>The file the preferences are stored in.</summary>
		public string FilePath
		{
			get { return this.filePath; }
		}

		#region IAnalysisPreferenceSuite

		public IAnalysisPreferenceSetup AnalysisPreference
		{
			get
			{
				lock (this.syncRoot) return (IAnalysisPreferenceSetup)this.analysisPreference.Clone();
			}
			set
			{
				if (value == null) throw new ArgumentNullException("value");
				lock (this.syncRoot)
				{
					this.analysisPreference.SetValues(value);
					this.Save();
				}
			}
		}

		public IGraphPreferenceSetup GraphPreference
		{
			get
			{
				lock (this.syncRoot) return (IGraphPreferenceSetup)this.graphPreference.Clone();
			}
			set
			{
				if (value == null) throw new ArgumentNullException("value");
				lock (this.syncRoot)
				{
					this.graphPreference.SetValues(value);
					this.Save();
				}
			}
		}

		public IDisplayPreferenceSetup DisplayPreference
		{
			get
			{
				lock (this.syncRoot) return (IDisplayPreferenceSetup)this.displayPreference.Clone();
			}
			set
			{
				this.SetDisplayPreference(value);
			}
		}

		public void SetDisplayPreference(IDisplayPreferenceSetup value)
		{
			if (value == null) throw new ArgumentNullException("value");
			lock (this.syncRoot)
			{
				this.displayPreference.SetValues(value);
				this.Save();
			}
		}

		/// <summary>The stored default of the list; SaveAppliedListPreference replaces it.</summary>
		public IListPreferenceSetup ListPreference
		{
			get
			{
				lock (this.syncRoot) return this.listPreference;
			}
		}

		public ListDisplayPosition ListDisplayPosition
		{
			get
			{
				lock (this.syncRoot) return this.listDisplayPosition;
			}
			set
			{
				lock (this.syncRoot)
				{
					this.listDisplayPosition = value;
					this.Save();
				}
			}
		}

		public Size ListDisplaySizeAtBottom
		{
			get
			{
				lock (this.syncRoot) return this.listDisplaySizeAtBottom;
			}
			set
			{
				lock (this.syncRoot)
				{
					this.listDisplaySizeAtBottom = value;
					this.Save();
				}
			}
		}

		public Size ListDisplaySizeAtRight
		{
			get
			{
				lock (this.syncRoot) return this.listDisplaySizeAtRight;
			}
			set
			{
				lock (this.syncRoot)
				{
					this.listDisplaySizeAtRight = value;
					this.Save();
				}
			}
		}

		public bool ListDisplayDataStatusVisible
		{
			get
			{
				lock (this.syncRoot) return this.listDisplayDataStatusVisible;
			}
			set
			{
				lock (this.syncRoot)
				{
					this.listDisplayDataStatusVisible = value;
					this.Save();
				}
			}
		}

		public ListDisplayUnitDisplayStyle ListDisplayUnitDisplayStyle
		{
			get
			{
				lock (this.syncRoot) return this.listDisplayUnitDisplayStyle;
			}
			set
			{
				lock (this.syncRoot)
				{
					this.listDisplayUnitDisplayStyle = value;
					this.Save();
				}
			}
		}

		public NumberDisplayFormat ListDisplayNumberDisplayFormat
		{
			get
			{
				lock (this.syncRoot) return this.listDisplayNumberDisplayFormat;
			}
			set
			{
				lock (this.syncRoot)
				{
					this.listDisplayNumberDisplayFormat = value;
					this.Save();
				}
			}
		}

		/// <summary>Makes the list settings in use the list's stored default.</summary>
		public void SaveAppliedListPreference()
		{
			lock (this.syncRoot)
			{
				this.listPreference = this.AppliedListPreference();
				this.Save();
			}
		}

		#endregion

		#region IPreviewPreferenceSuite

		/// <summary>The graph look of the preview; changed in place, and stored when it is applied (SetValues) or reset.</summary>
		public IGraphPreferenceSetup Graph
		{
			get { return this.previewGraph; }
		}

		/// <summary>The titles and dash styles of the preview; changed in place, and stored when applied (SetValues) or reset.</summary>
		public IGraphPreviewPreferenceSetup GraphPreview
		{
			get { return this.graphPreview; }
		}

		private void Preview_Changed(object sender, EventArgs e)
		{
			lock (this.syncRoot)
			{
				this.Save();
			}
		}

		#endregion

		#region Storage

		private ListPreferenceSetup AppliedListPreference()
		{
			return new ListPreferenceSetup(
				this.listDisplayPosition,
				this.listDisplaySizeAtBottom,
				this.listDisplaySizeAtRight,
				this.listDisplayDataStatusVisible,
				this.listDisplayUnitDisplayStyle,
				this.listDisplayNumberDisplayFormat);
		}

		private void TakeListDisplay(IListPreferenceSetup source)
		{
			this.listDisplayPosition = source.DisplayPosition;
			this.listDisplaySizeAtBottom = source.DisplaySizeAtBottom;
			this.listDisplaySizeAtRight = source.DisplaySizeAtRight;
			this.listDisplayDataStatusVisible = source.DataStatusVisible;
			this.listDisplayUnitDisplayStyle = source.UnitDisplayStyle;
			this.listDisplayNumberDisplayFormat = source.NumberFormat;
		}

		/// <summary>
		/// Writes every preference to the file. A file that cannot be written is reported to the
		/// trace listeners; the preferences in memory stay as set.
		/// </summary>
		private void Save()
		{
			XmlElement root = PreferenceXml.CreateRoot(XmlElementName);
			this.analysisPreference.WriteXml(PreferenceXml.AddElement(root, AnalysisElementName));
			this.graphPreference.WriteXml(PreferenceXml.AddElement(root, GraphElementName));
			this.displayPreference.WriteXml(PreferenceXml.AddElement(root, DisplayElementName));
			this.listPreference.WriteXml(PreferenceXml.AddElement(root, ListElementName));
			this.AppliedListPreference().WriteXml(PreferenceXml.AddElement(root, ListDisplayElementName));
			this.previewGraph.WriteXml(PreferenceXml.AddElement(root, PreviewGraphElementName));
			this.graphPreview.WriteXml(PreferenceXml.AddElement(root, GraphPreviewPreferenceSetup.XmlElementName));
			try
			{
				PreferenceXml.Save(root, this.filePath);
			}
			catch (Exception e)
			{
				if (!(e is IOException || e is UnauthorizedAccessException)) throw;
				Trace.TraceError("The data display preferences cannot be written to '{0}': {1}", this.filePath, e.Message);
			}
		}

		/// <summary>Reads what Save wrote; a preference the file does not hold keeps its factory default.</summary>
		private void ReadXml(XmlElement root)
		{
			this.analysisPreference.ReadXml(PreferenceXml.Child(root, AnalysisElementName));
			this.graphPreference.ReadXml(PreferenceXml.Child(root, GraphElementName));
			this.displayPreference.ReadXml(PreferenceXml.Child(root, DisplayElementName));
			this.listPreference = ListPreferenceSetup.ReadXml(PreferenceXml.Child(root, ListElementName), this.listPreference);
			this.TakeListDisplay(ListPreferenceSetup.ReadXml(PreferenceXml.Child(root, ListDisplayElementName), this.listPreference));
			this.previewGraph.ReadXml(PreferenceXml.Child(root, PreviewGraphElementName));
			this.graphPreview.ReadXml(PreferenceXml.Child(root, GraphPreviewPreferenceSetup.XmlElementName));
		}

		/// <summary>True for the exceptions that tell a preference file cannot be read or holds values out of range.</summary>
		internal static bool IsUnreadableFile(Exception e)
		{
			return e is IOException || e is UnauthorizedAccessException || e is XmlException
				|| e is FormatException || e is OverflowException
				|| e is FontSizeOutOfRangeException || e is LogDecadeCountOutOfRangeException;
		}

		#endregion
	}
}

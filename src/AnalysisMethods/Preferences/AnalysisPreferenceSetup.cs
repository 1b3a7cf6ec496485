/*
 * Holds three on/off flags for the panes of the data display, all true when constructed, and moves
 * them between setups and XML: Clone copies all three, SetValues takes them from any
 * IAnalysisPreferenceSetup, and WriteXml and ReadXml store them as attributes named after the
 * properties.
 */
using System;
using System.Xml;
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;
using Agilent.BELDEREX.InterOpModels;

namespace Agilent.BELDEREX.Analysis.Methods
{
	/// <summary>Which panes a data display shows: by factory default the graph, the list and the scalars.</summary>
	public class AnalysisPreferenceSetup : AutoReferable, IAnalysisPreferenceSetup, ICloneable
	{
		private bool graphVisible;
		private bool listVisible;
		private bool scalarVisible;

		public AnalysisPreferenceSetup()
		{
			this.graphVisible = true;
			this.listVisible = true;
			this.scalarVisible = true;
		}

		public bool GraphVisible
		{
			get { return this.graphVisible; }
			set { this.graphVisible = value; }
		}

		public bool ListVisible
		{
			get { return this.listVisible; }
			set { this.listVisible = value; }
		}

		public bool ScalarVisible
		{
			get { return this.scalarVisible; }
			set { this.scalarVisible = value; }
		}

		public object Clone()
		{
			// Every field declared here is a bool, so the clone's flags change independently of
			// this setup's.
			return this.MemberwiseClone();
		}

		internal void SetValues(IAnalysisPreferenceSetup source)
		{
			this.graphVisible = source.GraphVisible;
			this.listVisible = source.ListVisible;
			this.scalarVisible = source.ScalarVisible;
		}

		internal void WriteXml(XmlElement element)
		{
			// These names must match the ones ReadXml looks up; renaming one here makes stored
			// files lose that flag on reading.
			PreferenceXml.Write(element, "GraphVisible", this.graphVisible);
			PreferenceXml.Write(element, "ListVisible", this.listVisible);
			PreferenceXml.Write(element, "ScalarVisible", this.scalarVisible);
		}

		/// <summary>Reads what WriteXml wrote; an attribute that is missing leaves its value as it is.</summary>
		internal void ReadXml(XmlElement element)
		{
			// The current value is the fallback: a fresh setup reading an element without
			// GraphVisible keeps true.
			this.graphVisible = PreferenceXml.Read(element, "GraphVisible", this.graphVisible);
			this.listVisible = PreferenceXml.Read(element, "ListVisible", this.listVisible);
			this.scalarVisible = PreferenceXml.Read(element, "ScalarVisible", this.scalarVisible);
		}
	}
}

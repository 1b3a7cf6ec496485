/*
 * Bundles the four parts of a result's vector view, each required and fixed at construction, and
 * hands out the graph and the list as their interfaces.
 */
using System;
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;
using Agilent.BELDEREX.DataModels;
using Agilent.BELDEREX.InterOpModels;

namespace Agilent.BELDEREX.Analysis.Methods
{
	/// <summary>The vector part of a result: its data stream, the graph and the list of it, and the graph preference of the result.</summary>
	public class VectorAnalysisSetup : AutoReferable, IVectorAnalysisSetup
	{
		private readonly NamedDataStream stream;
		/// <summary>
		/// Held as the concrete class, though only the interface is exposed.
		/// </summary>
		private readonly GraphAnalysisSetup graph;
		private readonly ListAnalysisSetup list;
		private readonly IGraphPreferenceSetup graphPreference;

		/// <summary>
		/// Any null part throws ArgumentNullException naming it, so the getters never return null.
		/// </summary>
		public VectorAnalysisSetup(NamedDataStream stream, GraphAnalysisSetup graph, ListAnalysisSetup list, IGraphPreferenceSetup graphPreference)
		{
			if (stream == null) throw new ArgumentNullException("stream");
			if (graph == null) throw new ArgumentNullException("graph");
			if (list == null) throw new ArgumentNullException("list");
			if (graphPreference == null) throw new ArgumentNullException("graphPreference");
			this.stream = stream;
			this.graph = graph;
			this.list = list;
			this.graphPreference = graphPreference;
		}

		public IGraphAnalysisSetup Graph
		{
			get { return this.graph; }
		}

		public IListAnalysisSetup List
		{
			get { return this.list; }
		}

		public IGraphPreferenceSetup GraphPreference
		{
			get { return this.graphPreference; }
		}

		/// <summary>
		/// Returns the same stream object on every call, typed as INamedDataStream.
		/// </summary>
		public INamedDataStream GetStream()
		{
			return this.stream;
		}
	}
}

using System;
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;
using Agilent.BELDEREX.DataModels;
using Agilent.BELDEREX.InterOpModels;

namespace Agilent.BELDEREX.Analysis.Methods
{
	/// <summary>The list of a result: the columns of the data rows, and those of them it shows (all of them at first).</summary>
	public class ListAnalysisSetup : AutoReferable, IListAnalysisSetup
	{
		private readonly IDatumDescriptorSet sinkDescriptors;
		private volatile IDatumDescriptor[] descriptors;

		public ListAnalysisSetup(IDatumDescriptorSet sinkDescriptors)
		{
			if (sinkDescriptors == null) throw new ArgumentNullException("sinkDescriptors");
			this.sinkDescriptors = sinkDescriptors;
			IDatumDescriptor[] all = new IDatumDescriptor[sinkDescriptors.Count];
			for (int i = 0; i < all.Length; i++)
			{
				all[i] = sinkDescriptors[i];
			}
			this.descriptors = all;
		}

		public IDatumDescriptor[] Descriptors
		{
			get { return (IDatumDescriptor[])this.descriptors.Clone(); }
		}

		public IDatumDescriptorSet SinkDescriptors
		{
			get { return this.sinkDescriptors; }
		}

		/// <summary>True if the other list shows the same columns, in the same order, of rows of the same columns.</summary>
		public bool IsEquivalentDescriptors(IListAnalysisSetup other)
		{
			if (other == null) return false;
			IDatumDescriptor[] mine = this.descriptors, theirs = other.Descriptors;
			IDatumDescriptorSet sink = other.SinkDescriptors;
			if (mine.Length != theirs.Length || sink.Count != this.sinkDescriptors.Count) return false;
			for (int i = 0; i < mine.Length; i++)
			{
				if (mine[i].Name != theirs[i].Name) return false;
			}
			for (int i = 0; i < sink.Count; i++)
			{
				if (sink[i].Name != this.sinkDescriptors[i].Name) return false;
			}
			return true;
		}

		public void SetValues(DatumDescriptor[] descriptors)
		{
			if (descriptors == null) throw new ArgumentNullException("descriptors");
			this.descriptors = Array.ConvertAll(descriptors, d => (IDatumDescriptor)d);
		}
	}
}

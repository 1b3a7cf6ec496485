using System;
using System.Collections.Generic;
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;
using Agilent.BELDEREX.DataModels;
using Agilent.BELDEREX.InterOpModels;

namespace Agilent.BELDEREX.Analysis.Methods
{
	/// <summary>
	/// The scalar parameters of a result: the analysis values of its graph. It offers the
	/// marker's value on each axis ("Marker &lt;datum&gt;") and, for each line, the gradient and the
	/// Y and X intercepts on the first Y axis ("Line1 Gradient", ...). It shows the parameters
	/// SetValues chose (none at first), each with the value of the graph CollectData bound it to
	/// last: the marker moving or a line changing shows in the next display of the values.
	/// </summary>
	public class ScalarAnalysisSetup : AutoReferable, IScalarAnalysisSetup
	{
		private readonly GraphAnalysisSetup graph;
		private volatile IDatumDescriptor[] descriptors = new IDatumDescriptor[0];
		private volatile ScalarParameter[] parameters = new ScalarParameter[0];

		public ScalarAnalysisSetup(GraphAnalysisSetup graph)
		{
			if (graph == null) throw new ArgumentNullException("graph");
			this.graph = graph;
		}

		public int Count
		{
			get { return this.parameters.Length; }
		}

		public IScalarParameter this[int index]
		{
			get { return this.parameters[index]; }
		}

		public IDatumDescriptor[] Descriptors
		{
			get { return (IDatumDescriptor[])this.descriptors.Clone(); }
		}

		public IDatumDescriptorSet GetDataSetDescriptors()
		{
			DatumDescriptorSet set = new DatumDescriptorSet();
			foreach (KeyValuePair<DatumDescriptor, Func<IQualifiedDouble>> offered in this.Offer())
			{
				set.Add(offered.Key);
			}
			return set;
		}

		/// <summary>Shows the given parameters; their values are invalid until CollectData.</summary>
		public void SetValues(IDatumDescriptor[] descriptors)
		{
			if (descriptors == null) throw new ArgumentNullException("descriptors");
			this.descriptors = (IDatumDescriptor[])descriptors.Clone();
			this.parameters = Array.ConvertAll(this.descriptors, d => new ScalarParameter(d, GraphAnalysisSetup.InvalidValue));
		}

		/// <summary>Binds each parameter shown to the value of the graph it names; one the graph no longer offers is invalid.</summary>
		public void CollectData()
		{
			List<KeyValuePair<DatumDescriptor, Func<IQualifiedDouble>>> offers = this.Offer();
			this.parameters = Array.ConvertAll(this.descriptors, d =>
			{
				KeyValuePair<DatumDescriptor, Func<IQualifiedDouble>> offer = offers.Find(o => o.Key.Name == d.Name);
				return new ScalarParameter(d, offer.Value ?? GraphAnalysisSetup.InvalidValue);
			});
		}

		/// <summary>The parameters the graph offers now, each with the way to take its value.</summary>
		private List<KeyValuePair<DatumDescriptor, Func<IQualifiedDouble>>> Offer()
		{
			List<KeyValuePair<DatumDescriptor, Func<IQualifiedDouble>>> offers = new List<KeyValuePair<DatumDescriptor, Func<IQualifiedDouble>>>();
			IAnalysisMarker marker = this.graph.Operation.Marker;
			IAxisSetup xAxis = this.graph.XAxis;
			IAxisSetup[] yAxes = this.graph.YAxes.ToArray();
			Offer(offers, "Marker " + xAxis.Descriptor.Name, xAxis.Descriptor.Unit, () => marker.Enabled ? marker.GetXValue() : GraphAnalysisSetup.InvalidValue());
			for (int i = 0; i < yAxes.Length; i++)
			{
				int y = i;
				Offer(offers, "Marker " + yAxes[i].Descriptor.Name, yAxes[i].Descriptor.Unit, () => marker.Enabled ? marker.GetYValues()[y] : GraphAnalysisSetup.InvalidValue());
			}
			IAnalysisLine[] lines = this.graph.Operation.Lines;
			for (int i = 0; yAxes.Length > 0 && i < lines.Length; i++)
			{
				IAnalysisLine line = lines[i];
				string name = "Line" + (i + 1) + " ";
				Offer(offers, name + "Gradient", PhysicalUnit.None, () => LineValue(line, 1));
				Offer(offers, name + "Y Intercept", yAxes[0].Descriptor.Unit, () => LineValue(line, 2));
				Offer(offers, name + "X Intercept", xAxis.Descriptor.Unit, () => LineValue(line, 0));
			}
			return offers;
		}

		private static void Offer(List<KeyValuePair<DatumDescriptor, Func<IQualifiedDouble>>> offers, string name, PhysicalUnit unit, Func<IQualifiedDouble> value)
		{
			offers.Add(new KeyValuePair<DatumDescriptor, Func<IQualifiedDouble>>(new DatumDescriptor(name, unit), value));
		}

		/// <summary>The X intercept (0), gradient (1) or Y intercept (2) of the line on the first Y axis; invalid while it is off or has none.</summary>
		private static IQualifiedDouble LineValue(IAnalysisLine line, int which)
		{
			double[] values = new double[3];
			double gradientRight, interceptRight;
			line.GetProperties(0, -1, out values[0], out values[1], out values[2], out gradientRight, out interceptRight);
			return line.Enabled && AxisSetup.IsFinite(values[which])
				? new QualifiedDouble(values[which], Constants.QualifiedValueType.MethodOutput, 0, new ValidValidityQualifier())
				: GraphAnalysisSetup.InvalidValue();
		}
	}
}

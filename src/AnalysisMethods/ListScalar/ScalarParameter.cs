using System;
using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;
using Agilent.BELDEREX.DataModels;

namespace Agilent.BELDEREX.Analysis.Methods
{
	/// <summary>One scalar parameter shown, with the value of the graph CollectData bound it to last.</summary>
	internal sealed class ScalarParameter : IScalarParameter
	{
		private readonly IDatumDescriptor descriptor;
		private readonly Func<IQualifiedDouble> value;

		public ScalarParameter(IDatumDescriptor descriptor, Func<IQualifiedDouble> value)
		{
			this.descriptor = descriptor;
			this.value = value;
		}

		public IDatumDescriptor Descriptor
		{
			get { return this.descriptor; }
		}

		/// <summary>The value now; invalid while the graph has no data.</summary>
		public IQualifiedDouble GetData()
		{
			try
			{
				return this.value();
			}
			catch (EmptyDataException)
			{
				return GraphAnalysisSetup.InvalidValue();
			}
		}
	}
}

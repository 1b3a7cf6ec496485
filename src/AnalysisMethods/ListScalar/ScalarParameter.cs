using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;
using Agilent.BELDEREX.DataModels;

namespace Agilent.BELDEREX.Analysis.Methods
{
	/// <summary>One scalar parameter shown, with the value CollectData took last.</summary>
	internal sealed class ScalarParameter : IScalarParameter
	{
		private readonly IDatumDescriptor descriptor;
		private readonly IQualifiedDouble value;

		public ScalarParameter(IDatumDescriptor descriptor, IQualifiedDouble value)
		{
			this.descriptor = descriptor;
			this.value = value;
		}

		public IDatumDescriptor Descriptor
		{
			get { return this.descriptor; }
		}

		public IQualifiedDouble GetData()
		{
			return this.value;
		}
	}
}

using Agilent.BELDEREX.Test.Methods.ServiceInterface;

namespace Agilent.BELDEREX.Test.Methods
{
	/// <summary>What a test is: its name, as the display shows it and exports it.</summary>
	public class TestProfile : ITestProfile
	{
		private readonly string name;

		public TestProfile(string name)
		{
			this.name = name ?? string.Empty;
		}

		public string Name
		{
			get { return this.name; }
		}

		public override string ToString()
		{
			return this.name;
		}
	}
}

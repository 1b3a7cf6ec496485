using Agilent.BELDEREX.InterOpModels;

namespace Agilent.BELDEREX.Test.Methods.ServiceInterface
{
	/// <summary>The setup of a test that measured a result.</summary>
	public interface ITestSetup : IAutoReferable
	{
		/// <summary>What the test is: its name.</summary>
		ITestProfile Profile { get; }
		/// <summary>The test setup that runs now: this one, or for a test made of tests the one of them that runs.</summary>
		ITestSetup GetActiveTestSetup();
	}
}

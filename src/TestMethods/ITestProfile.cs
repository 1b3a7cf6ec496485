namespace Agilent.BELDEREX.Test.Methods.ServiceInterface
{
	/// <summary>What a test is.</summary>
	public interface ITestProfile
	{
		string Name { get; }
	}
}

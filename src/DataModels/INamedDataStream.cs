using Agilent.BELDEREX.InterOpModels;

namespace Agilent.BELDEREX.DataModels
{
	/// <summary>
	/// The rows of a measurement as they arrive. Each row holds one value per descriptor, in
	/// descriptor order. The stream is sealed when the measurement has ended.
	/// </summary>
	public interface INamedDataStream : IAutoReferable
	{
		/// <summary>The columns of the rows.</summary>
		IDatumDescriptorSet Descriptors { get; }
		/// <summary>True once the measurement has ended and no row will be added.</summary>
		bool Sealed { get; }
		/// <summary>Rewinds <see cref="Read"/> to the first row.</summary>
		void Reset();
		/// <summary>
		/// The rows added since the last Read, up to the end of the curve they belong to; null if
		/// there are none now.
		/// </summary>
		IQualifiedDouble[][] Read();
		/// <summary>True if the block the last Read returned ends a curve.</summary>
		bool Partitioning { get; }
		/// <summary>The rows [start, start + count) that exist; null if start is past the last row.</summary>
		IQualifiedDouble[][] GetData(int start, int count);
	}
}

namespace ETModel
{
	/// <summary>
	/// Counterpart of IBufferReader: the writer of one value type.
	/// </summary>
	public interface IBufferWriter<in T>
	{
		void WriteValue(T value);
	}
}

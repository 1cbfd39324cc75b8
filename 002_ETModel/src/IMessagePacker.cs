using System;
using System.IO;

namespace ETModel
{
	/// <summary>
	/// Turns a message body into bytes and back; the opcode in front of it is the session's.
	/// </summary>
	public interface IMessagePacker
	{
		void SerializeTo(object message, MemoryStream stream);

		/// <summary>
		/// Reads from the stream's position to its end.
		/// </summary>
		object DeserializeFrom(Type type, MemoryStream stream);
	}
}

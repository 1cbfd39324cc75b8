using System;
using ProtoBuf;

namespace ETModel
{
	/// <summary>
	/// First part of a message sent in several packets: the whole length, the number of parts and
	/// the first slice of the bytes (the opcode included).
	/// </summary>
	[Message(10001)]
	[ProtoContract]
	public class RPC_MultiPacketHead: IMessage
	{
		[ProtoMember(1)]
		public int Length { get; set; }

		[ProtoMember(2)]
		public int Times { get; set; }

		[ProtoMember(3)]
		public ArraySegment<byte> Data { get; set; }
	}
}

using System;
using ProtoBuf;

namespace ETModel
{
	/// <summary>
	/// One of the following parts of a message sent in several packets, in order.
	/// </summary>
	[Message(10002)]
	[ProtoContract]
	public class RPC_MultiPacketBody: IMessage
	{
		[ProtoMember(1)]
		public ArraySegment<byte> Data { get; set; }
	}
}

using System;
using System.IO;

namespace ETModel
{
	/// <summary>
	/// Message bodies as protobuf, for the client side networks.
	/// </summary>
	public class ProtobufPacker: IMessagePacker
	{
		public void SerializeTo(object message, MemoryStream stream)
		{
			ProtobufHelper.ToStream(message, stream);
		}

		public object DeserializeFrom(Type type, MemoryStream stream)
		{
			return ProtobufHelper.FromStream(type, stream);
		}
	}
}

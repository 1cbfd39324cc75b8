using System;
using System.IO;
using MongoDB.Bson;
using MongoDB.Bson.Serialization;

namespace ETModel
{
	/// <summary>
	/// Message bodies as BSON documents, for the network between servers.
	/// </summary>
	public class MongoPacker: IMessagePacker
	{
		public void SerializeTo(object message, MemoryStream stream)
		{
			byte[] bytes = message.ToBson(message.GetType());
			stream.Write(bytes, 0, bytes.Length);
		}

		public object DeserializeFrom(Type type, MemoryStream stream)
		{
			return BsonSerializer.Deserialize(stream, type);
		}
	}
}

using System;
using System.Collections.Generic;
using MongoDB.Bson;
using MongoDB.Bson.Serialization;

namespace ETModel
{
	/// <summary>
	/// JSON and BSON conversion through the MongoDB serializer, so the text and bytes follow its
	/// class maps and Bson attributes.
	/// </summary>
	public static class MongoHelper
	{
		public static string ToJson(object obj)
		{
			return obj.ToJson();
		}

		public static T FromJson<T>(string str)
		{
			return BsonSerializer.Deserialize<T>(str);
		}

		public static object FromJson(Type type, string str)
		{
			return BsonSerializer.Deserialize(str, type);
		}

		public static object FromBson(Type type, byte[] bytes)
		{
			return BsonSerializer.Deserialize(bytes, type);
		}

		/// <summary>
		/// Saves each document to the common database, adding or replacing it by Id.
		/// </summary>
		public static async ETTask Save<T>(List<T> components) where T : ComponentWithId
		{
			foreach (T component in components)
			{
				await Mongo.Common.Save(component);
			}
		}
	}
}

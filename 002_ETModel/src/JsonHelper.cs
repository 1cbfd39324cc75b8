/*
 * Forwards JSON conversion to MongoHelper, so the Bson-based serializer sets the format for both
 * directions. Clone relies on that round trip to make deep copies.
 */
using System;

using MongoDB.Bson;
using MongoDB.Bson.Serialization;
using System.Runtime.CompilerServices;
using System.Runtime;

namespace ETModel
{
	public static class JsonHelper
	{
		/// <summary>
		/// 将对象序列化为json字符串
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public static string ToJson(object obj)
		{
			return MongoHelper.ToJson(obj);
		}

		/// <summary>
		/// 将json字符串反序列化为对象
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="str"></param>
		/// <returns></returns>
		public static T FromJson<T>(string str)
		{
			return MongoHelper.FromJson<T>(str);
		}

        public static object FromJson(Type type, string str)
        {
            return MongoHelper.FromJson(type, str);
        }

        public static T Clone<T>(T t)
        {
            // Copies by writing and re-reading JSON, so the copy shares no references with the
            // source and keeps only what the serializer writes.
            return FromJson<T>(ToJson(t));
        }
    }
}

/*
 * Wraps LitJson. Deserialized results that implement ISupportInitialize get EndInit called, so
 * they can finish setup after their fields are filled.
 */
using System;
using System.ComponentModel;

namespace ETHotfix
{
	public static class BattleJsonHelper
	{
		public static string ToJson(object obj)
		{
			return LitJson.JsonMapper.ToJson(obj);
		}

		public static T FromJson<T>(string str)
		{
			var obj = LitJson.JsonMapper.ToObject<T>(str);
			if (obj is ISupportInitialize initialize)
			{
				initialize.EndInit();
			}

			return obj;
		}

		public static object FromJson(Type type, string str)
		{
			var obj = LitJson.JsonMapper.ToObject(str, type);
			if (obj is ISupportInitialize initialize)
			{
				initialize.EndInit();
			}

			return obj;
		}
	}
}

using System;
using ETModel;

namespace Tests
{
	/// <summary>
	/// The value types that a battle's answer carries (a jump battle's result lists its
	/// ETHotfix.DamageInfo), registered by their index as the server and the kit client register
	/// them, so that the test client reads such an answer.
	/// </summary>
	public static class AdventuresClient
	{
		private static readonly object registered = Register();

		public static void EnsureRegistered()
		{
			GC.KeepAlive(registered);
		}

		private static object Register()
		{
			foreach (Type type in typeof(ETHotfix.DamageInfo).Assembly.GetTypes())
			{
				foreach (JsonBinaryAttribute attribute in type.GetCustomAttributes(typeof(JsonBinaryAttribute), false))
				{
					Serializer.Provider.Register(type, attribute.Index);
				}
			}
			return new object();
		}
	}
}

using System;
using System.Reflection;
using ETModel;

namespace Tests
{
	/// <summary>
	/// What a player's client knows besides the fixture's TestClient: the battle's binary types
	/// (JsonBinary, as ConfigComponent.LoadSerializer registers them), which a fight's result
	/// carries (the damage counts of a jumped stage).
	/// </summary>
	public static class ChaptersClient
	{
		public static void KnowBattleTypes()
		{
			foreach (Type type in typeof(ETHotfix.DamageInfo).Assembly.GetTypes())
			{
				JsonBinaryAttribute binary = type.GetCustomAttribute<JsonBinaryAttribute>(false);
				if (binary != null)
				{
					Serializer.Provider.Register(type, binary.Index);
				}
			}
		}
	}
}
